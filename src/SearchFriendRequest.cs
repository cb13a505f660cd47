/// <summary>
/// 找好友：类型1按好友ID找，类型2找附近的人
/// </summary>
public class SearchFriendRequest : NetPacketReqBase
{
	private byte type_ = new byte();
	private string friendID_ = string.Empty;

	public SearchFriendRequest() {
		cmd = 10;
	}

	public static SearchFriendRequest instance() {
		return new SearchFriendRequest();
	}

	public void setType( byte v ) {
		this.type_ = v;
	}

	public void setFriendID( string v ) {
		this.friendID_ = v;
	}

	protected override void encodeBody(System.IntPtr _array, ref int pos)
	{
		pos += NetBaseFuncLib.CharWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref type_);
		pos += NetBaseFuncLib.StrWriteToNet((System.IntPtr)((System.Int64)_array + pos), friendID_);
	}
}
