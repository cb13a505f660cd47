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
			});
		}
		return list_vo;
	}

	public static IEnumerable<TutorialVO> Where(System.Func<TutorialVO, bool> predicate)
	{
		return System.Linq.Enumerable.Where(GetVOList(), predicate);
	}
}
