using System.Collections.Generic;

/// <summary>
/// 关卡表 Data/excel/gate
/// </summary>
public class GateVO
{
	public int Id;
	/// <summary>
	/// 星球（区域），从1开始
	/// </summary>
	public int AreaId;
	/// <summary>
	/// 第几关，从0开始
	/// </summary>
	public int Index;
	public string Name;
	/// <summary>
	/// 统计用的关卡名
	/// </summary>
	public string Title;
	public string SceneName;
	/// <summary>
	/// 战斗场景里开始和结束的剧情段，从1开始
	/// </summary>
	public int StartPhase;
	public int EndPhase;
	/// <summary>
	/// 有分支剧情的剧情段
	/// </summary>
	public List<int> EventEnablePhases;
	/// <summary>
	/// 这一关必须上场的英雄，0为没有
	/// </summary>
	public int ForceHero;
	public GateEnemyInfo Boss1;
	public GateEnemyInfo Boss2;
	public GateEnemyInfo Boss3;
	public int CostPower;
	public int Move;
	List<BattleTargetVO> targets;
	/// <summary>
	/// 第一次过关解锁的英雄，0为没有
	/// </summary>
	public int UnlockHero;
	/// <summary>
	/// 棋盘图片：0 森林 1 城市 2 火山 3 水
	/// </summary>
	public int BoardName;
	/// <summary>
	/// 难度值
	/// </summary>
	public int Value;

	/// <summary>
	/// 过关目标，每次取都是新的一份
	/// </summary>
	public List<BattleTargetVO> Targets
	{
		get { return targets.ConvertAll(vo => vo.Clone()); }
	}

	static List<GateVO> list_vo;

	public static List<GateVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("gate", binReader => new GateVO {
				Id = ExcelFieldReader.ReadInt(binReader),
				AreaId = ExcelFieldReader.ReadInt(binReader),
				Index = ExcelFieldReader.ReadInt(binReader),
				Name = ExcelFieldReader.ReadString(binReader),
				Title = ExcelFieldReader.ReadString(binReader),
				SceneName = ExcelFieldReader.ReadString(binReader),
				StartPhase = ExcelFieldReader.ReadInt(binReader),
				EndPhase = ExcelFieldReader.ReadInt(binReader),
				EventEnablePhases = new List<int>(System.Array.ConvertAll(ExcelFieldReader.ReadString(binReader).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries), int.Parse)),
				ForceHero = ExcelFieldReader.ReadInt(binReader),
				Boss1 = ExcelFieldReader.ReadGateBossInfo(binReader),
				Boss2 = ExcelFieldReader.ReadGateBossInfo(binReader),
				Boss3 = ExcelFieldReader.ReadGateBossInfo(binReader),
				CostPower = ExcelFieldReader.ReadInt(binReader),
				Move = ExcelFieldReader.ReadInt(binReader),
				targets = parseTargets(ExcelFieldReader.ReadString(binReader)),
				UnlockHero = ExcelFieldReader.ReadInt(binReader),
				BoardName = ExcelFieldReader.ReadInt(binReader),
				Value = ExcelFieldReader.ReadInt(binReader),
			});
		}
		return list_vo;
	}

	public static GateVO GetVO(int id)
	{
		return GetVOList().Find(vo => vo.Id == id);
	}

	public static List<GateVO> GetGatesInArea(int areaId)
	{
		return GetVOList().FindAll(vo => vo.AreaId == areaId);
	}

	/// <summary>
	/// 表里的下一关，没有为null
	/// </summary>
	public GateVO Next
	{
		get
		{
			int index = GetVOList().IndexOf(this) + 1;
			return index < GetVOList().Count ? GetVOList()[index] : null;
		}
	}

	public GateVO Prev
	{
		get
		{
			int index = GetVOList().IndexOf(this) - 1;
			return index >= 0 ? GetVOList()[index] : null;
		}
	}

	/// <summary>
	/// 按列名取值，如 "Boss1"
	/// </summary>
	public object this[string column]
	{
		get { return GetType().GetField(column).GetValue(this); }
	}

	public bool IsLastGateInArea
	{
		get { return Next == null || Next.AreaId != AreaId; }
	}

	/// <summary>
	/// "KillBoss:1|gem:20"
	/// </summary>
	static List<BattleTargetVO> parseTargets(string text)
	{
		List<BattleTargetVO> list = new List<BattleTargetVO>();
		foreach (string item in text.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries))
		{
			string[] pair = item.Split(':');
			list.Add(new BattleTargetVO((BattleTargetType)System.Enum.Parse(typeof(BattleTargetType), pair[0]), int.Parse(pair[1])));
		}
		return list;
	}
}
