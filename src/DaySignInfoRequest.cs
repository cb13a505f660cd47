/// <summary>
/// 请求签到信息
/// </summary>
public class DaySignInfoRequest : NetPacketReqBase
{
	public DaySignInfoRequest() {
		cmd = 21;
	}

	public static DaySignInfoRequest instance() {
		return new DaySignInfoRequest();
	}
}
