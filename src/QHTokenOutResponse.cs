/// <summary>
/// 360的登录凭证失效
/// </summary>
public class QHTokenOutResponse  : NetPacketResBase
{
	public QHTokenOutResponse() {
		cmd = 17;
	}

	public void decode(byte[] buf,ref int pos)
	{
	}
}
