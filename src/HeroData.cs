/// <summary>
/// 玩家拥有的一个英雄
/// </summary>
public class HeroData
{
	public int Id;
}
