using System.Collections.Generic;
using KLib;

/// <summary>
/// 好友：服务器发来的好友列表、排名、体力和消息
/// </summary>
public class FriendModel : BaseModel
{
	public static readonly FriendModel Instance = new FriendModel();

	public List<FriendInfo> FriendList = new List<FriendInfo>();
	/// <summary>
	/// 好友和自己，按排名
	/// </summary>
	public List<FriendInfo> FriendRankList = new List<FriendInfo>();
	public List<FriendMessage> FriendMessageList = new List<FriendMessage>();
	public int FriendMessageNewsCount;
	public string MyFriendID = string.Empty;
	public int MyRank;
	public int PowerGet;
	public int PowerGetLimit;
	public bool CanGet;
	public bool CanGive;

	FriendModel()
	{
	}

	/// <summary>
	/// 打开好友界面时清掉上次的列表，消息数留着
	/// </summary>
	public void Clear()
	{
		FriendList.Clear();
		FriendRankList.Clear();
		CanGet = false;
		CanGive = false;
	}

	public void RequestFriendList()
	{
		Net.Instance.sendMsg(FriendListRequest.instance(), true);
	}

	/// <summary>
	/// 看消息：要列表，并且都算读过了
	/// </summary>
	public void RequestFriendMessage()
	{
		Net.Instance.sendMsg(FriendMsgRequest.instance(), true);
		Net.Instance.sendMsg(ReadFriendMsgRequest.instance(), true);
	}

	[ResponseAttibute(12)]
	public void OnFriendList(NetPacketResBase res)
	{
		FriendListResponse r = (FriendListResponse)res;
		MyFriendID = r.getSelfFriendID();
		MyRank = r.getRank();
		CanGive = r.getPresentAll() == 0;
		CanGet = r.getBeenDrewAll() == 0;
		PowerGet = r.getPowerGet();
		PowerGetLimit = r.getPowerGetLimit();
		FriendList.Clear();
		FriendRankList.Clear();
		foreach (var item in r.getFriendListResponseItem())
		{
			FriendInfo info = new FriendInfo(item.getInfo());
			FriendRankList.Add(info);
			if (info.Id != MyFriendID)
			{
				FriendList.Add(info);
			}
		}
		FriendRankList.Sort((a, b) => a.Rank.CompareTo(b.Rank));
		this.DispatchEvent("Info_Update");
		SendUpdate();
	}

	[ResponseAttibute(13)]
	public void OnFriendEnergy(NetPacketResBase res)
	{
		FriendEnergyResponse r = (FriendEnergyResponse)res;
		if (r.getType() == 1)
		{
			GameModel.Instance.Power += r.getEnergy();
			CanGet = false;
		}
		else
		{
			CanGive = false;
		}
		PowerGet = r.getPowerGet();
		PowerGetLimit = r.getPowerGetLimit();
		this.DispatchEvent("Info_Update");
	}

	/// <summary>
	/// 加了或删了好友：重新要列表和排名
	/// </summary>
	[ResponseAttibute(14)]
	public void OnAddFriend(NetPacketResBase res)
	{
		RequestFriendList();
	}

	[ResponseAttibute(11)]
	public void OnDelFriend(NetPacketResBase res)
	{
		RequestFriendList();
	}

	[ResponseAttibute(16)]
	public void OnFriendMessage(NetPacketResBase res)
	{
		FriendMessageList.Clear();
		FriendMessageNewsCount = 0;
		foreach (var item in ((FriendMsgResponse)res).getFriendMsgResponseItem())
		{
			FriendMessage msg = new FriendMessage(item);
			FriendMessageList.Add(msg);
			if (!msg.HaveRead)
			{
				FriendMessageNewsCount++;
			}
		}
		this.DispatchEvent("FriendMessage_Update");
	}

	[ResponseAttibute(40)]
	public void OnReadFriendMessage(NetPacketResBase res)
	{
		FriendMessageNewsCount = 0;
	}
}
