using System;
using UnityEngine;

/// <summary>
/// 战斗失败：显示原因，再给5步继续，或者结束
/// </summary>
[UINavigation("Battle/ui_battleFailPanel", NavigationType = UINavigationType.Dialog)]
public class UIBattleFailPanel : PanelEx<GateVO>
{
	GameObject txt_noMove;
	GameObject txt_noBead;
	GameObject btn_addChance;
	GameObject btn_over;

	public event Action OnAddChance;
	public event Action OnOver;

	public void SetReason(BattleFailReason reason)
	{
		txt_noMove.SetActive(reason == BattleFailReason.NoMove);
		txt_noBead.SetActive(reason == BattleFailReason.NoBead);
	}

	void btn_addChance_ClickHandler(GameObject btn)
	{
		UINavigation.GoBack();
		OnAddChance();
	}

	void btn_over_ClickHandler(GameObject btn)
	{
		UINavigation.GoBack();
		OnOver();
	}
}
