/*
 * Offers tourist and platform login and reports the outcome through two events that the start
 * panel listens to. A successful Net login is forwarded as OnLogin360.
 */
using UnityEngine;
using KLib;

public class UILoginPanel : PanelEx<object> {

	GameObject btn_loginTourist;
	GameObject btn_login360;


	protected override void onBindComplete () {
		base.onBindComplete();


	}

	protected override void onStart () {
		base.onStart();
		Net.Instance.OnLogin += OnEnterGame;


		//自动登录
		if(Application.internetReachability != NetworkReachability.NotReachable && GameData.PlayerData.sdkUserInfo != null && !Application.isEditor) {

			// Auto-login happens only with a network connection, a stored SDK user, and outside
			// the editor.
			SDKLogic.DoLogin();

		}

	}

	void OnEnterGame()
	{
		Logger.Log("OnEnterGame");

		OnLogin360();
	}


	protected override void onData () {
		base.onData();
	}

	protected override void onActive () {
		base.onActive();
	}

	void btn_loginTourist_ClickHandler(GameObject btn) {
		// Raised directly, with no network login step.
		OnLoginTourist();
	}
	void btn_login360_ClickHandler(GameObject btn) {
		if(Application.isEditor)
		{
			// In the editor a fixed uid replaces the SDK and the login goes straight to Net; the
			// result comes back through OnEnterGame.
			GameData.PlayerData.uid = 4616619571501577810;
			if(TorriZoDebug.DebugMode)
			{
				GameData.PlayerData.uid = 4616619116235199403;
				
			}
			Net.Instance.login(LOGIN_TYPE.LOGIN_TYPE_BRATAVAN_INNER, string.Empty);
		}
		else
		{
			SDKLogic.DoLogin();
		}
		
	}

	public event System.Action OnLoginTourist;
	public event System.Action OnLogin360;


	
	protected override void onSleep () {
		base.onSleep();
	}

	protected override void onDispose () {
		base.onDispose();
		Net.Instance.OnLogin -= OnEnterGame;
	}


}
