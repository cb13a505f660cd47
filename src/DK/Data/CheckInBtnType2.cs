namespace DK.Data
{
	/// <summary>
	/// 签到格子的种类：普通的一天、宝箱、英雄
	/// </summary>
	public enum CheckInBtnType2
	{
		Day,
		Box,
		Hero,
	}
}
