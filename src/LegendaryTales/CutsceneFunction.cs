/*
 * Public helpers built on DOTween and Spine that take their targets and values as parameters. They
 * scale, move, jump, rotate, shake the scene camera, toggle objects, and play a one-shot Spine
 * animation that then returns to the previous one looping. The tween helpers start their tween and
 * return at once without keeping it.
 */
namespace LegendaryTales
{
    using UnityEngine;
    using DG.Tweening;

    public class CutsceneFunction : MonoBehaviour
    {
        void Start()
        {
        }

        void Update()
        {
        }

        public void SelectFunction()
        {
            // Only logs that the event has no method selected.
            Logger.Log("事件未选择要执行的方法");
        }

        public void Scale(Transform target, float endValue, float duration)
        {
            var tweener = target.DOScale(endValue, duration);
        }

        public void Move(Transform target, Transform destination, float duration)
        {
            target.DOMove(destination.position, duration);
        }

        public void Jump(Transform target, Transform jumpTo, float jumpPower, int numJumps, float duration)
        {
            // Non-positive jump power, jump count or duration fall back to 1. For example,
            // numJumps 0 with duration 0 becomes one jump over one second.
            if (jumpPower <= 0) jumpPower = 1;
            if (numJumps <= 0) numJumps = 1;
            if (duration <= 0) duration = 1;

            // Ease.InSine starts slowly and speeds up toward the landing point.
            target.DOJump(jumpTo.position, jumpPower, numJumps, duration).SetEase(Ease.InSine);
        }

        public void Rotate(Transform target, Vector3 rotateValue, float duration)
        {
            // rotateValue is added to the current local angles, so the turn is relative. For
            // example, a current y of 90 plus (0,45,0) ends at 135.
            Vector3 endValue = target.localEulerAngles + rotateValue;
            target.DOLocalRotate(endValue, duration);
        }



        /// <summary>
        /// 屏幕震动，目前先写死Camera_Scene，若有需求可以设定目标
        /// </summary>
        /// <param name="strength">震动强度，应与震动方向有关</param>
        /// <param name="duration">震动时间</param>
        public void ShakeScreen(float strength, float duration)
        {
            GameObject cameraGo = GameObject.Find("Camera_Scene");
            // If no Camera_Scene object exists, null is passed and ShakePosition falls back to
            // this object's transform.
            this.ShakePosition(cameraGo != null ? cameraGo.transform : null, strength, duration);
        }
        private void ShakePosition(Transform target, float strength, float duration)
        {
            if (target == null) target = this.transform;
            // Non-positive strength or duration fall back to 1.
            if (strength <= 0) strength = 1;
            if (duration <= 0) duration = 1;
            Tweener tweener = target.DOShakePosition(duration, strength);
        }


        public void SetObjectActive(GameObject target, bool active)
        {
            target.SetActive(active);
        }


        #region 播放spine动画

        /// <summary>
        /// 播放spine动画 通用
        /// </summary>
        /// <param name="target">p要播放的目标</param>
        /// <param name="animationName">要播放的动画名</param>
        private void SpinePlay(GameObject target, string animationName)
        {
            var skeleton = target.GetComponentInChildren<SkeletonAnimation>();
            // GetComponentOrAdd reuses a SpinePlayer already on the skeleton's object or adds one.
            var spinePlayer = skeleton.gameObject.GetComponentOrAdd<SpinePlayer>();
            // The current name is read before Play replaces it, so the completion handler can
            // restore it.
            string prevAnimationName = spinePlayer.AnimationName;
            spinePlayer.Play(animationName, false);
            // When the one-shot finishes, the previous animation resumes looping.
            spinePlayer.OnPlayCompleteOnce += (p) => {
                spinePlayer.Play(prevAnimationName, true);
            };
        }

        /// <summary> 突袭 </summary>
        public void SpinePlayAttack(GameObject target)
        {
            this.SpinePlay(target, "gj1");
        }

        /// <summary> 蓄力 </summary>
        public void SpinePlayReadyAttack(GameObject target)
        {
            this.SpinePlay(target, "beizhan");
        }

        /// <summary> 胜利 </summary>
        public void SpinePlayShengLi(GameObject target)
        {
            this.SpinePlay(target, "shengli");
        }

        /// <summary> 天赋 </summary>
        public void SpinePlayTianFu(GameObject target)
        {
            this.SpinePlay(target, "tianfu1");
        }

        /// <summary> 受创 </summary>
        public void SpinePlayBeHit(GameObject target)
        {
            this.SpinePlay(target, "shouchuang");
        }
        #endregion
    }
}
