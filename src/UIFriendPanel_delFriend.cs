/*
 * Lets the player pick friends to remove. updateView rebuilds one selectable item per friend from
 * FriendModel, skipping the player's own entry, and disables delete when the list is empty.
 * Select-top-ten clears every selection and then selects up to the first ten items. Delete sends
 * one request listing the ids of all selected items. The list listens to FriendModel Update only
 * between activation and sleep.
 */
using System; 
using System.Collections.Generic;
using UnityEngine;
using KLib;

public class UIFriendPanel_delFriend : PanelEx<object>
{
    UIGrid grid;
    GameObject prefab_item; 
    UIButton btn_selectTopTen;
    UIButton btn_selectNone;
    UIButton btn_del;
    List<UIFriendItem_del> list_item;
    int curIndex;

    protected override void onBindComplete()
    {
        base.onBindComplete();
        prefab_item.SetActive(false);
    }

    void updateView(KEvent evt = null)
    {
        // Stops any Invoke scheduled on this behaviour, such as createNext, and resets the index
        // that createNext reads before the rebuild.
        CancelInvoke();
        curIndex = 0;
        List<FriendInfo> flist = FriendModel.Instance.FriendList;
        btn_del.isEnabled = flist.Count > 0;
        // list_item is replaced, not cleared, so it only ever holds the items created in this
        // rebuild.
        list_item = new List<UIFriendItem_del>();
        grid.ClearAllChild();
        for (int i = 0; i < flist.Count; ++i) {
            if (flist[i].Id == FriendModel.Instance.MyFriendID)
            {
                continue;
            }
            GameObject obj = UnityEngine.Object.Instantiate(prefab_item) as GameObject;
            obj.SetActive(true);
            grid.AddChild(obj.transform);
            obj.transform.localScale = Vector3.one; 
            UIFriendItem_del item = obj.GetComponent<UIFriendItem_del>();
            item.Data = flist[i];
            list_item.Add(item);
        }
        grid.GetComponent<UIScrollView>().ResetPosition();

    }
    /// <summary>
    /// Adds one item per call from FriendList at curIndex. When the index passes the end, it
    /// cancels its own invokes.
    /// </summary>
    void createNext()
    {
        List<FriendInfo> flist = FriendModel.Instance.FriendList;
        if (curIndex >= flist.Count)
        {
            CancelInvoke();
            return;
        }
        GameObject obj = UnityEngine.Object.Instantiate(prefab_item) as GameObject;
        obj.SetActive(true);
        grid.AddChild(obj.transform);
        obj.transform.localScale = Vector3.one;
        UIFriendItem_del item = obj.GetComponent<UIFriendItem_del>();
        item.Data = flist[curIndex];
        list_item.Add(item);
        curIndex++;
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
        updateView();

        // The listener is added after the first draw and removed in onSleep.
        FriendModel.Instance.AddEventListener("Update", updateView);
    }

    private void btn_selectTopTen_ClickHandler(GameObject btn)
    {
        foreach (var item in list_item)
        {
            item.Selected = false;
        }
        // With 4 items all four are selected; with 15, only the first ten are.
        for (int i = 0; i < 10; i++)
        {
            if (i >= list_item.Count)
                break;
            list_item[i].Selected = true;
        }
        grid.GetComponent<UIScrollView>().ResetPosition();
    }
    private void btn_selectNone_ClickHandler(GameObject btn)
    {

    }
    private void btn_del_ClickHandler(GameObject btn)
    {
        DelFriendRequest p = DelFriendRequest.instance();
        var itemList = p.getDelFriendRequestItem();
        // If nothing is selected, the request is still sent with an empty list.
        foreach (var item in list_item)
        {
            if (item.Selected)
            {
                DelFriendRequest.DelFriendRequestItem i = new DelFriendRequest.DelFriendRequestItem();
                i.setFriendID(item.Data.Id);
                itemList.AddLast(i);
            }
        }
        Net.Instance.sendMsg(p, true);
    }

    protected override void onSleep()
    {
        base.onSleep();
        FriendModel.Instance.RemoveEventListener("Update", updateView);
    }
    protected override void onDispose()
    {
        base.onDispose(); 
    } 
}
