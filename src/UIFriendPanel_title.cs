/*
 * Header showing the player's friend rank and the energy received against its limit. It is redrawn
 * on each activation and whenever FriendModel raises Info_Update, which it listens to from bind to
 * dispose.
 */
using UnityEngine;
using KLib;

public class UIFriendPanel_title : PanelEx<object>
{
    UILabel txt_myRank;
    UILabel txt_myPower;
    protected override void onBindComplete()
    {
        base.onBindComplete();
        FriendModel.Instance.AddEventListener("Info_Update", updateView);
    }
    protected override void onStart()
    {
        base.onStart(); 
    }
    void updateView(KEvent evt = null)
    {
        txt_myRank.SafeSetText(FriendModel.Instance.MyRank); 
        // For example, PowerGet 3 with PowerGetLimit 20 shows "3/20".
        txt_myPower.text = FriendModel.Instance.PowerGet + "/" + FriendModel.Instance.PowerGetLimit;
    }
    protected override void onData()
    {
        base.onData();
    } 

    protected override void onActive()
    {
        base.onActive();
        updateView();
    }

    void _ClickHandler(GameObject btn)
    {

    }
    protected override void onSleep()
    {
        base.onSleep();
    }
    protected override void onDispose()
    {
        base.onDispose();
        FriendModel.Instance.RemoveEventListener("Info_Update", updateView);
    } 
}
