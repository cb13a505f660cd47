using System.Collections.Generic;

/// <summary>
/// 新手引导表 Data/excel/tutorial：有引导的关卡
/// </summary>
public class TutorialVO
{
	public int Leveid;

	static List<TutorialVO> list_vo;

	public static List<TutorialVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("tutorial", binReader => new TutorialVO {
				Leveid = ExcelFieldReader.ReadInt(binReader),
			});
		}
		return list_vo;
	}
}
