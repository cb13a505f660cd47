using UnityEngine;
using KLib;

/// <summary>
/// 一行好友：排名和名字
/// </summary>
public class UIFriendItem : PanelEx<FriendInfo> {

	UILabel txt_rank;
	UILabel txt_name;

	protected override void onData () {
		base.onData();
		txt_rank.SafeSetText(Data.Rank);
		txt_name.SafeSetText(Data.Name);
	}
}
