using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 回合流程中的一步，完成后调用 onComplete
/// </summary>
public class DKBaseFlowUnit
{
    public DKFlowController ctl;
    public Action onComplete;

    public virtual void DoTurn(int idx)
    {
    }

    /// <summary>
    /// 等积木落完再结束这一步
    /// </summary>
    public IEnumerator DoCheckFallDone()
    {
        DKBlockBoard.current.MakeNewBlockDown();
        while (DKBlockBoard.current.isFalling)
        {
            yield return new WaitForSeconds(0.1f);
        }
        onComplete();
    }
}
