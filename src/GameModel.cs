using System;
using UnityEngine;

/// <summary>
/// 玩家的体力和物品，数据在GameData.PlayerData
/// </summary>
public class GameModel : BaseModel
{
	public static readonly GameModel Instance = new GameModel();

	GameModel()
	{
	}

	PlayerData data
	{
		get { return GameData.PlayerData; }
	}

	public int Power
	{
		get { return data.Power; }
		set
		{
			if (data.Power >= data.MaxPower && value < data.MaxPower)
			{
				//从满体力开始恢复
				data.NextAddPowerTime = DateTime.Now.AddSeconds(GlobalValues.GameConfig.AddPowerCD);
			}
			data.Power = Mathf.Max(value, 0);
			SendUpdate();
		}
	}

	public int MaxPower
	{
		get { return data.MaxPower; }
		set
		{
			data.MaxPower = value;
			SendUpdate();
		}
	}

	/// <summary>
	/// 距离下一点体力恢复的秒数
	/// </summary>
	public int AddPowerCD
	{
		get { return Mathf.Max(0, (int)Math.Ceiling((data.NextAddPowerTime - DateTime.Now).TotalSeconds)); }
	}

	public int Gold
	{
		get { return data.Gold; }
	}

	public int Gem
	{
		get { return data.Gem; }
		set
		{
			data.Gem = value;
			SendUpdate();
		}
	}

	public int Monster
	{
		get { return data.Monster; }
		set
		{
			data.Monster = value;
			SendUpdate();
		}
	}

	public int Ultraman
	{
		get { return data.Ultraman; }
		set
		{
			data.Ultraman = value;
			SendUpdate();
		}
	}

	/// <summary>
	/// 抽奖数据（和存档里的同一份）
	/// </summary>
	public LotteryData LotteryData
	{
		get { return GameData.LotteryData; }
	}

	/// <summary>
	/// 抽奖钥匙
	/// </summary>
	public int Key
	{
		get { return LotteryData.Keys + LotteryData.BuyKeys; }
	}

	public bool UsePower(int num)
	{
		if (Power < num)
		{
			return false;
		}
		Power -= num;
		return true;
	}

	ref int itemNum(ItemId type)
	{
		switch (type)
		{
		case ItemId.Gold:
			return ref data.Gold;
		case ItemId.Gem:
			return ref data.Gem;
		case ItemId.Monster:
			return ref data.Monster;
		case ItemId.Ultraman:
			return ref data.Ultraman;
		case ItemId.Power:
			return ref data.Power;
		}
		throw new ArgumentException("没有这种物品：" + type);
	}

	public int GetItemNum(ItemId type)
	{
		return itemNum(type);
	}

	/// <summary>
	/// 增减物品；silent时不通知界面
	/// </summary>
	public void ChangeItemNum(ItemId type, int num, bool silent = false)
	{
		itemNum(type) += num;
		if (!silent)
		{
			SendUpdate();
		}
	}
}
