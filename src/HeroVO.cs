using System.Collections.Generic;

/// <summary>
/// 英雄表 Data/excel/hero
/// </summary>
public class HeroVO
{
	public int Id;

	static List<HeroVO> list_vo;

	public static List<HeroVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("hero", binReader => new HeroVO {
				Id = ExcelFieldReader.ReadInt(binReader),
			});
		}
		return list_vo;
	}

	public static HeroVO GetVO(int id)
	{
		return GetVOList().Find(vo => vo.Id == id);
	}
}
