/*
 * Sets DKBlockManager.current.forceIn only when the user is not touching the board, no block
 * actions are pending, some cell is empty, and the private round counter is above 1.
 */
namespace KaKaXiaoXiaoLe
{
    using UnityEngine;

    #region DKCheckBlockBoardAction //2014年7月19日
    /// <summary>检测棋盘空位</summary>
    public class DKCheckBlockBoardAction : DKBBaseAction
    {
        public override void DoExecute()
        {
            if (!DKBlockBoard.current.isUserTouchDown && 
                DKBlockManager.GetBlockActionInHandleListCount() == 0 && 
                DKBlockManager.current.hasNullBlock()
                && DKBlockBoard.current.GetPrivateRound()>1)
            {
                DKBlockManager.current.forceIn = true;
            }
        }
    }
    #endregion
}
