using System.Collections.Generic;

/// <summary>
/// 关卡的一个敌人，表里写作 "Id,HP,IsBoss[,免疫属性...]"，如 "2001,500,1,3,4"
/// </summary>
public class GateEnemyInfo
{
	public int Id;
	public int HP;
	public bool IsBoss;
	public IList<int> immuneList = new List<int>();
	/// <summary>
	/// 第几个Boss，从1开始
	/// </summary>
	public int BossIndex;

	public static GateEnemyInfo Parse(string text)
	{
		string[] values = text.Split(',');
		GateEnemyInfo info = new GateEnemyInfo();
		info.Id = int.Parse(values[0]);
		info.HP = int.Parse(values[1]);
		info.IsBoss = values[2].Trim() == "1";
		for (int i = 3; i < values.Length; i++)
		{
			info.immuneList.Add(int.Parse(values[i]));
		}
		return info;
	}
}
