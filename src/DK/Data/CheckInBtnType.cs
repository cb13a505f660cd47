namespace DK.Data
{
	/// <summary>
	/// 签到格子的状态：没签、签过、最近签的那天
	/// </summary>
	public enum CheckInBtnType
	{
		NoCheckIn,
		CheckIn,
		CurrCheckIn,
	}
}
