using UnityEngine;

/// <summary>
/// 战斗调试界面（打开调试时才显示）：胜利、失败、杀死Boss
/// </summary>
public class UIBattleDebugPanel : PanelEx<object>
{
	public BattleSceneControl mainScript;
	public GameObject sceneCamera;

	GameObject btn_win;
	GameObject btn_fail;
	GameObject btn_killBoss;

	protected override void onActive()
	{
		base.onActive();
		gameObject.SetActive(GlobalValues.IsDebugOpen);
	}

	void btn_win_ClickHandler(GameObject btn)
	{
		mainScript.DebugWin();
	}

	void btn_fail_ClickHandler(GameObject btn)
	{
		mainScript.DebugFail();
	}

	void btn_killBoss_ClickHandler(GameObject btn)
	{
		mainScript.DebugKillBoss();
	}
}
