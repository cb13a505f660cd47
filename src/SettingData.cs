/// <summary>
/// 设置：关闭音乐、关闭音效
/// </summary>
public class SettingData
{
	public bool disableMusic;
	public bool disableSound;
}
