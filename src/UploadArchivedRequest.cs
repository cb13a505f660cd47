/// <summary>
/// 上传云存档：金币、钻石、最大关卡、英雄数和整个存档
/// </summary>
public class UploadArchivedRequest : NetPacketReqBase
{
	private int gold_ = new int();
	private int gem_ = new int();
	private int lastGateId_ = new int();
	private int heroNum_ = new int();
	private byte[] clientData_ = new byte[0];

	public UploadArchivedRequest() {
		cmd = 19;
	}

	public static UploadArchivedRequest instance() {
		return new UploadArchivedRequest();
	}

	public void setGold( int v ) {
		this.gold_ = v;
	}

	public void setGem( int v ) {
		this.gem_ = v;
	}

	public void setLastGateId( int v ) {
		this.lastGateId_ = v;
	}

	public void setHeroNum( int v ) {
		this.heroNum_ = v;
	}

	public void setClientData( byte[] v ) {
		this.clientData_ = v;
	}

	protected override void encodeBody(System.IntPtr _array, ref int pos)
	{
		pos += NetBaseFuncLib.IntWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref gold_);
		pos += NetBaseFuncLib.IntWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref gem_);
		pos += NetBaseFuncLib.IntWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref lastGateId_);
		pos += NetBaseFuncLib.IntWriteToNet((System.IntPtr)((System.Int64)_array + pos), ref heroNum_);
		pos += NetBaseFuncLib.MemWriteToNet((System.IntPtr)((System.Int64)_array + pos), clientData_);
	}
}
