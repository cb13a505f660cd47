public enum BattleFailReason
{
	NoMove,
	NoBead,
}
