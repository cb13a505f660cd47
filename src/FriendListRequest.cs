/// <summary>
/// 请求好友列表和排名
/// </summary>
public class FriendListRequest : NetPacketReqBase
{
	public FriendListRequest() {
		cmd = 12;
	}

	public static FriendListRequest instance() {
		return new FriendListRequest();
	}
}
