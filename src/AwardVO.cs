using System.Collections.Generic;

/// <summary>
/// 奖励积木表 Data/excel/award：关卡Id，有这一行的关卡里奖励积木死时掉奖励
/// </summary>
public class AwardVO
{
	public int Id;

	static List<AwardVO> list_vo;

	public static List<AwardVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("award", binReader => new AwardVO {
				Id = ExcelFieldReader.ReadInt(binReader),
			});
		}
		return list_vo;
	}

	public static bool HasVO(int id)
	{
		return GetVO(id) != null;
	}

	public static AwardVO GetVO(int id)
	{
		return GetVOList().Find(vo => vo.Id == id);
	}
}
