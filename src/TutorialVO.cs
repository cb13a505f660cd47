using System.Collections.Generic;

/// <summary>
/// 新手引导表 Data/excel/tutorial：有引导的关卡
/// </summary>
public class TutorialVO
{
	public int Leveid;
	/// <summary>TutorialType</summary>
	public int Type;
	public int Turn;
	public int Orderid;
	/// <summary>手指经过的格子 x*10+y</summary>
	public List<int> Fingerxy;
	public float Time;
	public int BlockID;
	public bool Autodone;
	public List<float> TalkUIXY;
	public List<float> FontUIXY;
	public List<float> HoleXY;
	public List<float> Holescale;
	public string Content;

	static List<TutorialVO> list_vo;

	public static List<TutorialVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("tutorial", binReader => new TutorialVO {
				Leveid = ExcelFieldReader.ReadInt(binReader),
				Type = ExcelFieldReader.ReadInt(binReader),
				Turn = ExcelFieldReader.ReadInt(binReader),
				Orderid = ExcelFieldReader.ReadInt(binReader),
				Fingerxy = readList(binReader, int.Parse),
				Time = ExcelFieldReader.ReadFloat(binReader),
				BlockID = ExcelFieldReader.ReadInt(binReader),
				Autodone = ExcelFieldReader.ReadBool(binReader),
				TalkUIXY = readList(binReader, parseFloat),
				FontUIXY = readList(binReader, parseFloat),
				HoleXY = readList(binReader, parseFloat),
				Holescale = readList(binReader, parseFloat),
				Content = ExcelFieldReader.ReadString(binReader),
			});
		}
		return list_vo;
	}

	/// <summary>
	/// 表里的小数点是 '.'，不随设备的语言区域
	/// </summary>
	static readonly System.Converter<string, float> parseFloat = s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);

	/// <summary>
	/// "a|b|c" 读成列表，空的是空列表
	/// </summary>
	static List<T> readList<T>(KLib.EndianBinaryReader binReader, System.Converter<string, T> parse)
	{
		return new List<T>(System.Array.ConvertAll(ExcelFieldReader.ReadString(binReader).Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries), parse));
	}

	public static IEnumerable<TutorialVO> Where(System.Func<TutorialVO, bool> predicate)
	{
		return System.Linq.Enumerable.Where(GetVOList(), predicate);
	}
}
