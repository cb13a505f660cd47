/// <summary>
/// 关卡进度
/// </summary>
public class GateModel : BaseModel
{
	public static readonly GateModel Instance = new GateModel();

	/// <summary>
	/// 进过战斗
	/// </summary>
	public bool hasEntered;

	GateModel()
	{
	}

	public int MaxOpenGateId
	{
		get { return GameData.GateData.maxOpenGateId; }
	}

	public GateVO MaxOpenGate
	{
		get { return GateVO.GetVO(MaxOpenGateId); }
	}

	public int GetGatePassCount(int gateId)
	{
		int count;
		return GameData.GateData.passCount.TryGetValue(gateId, out count) ? count : 0;
	}

	/// <summary>
	/// 过关：次数加一，过了最大关卡就开下一关
	/// </summary>
	public void PassGate(int gateId)
	{
		GameData.GateData.passCount[gateId] = GetGatePassCount(gateId) + 1;
		GateVO next = GateVO.GetVO(gateId).Next;
		if (gateId == MaxOpenGateId && next != null)
		{
			GameData.GateData.maxOpenGateId = next.Id;
		}
		SendUpdate();
	}

	/// <summary>
	/// 开到的最大星球（区域），从1开始
	/// </summary>
	public int MaxOpenArea
	{
		get { return MaxOpenGate.AreaId; }
	}
}
