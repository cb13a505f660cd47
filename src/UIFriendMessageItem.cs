using UnityEngine;
using KLib;

/// <summary>
/// 一条好友消息，没读过的带新标记
/// </summary>
public class UIFriendMessageItem : PanelEx<FriendMessage> {

	UILabel txt_msg;
	UILabel txt_time;
	GameObject sp_new;

	protected override void onData () {
		base.onData();
		txt_msg.SafeSetText(Data.Msg);
		txt_time.SafeSetText(Data.Time);
		sp_new.SetActive(!Data.HaveRead);
	}
}
