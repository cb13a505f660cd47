/*
 * Dialog for refilling power or raising its cap with gold. Both buttons check funds first, then
 * playAddMovie locks the UI and plays a clip. The clip's fly event sends an icon to the power
 * display, and only when that move ends is gold deducted and power changed. isPlaying keeps both
 * buttons disabled until the clip finishes.
 */
using UnityEngine;
using KLib;
using DG.Tweening;

[UINavigation("Main/ui_rechargePowerPanel", NavigationType = UINavigationType.Dialog,TransitionIn = null,TransitionOut = null)]
public class UIRechargePowerPanel : PanelEx<object> {

	SpinePlayer movie;
	GameObject btn_close;
	GameObject btn_blank;
	UIButton btn_addPower;
	UIButton btn_addMaxPower;

	UILabel txt_gold;
	UILabel txt_addPower;
	UILabel txt_addMaxPower;
	UILabel txt_powerCD;
	UILabel txt_power;
	UISlider progress_power;

	GameObject powerIconStart;
	GameObject powerIconEnd;

	Vector3 startScale;

	GameModel gameModel = GameModel.Instance;

	bool isPlaying;

	protected override void onBindComplete () {
		base.onBindComplete();

		gameModel.AddEventListener("Update",updateView);
		updateView();
		InvokeRepeating("updatePowerCD",0,0.3f);

		// The icon stays hidden at zero scale until a fly event, and startScale restores it.
		startScale = powerIconStart.transform.localScale;

		powerIconStart.transform.localScale = Vector3.zero;

	}

	void updateView(KEvent evt = null){

		txt_gold.SafeSetText("你拥有："+gameModel.Gold);
		txt_addPower.SafeSetText(GlobalValues.GameConfig.AddPowerCost);
		txt_addMaxPower.SafeSetText(GlobalValues.GameConfig.AddMaxPowerCost);
		txt_power.SafeSetText(gameModel.Power + "/" + gameModel.MaxPower);

		// Float division, so 3 of 10 power gives 0.3 rather than 0.
		progress_power.value = (float)gameModel.Power/gameModel.MaxPower;

		updatePowerCD();


		// A refill does nothing useful at full power, and neither purchase can start while a clip
		// plays.
		btn_addPower.isEnabled = !isPlaying && gameModel.Power < gameModel.MaxPower;
		btn_addMaxPower.isEnabled = !isPlaying;





	}
	void updatePowerCD(){
		if(gameModel.Power == gameModel.MaxPower){
			txt_powerCD.SafeSetText(string.Empty);
		}else{
			txt_powerCD.SafeSetText(TimeUtils.parseSecondToTimeString((uint)gameModel.AddPowerCD,"$(minute):$(second)"));
		}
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

	void btn_close_ClickHandler(GameObject btn) {
		UINavigation.GoBack();
	}

	void btn_blank_ClickHandler(GameObject btn) {
		UINavigation.GoBack();
	}

	void playAddMovie(string movieName,System.Action OnComplete){

		GameObject ui = GameFunction.LockUI();

		movie.Play(movieName);
		isPlaying = true;

		// When the clip ends, the looping idle clip resumes and the buttons are re-enabled.
		movie.OnPlayCompleteOnce += (aaa)=>{
			movie.Play("1",true);
			isPlaying = false;
			updateView();
		};

		movie.OnEventOnce += (type,evt)=>{
			Logger.Log("OnEvent",type);

			// Other clip events are ignored; only fly starts the icon flight.
			if(type != "fly"){
				return;
			}

			powerIconStart.transform.localPosition = Vector3.zero;
			powerIconStart.transform.localScale = startScale;

			powerIconStart.transform.DOMove(powerIconEnd.transform.position,0.5f).OnComplete(()=>{
				powerIconStart.transform.localScale = Vector3.zero;
				// Unlocks input and applies the purchase only after the icon arrives.
				Destroy(ui);
				OnComplete();
			});
		};


		// Disables both buttons right away, since isPlaying is now set.
		updateView();
	}

	void btn_addPower_ClickHandler(GameObject btn) {
		if(GameFunction.TryUseMoney(ItemId.Gold,GlobalValues.GameConfig.AddPowerCost,true)){

			powerIconStart.SearchChild("power").SetActive(true);
			powerIconStart.SearchChild("powerMax").SetActive(false);

			playAddMovie("2",()=>{
				// Gold is deducted here, after the animation, not when the button is pressed.
				GameFunction.DoUseMoney("体力",0,ItemId.Gold,GlobalValues.GameConfig.AddPowerCost);
				gameModel.Power = gameModel.MaxPower;
			});

		}
	}
	void btn_addMaxPower_ClickHandler(GameObject btn) {
		if(GameFunction.TryUseMoney(ItemId.Gold,GlobalValues.GameConfig.AddMaxPowerCost,true)){

			powerIconStart.SearchChild("power").SetActive(false);
			powerIconStart.SearchChild("powerMax").SetActive(true);

			playAddMovie("3",()=>{
				GameFunction.DoUseMoney("体力上限",0,ItemId.Gold,GlobalValues.GameConfig.AddMaxPowerCost);
				// Raises the cap by 3 and fills it: a cap of 10 becomes 13, with power 13.
				gameModel.MaxPower += 3;
				gameModel.Power = gameModel.MaxPower;
			});

		}
	}






	
	protected override void onSleep () {
		base.onSleep();
	}

	protected override void onDispose () {
		base.onDispose();
		gameModel.RemoveEventListener("Update",updateView);
	}

}
