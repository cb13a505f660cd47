/// <summary>
/// Dialog 盖在当前界面上，Panel 替换当前界面
/// </summary>
public enum UINavigationType
{
	Dialog,
	Panel,
}
