/*
 * One shop slot filled from a shop list entry: shows the item count, writes the final price into
 * every label under cost, and starts an SDK payment for that entry on buy.
 */
using UnityEngine;
using KLib;

public class UIShopItem : PanelEx<ShopListResponse.ShopListResponseItem> {

	UILabel txt_num;
	UIButton btn_buy;
	GameObject cost;
	bool isGold;

	protected override void onBindComplete () {
		base.onBindComplete();
	}

	public void changeState(bool isGold){
		// Only stores the currency flag.
		this.isGold = isGold;

	}

	protected override void onStart () {
		base.onStart();
	}

	protected override void onData () {
		base.onData();



		txt_num.SafeSetText(Data.getItemNum());
		cost.SetAllUILabelText(Data.getFinalPrice().ToString());
	}

	protected override void onActive () {
		base.onActive();
	}

	void btn_buy_ClickHandler(GameObject btn) {
		SDKLogic.DoPay(Data);

	}

	protected override void onSleep () {
		base.onSleep();
	}

	protected override void onDispose () {
		base.onDispose();
	}

}
