/// <summary>
/// 时间格式
/// </summary>
public static class TimeUtils
{
	/// <summary>
	/// 秒数按格式输出，格式里的 $(hour) $(minute) $(second) 换成两位数字
	/// </summary>
	public static string parseSecondToTimeString(uint seconds, string format)
	{
		uint hour = seconds / 3600;
		uint minute = format.Contains("$(hour)") ? seconds / 60 % 60 : seconds / 60;
		return format.Replace("$(hour)", hour.ToString("00"))
			.Replace("$(minute)", minute.ToString("00"))
			.Replace("$(second)", (seconds % 60).ToString("00"));
	}
}
