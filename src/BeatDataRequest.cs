/// <summary>
/// 心跳
/// </summary>
public class BeatDataRequest : NetPacketReqBase
{
	public BeatDataRequest() {
		cmd = 2;
	}

	public static BeatDataRequest instance() {
		return new BeatDataRequest();
	}
}
