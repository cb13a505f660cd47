using System;
using UnityEngine;

/// <summary>
/// 选关界面的底栏：返回星球地图，去英雄界面
/// </summary>
public class UIGateSelectBottom : PanelEx<object>
{
	GameObject btn_back;
	GameObject btn_hero;

	public event Action OnBack;
	public event Action OnHero;

	void btn_back_ClickHandler(GameObject btn)
	{
		OnBack();
	}

	void btn_hero_ClickHandler(GameObject btn)
	{
		OnHero();
	}
}
