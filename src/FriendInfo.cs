/// <summary>
/// 一个好友（或找到的人）：服务器发来的FriendVOResponse
/// </summary>
public class FriendInfo
{
	public string Id;
	public string Name;
	public int Rank;

	public FriendInfo(FriendVOResponse vo)
	{
		Id = vo.getId();
		Name = vo.getName();
		Rank = vo.getRank();
	}
}
