using System;
using UnityEngine;

/// <summary>
/// 战斗暂停：继续，或者放弃这一关
/// </summary>
[UINavigation("Battle/ui_battlePausePanel", NavigationType = UINavigationType.Dialog)]
public class UIBattlePausePanel : PanelEx<GateVO>
{
	UILabel txt_gateName;
	GameObject btn_continue;
	GameObject btn_giveUp;

	public event Action OnContinue;

	protected override void onData()
	{
		base.onData();
		txt_gateName.SafeSetText((Data.Index + 1) + ":" + Data.Name);
	}

	void btn_continue_ClickHandler(GameObject btn)
	{
		UINavigation.GoBack();
		OnContinue();
	}

	void btn_giveUp_ClickHandler(GameObject btn)
	{
		UINavigation.GoBack();
		BattleSceneControl.Current.GiveUpGate();
	}
}
