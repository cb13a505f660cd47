using UnityEngine;
using KLib;

/// <summary>
/// 删好友列表的一行：点一下选中或取消
/// </summary>
public class UIFriendItem_del : UIFriendItem {

	GameObject btn_select;
	GameObject sp_selected;

	public bool Selected {
		get {
			return sp_selected.activeSelf;
		}
		set {
			sp_selected.SetActive(value);
		}
	}

	protected override void onData () {
		base.onData();
		Selected = false;
	}

	void btn_select_ClickHandler(GameObject btn) {
		Selected = !Selected;
	}
}
