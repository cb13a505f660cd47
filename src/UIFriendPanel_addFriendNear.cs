/*
 * Lists nearby players. Each activation sends a search request of type 2, and the response handler
 * rebuilds the grid from the returned entries by cloning the hidden prefab item once per entry.
 * The handler is registered with ResponseManager at bind time and unregistered on dispose.
 */
using System; 
using System.Collections.Generic;
using UnityEngine;   

public class UIFriendPanel_addFriendNear : PanelEx<object>
{ 
    public event Action OnShowSearch;
    GameObject btn_showSearch;
    UIGrid grid;
    GameObject prefab_item;

    protected override void onBindComplete()
    {
        base.onBindComplete();
        prefab_item.SetActive(false);
        ResponseManager.Instance.registerResFunc(this);
    }

    /// <summary>
    /// The search panel handles this same response too; the type field decides which of the two
    /// acts on it.
    /// </summary>
    [ResponseAttibute(10)]
    public void searchFriendRes(NetPacketResBase res)
    {
        SearchFriendResponse r = res as SearchFriendResponse;
        // Type 1 results belong to the search panel and are ignored here.
        if (r.getType() != 2)
            return;
        List<FriendInfo> flist = new List<FriendInfo>();
        foreach (var friend in r.getSearchFriendResponseItem())
        {
            flist.Add(new FriendInfo(friend.getInfo()));
        }
        // The grid is cleared before refilling, so repeated activations do not stack items.
        grid.ClearAllChild();
        for (int i = 0; i < flist.Count; ++i )
        {
            GameObject obj = UnityEngine.Object.Instantiate(prefab_item) as GameObject;
            obj.SetActive(true);
            grid.AddChild(obj.transform);
            // The scale is reset to one after the clone is parented to the grid.
            obj.transform.localScale = Vector3.one; 
            UIFriendItem item = obj.GetComponent<UIFriendItem>();
            item.Data = flist[i];
        } 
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
        SearchFriendRequest p = SearchFriendRequest.instance();
        p.setType(2);
        Net.Instance.sendMsg(p, true);
    }

    private void btn_showSearch_ClickHandler(GameObject btn)
    {
        // Asks the add-friend container to switch to the search view.
        OnShowSearch();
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
