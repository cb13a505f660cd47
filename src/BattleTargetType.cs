/// <summary>
/// 战斗目标：杀死boss、收集宝石、消除各色珠子
/// </summary>
public enum BattleTargetType
{
	KillBoss,
	gem,
	bead_1,
	bead_2,
	bead_3,
	bead_4,
	bead_5,
}
