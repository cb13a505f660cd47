using System.Collections.Generic;

/// <summary>
/// 声音表 Data/excel/audio：声音Id和它的资源
/// </summary>
public class AudioVO
{
	public int Id;
	public string Path;

	static List<AudioVO> list_vo;

	public static List<AudioVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("audio", binReader => new AudioVO {
				Id = ExcelFieldReader.ReadInt(binReader),
				Path = ExcelFieldReader.ReadString(binReader),
			});
		}
		return list_vo;
	}

	public static AudioVO GetVO(int id)
	{
		return GetVOList().Find(vo => vo.Id == id);
	}
}
