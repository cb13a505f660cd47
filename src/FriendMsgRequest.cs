/// <summary>
/// 请求好友消息
/// </summary>
public class FriendMsgRequest : NetPacketReqBase
{
	public FriendMsgRequest() {
		cmd = 16;
	}

	public static FriendMsgRequest instance() {
		return new FriendMsgRequest();
	}
}
