using System;
using System.Text;
using UnityEngine;
using KLib;

/// <summary>
/// 网络：连接设置里的服务器（Settings/server），每帧处理收到的消息，登录，发消息，处理连接事件
/// </summary>
public class Net
{
	public static readonly Net Instance = new Net();

	/// <summary>
	/// 心跳间隔（毫秒）
	/// </summary>
	const int BEAT_TIME = 5000;

	public event Action OnLogin;

	Server server;

	Net()
	{
		MonoBehaviourAPIBridge.AddUpdate(poll);
	}

	void poll(object param)
	{
		if (server != null)
		{
			server.processMsg();
		}
	}

	void connect()
	{
		if (server != null)
		{
			return;
		}
		server = new Server();
		server.SetUrl(Resources.Load<TextAsset>("Settings/server").text.Trim());
		server.setProtocolParse(new ProtocolParseImpl());
		server.setBeatMsg(BeatDataRequest.instance());
		new TCPConnection(server);
		ResponseManager.Instance.registerResFunc(this);
		ResponseManager.Instance.registerResFunc(ShopModel.Instance);
		server.getConnection().establishConnect();
	}

	public void login(LOGIN_TYPE type, string token)
	{
		connect();
		LoginRequest req = LoginRequest.instance();
		req.setType((byte)type);
		req.setUid(GameData.PlayerData.uid);
		req.setToken(token);
		sendMsg(req, true);
	}

	[ResponseAttibute(3)]
	public void onLogin(LoginResponse res)
	{
		server.setSid(res.getSid());
		GameData.PlayerData.uid = res.getUid();
		server.setBeatTime(BEAT_TIME);
		if (OnLogin != null)
		{
			OnLogin();
		}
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

	[ResponseAttibute(-2)]
	public void netError(Server serv, long lastDisconnect)
	{
		connected(serv, false);
	}

	[ResponseAttibute(-3)]
	public void connected(Server serv, bool result)
	{
		Logger.Log("connected", result);
		if (!result)
		{
			server = null;
			GameFunction.IsCallingServer = false;
			GlobalEventDispatcher.DispatchEvent("ConnectionClosed");
		}
	}
}
