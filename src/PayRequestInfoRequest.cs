/// <summary>
/// 买一个商品：向服务器要订单
/// </summary>
public class PayRequestInfoRequest : NetPacketReqBase
{
	private int goodsID_ = new int();

	public PayRequestInfoRequest() {
		cmd = 25;
	}

	public static PayRequestInfoRequest instance() {
		return new PayRequestInfoRequest();
	}

	public void setGoodsID( int v ) {
		this.goodsID_ = v;
	}

	protected override void encodeBody(System.IntPtr _array, ref int pos)
	{
		pos += NetBaseFuncLib.IntWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref goodsID_);
	}
}
