/*
 * Holds the state of the current battle as a single shared instance. Setting GateId loads the
 * gate's data, restores its move count and targets, and clears rewards. During play the moves and
 * target counts go down, and each change sends an Update to listeners. Rewards gather per item
 * until CountReward credits them to the player's items and saves.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class BattleModel : BaseModel
{
	public static readonly BattleModel Instance = new BattleModel();

	public bool IsInBattle;

	int gateId;
	public int GateId
	{
		get
		{
			return this.gateId;
		}
		set
		{
			this.gateId = value;
			gateInfo = GateVO.GetVO(this.gateId);
			this.move = this.gateInfo.Move;
			list_target = this.gateInfo.Targets;
			// Rewards from a previous attempt are dropped whenever a gate is loaded.
			dic_reward.Clear();
			SendUpdate();
		}
	}

	public void Reset()
	{
		// Reassigning the same id reruns the setter, restarting the gate from its stored data.
		this.GateId = this.gateId;
	}

	GateVO gateInfo;
	public GateVO GateInfo
	{
		get
		{
			return gateInfo;
		}
	}

	Dictionary<ItemId, int> dic_reward = new Dictionary<ItemId, int>();
	public void AddReward(int itemType, int num)
	{
		Logger.Log("AddReward", itemType, num);
		ItemId type = (ItemId)itemType;
		this.AddReward(type, num);
	}

	public void AddReward(ItemId type, int num)
	{
		Logger.Log(type.ToString());
		// Accumulates: adding 2 and then 3 of one item stores 5.
		dic_reward[type] = GetRewardNum(type) + num;
	}

	public int GetRewardNum(ItemId type)
	{
		if (!dic_reward.ContainsKey(type))
		{
			return 0;
		}
		return dic_reward[type];
	}

	public void CountReward(ItemId type)
	{
		// Credits the running total for this item and saves at once.
		GameModel.Instance.ChangeItemNum(type, GetRewardNum(type), true);
		GameData.Save(false);
	}

	ObscuredInt move;
	public int Move
	{
		get
		{
			return this.move;
		}
		set
		{
			Logger.Log("Move", value);
			this.move = value;
			// A negative value is clamped to 0, so the count never goes below zero.
			if (this.move < 0)
			{
				Logger.LogError("已经没有步数了，但是又操作了！");
				this.move = 0;
			}
			SendUpdate();
		}
	}

	public bool HasStart
	{
		get
		{
			// True once at least one move has been spent from the gate's starting count.
			return this.move < this.gateInfo.Move;
		}
	}

	List<BattleTargetVO> list_target = new List<BattleTargetVO>();
	public List<BattleTargetVO> GetCurrentTargets()
	{
		return this.list_target;
	}

	public bool TargetsFinished
	{
		get
		{
			// An empty target list counts as finished.
			foreach (BattleTargetVO vo in this.list_target)
			{
				if (vo.num > 0)
				{
					return false;
				}
			}
			return true;
		}
	}

	public void SetTargetNum(BattleTargetType targetType, int num)
	{
		foreach (BattleTargetVO vo in this.list_target)
		{
			if (vo.type == targetType)
			{
				vo.num = num;
				break;
			}
		}
		// Sends an update even when no target of that type exists.
		SendUpdate();
	}

	public int GetTargetNum(BattleTargetType targetType)
	{
		foreach (BattleTargetVO vo in this.list_target)
		{
			if (vo.type == targetType)
			{
				return vo.num;
			}
		}
		return 0;
	}

	BattleModel()
	{
	}

	public List<HeroVO> Heros
	{
		get
		{
			return HeroModel.Instance.GetTeamHeros();
		}
	}
}

public class BattleTargetVO
{
	public BattleTargetType type;
	private ObscuredInt totalNum;
	private ObscuredInt _num;

	public BattleTargetVO(BattleTargetType type, int num)
	{
		this.type = type;
		// The starting count is kept so Reset can restore it; Clone also starts from it, not from
		// the current count.
		this.totalNum = num;
		this.Reset();
	}

	public int num
	{
		get
		{
			return _num;
		}
		set
		{
			_num = value;
			if (_num < 0)
			{
				_num = 0;
			}
		}
	}


	public void Reset()
	{
		this._num = this.totalNum;
	}

	public BattleTargetVO Clone()
	{
		return new BattleTargetVO(this.type, this.totalNum);
	}

}
