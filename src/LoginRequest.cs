/// <summary>
/// 登录：方式、uid、360的token
/// </summary>
public class LoginRequest : NetPacketReqBase
{
	private byte type_ = new byte();
	private long uid_ = new long();
	private string token_ = string.Empty;

	public LoginRequest() {
		cmd = 3;
	}

	public static LoginRequest instance() {
		return new LoginRequest();
	}

	public void setType( byte v ) {
		this.type_ = v;
	}

	public void setUid( long v ) {
		this.uid_ = v;
	}

	public void setToken( string v ) {
		this.token_ = v;
	}

	protected override void encodeBody(System.IntPtr _array, ref int pos)
	{
		pos += NetBaseFuncLib.CharWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref type_);
		pos += NetBaseFuncLib.Int64WriteToNet((System.IntPtr)((System.Int64)_array + pos), ref uid_);
		pos += NetBaseFuncLib.StrWriteToNet((System.IntPtr)((System.Int64)_array + pos), token_);
	}
}
