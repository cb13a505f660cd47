/*
 * Shows the friend ranking list with collect-all and give-all energy buttons. Activation
 * subscribes to FriendModel Update and requests the list, and sleep unsubscribes. updateView
 * rebuilds the items from FriendRankList and shows the no-friend notice when that list is empty.
 * Info_Update, held from bind to dispose, only refreshes whether the two buttons are enabled, from
 * CanGet and CanGive.
 */
using System; 
using System.Collections.Generic;
using UnityEngine;
using KLib;

public class UIFriendPanel_myFriend : PanelEx<object>
{
    UIGrid grid;
    GameObject prefab_item; 
    UIButton btn_getAll;
    UIButton btn_giveAll;
    GameObject noFriend;
    GameObject btn_addFriend;

    List<UIFriendItem> list_item = new List<UIFriendItem>();
    public event Action OnShowAddFriend;
    protected override void onBindComplete()
    {
        base.onBindComplete();
        prefab_item.SetActive(false);
        FriendModel.Instance.AddEventListener("Info_Update", onInfo_Update);
    }

    void updateView(KEvent evt = null)
    {
        btn_getAll.isEnabled = FriendModel.Instance.CanGet;
        btn_giveAll.isEnabled = FriendModel.Instance.CanGive;
        List<FriendInfo> flist = FriendModel.Instance.FriendRankList;
        bool hasFried = flist.Count > 0;
        // The grid and the empty notice are mutually exclusive.
        grid.SafeSetActive(hasFried);
        noFriend.SetActive(!hasFried);
        grid.ClearAllChild();
        // list_item is cleared together with the grid so it matches the items on screen.
        list_item.Clear();
        if (hasFried)
        {
            for (int i = 0; i < flist.Count; ++i)
            {
                GameObject obj = UnityEngine.Object.Instantiate(prefab_item) as GameObject;
                obj.SetActive(true);
                grid.AddChild(obj.transform);
                obj.transform.localScale = Vector3.one;
                UIFriendItem item = obj.GetComponent<UIFriendItem>();
                item.Data = flist[i];
                list_item.Add(item);
            }
            grid.GetComponent<UIScrollView>().ResetPosition();
        }
    }

    void onInfo_Update(KEvent evt)
    {
        btn_getAll.isEnabled = FriendModel.Instance.CanGet;
        btn_giveAll.isEnabled = FriendModel.Instance.CanGive;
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
        // Paired with the removal in onSleep, so the list redraws only while this panel is active.
        FriendModel.Instance.AddEventListener("Update", updateView);
        FriendModel.Instance.RequestFriendList();
    }

    private void btn_getAll_ClickHandler(GameObject btn)
    {
        // Collecting is blocked at full energy: Power 100 with MaxPower 100 shows the alert and
        // sends nothing.
        if (GameModel.Instance.Power >= GameModel.Instance.MaxPower)
        {
            GameFunction.Alert("您体力已满，请消耗后再领取噢~");
            return;
        }
        FriendEnergyRequest p = FriendEnergyRequest.instance();
        // A type 1 collect request carries the current energy and its limit; the type 2 give
        // request below carries neither.
        p.setType(1);
        p.setCurrentPower(GameModel.Instance.Power);
        p.setPowerLimit(GameModel.Instance.MaxPower);
        Net.Instance.sendMsg(p, true);
    }
    private void btn_giveAll_ClickHandler(GameObject btn)
    {
        FriendEnergyRequest p = FriendEnergyRequest.instance();
        p.setType(2);
        Net.Instance.sendMsg(p, true);
    }
    private void btn_addFriend_ClickHandler(GameObject btn)
    {
        // The parent friend panel responds by switching to the add panel.
        OnShowAddFriend();
    }
    protected override void onSleep()
    {
        base.onSleep();
        FriendModel.Instance.RemoveEventListener("Update", updateView);
    }
    protected override void onDispose()
    {
        base.onDispose();
        FriendModel.Instance.RemoveEventListener("Info_Update", onInfo_Update);
    } 
}
