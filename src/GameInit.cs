/*
 * Startup wiring run in Awake. It sets the frame rate, registers the NGUI root and camera, finds
 * the effect layer and both masks by name and hides the masks, loads every LangVO text into a
 * zh_cn language pack, and applies the saved mute settings.
 */
using UnityEngine;
using KLib;


public class GameInit : MonoBehaviour {

	public void Awake()
	{
        SDKLogic.SetOpenLog(false);
        Application.targetFrameRate = GlobalValues.GlobalFrameRate;
		GlobalValues.IsRealPlay=true;
		UINavigation.RegisterUIRoot(FindObjectOfType<UIRoot>());
		GlobalValues.MainUICamera = FindObjectOfType<UICamera> ().GetComponent<Camera> ();
		GlobalValues.UIEffectLayer= GameObject.Find ("UIEffectLayer");
		GlobalValues.ServerUIMask= GameObject.Find ("ServerUIMask");
		GlobalValues.UIGlobalMask= GameObject.Find ("UIGlobalMask");

		// GameObject.Find only locates active objects, so both masks must start active in the
		// scene and are hidden here.
		GlobalValues.ServerUIMask.SetActive (false);
		GlobalValues.UIGlobalMask.SetActive (false);

		var pack= new KLib.LanguagePack("zh_cn");
		foreach(var vo in LangVO.GetVOList())
		{
			pack.AddText(vo.Id,vo.Text);
		}

		I18NTextManager.AddLang (pack);

		UpdateSoundSetting ();
	}

	public static void UpdateSoundSetting()
	{
		SoundManager.SetMute (SoundLayer.BackgroundMusic, GameData.SettingData.disableMusic);
		SoundManager.SetMute (SoundLayer.UI, GameData.SettingData.disableSound);
		SoundManager.SetMute (SoundLayer.Effect, GameData.SettingData.disableSound);
		
	}

}
