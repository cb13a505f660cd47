using System.Collections.Generic;

/// <summary>
/// 文本表 Data/excel/lang
/// </summary>
public class LangVO
{
	public string Id;
	public string Text;

	static List<LangVO> list_vo;

	public static List<LangVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("lang", binReader => new LangVO {
				Id = ExcelFieldReader.ReadString(binReader),
				Text = ExcelFieldReader.ReadString(binReader),
			});
		}
		return list_vo;
	}
}
