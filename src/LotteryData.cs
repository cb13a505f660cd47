using System.Collections.Generic;

/// <summary>
/// 抽奖的存档：钥匙（过关得的和买的）、出英雄的累计、暴击计数、每种物品已经抽出的数量
/// </summary>
public class LotteryData
{
	public int HeroPec;
	public int Crit;
	public int BuyKeyCrit;
	public int Keys;
	public int BuyKeys;
	public Dictionary<ItemId, int> Production = new Dictionary<ItemId, int>();

	public int GetProductionNum(ItemId type)
	{
		int num;
		return Production.TryGetValue(type, out num) ? num : 0;
	}

	public void ChangeProductionNum(ItemId type, int num)
	{
		Production[type] = GetProductionNum(type) + num;
	}

	/// <summary>
	/// 加钥匙；isBuy 是用钻石买的
	/// </summary>
	public void AddKey(int num, bool isBuy)
	{
		if (isBuy)
		{
			BuyKeys += num;
		}
		else
		{
			Keys += num;
		}
		GameModel.Instance.NotifyUpdate();
	}

	/// <summary>
	/// 用一把钥匙，先用过关得的；isBuy 用的是买的
	/// </summary>
	public bool UseKey(out bool isBuy)
	{
		isBuy = Keys == 0 && BuyKeys > 0;
		if (Keys > 0)
		{
			Keys--;
		}
		else if (BuyKeys > 0)
		{
			BuyKeys--;
		}
		else
		{
			return false;
		}
		GameModel.Instance.NotifyUpdate();
		return true;
	}
}
