using System.Collections.Generic;

/// <summary>
/// 关卡表 Data/excel/gate
/// </summary>
public class GateVO
{
	public int Id;
	/// <summary>
	/// 第几关，从0开始
	/// </summary>
	public int Index;
	public string SceneName;
	public int CostPower;
	public int Move;
	List<BattleTargetVO> targets;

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
				Index = ExcelFieldReader.ReadInt(binReader),
				SceneName = ExcelFieldReader.ReadString(binReader),
				CostPower = ExcelFieldReader.ReadInt(binReader),
				Move = ExcelFieldReader.ReadInt(binReader),
				targets = parseTargets(ExcelFieldReader.ReadString(binReader)),
			});
		}
		return list_vo;
	}

	public static GateVO GetVO(int id)
	{
		return GetVOList().Find(vo => vo.Id == id);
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
