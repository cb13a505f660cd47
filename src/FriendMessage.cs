/// <summary>
/// 一条好友消息：谁加了我、谁送了体力
/// </summary>
public class FriendMessage
{
	public string Time;
	public string Msg;
	public bool HaveRead;

	public FriendMessage(FriendMsgResponse.FriendMsgResponseItem item)
	{
		Time = item.getTime();
		Msg = item.getMsg();
		HaveRead = item.getHaveRead() == 1;
	}
}
