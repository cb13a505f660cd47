/// <summary>
/// 好友体力：类型1领取好友送的（带上当前体力和上限），类型2送给全部好友
/// </summary>
public class FriendEnergyRequest : NetPacketReqBase
{
	private byte type_ = new byte();
	private int currentPower_ = new int();
	private int powerLimit_ = new int();

	public FriendEnergyRequest() {
		cmd = 13;
	}

	public static FriendEnergyRequest instance() {
		return new FriendEnergyRequest();
	}

	public void setType( byte v ) {
		this.type_ = v;
	}

	public void setCurrentPower( int v ) {
		this.currentPower_ = v;
	}

	public void setPowerLimit( int v ) {
		this.powerLimit_ = v;
	}

	protected override void encodeBody(System.IntPtr _array, ref int pos)
	{
		pos += NetBaseFuncLib.CharWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref type_);
		pos += NetBaseFuncLib.IntWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref currentPower_);
		pos += NetBaseFuncLib.IntWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref powerLimit_);
	}
}
