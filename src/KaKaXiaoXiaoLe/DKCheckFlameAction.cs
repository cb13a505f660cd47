/*
 * Finds the first FLAME block next to a BOMB and sets both off. DoExecute registers the block's
 * UID in the handle list and starts a coroutine on the board. After 0.2 s the coroutine scans the
 * slot grid row by row, and 0.5 s later removes the UID from the handle list. OnExplosion here
 * simply kills the block.
 */
namespace KaKaXiaoXiaoLe
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    #region DKCheckFlameAction //2014年7月19日
    /// <summary>检测火焰</summary>
    public class DKCheckFlameAction : DKBBaseAction
    {
        public override void DoExecute(DKBlock b)
        {
            // The same UID is removed at the end of AsynExecute; the text only labels the entry
            // with its type and position.
            DKBlockManager.AddBlockActionInHandleList(b.UID, ToString() + " | " + DKBlockManager.getBlockY(b) + "," + DKBlockManager.getBlockX(b));
            DKBlockBoard.current.DoStartCoroutine(AsynExecute(b.UID));
        }
        System.Collections.IEnumerator AsynExecute(int uid)
        {
            yield return new WaitForSeconds(0.2f);
            DKUtils.SafeRunFunction(() =>
            {
                XY xy;
                DKSlot[,] bKSlot = DKBlockManager.Slots;
                int l;
                // Dimension 0 is rows (y) and dimension 1 is columns (x), matching the
                // TryGetBlock(y, x) order below.
                int rowCount = bKSlot.GetLength(0);
                int j;
                int colCount = bKSlot.GetLength(1);
                for (l = 0; l < rowCount; l++)
                {
                    for (j = 0; j < colCount; j++)
                    {
                        var mSlot = bKSlot[l,j];
                        // Null slots, empty slots and non-flame blocks are skipped.
                        if (mSlot != null && mSlot.getData() != null && mSlot.getData().talentSettings.talentType == TALENT_TYPE.FLAME)
                        {
                            xy = DKBlockManager.current.getGridXYBySlot(mSlot);
                            DKBlock bb;
                            // Neighbours are checked in order: x-1, x+1, y+1, then y-1. The first
                            // BOMB found explodes together with the flame, and at most one pair
                            // fires per run.
                            if (DKBlockManager.TryGetBlock(xy.y, xy.x - 1, out bb) && bb.blockType == BLOCK_TYPE.BOMB)
                            {
                                bb.OnExplosionBlock3();
                                mSlot.getData().OnExplosionBlock3();
                                // The bomb's column goes to intList for a later dirty refresh; for
                                // the two vertical neighbours the column is the flame's own xy.x.
                                intList.Add(xy.x - 1);
                                // return leaves only the lambda given to SafeRunFunction, so the
                                // coroutine still waits and removes the UID.
                                return;
                            }
                            if (DKBlockManager.TryGetBlock(xy.y, xy.x + 1, out bb) && bb.blockType == BLOCK_TYPE.BOMB)
                            {
                                bb.OnExplosionBlock3();
                                mSlot.getData().OnExplosionBlock3();
                                intList.Add(xy.x + 1);
                                return;
                            }
                            if (DKBlockManager.TryGetBlock(xy.y + 1, xy.x, out bb) && bb.blockType == BLOCK_TYPE.BOMB)
                            {
                                bb.OnExplosionBlock3();
                                mSlot.getData().OnExplosionBlock3();
                                intList.Add(xy.x);
                                return;
                            }
                            if (DKBlockManager.TryGetBlock(xy.y - 1, xy.x, out bb) && bb.blockType == BLOCK_TYPE.BOMB)
                            {
                                bb.OnExplosionBlock3();
                                mSlot.getData().OnExplosionBlock3();
                                intList.Add(xy.x);
                                return;
                            }
                        }
                    }
                }
            });

            yield return new WaitForSeconds(0.5f);

            DKBlockManager.RemoveBlockActionInHandleList(uid);
        }
        public override void OnExplosion(DKBlock b)
        {
            // Setting b to null clears only the local parameter.
            b.OnDead();
            b = null;
        }
    }
    #endregion
}
