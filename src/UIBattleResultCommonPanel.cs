using System;
using UnityEngine;

/// <summary>
/// 结算界面共用的部分：播完出现动画后通知
/// </summary>
public class UIBattleResultCommonPanel : PanelEx<object>
{
	public float showTime = 1;

	public event Action OnComplete;

	protected override void onStart()
	{
		base.onStart();
		Invoke("complete", showTime);
	}

	void complete()
	{
		if (OnComplete != null)
		{
			OnComplete();
		}
	}
}
