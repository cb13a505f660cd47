/// <summary>
/// 关卡进度：开到的最大关卡，开始时是第一关
/// </summary>
public class GateData
{
	public int maxOpenGateId = 1001;
	/// <summary>
	/// 每关过了几次
	/// </summary>
	public System.Collections.Generic.Dictionary<int, int> passCount = new System.Collections.Generic.Dictionary<int, int>();
}
