using System.Collections.Generic;

/// <summary>
/// 关卡事件表 Data/excel/gateevent：关卡里Boss的技能、掉落的炸弹、禁止的颜色
/// </summary>
public class GateeventVO
{
	public int Id;
	public int GateId;
	/// <summary>
	/// 事件：DK[Type]Triggle 的技能（BigFoot、CoverBall、DamageBall、GenBomb、LightBall、NotGen、Plier、Stone、WaterBall、WebBall），或 Forbid（禁止 Target 的颜色）
	/// </summary>
	public string Type;
	/// <summary>
	/// 第几个Boss在场时发生，0为任何时候
	/// </summary>
	public int BossIndex;
	/// <summary>
	/// 每几回合发生一次
	/// </summary>
	public int Turn;
	public List<int> Target;

	static List<GateeventVO> list_vo;

	public static List<GateeventVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("gateevent", binReader => new GateeventVO {
				Id = ExcelFieldReader.ReadInt(binReader),
				GateId = ExcelFieldReader.ReadInt(binReader),
				Type = ExcelFieldReader.ReadString(binReader),
				BossIndex = ExcelFieldReader.ReadInt(binReader),
				Turn = ExcelFieldReader.ReadInt(binReader),
				Target = new List<int>(System.Array.ConvertAll(ExcelFieldReader.ReadString(binReader).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries), int.Parse)),
			});
		}
		return list_vo;
	}

	/// <summary>
	/// 关卡在这个Boss在场时的事件
	/// </summary>
	public static List<GateeventVO> GetGateEvents(int gateId, int bossIndex)
	{
		return GetVOList().FindAll(vo => vo.GateId == gateId && (vo.BossIndex == 0 || vo.BossIndex == bossIndex));
	}
}
