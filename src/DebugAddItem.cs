/*
 * Debug entry that changes the player's count of the item in itemId by the number typed in txt_num
 * when btn_add is clicked.
 */
using UnityEngine;
using System;

public class DebugAddItem : PanelEx<object> 
{
	public ItemId itemId;
    UILabel txt_num;
    GameObject btn_add;

    protected override void onBindComplete()
    {
        base.onBindComplete();
    }

    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onData()
    {
        base.onData();
    }

    protected override void onActive()
    {
        base.onActive();
    }

    void btn_add_ClickHandler(GameObject btn)
    {
        // Convert.ToInt32 throws a FormatException on non-numeric text and an OverflowException on
        // values outside the int range.
        GameModel.Instance.ChangeItemNum(itemId, Convert.ToInt32(txt_num.text));
    }

    protected override void onSleep()
    {
        base.onSleep();
    }

    protected override void onDispose()
    {
        base.onDispose();
    }
}
