/// <summary>
/// 加好友
/// </summary>
public class AddFriendRequest : NetPacketReqBase
{
	private string friendID_ = string.Empty;

	public AddFriendRequest() {
		cmd = 14;
	}

	public static AddFriendRequest instance() {
		return new AddFriendRequest();
	}

	public void setFriendID( string v ) {
		this.friendID_ = v;
	}

	protected override void encodeBody(System.IntPtr _array, ref int pos)
	{
		pos += NetBaseFuncLib.StrWriteToNet((System.IntPtr)((System.Int64)_array + pos), friendID_);
	}
}
