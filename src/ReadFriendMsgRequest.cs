/// <summary>
/// 请求读了全部好友消息
/// </summary>
public class ReadFriendMsgRequest : NetPacketReqBase
{
	public ReadFriendMsgRequest() {
		cmd = 40;
	}

	public static ReadFriendMsgRequest instance() {
		return new ReadFriendMsgRequest();
	}
}
