/*
 * Talent action that forwards DoExecute to the base and keeps a helper to map a point seen by one
 * camera into another camera's world space. Both cameras are found lazily from Camera.allCameras
 * by culling-mask layer, then cached.
 */
namespace KaKaXiaoXiaoLe
{
    using UnityEngine;

    #region DKAddStepAction //2014年6月21日 
    public class DKAddStepAction : DKBBaseAction
    {
        public override void DoExecute()
        {
            base.DoExecute();
        }
        private Camera _uiCamera;
        private Camera _bbCamera;
        private Camera uiCamera
        {
            get
            {
                if (_uiCamera == null)
                {
                    foreach (var mCamera in Camera.allCameras)
                    {
                        // Pow(2,5) rounds to 32, the bit for layer 5; the first camera rendering
                        // that layer is cached as the UI camera.
                        if ((mCamera.cullingMask & Mathf.RoundToInt(Mathf.Pow(2f, 5f))) != 0)
                        {
                            _uiCamera = mCamera;
                            break;
                        }
                    }
                }
                return _uiCamera;
            }
        }
        private Camera bbCamera
        {
            get
            {
                if (_bbCamera == null)
                {
                    foreach (var mCamera in Camera.allCameras)
                    {
                        // Pow(2,9) is 512, the bit for layer 9; the first camera rendering that
                        // layer is cached.
                        if ((mCamera.cullingMask & Mathf.RoundToInt(Mathf.Pow(2f, 9f))) != 0)
                        {
                            _bbCamera = mCamera;
                            break;
                        }
                    }
                }
                return _bbCamera;
            }
        }
        /// <summary>
        /// Projects a world point to screen pixels through bbCamera, then back to world space
        /// through uiCamera, reusing the screen z as depth from uiCamera.
        /// </summary>
        private Vector3 getUIPosition(Vector3 v)
        {
            var p = bbCamera.WorldToScreenPoint(v);
            var d = uiCamera.ScreenToWorldPoint(p);
            return d;
        }
    }
    #endregion
}
