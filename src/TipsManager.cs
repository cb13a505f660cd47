using UnityEngine;

/// <summary>
/// 短提示：显示在界面上，过一会儿自己消失
/// </summary>
public static class TipsManager
{
	const float ShowTime = 2;

	public static void ShowTips(string message)
	{
		GameObject tips = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Main/ui_tips"));
		UINavigation.GetUIRoot().gameObject.AddChild(tips);
		tips.GetComponentInChildren<UILabel>().text = message;
		Object.Destroy(tips, ShowTime);
	}
}
