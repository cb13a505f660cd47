using System.Collections.Generic;

/// <summary>
/// 英雄升级表 Data/excel/inventory：升到这一级要的怪兽和奥特曼，按品质 "品质1|品质2|品质3"
/// </summary>
public class InventoryVO
{
	public int Id;
	public List<int> Monster;
	public List<int> Ultraman;

	static List<InventoryVO> list_vo;

	public static List<InventoryVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("inventory", binReader => new InventoryVO {
				Id = ExcelFieldReader.ReadInt(binReader),
				Monster = parseList(ExcelFieldReader.ReadString(binReader)),
				Ultraman = parseList(ExcelFieldReader.ReadString(binReader)),
			});
		}
		return list_vo;
	}

	public static InventoryVO GetVO(int id)
	{
		return GetVOList().Find(vo => vo.Id == id);
	}

	static List<int> parseList(string text)
	{
		return new List<int>(System.Array.ConvertAll(text.Split('|'), int.Parse));
	}
}
