/// <summary>
/// 心跳
/// </summary>
public class BeatDataResponse  : NetPacketResBase
{
	public BeatDataResponse() {
		cmd = 2;
	}

	public void decode(byte[] buf,ref int pos)
	{
	}
}
