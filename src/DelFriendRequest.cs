using System.Collections.Generic;

/// <summary>
/// 删好友：要删的好友ID
/// </summary>
public class DelFriendRequest : NetPacketReqBase
{
	private LinkedList<DelFriendRequestItem> multi_ = new LinkedList<DelFriendRequestItem>();

	public DelFriendRequest() {
		cmd = 11;
	}

	public static DelFriendRequest instance() {
		return new DelFriendRequest();
	}

	public LinkedList<DelFriendRequestItem> getDelFriendRequestItem() {
		return this.multi_;
	}

	protected override void encodeBody(System.IntPtr _array, ref int pos)
	{
		short multiSize = (short)multi_.Count;
		pos += NetBaseFuncLib.ShortWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref multiSize);
		foreach (DelFriendRequestItem item in multi_)
		{
			pos += NetBaseFuncLib.StrWriteToNet((System.IntPtr)((System.Int64)_array + pos), item.friendID_);
		}
	}

	public class DelFriendRequestItem
	{
		internal string friendID_ = string.Empty;

		public void setFriendID( string v ) {
			this.friendID_ = v;
		}
	}
}
