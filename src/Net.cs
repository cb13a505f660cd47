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
	public event Action OnUpLoadArchived;
	public event Action OnDownLoadArchived;

	const string ArchivedServerTimeStamp = "ArchivedServerTimeStamp";

	Server server;

	/// <summary>
	/// 登录了服务器，直到断开
	/// </summary>
	public bool IsLogin { get; private set; }

	/// <summary>
	/// 好友界面打开时设上
	/// </summary>
	public bool lockUI;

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
		ResponseManager.Instance.registerResFunc(FriendModel.Instance);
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
		IsLogin = true;
		if (string.IsNullOrEmpty(GameData.GetString(ArchivedServerTimeStamp)) && !string.IsNullOrEmpty(res.getSaveTimeStamp()))
		{
			//这台设备没同步过，云端有存档：先选上传还是下载
			CheckArchivedInfo();
		}
		else if (OnLogin != null)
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
		req.setGold(GameModel.Instance.Gold);
		req.setGem(GameModel.Instance.Gem);
		req.setLastGateId(GateModel.Instance.MaxOpenGateId);
		req.setHeroNum(HeroModel.Instance.HeroList.Count);
		req.setClientData(Encoding.UTF8.GetBytes(GameData.ToJson()));
		sendMsg(req, true);
	}

	public void DownLoadArchived()
	{
		sendMsg(DownArchivedRequest.instance(), true);
	}

	[ResponseAttibute(18)]
	public void onArchivedInfo(ArchivedInfoResponse res)
	{
		UIArchivedManagementPanel panel = UnityEngine.Object.FindObjectOfType<UIArchivedManagementPanel>();
		if (panel != null)
		{
			panel.Data = res;
		}
		else
		{
			UINavigation.NavigationTo<UIArchivedManagementPanel>(res);
		}
	}

	[ResponseAttibute(19)]
	public void onUploadArchived(UploadArchivedResponse res)
	{
		GameData.SetString(ArchivedServerTimeStamp, res.getSaveTimeStamp());
		if (OnUpLoadArchived != null)
		{
			OnUpLoadArchived();
		}
	}

	/// <summary>
	/// 用云存档替换本地存档
	/// </summary>
	[ResponseAttibute(20)]
	public void onDownArchived(DownArchivedResponse res)
	{
		GameData.Load(Encoding.UTF8.GetString(res.getClientData()));
		GameData.SetString(ArchivedServerTimeStamp, res.getSaveTimeStamp());
		GameData.Save();
		GameModel.Instance.NotifyUpdate();
		if (OnDownLoadArchived != null)
		{
			OnDownLoadArchived();
		}
	}

	/// <summary>
	/// 服务器说这条命令出错了：告诉等着这条命令的界面（"ServerError"，命令号）
	/// </summary>
	[ResponseAttibute(-1)]
	public void serverError(byte cmd, string error)
	{
		Logger.LogWarning("ServerError", cmd, error);
		GameFunction.IsCallingServer = false;
		GlobalEventDispatcher.DispatchEvent("ServerError", (int)cmd);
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
			if (IsLogin)
			{
				//停掉旧连接和它的心跳
				server.Close();
			}
			server = null;
			IsLogin = false;
			GameFunction.IsCallingServer = false;
			GlobalEventDispatcher.DispatchEvent("ConnectionClosed");
		}
	}
}
