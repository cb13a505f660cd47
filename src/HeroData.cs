/// <summary>
/// 玩家的一个英雄：等级，是否拥有
/// </summary>
public class HeroData
{
	public int Id;
	public int Level = 1;
	/// <summary>
	/// 已经拥有，可以出战
	/// </summary>
	public bool canUsed;

	public HeroVO getDataVO()
	{
		return HeroVO.GetVO(Id);
	}

	/// <summary>
	/// 还没拥有时也显示出来
	/// </summary>
	public bool CanCollect
	{
		get { return getDataVO().CanCollect; }
	}

	/// <summary>
	/// 属性
	/// </summary>
	public int Type
	{
		get { return getDataVO().Attr; }
	}

	public int Star
	{
		get { return getDataVO().Star; }
	}
}
