/*
 * Static holder for game-wide constants, the scene objects that GameInit fills in, and the first
 * ConfigVO entry. The static constructor computes the UI size that fits the screen at a fixed
 * 1280-unit height.
 */
using UnityEngine;
using KLib;

public class GlobalValues
{

	public const int GameReferHeight = 1280;
	public const int GlobalFrameRate = 50;
	public const int BattleFrameRate = 40;

	public static bool IsDebugOpen;

	public static bool IsRealPlay;



	public static Camera MainUICamera;

	static Vector2 _UIFullScreenSize;
	public static int UIFullScreenHeight{get{return (int)_UIFullScreenSize.y;}}
	public static int UIFullScreenWidth{get{return (int)_UIFullScreenSize.x;} }


	static GlobalValues()
	{

		if (Application.isEditor) {
			IsDebugOpen=true;	
		}
		_GameConfig= ConfigVO.GetVOList()[0];

		// Example: a 1080x1920 screen gives a scale of 1.5 and a 720x1280 UI; a 1920x1080 screen
		// gives 0.84375 and a 2276x1280 UI.
		float scale = (float)Screen.height/GlobalValues.GameReferHeight;
		_UIFullScreenSize.x = (int)Mathf.Round (Screen.width / scale);
		
		_UIFullScreenSize.y = (int)Mathf.Round (Screen.height / scale);

	}

	public static GameObject UIEffectLayer;
	public static GameObject UIGlobalMask;

	public static GameObject ServerUIMask;

	static ConfigVO _GameConfig;
	public static ConfigVO GameConfig
	{
		get{ return _GameConfig;}
	}


	public static void SetUILock(bool isLock)
	{
		UIGlobalMask.SetActive (isLock);
	}

}
