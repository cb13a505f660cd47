/*
 * Add-friend container that switches between the search view and the nearby view, one active at a
 * time, through events each child raises. It also shows the friend count against a fixed cap of
 * 100. That count is refreshed on FriendModel's Update event from onStart until disposal.
 */
using UnityEngine;
using KLib;

public class UIFriendPanel_addFriend : PanelEx<object>
{
    UIFriendPanel_addFriendSearchPanel search;
    UIFriendPanel_addFriendNear near;
    UILabel txt_friendNum;
    protected override void onBindComplete()
    {
        base.onBindComplete();
        search.OnShowNear += () => { showPanel(false); };
        near.OnShowSearch += () => { showPanel(true); };
    }

    void updateView(KEvent evt = null)
    {
        // For example, 12 friends shows "12/100".
        txt_friendNum.text = FriendModel.Instance.FriendList.Count + "/" + 100;
    }

    protected override void onStart()
    {
        base.onStart();
        // The container always opens on the search view.
        showPanel(true);
        FriendModel.Instance.AddEventListener("Update", updateView);
        updateView();
    }

    void showPanel(bool isSearch)
    { 
        search.SafeSetActive(isSearch);
        near.SafeSetActive(!isSearch);
    }

    protected override void onData()
    {
        base.onData();
    } 

    protected override void onActive()
    {
        base.onActive();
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
        FriendModel.Instance.RemoveEventListener("Update", updateView);
    } 
}
