using System.Collections.Generic;

/// <summary>
/// 关卡奖励表 Data/excel/bonus：关卡Id，掉怪兽、奥特曼、宝石的百分比（Prob）和数量
/// </summary>
public class BonusVO
{
	public int Id;
	public List<int> Prob;
	public int Monster;
	public int Ultraman;
	public int Gem;

	static List<BonusVO> list_vo;

	public static List<BonusVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("bonus", binReader => new BonusVO {
				Id = ExcelFieldReader.ReadInt(binReader),
				Prob = new List<int>(System.Array.ConvertAll(ExcelFieldReader.ReadString(binReader).Split('|'), int.Parse)),
				Monster = ExcelFieldReader.ReadInt(binReader),
				Ultraman = ExcelFieldReader.ReadInt(binReader),
				Gem = ExcelFieldReader.ReadInt(binReader),
			});
		}
		return list_vo;
	}

	public static BonusVO GetVO(int id)
	{
		return GetVOList().Find(vo => vo.Id == id);
	}
}
