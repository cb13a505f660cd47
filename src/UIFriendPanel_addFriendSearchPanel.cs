/*
 * Searches for a player by the id typed into txt_id. The search button sends a type 1 request, and
 * the shared response handler shows the first match in friendItem, or the no-user notice when the
 * result list is empty. Before any search, the friend message list is shown in place of the result
 * area; setHasSearch switches between the two. Each activation clears the input and the previous
 * result and shows the player's own friend id.
 */
using System;
using UnityEngine; 
using KLib;

public class UIFriendPanel_addFriendSearchPanel : PanelEx<object>
{
    GameObject btn_showNear;
    UIInput txt_id;
    UILabel txt_myId;
    UIButton btn_search;
    UIFriendItem_add friendItem;
    GameObject noUser;
    GameObject go_search;
    UIFriendPanel_friendMessage friendMsg;
    public event Action OnShowNear;
    protected override void onBindComplete()
    {
        base.onBindComplete();
        ResponseManager.Instance.registerResFunc(this);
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
        txt_id.value = string.Empty;
        friendItem.SafeSetActive(false);

        noUser.SetActive(false);
        txt_myId.SafeSetText(FriendModel.Instance.MyFriendID);
        // Returns to the message view until a new search result arrives.
        setHasSearch(false);
    }
    void setHasSearch(bool value)
    {
        go_search.SetActive(value);
        friendMsg.SafeSetActive(!value);
    }
    [ResponseAttibute(10)]
    public void searchFriendRes(NetPacketResBase res)
    {
        SearchFriendResponse r = res as SearchFriendResponse;
        // Type 2 results belong to the nearby view.
        if (r.getType() != 1)
            return;
        setHasSearch(true);
        // Both result widgets are hidden first, so an earlier result does not linger.
        friendItem.SafeSetActive(false);
        noUser.SetActive(false);

        var l = r.getSearchFriendResponseItem();
        Logger.Log("searchFriendRes", l.Count);
        if (l.Count == 0)
        {
            noUser.SetActive(true);
        }
        else
        {
            friendItem.SafeSetActive(true);
            // Only the first entry is shown; the loop breaks after one item.
            foreach (var item in r.getSearchFriendResponseItem())
            {
                friendItem.Data = new FriendInfo(item.getInfo());
                break;
            }
        }
    }
    private void btn_search_ClickHandler(GameObject btn)
    {
        SearchFriendRequest p = SearchFriendRequest.instance();
        p.setType(1);
        // The text is sent as typed, including an empty string.
        p.setFriendID(txt_id.value);
        Net.Instance.sendMsg(p, true); 
    }

    private void btn_showNear_ClickHandler(GameObject btn)
    {
        OnShowNear();
    }
    protected override void onSleep()
    {
        base.onSleep();
    }
    protected override void onDispose()
    {
        base.onDispose();
        ResponseManager.Instance.unregisterResFunc(this); 
    } 
}
