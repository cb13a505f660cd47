/*
 * Runs one clear-up turn for the player's selected slots on the block board. DoExecute resets fall
 * flags, talent previews and shields, and copies the board's selection into selectSlots. When the
 * selection is non-empty and DKBlockManager accepts the uid into its handle list, it spends one
 * move and starts three coroutines on the board. One clears the selected blocks one by one and
 * empties selectSlots, one shows the attack label, and one attacks with the first block's type,
 * then reports completion through DoDone(uid) and OnComplete.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class DKClearupAction : DKBBaseAction
{
    private List<DKSlot> selectSlots;
    /// <summary>
    /// Read once when the action is built; the same value registers the action in the handle list
    /// and is later passed to DoDone.
    /// </summary>
    private int uid = DKID.id;
    /// <summary>
    /// Seconds that ConstTimeToAttack waits after the attack before calling DoDone and OnComplete.
    /// </summary>
    float waitTimeForFallBlock = 0.5f;


    public DKClearupAction(System.Action act)
    {
        // In this class the callback is invoked only at the end of ConstTimeToAttack, so it does
        // not fire when no clear-up starts or when battleSceneControl is null at that point.
        OnComplete += act;
    }

    private void resetTempTalentValue()
    {
        DKTalentBar.current.backValueNotShow(BLOCK_TYPE.DARK);
        DKTalentBar.current.backValueNotShow(BLOCK_TYPE.LIGHT);
        DKTalentBar.current.backValueNotShow(BLOCK_TYPE.FIRE);
        DKTalentBar.current.backValueNotShow(BLOCK_TYPE.WOOD);
        DKTalentBar.current.backValueNotShow(BLOCK_TYPE.ICE);
    }
    void PreDoExecute()
    {
        DKUtils.InitBlockMask();
        resetTempTalentValue();
        DKUtils.ResetAllShield();
        DKBlockBoard.current.SetBlockMask(true);
        // selectSlots is replaced here by the board's current selection; later steps read it, and
        // DestoryAllSelectedBlock clears it at the end.
        selectSlots = DKBlockBoard.current.getSelectedSlots();
        DKBlockBoard.current.talentPlaceHolder.Clear();
    }

    void ResetAllBlockFall()
    {
        DKSlot temp;
        DKSlot[,] slots = DKBlockManager.Slots;
        int length0 = slots.GetLength(0);
        int length1 = slots.GetLength(1);
        for (int i = 0; i < length0; i++)
        {
            for (int j = 0; j < length1; j++)
            {
                temp = slots[i, j];
                // Null slots and slots without data are skipped; every occupied slot gets isFall
                // false and s1 zero before the new clear-up begins.
                if (temp != null && temp.getData() != null)
                {
                    temp.getData().isFall = false;
                    temp.getData().s1 = 0;
                }
            }
        }
    }

    public override void DoExecute()
    {
        DKUtils.DKPrint("-----------------------------------------------------------CLEARUP----------------------------------------------------------------", "cyan");
        ResetAllBlockFall();
        DKBlockBoard.current.bbStatus = BB_STATUS.CLEARUP;
        DKBlockBoard.current.clearupStartTime = Time.realtimeSinceStartup;
        PreDoExecute();
        
        if (selectSlots != null && selectSlots.Count > 0)
        {
            // The type comes from the first selected slot and is read before
            // DestoryAllSelectedBlock empties the list. Example: with five selected slots, the
            // clears run about 0.04 s apart, the attack fires at 0.5 s, and DoDone and OnComplete
            // follow at about 1.0 s.
            BLOCK_TYPE type = selectSlots[0].getData().realBlockType;
            if (DKBlockManager.AddBlockActionInHandleList(uid, "Clearup doexecute"))
            {
                BattleModel.Instance.Move--;

                DKBlockBoard.current.DoStartCoroutine(ShowAttackText());

                DKBlockBoard.current.DoStartCoroutine(DestoryAllSelectedBlock());

                DKBlockBoard.current.DoStartCoroutine(ConstTimeToAttack(type, GetSelectedAmount()));
            }
        }
    }

    public IEnumerator ConstTimeToAttack(BLOCK_TYPE type, int amount)
    {
        yield return new WaitForSeconds(0.5f);
        if (DKBlockBoard.current.battleSceneControl != null)
        {
            DKBlockBoard.current.DoStartCoroutine(ShowSkillText());

            DKBlockBoard.current.XK_DoAttack(type);

            DKBlockBoard.current.lastAtkBlockType = type;

            yield return new WaitForSeconds(waitTimeForFallBlock);
            DoDone(uid);

            OnComplete();
        }
    }

    public int GetSelectedAmount()
    {
        // A null list is replaced with an empty one, so later code that touches selectSlots does
        // not meet null, and the count is 0.
        if (selectSlots == null)
        {
            selectSlots = new List<DKSlot>();
            return 0;
        }
        else
        {
            return selectSlots.Count;
        }
    }

    #region CLEAR

    private void clearAllSelectBlockLine()
    {
        if (selectSlots != null)
        {
            foreach (DKSlot temp in selectSlots)
            {
                temp.RemoveLineEffect();
            }
        }
    }

    #endregion

    /// <summary>
    /// Shows the attack text.
    /// </summary>
    /// <returns>The attack text.</returns>
    IEnumerator ShowAttackText()
    {
        // The delay comes from battle common data, and the quality label is shown only if the
        // board returns a UI for ATTACK_QUALITY.
        yield return new WaitForSeconds(DKBattlePool.current.commonData.battleCommon.AtkLabelShowWaitTime);
        DKBaseUI ui = null;
        if (DKBlockBoard.current.tryToGetUIAction(ATTACK_UI_TYPE.ATTACK_QUALITY, out ui))
        {
            ui.DoShow();
        }
    }


    /// <summary>
    /// Shows the skill text.
    /// </summary>
    /// <returns>The skill text.</returns>
    IEnumerator ShowSkillText()
    {
        // Waits one frame before it looks up the ATTACK_STATUS UI.
        yield return null;
        DKBaseUI ui = null;
        if (DKBlockBoard.current.tryToGetUIAction(ATTACK_UI_TYPE.ATTACK_STATUS, out ui))
        {
            ui.DoShow();
        }
    }


    /// <summary>
    /// Destories the all selected block.
    /// </summary>
    /// <returns>The all selected block.</returns>
    public IEnumerator DestoryAllSelectedBlock()
    {
        DKBlockBoard.current.tempDirtyFlags.Clear();
        if (selectSlots != null && selectSlots.Count > 0)
        {
            // update level step
            DKLevel.current.levelData.currentStep++;

            // The count passed here includes null entries, while the loop below skips them without
            // any delay.
            DKBlockBoard.current.SetDestroyBlockCount(selectSlots.Count);
            clearAllSelectBlockLine();
            for (int i = 0; i < selectSlots.Count; i++)
            {
                if(selectSlots[i] != null && selectSlots[i].getData() != null)
                {
                   selectSlots[i].getData().DoClearup();

                   yield return new WaitForSeconds(0.04f);
                }
            }
        }

        DKBlockBoard.current.ResetSelectList2();
        selectSlots.Clear();
    }
}
