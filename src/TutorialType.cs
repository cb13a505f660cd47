/// <summary>
/// 新手引导事件的类型（TutorialVO.Type）
/// </summary>
public enum TutorialType
{
	DIALOG = 1,
	BLOCKMASK,
	FALL,
	SPECTALENT,
}
