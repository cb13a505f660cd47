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

	/// <summary>
	/// 开到的最大星球（区域），从1开始
	/// </summary>
	public int MaxOpenArea
	{
		get { return MaxOpenGate.AreaId; }
	}
}
