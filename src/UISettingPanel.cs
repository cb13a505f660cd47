/*
 * Music and sound toggles plus an archive button. The disable markers hold the state: a click
 * flips a marker, and updateSetting copies both into SettingData, applies the sound setting,
 * re-syncs the view and saves.
 */
using UnityEngine;
using KLib;

[UINavigation("Main/ui_settingPanel", NavigationType = UINavigationType.Dialog,TransitionIn = null,TransitionOut = null)]
public class UISettingPanel : PanelEx<object> {

	GameObject btn_close;
	GameObject btn_music;
	GameObject disable_music;
	GameObject btn_sound;
	GameObject disable_sound;
	GameObject btn_archived;
	SettingData settingData = GameData.SettingData;


	protected override void onBindComplete () {
		base.onBindComplete();

		updateView();
	}


	void updateView(){
		// An active marker means that channel is disabled.
		disable_music.SetActive(settingData.disableMusic);
		disable_sound.SetActive(settingData.disableSound);
	}

	void updateSetting(){
		settingData.disableMusic = disable_music.activeSelf;
		settingData.disableSound = disable_sound.activeSelf;

		// Applies the changed flags before saving, so the new state takes effect at once.
		GameInit.UpdateSoundSetting();

		updateView();

		GameData.Save(false);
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

	void btn_music_ClickHandler(GameObject btn) {
		disable_music.SetActive(!disable_music.activeSelf);
		updateSetting();
	}
	void btn_sound_ClickHandler(GameObject btn) {
		disable_sound.SetActive(!disable_sound.activeSelf);
		updateSetting();
	}
	void btn_archived_ClickHandler(GameObject btn) {
		if(SDKLogic.HasLogin(true)){

			// Needs a login; it only requests the archive info from Net.
			Net.Instance.CheckArchivedInfo();

		}
		
	}

	void btn_close_ClickHandler(GameObject btn)	{
		UINavigation.GoBack();
	}
	
	protected override void onSleep () {
		base.onSleep();
	}

	protected override void onDispose () {
		base.onDispose();
	}
}
