/*
 * Carries one client TCP session with a server. Server holds per-session state: the session id, a
 * message counter, a verification-code sequence, a heartbeat timer and the protocol parser. It
 * also owns a read buffer and a send buffer. sendMsg encodes requests into the send buffer, and
 * TCPConnection.Send wraps its contents in an 8-byte header and sends them. TCPConnection connects
 * asynchronously under a 5-second timeout, then keeps one receive pending that appends incoming
 * bytes to the read buffer; connect results and network errors go to the parser. Socket callbacks
 * and System.Timers events run on pool threads, so this code locks the buffers where it touches
 * them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.IO;
using System.Net;
using System.Timers;
using Newtonsoft.Json;

public class Server
{
	private const int MAX_VERIFY_CODE = 2146483647;

	private string url;
	private TCPConnection conn_;
	private int counter_;
	private bool recvVerify;
	private bool needVerify;
	private int verifyBase;
	private int verifyFactor;
	private int verifyNext;
	private NetPacketReqBase beatMsg_;
	private System.Timers.Timer beatTimer_;
	private long sessionId_;
	private ProtocolParseBase parseImpl_;
	private BufferBlock readBuffer_ = new BufferBlock();
	private BufferBlock sendBuffer_ = new BufferBlock(1024*30);

	public string GetUrl()
	{
		return url;
	}

	public void SetUrl(string v)
	{
		url = v;
	}

	public void Reconnect()
	{
		conn_.reConnect();
	}

	/// <summary>
	/// Expects both the connection and the heartbeat timer to exist, so setBeatTime must have run
	/// first.
	/// </summary>
	public void Close()
	{
		conn_.close();
		beatTimer_.Stop();
		beatTimer_.Close();
	}

	public BufferBlock GetReadBuffer()
	{
		return readBuffer_;
	}

	public BufferBlock GetSendBuffer()
	{
		return sendBuffer_;
	}

	public void setConnection(TCPConnection con)
	{
		conn_ = con;
	}

	public TCPConnection getConnection()
	{
		return conn_;
	}

	public bool getRecvVerify()
	{
		return recvVerify;
	}

	public void setRecvVerify(bool v)
	{
		recvVerify = v;
	}

	public bool getNeedVerify()
	{
		return needVerify;
	}

	public void setNeedVerify(bool v)
	{
		needVerify = v;
	}

	public int getVerifyBase()
	{
		return verifyBase;
	}

	public void setVerifyBase(int v)
	{
		verifyBase = v;
	}

	public int getVerifyFactor()
	{
		return verifyFactor;
	}

	public void setVerifyFactor(int v)
	{
		verifyFactor = v;
	}

	public int getVerifyNext()
	{
		return verifyNext;
	}

	public void setVerifyNext(int v)
	{
		verifyNext = v;
	}

	/// <summary>
	/// Advances the sequence by verifyFactor and wraps past MAX_VERIFY_CODE. With verifyNext
	/// 2146483000 and a factor of 1000, the sum 2146484000 exceeds the limit and becomes 353, which
	/// is stored and returned. Each framed send with needVerify set uses one step.
	/// </summary>
	public int calcVerifyCode()
	{
		int code = verifyNext + verifyFactor;
		if (code > MAX_VERIFY_CODE)
			code -= MAX_VERIFY_CODE;
		verifyNext = code;
		return code;
	}

	public void setBeatMsg(NetPacketReqBase m)
	{
		beatMsg_ = m;
	}

	/// <summary>
	/// The timer auto-resets and calls doPing on a thread-pool thread every msec milliseconds until
	/// Close stops it.
	/// </summary>
	public void setBeatTime(int msec)
	{
		beatTimer_ = new System.Timers.Timer(msec);
		beatTimer_.Elapsed += new ElapsedEventHandler(doPing);
		beatTimer_.AutoReset = true;
		beatTimer_.Enabled = true;
	}

	private void doPing(System.Object source, ElapsedEventArgs e)
	{
		sendMsg(beatMsg_);
	}

	public long getSid()
	{
		return sessionId_;
	}

	public void setSid(long s)
	{
		sessionId_ = s;
	}

	public void setProtocolParse(ProtocolParseBase imp)
	{
		parseImpl_ = imp;
	}

	public ProtocolParseBase getProtocolParse()
	{
		return parseImpl_;
	}

	public void processMsg()
	{
		parseImpl_.parseProtocol(this);
	}

	/// <summary>
	/// Runs on the heartbeat thread as well as on callers' threads, hence the lock shared with
	/// TCPConnection.Send. When the buffer is empty, the 8-byte session id is written first, so
	/// each batch starts with the session id followed by one or more encoded messages. Until
	/// recvVerify is true, messages only pile up here for a later Send.
	/// </summary>
	public void sendMsg(NetPacketReqBase msg)
	{
		lock (GetSendBuffer())
		{
			byte[] buf = GetSendBuffer().data();
			int pos = GetSendBuffer().getWritePos();
			if (GetSendBuffer().length() == 0)
			{
				GCHandle handle = GCHandle.Alloc(buf, GCHandleType.Pinned);
				IntPtr p = handle.AddrOfPinnedObject();
				pos += NetBaseFuncLib.Int64WriteToNet(new IntPtr(p.ToInt64() + pos), ref sessionId_);
				if (handle.IsAllocated)
					handle.Free();
			}
			msg.encode(counter_, buf, ref pos);
			GetSendBuffer().setWritePos(pos);
			counter_++;
		}

		if (recvVerify)
			conn_.Send();

		if (TorriZoDebug.IsTorriZoDebug && msg.CommandID != new BeatDataResponse().CommandID)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings();
			Newtonsoft.Json.Serialization.DefaultContractResolver contractResolver =
				new Newtonsoft.Json.Serialization.DefaultContractResolver();
			contractResolver.DefaultMembersSearchFlags |= System.Reflection.BindingFlags.NonPublic;
			settings.ContractResolver = contractResolver;
			string ret = JsonConvert.SerializeObject(msg, Formatting.Indented, settings);
			Logger.Log("发送消息", msg);
			Logger.Log(ret);
		}
	}
}

/// <summary>
/// Owns the socket for one Server and registers itself with that Server in the constructor.
/// connectTime_ is created by each establishConnect, and close stops it, so close is only valid
/// after a first connect attempt.
/// </summary>
public class TCPConnection
{
	/// <summary>
	/// Passed as async state so SendCallback can continue a partial send with the socket and the
	/// unsent bytes.
	/// </summary>
	public class StateObject {
		// Client  socket.
		public Socket workSocket = null;
		// Receive buffer.
		public byte[] buffer = null;
	}
	
	private bool closed_;
	private Server serv_;
	private Socket socket_;
	private bool reconnecting_;
	private System.Timers.Timer connectTime_ = null;
	private byte[] recvData_;
	private byte[] sendData_;

    private List<StateObject> stList = new List<StateObject>();

    public TCPConnection(Server s) 
	{
		serv_ = s;
		socket_ = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		recvData_ = new byte[1024*5];
		sendData_ = new byte[1024*5];
		serv_.setConnection(this);
	}
	
	/// <summary>
	/// Reports false after close even if the socket still says connected; only a successful connect
	/// clears closed_.
	/// </summary>
	public bool Connected()
	{
		if(closed_)
			return false;
		else
			return socket_.Connected;
	}

	public void close()
	{
		closed_ = true;
		connectTime_.Stop ();
		connectTime_.Close ();

		if (socket_.Connected) 
		{
			socket_.Shutdown(SocketShutdown.Both);
		}
		socket_.Close();
	}

	private bool checkNetStatus()
	{
		Socket soc = new  Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

		try
		{
			string url = serv_.GetUrl();
			string[] str= url.Substring(4).Split(':');
			string ip = str[0];
			string port = str[1];
			int nPort = Int32.Parse(port);
			int num = 0;
			if (int.TryParse(ip.Substring(0, 1), out num))
			{   
				IPAddress ip1 = IPAddress.Parse(ip);
				IPEndPoint ip2 = new IPEndPoint(ip1, nPort);
				
				soc.Connect(ip2);
				if(soc.Connected)
				{
					soc.Close();
					return true;
				}
			}
			else
			{
				IPHostEntry ipHost = Dns.GetHostEntry(ip);
				IPAddress[] ipadd=ipHost.AddressList;
				IPAddress ip1=IPAddress.Parse(ipadd[0].ToString());
				IPEndPoint ip2 = new IPEndPoint(ip1, nPort);
				
				soc.Connect(ip2);
				if (soc.Connected) 
				{
					soc.Close();
					return true;
				}
			}
		}
		catch(System.Exception)
		{}

		soc.Close();
		System.Threading.Thread.Sleep(3000);

		return false;
	}

	/// <summary>
	/// reconnecting_ stops a second reconnect from overlapping one in progress; handleConnect or
	/// connectTimeOut clears it. Up to three probes run, so an unreachable host costs at least nine
	/// seconds of sleep, and establishConnect is called whatever the probes found.
	/// </summary>
	private void doReconnect()
	{
		if (!reconnecting_)
		{
			reconnecting_ = true;
			close();

			bool _isInGame = false;

			for (int i = 0; i < 3 && !_isInGame; i++)
			{
				_isInGame = checkNetStatus ();
			}

			establishConnect();
		}
	}

	public void reConnect()
	{
		Debug.Log("FZ Reconnecting...");
		// doReconnect blocks on probes and sleeps, so it runs on its own thread.
		System.Threading.Thread thd = new System.Threading.Thread(new System.Threading.ThreadStart(doReconnect));
		thd.Start();
	}
	
	/// <summary>
	/// A new socket is made per attempt, and the 5-second timer starts before BeginConnect. If URL
	/// parsing or DNS throws, the exception is swallowed, but the timer still fires and reports
	/// connected(false) five seconds later.
	/// </summary>
	public void establishConnect()
	{
		string url = serv_.GetUrl();
		string[] str= url.Substring(4).Split(':');
        string ip = str[0];
		string port = str[1];
		int nPort = Int32.Parse(port);
		socket_ = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		begConnectionTime();
		try
		{
			int num = 0;
			if (int.TryParse(ip.Substring(0, 1), out num))
			{   
				IPAddress ip1 = IPAddress.Parse(ip);
			    IPEndPoint ip2 = new IPEndPoint(ip1, nPort);
			    
			    socket_.BeginConnect(ip2, new AsyncCallback(handleConnect), socket_);
		    }
		    else
		    {   
				IPHostEntry ipHost = Dns.GetHostEntry(ip);
				IPAddress[] ipadd=ipHost.AddressList;
				IPAddress ip1=IPAddress.Parse(ipadd[0].ToString());
		        IPEndPoint ip2 = new IPEndPoint(ip1, nPort);
			    
			    socket_.BeginConnect(ip2, new AsyncCallback(handleConnect), socket_);
			}
		}
        catch(System.Exception)
        {
        }
	}

	private void begConnectionTime()
	{
		connectTime_ = new System.Timers.Timer(5000);
		connectTime_.Elapsed +=new ElapsedEventHandler(connectTimeOut);
		connectTime_.AutoReset = false;
		connectTime_.Enabled = true;
	}
	
	/// <summary>
	/// On success, the receive loop is started before the parser is told of the connection. A
	/// SocketException reports connected(false) and leaves closed_ unchanged.
	/// </summary>
	private void handleConnect(IAsyncResult iar)
	{
		connectTime_.Stop();
		connectTime_.Close();

		Socket soc = (Socket)iar.AsyncState;
		try
		{
			soc.EndConnect(iar);
			Receive();
			serv_.getProtocolParse().connected(serv_, true);
			reconnecting_ = false;
			closed_ = false;
		}
        catch(System.Net.Sockets.SocketException e)
        {
            Debug.LogError("FZ " + e.ToString());
            serv_.getProtocolParse().connected(serv_, false);
            reconnecting_ = false;
        }
	}
	
	private void connectTimeOut(System.Object source, ElapsedEventArgs e)
	{
		socket_.Close();
		Debug.Log ("FZ Tcp connection time out");
		serv_.getProtocolParse().connected(serv_, false);
		reconnecting_ = false;
	}

	public Socket GetSocket()
	{
		return socket_;
	}
	
	/// <summary>
	/// Only one receive is pending at a time: ReceiveCallback posts the next one after copying, so
	/// recvData_ is not refilled while it is being copied.
	/// </summary>
	private void Receive() 
	{
		try {
			socket_.BeginReceive(recvData_, 0, recvData_.Length, SocketFlags.None, new AsyncCallback(ReceiveCallback), socket_);
		}
		catch(System.Exception e)
		{
			Debug.LogError("FZ " + e.ToString());
			serv_.getProtocolParse().NetError(serv_);
		}
	}

	private void ReceiveCallback( IAsyncResult ar ) {
		try {
			Socket handler = (Socket)ar.AsyncState;
			int bytesRead = handler.EndReceive( ar );
			// A zero-byte read means the peer closed the connection; it is reported as a network
			// error and the loop stops.
			if ( bytesRead > 0 ) {
				lock(serv_.GetReadBuffer())
				{
					serv_.GetReadBuffer().copy(recvData_, 0, bytesRead);
				}
				Receive();
			}
			else
			{
				Debug.Log ("FZ Tcp recv 0");
				serv_.getProtocolParse().NetError(serv_);
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError("FZ " + e.ToString());
			serv_.getProtocolParse().NetError(serv_);
		}
	}

    /// <summary>
    /// Joins each byte's decimal value with no separator, so {1, 23} and {12, 3} both give "123".
    /// </summary>
    public string convertStr(byte[] bt) {
        string binStr = string.Empty;
        for (int n = 0; n < bt.Length; n++) {
            binStr = binStr + bt[n].ToString();
        }
        return binStr;
    }

    /// <summary>
    /// Frames the whole send buffer as one packet: a 4-byte payload length, a 4-byte verification
    /// code (0 unless needVerify is set), then the payload. A 20-byte payload gives a 28-byte frame
    /// with 20 in its length field, because the header is not counted.
    /// </summary>
    public void Send()
    {
        lock (serv_.GetSendBuffer()) {
            if (0 >= serv_.GetSendBuffer().length())
                return;

            StateObject obj = new StateObject();
            obj.workSocket = socket_;
            obj.buffer = new byte[serv_.GetSendBuffer().length() + 8];
            int sz = serv_.GetSendBuffer().length();
            GCHandle handle = GCHandle.Alloc(obj.buffer, GCHandleType.Pinned);
            IntPtr p = handle.AddrOfPinnedObject();

            NetBaseFuncLib.IntWriteToNet(p, ref sz);

            int v = 0;
            if (serv_.getNeedVerify())
                v = serv_.calcVerifyCode();

            NetBaseFuncLib.IntWriteToNet(new IntPtr(p.ToInt64() + 4), ref v);
            if (handle.IsAllocated)
                handle.Free();

            Byte[] byteBuffer = serv_.GetSendBuffer().data();
            Array.Copy(byteBuffer, 0, obj.buffer, 8, sz);

            // The write position is rewound under the lock, so the next sendMsg writes from offset
            // 0; the frame already holds its own copy of the bytes.
            serv_.GetSendBuffer().setWritePos(0);
            socket_.BeginSend(obj.buffer, 0, obj.buffer.Length, 0,
                        new AsyncCallback(SendCallback), obj);
        }
    }

	public void postSend()
	{
		System.Threading.Thread thd = new System.Threading.Thread(new System.Threading.ThreadStart(Send));
		thd.Start();
	}

	/// <summary>
	/// EndSend may report fewer bytes than the frame holds; the rest is copied to a new array and
	/// sent again until the whole frame has gone. Errors are only logged.
	/// </summary>
	private static void SendCallback(IAsyncResult ar)
	{
		try
		{
			StateObject st = (StateObject)ar.AsyncState;
			int bytes = st.workSocket.EndSend(ar);
			if (bytes < st.buffer.Length)
			{
				Byte[] buf = new byte[st.buffer.Length-bytes];
				Array.Copy(st.buffer, bytes, buf, 0, st.buffer.Length-bytes);
				st.buffer = buf;
					st.workSocket.BeginSend(st.buffer, 0, st.buffer.Length, 0,new AsyncCallback(SendCallback), st);
			}
		}
        catch(System.Exception e)
        {
            Debug.LogError ("FZ " + e.ToString ());
        }
	}
}


/// <summary>
/// 奇虎 QIHOO 有关用户信息
/// </summary>
public class QihooUserInfo {
    /// <summary>
    /// 奇虎( QIHOO )登陆后的用户接口调用凭证
    /// </summary>
    public string token;

    /// <summary>
    /// 奇虎(QIHOO )登陆后的用户ID
    /// </summary>
    public string id;

    /// <summary>
    /// 奇虎(QIHOO )登陆后的用户名
    /// </summary>
    public string name;

    /// <summary>
    /// 奇虎(QIHOO )登陆后的用户头像url
    /// </summary>
    public string avatar;

    /// <summary>
    /// 奇虎(QIHOO )登陆后的用户性别
    /// </summary>
    public string sex;

    /// <summary>
    /// 奇虎(QIHOO )登陆后的用户平台
    /// </summary>
    public string area;

    /// <summary>
    /// 奇虎(QIHOO )登陆后的用户别名
    /// </summary>
    public string nick;
}

/// <summary>
/// Deserialization target for a login reply: JsonProperty maps the JSON member named data onto
/// userInfo, while status keeps its field name.
/// </summary>
public class QihooLoginResult {
    /// <summary>
    ///     登录返回状态
    /// </summary>        
    public string status;

    /// <summary>
    ///     用户信息
    /// </summary>        
    [JsonProperty(PropertyName="data")]
    public QihooUserInfo  userInfo;
}
