/// <summary>
/// 签到：类型1今天的免费签到，类型2花钱补签漏掉的一天
/// </summary>
public class DaySignRequest : NetPacketReqBase
{
	private byte type_ = new byte();

	public DaySignRequest() {
		cmd = 22;
	}

	public static DaySignRequest instance() {
		return new DaySignRequest();
	}

	public void setType( byte v ) {
		this.type_ = v;
	}

	protected override void encodeBody(System.IntPtr _array, ref int pos)
	{
		pos += NetBaseFuncLib.CharWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref type_);
	}
}
