/// <summary>
/// 战斗目标：杀死boss、收集宝石、消除各色珠子（珠子与宝石的值是它们的属性id，见 DKBlockGenerateCore）
/// </summary>
public enum BattleTargetType
{
	bead_1 = 1,
	bead_2,
	bead_3,
	bead_4,
	bead_5,
	KillBoss,
	gem,
}
