/// <summary>
/// 下载云存档
/// </summary>
public class DownArchivedRequest : NetPacketReqBase
{
	public DownArchivedRequest() {
		cmd = 20;
	}

	public static DownArchivedRequest instance() {
		return new DownArchivedRequest();
	}
}
