/// <summary>
/// 查询云存档
/// </summary>
public class ArchivedInfoRequest : NetPacketReqBase
{
	public ArchivedInfoRequest() {
		cmd = 18;
	}

	public static ArchivedInfoRequest instance() {
		return new ArchivedInfoRequest();
	}
}
