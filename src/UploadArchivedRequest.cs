/// <summary>
/// 上传云存档
/// </summary>
public class UploadArchivedRequest : NetPacketReqBase
{
	private byte[] clientData_ = new byte[0];

	public UploadArchivedRequest() {
		cmd = 19;
	}

	public static UploadArchivedRequest instance() {
		return new UploadArchivedRequest();
	}

	public void setClientData( byte[] v ) {
		this.clientData_ = v;
	}

	protected override void encodeBody(System.IntPtr _array, ref int pos)
	{
		pos += NetBaseFuncLib.MemWriteToNet((System.IntPtr)((System.Int64)_array + pos), clientData_);
	}
}
