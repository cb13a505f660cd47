using UnityEngine;
using KLib;

/// <summary>
/// 找到的人：可以加为好友
/// </summary>
public class UIFriendItem_add : UIFriendItem {

	UIButton btn_add;

	protected override void onData () {
		base.onData();
		btn_add.isEnabled = true;
	}

	void btn_add_ClickHandler(GameObject btn) {
		AddFriendRequest p = AddFriendRequest.instance();
		p.setFriendID(Data.Id);
		Net.Instance.sendMsg(p, true);
		btn_add.isEnabled = false;
	}
}
