/*
 * Shows the friend message list. Activation asks FriendModel to fetch messages, and the
 * FriendMessage_Update event, subscribed from bind to dispose, rebuilds the grid with one item per
 * message cloned from the hidden prefab.
 */
using UnityEngine;
using System.Collections.Generic; 
using System; 
using KLib;
public class UIFriendPanel_friendMessage : PanelEx<object>
{
    UIGrid grid;
    GameObject prefab_item;

    protected override void onBindComplete()
    {
        base.onBindComplete();
        prefab_item.SetActive(false);
        FriendModel.Instance.AddEventListener("FriendMessage_Update", updateView);
    }
    void updateView(KEvent evt = null)
    {
        List<FriendMessage> flist = FriendModel.Instance.FriendMessageList;
        // Old items are removed first, so each update shows only the current list.
        grid.ClearAllChild();
        for (int i = 0; i < flist.Count; ++i)
        {
            GameObject obj = UnityEngine.Object.Instantiate(prefab_item) as GameObject;
            obj.SetActive(true);
            grid.AddChild(obj.transform);
            obj.transform.localScale = Vector3.one; 
            UIFriendMessageItem item = obj.GetComponent<UIFriendMessageItem>();
            item.Data = flist[i];
        }
        // Scrolls back to the start after the rebuild.
        grid.GetComponent<UIScrollView>().ResetPosition();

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
        // The grid is redrawn only when the model raises FriendMessage_Update, not here.
        FriendModel.Instance.RequestFriendMessage();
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
        FriendModel.Instance.RemoveEventListener("FriendMessage_Update", updateView);
    } 
}
