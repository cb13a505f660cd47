/*
 * Shop dialog for gold or gem, chosen by its ItemId data. It binds five fixed item slots,
 * refreshes balances on GameModel updates and slot contents on ShopModel updates, and closes with
 * an alert when the connection drops. All three listeners are removed in onDispose.
 */
using UnityEngine;
using System.Collections.Generic;
using KLib;

[UINavigation("ui_shopPanel", NavigationType = UINavigationType.Dialog,DisablePrevPanel = true,TransitionIn = null,TransitionOut = null)]
public class UIShopPanel : PanelEx<ItemId> {

	GameObject btn_close;
	GameObject btn_blank;

	GameObject go_gold;
	GameObject go_gem;
	GameObject bg_gold;
	GameObject bg_gem;

	List<UIShopItem> list_item = new List<UIShopItem>();

	protected override void onBindComplete () {
		base.onBindComplete();

		// Expects children item_0 to item_4; a slot without a UIShopItem gets one added.
		for(int i =0;i < 5;i++){
			GameObject item = (this).SearchChild("item_" + i);
			UIShopItem itemComponent = item.GetComponentOrAdd<UIShopItem>();
			list_item.Add(itemComponent);
		}


		GameModel.Instance.AddEventListener("Update",updateView);
		updateView();


		ShopModel.Instance.AddEventListener("Update",updateItems);
		GlobalEventDispatcher.AddEventListener("ConnectionClosed",onConnectionClosed);
	}

	void onConnectionClosed(KLib.KEvent evt) {
		// Closes first, then shows the disconnect alert.
		doClose();
		GameFunction.Alert("连接已断开",null);
	}


	void updateView(KLib.KEvent evt = null){
		go_gold.SearchChild("txt_num").GetComponent<UILabel>().SafeSetText( GameModel.Instance.Gold);
		go_gem.SearchChild("txt_num").GetComponent<UILabel>().SafeSetText(GameModel.Instance.Gem);
	}

	void updateItems(KLib.KEvent evt = null){
		List<ShopListResponse.ShopListResponseItem> list_shopData = ShopModel.Instance.GetShopList(Data);
		for(int i = 0;i < list_item.Count;i++){
			// A shorter list logs an error and leaves later slots unchanged: with 3 entries,
			// item_3 and item_4 keep their old data.
			if(i >= list_shopData.Count){
				Logger.LogError("shopList数量不足！",Data);
				break;
			}

			list_item[i].Data = list_shopData[i];
		}

	}

	protected override void onStart () {
		base.onStart();




	}

	protected override void onData () {
		base.onData();

		// Any ItemId other than Gold shows the gem view.
		bool isGold = (Data == ItemId.Gold) ;


		go_gold.SetActive(isGold);
		bg_gold.SetActive(isGold);
		go_gem.SetActive(!isGold);
		bg_gem.SetActive(!isGold);


		foreach (var item in list_item) {
			item.changeState(isGold);
		}

		// updateItems runs at once with whatever ShopModel holds now; ShopModel Update events
		// refill the slots again.
		ShopModel.Instance.RequestShopList();
		updateItems();

	}

	protected override void onActive () {
		base.onActive();

	}

	void doClose(){
		UINavigation.GoBack();
	}

	void btn_close_ClickHandler(GameObject btn) {
		doClose();

	}
	void btn_blank_ClickHandler(GameObject btn) {
		doClose();
	}

	




	protected override void onSleep () {
		base.onSleep();
	}

	protected override void onDispose () {
		base.onDispose();
		GameModel.Instance.RemoveEventListener("Update",updateView);
		ShopModel.Instance.RemoveEventListener("Update",updateItems);
		GlobalEventDispatcher.RemoveEventListener("ConnectionClosed",onConnectionClosed);
	}


}
