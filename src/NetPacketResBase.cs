/// <summary>
/// 服务器消息的基类：命令号和对象号
/// </summary>
public class NetPacketResBase
{
	protected int cmd;
	protected int objID;

	public int CommandID
	{
		get { return cmd; }
	}

	public int ObjID
	{
		get { return objID; }
	}
}
