/*
 * Hosts the friend screen and switches among three child panels: my friends, add friend and delete
 * friend, with one visible at a time. showPanel records the current panel, hides all three, shows
 * the chosen one and refreshes the buttons. Binding clears FriendModel and subscribes to its
 * Update event and to connection loss; disposal removes both listeners. Back returns to the friend
 * list from a sub-panel, or closes the screen when already on the list.
 */
using UnityEngine;
using KLib;

[UINavigation("Friend/ui_friendPanel", NavigationType = UINavigationType.Panel, WithLayerMask = false)]
public class UIFriendPanel : PanelEx<object>
{
    GameObject btn_back;
    UIButton btn_addFriend;
    UIButton btn_delFriend;
    GameObject news;
    UILabel txt_newsCount;

    UIFriendPanel_addFriend panel_addFriend;
    UIFriendPanel_delFriend panel_delFriend;
    UIFriendPanel_myFriend panel_myFriend;
    Component curPanel;

    protected override void onBindComplete()
    {
        base.onBindComplete();
        FriendModel.Instance.Clear();
        Net.Instance.lockUI = true;
        // The add request from the my-friend panel goes through showPanel so that curPanel and the
        // button states stay consistent.
        panel_myFriend.OnShowAddFriend += () => { showPanel(panel_addFriend); };//显示添加好友

        UIMainPanel.TopVisible = true;
        UIMainPanel.CenterVisible = true;
        FriendModel.Instance.AddEventListener("Update", updateView);
        GlobalEventDispatcher.AddEventListener("ConnectionClosed", onConnectionClosed); 
    }
    void onConnectionClosed(KEvent evt)
    {
        // doClose is passed as the alert's callback.
        GameFunction.Alert("连接已断开", doClose); 
    }
    protected override void onStart()
    {
        base.onStart(); 
        int count = FriendModel.Instance.FriendMessageNewsCount;
        // The news badge is hidden when the count is zero.
        news.SetActive(count > 0);
        txt_newsCount.SafeSetText(count);
    }

    void updateView(KEvent evt = null)
    {
        bool hasFriend = FriendModel.Instance.FriendList.Count > 0;
        // curPanel is assigned in showPanel before this refresh runs. Add is disabled while on the
        // add panel; delete also needs at least one friend.
        bool isCurFriend = (curPanel.gameObject == panel_addFriend.gameObject);
        btn_addFriend.isEnabled = !isCurFriend;
        btn_delFriend.isEnabled = hasFriend && !isCurFriend;

    }
    protected override void onData()
    {
        base.onData();
    } 

    protected override void onActive()
    {
        base.onActive();
        // Every activation resets the screen to the friend list.
        showPanel(panel_myFriend);
    }

    void showPanel(MonoBehaviour panel)
    {
        curPanel = panel;
        panel_myFriend.SafeSetActive(false);
        panel_addFriend.SafeSetActive(false);
        panel_delFriend.SafeSetActive(false);
        panel.SafeSetActive(true);
        updateView();
    }
    private void btn_back_ClickHandler(GameObject btn)
    {
        if (panel_addFriend.gameObject.activeSelf || panel_delFriend.gameObject.activeSelf)
        {
            showPanel(panel_myFriend);
        }
        else
        {
            doClose();
        }
    }

    void doClose()
    {
        UINavigation.GoBack();
        // After going back, the gate select screen is asked to recompute the main panel's
        // visibility.
        UIGateSelect.Current.updateMainPanelVisible();
    }
    private void btn_addFriend_ClickHandler(GameObject btn)
    {
        // Opening the add panel clears the news badge.
        news.SetActive(false); 
        showPanel(panel_addFriend);
    }
    private void btn_delFriend_ClickHandler(GameObject btn)
    {
        showPanel(panel_delFriend);
    }


    protected override void onSleep()
    {
        base.onSleep();
    }
    protected override void onDispose()
    {
        base.onDispose();
        FriendModel.Instance.RemoveEventListener("Update", updateView);
        GlobalEventDispatcher.RemoveEventListener("ConnectionClosed", onConnectionClosed); 
    }
} 
