using System.Collections.Generic;

/// <summary>
/// 关卡事件（Boss技能）
/// </summary>
public class GateeventVO
{
	public List<int> Target;
}
