using UnityEngine;

/// <summary>
/// 点了未开放的星球时的提示；水星另有说明
/// </summary>
public class UIPlanetLockTips : PanelEx<object>
{
	GameObject btn_close;
	GameObject txt_lock;
	GameObject txt_shuiXing;

	public void setIsShuiXIng(bool isShuiXing)
	{
		txt_lock.SetActive(!isShuiXing);
		txt_shuiXing.SetActive(isShuiXing);
	}

	void btn_close_ClickHandler(GameObject btn)
	{
		gameObject.SetActive(false);
	}
}
