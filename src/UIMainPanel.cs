/*
 * Persistent top bar showing power, counters and currency, with shortcuts to the shop, settings,
 * friends, check-in and power recharge. The first instance to bind becomes the static instance,
 * survives scene loads and refreshes on GameModel Update events; later instances are not wired.
 * Counters animate toward new values, and a repeating timer keeps the power countdown current.
 */
using UnityEngine;
using System.Collections.Generic;
using KLib;
using DG.Tweening;

public class UIMainPanel : PanelEx<object> {

	GameObject go_top;
	GameObject go_center;

	UILabel txt_vitality;
	UILabel txt_vitalityTime;
	UILabel txt_monster;
	UILabel txt_ultraman;
	UILabel txt_gold;
	UILabel txt_gem;

	GameObject sp_monster;
	GameObject sp_ultraman;
	GameObject sp_gold;
	GameObject sp_gem;
	GameObject sp_vitality;
	GameObject btn_setting;
	GameObject btn_friend;
	GameObject btn_checkIn;




	GameModel gameModel = GameModel.Instance;

	bool numAnimation;

	Dictionary<UILabel , Tween> dic_tween = new Dictionary<UILabel, Tween>();

	public delegate bool BackHandler();

	int startDepth;

	protected override void onInit () {
		recursivelyDepth = 4;
	}


	static UIMainPanel instance;
	public static UIMainPanel Instance{
		get {
			return instance;
		}
	}


	protected override void onBindComplete () {
		base.onBindComplete();

		// Only the first panel registers; the static visibility properties act on it and need it
		// to be set.
		if(instance == null){
			instance = this;
			DontDestroyOnLoad(gameObject);

			gameModel.AddEventListener("Update",updateView);
			updateView();

			InvokeRepeating("updatePowerCD",0,0.3f);

			// Set after the first updateView, so the initial values appear without animation and
			// leave numeric text for later tweens to parse.
			numAnimation = true;
			startDepth = GetComponent<UIPanel>().depth;
		}
	}




	void updateView(KLib.KEvent evt = null){

		txt_vitality.SafeSetText(gameModel.Power + "/" + gameModel.MaxPower);


		setTextNum(txt_monster,gameModel.Monster);
		setTextNum(txt_ultraman,gameModel.Ultraman);
		setTextNum(txt_gold,gameModel.Gold);
		setTextNum(txt_gem,gameModel.Gem);

		updatePowerCD();
	}

	void updatePowerCD(){
		if(gameModel.Power == gameModel.MaxPower){
			txt_vitalityTime.SafeSetText(string.Empty);
		}else{
			// Empty when power is full; otherwise AddPowerCD seconds are shown as minute:second.
			txt_vitalityTime.SafeSetText(TimeUtils.parseSecondToTimeString((uint)gameModel.AddPowerCD,"$(minute):$(second)"));
		}
	}

	void setTextNum(UILabel txt,int num){

		// Kill(false) stops the running tween without its OnComplete, so a new value starts from
		// whatever number is currently shown.
		if(dic_tween.ContainsKey(txt)){
			dic_tween[txt].Kill(false);
		}

		if(!numAnimation){
			txt.SafeSetText(num);
			return;
		}

		// Reads the current value from the label, so the text must be numeric.
		float curNum = System.Convert.ToSingle(txt.text);


		// Counts at 1400 per second: going from 100 to 1500 takes 1 second, and equal values give
		// zero duration.
		float duration = Mathf.Abs(num - curNum) / 1400;//time 1400/s


		Tweener tween = DOTween.To((n)=>{
			curNum = n;
			txt.SafeSetText( Mathf.RoundToInt(curNum));
		},curNum,num,duration).OnComplete(()=>{
				txt.SafeSetText(num);
			});

		dic_tween[txt] = tween;


	}




	public void BringToFront(){
		// Raises this panel above others; ResetDepth returns it to the depth captured at binding.
		SetDepth(3000);
	}

	public void SetDepth(int depth){
		UIPanel panel = GetComponent<UIPanel>();
		panel.depth = depth;
		panel.sortingOrder = depth;
	}

	public void ResetDepth(){
		SetDepth(startDepth);
	}





	protected override void onStart () {
		base.onStart();
	}

	protected override void onData () {
		base.onData();
	}

	protected override void onActive () {
		base.onActive();
	}

	protected override void onSleep () {
		base.onSleep();
	}

	protected override void onDispose () {
		base.onDispose();
	}

	public static bool TopVisible {
		get {
			return instance.go_top.activeSelf;
		}

		set {
			instance.go_top.SetActive(value);
		}
	}

	public static bool CenterVisible {
		get {
			return instance.go_center.activeSelf;
		}

		set {
			instance.go_center.SetActive(value);
		}
	}

	public GameObject GetIcon(ItemId itemId){
		switch (itemId) {
		case ItemId.Gold:
			return sp_gold;
		case ItemId.Gem:
			return sp_gem;
		case ItemId.Monster:
			return sp_monster;
		case ItemId.Ultraman:
			return sp_ultraman;
		case ItemId.Power:
			return sp_vitality;
		// Items without an icon are logged and give null, so callers must check the result.
		default:
			Logger.Log("不存在此类型数值，返回null",itemId.ToString());
			return null;
		}
	}
		
	void sp_gold_ClickHandler(GameObject btn) {

		// The shop, friend and check-in entries need a login; settings and power recharge do not.
		if(SDKLogic.HasLogin(true)){
			//金币
			UINavigation.NavigationTo<UIShopPanel>(ItemId.Gold);
		}

	}
	void sp_gem_ClickHandler(GameObject btn) {
		if(SDKLogic.HasLogin(true)){
			//金条
			UINavigation.NavigationTo<UIShopPanel>(ItemId.Gem);
		}
	}

	void btn_setting_ClickHandler(GameObject btn) {
		UINavigation.NavigationTo<UISettingPanel>();
	}

	void btn_friend_ClickHandler(GameObject btn) {
		if(SDKLogic.HasLogin(true)){
			UINavigation.NavigationTo<UIFriendPanel>();
		}
	}

	void btn_checkIn_ClickHandler(GameObject btn) {
		if(SDKLogic.HasLogin(true)){
			UINavigation.NavigationTo<DK.Hero.DKCheckInManager>();
		}
	}

	void sp_vitality_ClickHandler(GameObject btn) {
		UINavigation.NavigationTo<UIRechargePowerPanel>();

	}




}
