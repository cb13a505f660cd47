using System;
using System.Collections.Generic;

/// <summary>
/// 玩家数据：体力和各种物品
/// </summary>
public class PlayerData
{
	public long uid;
	/// <summary>
	/// 第一次玩：先看英雄飞到星球，再直接进第一关
	/// </summary>
	public bool IsFirstPlay = true;
	/// <summary>
	/// 360登录后的用户信息
	/// </summary>
	public QihooUserInfo sdkUserInfo;
	/// <summary>
	/// 调试界面验证过的密码
	/// </summary>
	public string debugPwd = string.Empty;
	public int Power = 30;
	public int MaxPower = 30;
	public int Gold;
	public int Gem;
	public int Monster;
	public int Ultraman;
	public DateTime NextAddPowerTime = DateTime.Now;
	/// <summary>
	/// 出战队伍：属性 → 英雄Id
	/// </summary>
	public Dictionary<int, int> Team = new Dictionary<int, int>();
}
