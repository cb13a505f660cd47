using UnityEngine;

/// <summary>
/// 切到后台和退出时保存存档
/// </summary>
public class AutoSaveGameData : MonoBehaviour
{
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			GameData.Save();
		}
	}

	void OnApplicationQuit()
	{
		GameData.Save();
	}
}
