/*
 * Runs global game logic: it regenerates power once a second, pauses and resumes background music
 * with the app, enables FingerGestures only on the area-select scene, and handles debug keys.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using KLib;


public class GlobalLogic: MonoBehaviour
{
	void Start()
	{
		// Calls checkPower at once and then every second.
		InvokeRepeating ("checkPower", 0, 1);
	}

	void checkPower()
	{
		if (GameModel.Instance.Power >= GameModel.Instance.MaxPower)
						return;
		DateTime now = DateTime.Now;
		// Each due interval adds AddPowerValue and moves the deadline AddPowerCD seconds past the
		// old deadline, not past now, then recurses to catch up. Example: with a 300 s CD and 1000
		// s elapsed, power is added 4 times before the deadline is in the future again.
		if(now>= GameData.PlayerData.NextAddPowerTime)
		{
			GameModel.Instance.Power += GlobalValues.GameConfig.AddPowerValue;
			if (GameModel.Instance.Power < GameModel.Instance.MaxPower)
							GameData.PlayerData.NextAddPowerTime = GameData.PlayerData.NextAddPowerTime.AddSeconds (GlobalValues.GameConfig.AddPowerCD);
					else
							return;
			checkPower (); 
		}

	}

	public void OnApplicationPause(bool pauseStatus)
	{
		Logger.Log ("OnApplicationPause",pauseStatus);
		if (pauseStatus) {
			SoundManager.Pause(SoundLayer.BackgroundMusic);
		} else {
			SoundManager.Play(SoundLayer.BackgroundMusic);
		}
	}

	FingerGestures fingerGestures;
	
	public void OnLevelWasLoaded(int level)
	{
		// The FingerGestures lookup runs only until it has been found once.
		if(fingerGestures==null)
			fingerGestures=FindObjectOfType(typeof(FingerGestures)) as FingerGestures;
		
		
		switch (Application.loadedLevelName)
		{
		// Only this scene runs a full GC and enables gestures; every other scene disables them.
		case "AreaSelect_my":
			GameFunction.GC ();
			fingerGestures.SafeSetActive(true);
			break;
			
		default:
			fingerGestures.SafeSetActive(false);
			break;
		}
	}

	void Update()
	{
		if(TorriZoDebug.DebugMode && Input.GetKeyDown(KeyCode.Equals))
		{
			GameModel.Instance.Power=GameModel.Instance.MaxPower;
		}

		// This key works whether or not DebugMode is set.
		if(Input.GetKeyDown(KeyCode.Minus))
		{
			GameModel.Instance.Power=0;
		}

		if(TorriZoDebug.DebugMode)
		{
			if(Input.GetKeyDown(KeyCode.G))
			{
				GameFunction.GC();
			}
            if (Input.GetKeyDown(KeyCode.U))
            {
                Net.Instance.UpLoadArchived();
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                Net.Instance.CheckArchivedInfo();
            }
            if (Input.GetKeyDown(KeyCode.D))
            {
                Net.Instance.DownLoadArchived();
            }
            if (Input.GetKeyDown(KeyCode.Keypad9))
            {
                Net.Instance.connected(null, false);            
            }
			
		}
	}


	static Dictionary<string, int> wc;

}
