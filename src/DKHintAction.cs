using UnityEngine;
using System.Collections;

using DG.Tweening;
/// <summary>
/// Hint action. 提示动作对象 2016-7-15
/// </summary>
public class DKHintAction : DKBBaseAction
{
    public DKHintAction() { }

    /// <summary>
    /// Do the Execute
    /// </summary>
    public override void DoExecute()
    {
        if (DKBlockBoard.current.canUserTouchDown && !DKBlockBoard.current.isBlockMaskPlaneShow() && DKBlockManager.current.getHintBlocks() != null && DKBlockManager.current.getHintBlocks().Count >= 3 && !DKBlockBoard.current.isTutorialUIShow())
        {
#if PublishPC
            DKBlockBoard.current.DoStartCoroutine(DoShakeHintBlocks());
#elif PublishMobile
            DKBlockBoard.current.DoStartCoroutine(DoShakeHintBlocks());
#else
            DKBlockBoard.current.DoStartCoroutine(DoShakeHintBlocks());
#endif
        }
        else if (!DKBlockBoard.current.canUserTouchDown)
        {
            _hintIntervalCount = 0;
        }
    }

    float _hintIntervalCount = 0;
    /// <summary>
    /// Do the shake action.
    /// </summary>
    private IEnumerator DoShakeHintBlocks()
    {
        for (int i = 0; i < DKBlockManager.current.getHintBlocks().Count; i++)
        {
            if (!DKBlockBoard.current.canUserTouchDown)
                break;

            DKBlock _b = DKBlockManager.GetBlock(Mathf.RoundToInt(DKBlockManager.current.getHintBlocks()[i].y),
                    Mathf.RoundToInt(DKBlockManager.current.getHintBlocks()[i].x));

            if(_b!=null)
            {
                _b.DoShake4CheckTouch();
                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    public override void OnUpdate()
    {
        _hintIntervalCount += Time.deltaTime;
        if (_hintIntervalCount >= DKBlockManager.current.commonData.blockCommon.HintIntervalTime)
        {
            _hintIntervalCount = 0;
            DoExecute();
        }
    }

    public override void ResetTimeCount()
    {
        _hintIntervalCount = 0;
    }
}
