/// <summary>
/// 订单的物品收到了
/// </summary>
public class PayNotifySureRequest : NetPacketReqBase
{
	private long orderId_ = new long();

	public PayNotifySureRequest() {
		cmd = 27;
	}

	public static PayNotifySureRequest instance() {
		return new PayNotifySureRequest();
	}

	public void setOrderId( long v ) {
		this.orderId_ = v;
	}

	protected override void encodeBody(System.IntPtr _array, ref int pos)
	{
		pos += NetBaseFuncLib.Int64WriteToNet((System.IntPtr)((System.Int64)_array + pos), ref orderId_);
	}
}
