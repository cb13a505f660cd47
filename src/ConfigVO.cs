using System.Collections.Generic;

/// <summary>
/// 配置表 Data/excel/config：体力恢复和购买
/// </summary>
public class ConfigVO
{
	public int AddPowerValue;
	/// <summary>
	/// 恢复一次体力的秒数
	/// </summary>
	public int AddPowerCD;
	public int AddPowerCost;
	public int AddMaxPowerCost;

	static List<ConfigVO> list_vo;

	public static List<ConfigVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("config", binReader => new ConfigVO {
				AddPowerValue = ExcelFieldReader.ReadInt(binReader),
				AddPowerCD = ExcelFieldReader.ReadInt(binReader),
				AddPowerCost = ExcelFieldReader.ReadInt(binReader),
				AddMaxPowerCost = ExcelFieldReader.ReadInt(binReader),
			});
		}
		return list_vo;
	}
}
