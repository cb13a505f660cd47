/// <summary>
/// 物品
/// </summary>
public enum ItemId
{
	Gold = 1,
	Gem = 2,
	Monster = 3,
	Ultraman = 4,
	Power = 5,
}
