using System.Text;
using KLib;

/// <summary>
/// 网络：持有Server，发消息，处理连接事件
/// </summary>
public class Net
{
	public static readonly Net Instance = new Net();

	Server server;

	Net()
	{
	}

	public void sendMsg(NetPacketReqBase req, bool lockUI)
	{
		if (server == null)
		{
			Logger.LogWarning("未连接服务器", req.CommandID);
			return;
		}
		if (lockUI)
		{
			GameFunction.IsCallingServer = true;
		}
		server.sendMsg(req);
	}

	public void CheckArchivedInfo()
	{
		sendMsg(ArchivedInfoRequest.instance(), true);
	}

	public void UpLoadArchived()
	{
		UploadArchivedRequest req = UploadArchivedRequest.instance();
		req.setClientData(Encoding.UTF8.GetBytes(GameData.ToJson()));
		sendMsg(req, true);
	}

	public void DownLoadArchived()
	{
		sendMsg(DownArchivedRequest.instance(), true);
	}

	[ResponseAttibute(-3)]
	public void connected(Server serv, bool result)
	{
		Logger.Log("connected", result);
		if (!result)
		{
			GameFunction.IsCallingServer = false;
			GlobalEventDispatcher.DispatchEvent("ConnectionClosed");
		}
	}
}
