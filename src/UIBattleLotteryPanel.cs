using UnityEngine;

/// <summary>
/// 结算界面里第一次过关时的抽奖提示
/// </summary>
public class UIBattleLotteryPanel : MonoBehaviour
{
	public GameObject go_lottery;

	public void SetLotteryVisible(bool visible)
	{
		go_lottery.SetActive(visible);
	}
}
