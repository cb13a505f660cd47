using System.Collections.Generic;
using UnityEngine;
using KLib;

/// <summary>
/// 战斗界面：剩余步数，各个目标的剩余数量（UIBattleTargetRestItem），暂停按钮，赢了显示结算
/// </summary>
public class UIBattleMain : PanelEx<object>
{
	UILabel txt_move;
	GameObject btn_pause;

	List<UIBattleTargetRestItem> list_target = new List<UIBattleTargetRestItem>();
	BattleModel battleModel = BattleModel.Instance;

	protected override void onBindComplete()
	{
		base.onBindComplete();
		for (int i = 0; ; i++)
		{
			GameObject target = this.SearchChild("target_" + i);
			if (target == null)
			{
				break;
			}
			list_target.Add(target.GetComponent<UIBattleTargetRestItem>());
		}
	}

	protected override void onStart()
	{
		base.onStart();
		battleModel.AddEventListener(BaseModel.Update, updateView);
		updateView();
		BattleSceneControl.Current.OnPauseStateChange += onPauseStateChange;
		BattleSceneControl.Current.OnBattleEnd += onBattleEnd;
	}

	/// <summary>
	/// 赢了就显示结算（输了战斗自己会显示）
	/// </summary>
	void onBattleEnd(bool isWin)
	{
		if (isWin)
		{
			BattleSceneControl.Current.ShowResultUI();
		}
	}

	/// <summary>
	/// 暂停时不能再按暂停
	/// </summary>
	void onPauseStateChange(bool paused)
	{
		btn_pause.SetActive(!paused);
	}

	void updateView(KEvent evt = null)
	{
		txt_move.SafeSetText(battleModel.Move);
		List<BattleTargetVO> list_data = battleModel.GetCurrentTargets();
		for (int i = 0; i < list_target.Count; i++)
		{
			list_target[i].gameObject.SetActive(i < list_data.Count);
			if (i < list_data.Count)
			{
				list_target[i].index = i;
				list_target[i].Data = list_data[i];
			}
		}
	}

	void btn_pause_ClickHandler(GameObject btn)
	{
		BattleSceneControl.Current.Pause();
	}

	protected override void onDispose()
	{
		base.onDispose();
		battleModel.RemoveEventListener(BaseModel.Update, updateView);
	}
}
