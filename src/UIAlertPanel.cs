using System;
using UnityEngine;
using KLib;

/// <summary>
/// 提示框：显示消息，关闭时通知
/// </summary>
[UINavigation("Main/ui_alertPanel", NavigationType = UINavigationType.Dialog)]
public class UIAlertPanel : PanelEx<string> {

	UILabel txt_message;
	GameObject btn_ok;

	public event Action OnClose;

	protected override void onData () {
		base.onData();
		txt_message.SafeSetText(Data);
	}

	void btn_ok_ClickHandler(GameObject btn) {
		UINavigation.GoBack();
		if(OnClose != null){
			OnClose();
		}
	}
}
