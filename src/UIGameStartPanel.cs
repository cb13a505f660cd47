/*
 * Drives the start screen. The login panel raises events that call enterGame, which shows the
 * progress view and, after a short delay, begins loading the preload scene additively. Update
 * fills the bar by elapsed time. It switches to the area-select scene only once loading is done
 * and the minimum show time has passed, then removes this screen.
 */
using UnityEngine;
using KLib;

public class UIGameStartPanel : PanelEx<object> {

	GameObject btn_start;
	UIProgressBar bar_progress;
	SpinePlayer movie;
	GameObject view_enterGame;
	UILoginPanel panel_login;

	AsyncOperation loadop;
	float startTime;

	bool isLoadOver;
	bool isMovieOver;

	public float minShowTime = 10;

	protected override void onBindComplete () {
		base.onBindComplete();

		startTime = Time.time;

		Logger.Log("startTime",startTime);

		panel_login.OnLoginTourist += OnLoginTourist;
		panel_login.OnLogin360 += OnLogin360;

		view_enterGame.SetActive(false);

	}

	void OnLoginTourist(){
		Logger.Log("OnLoginTourist");

		enterGame();
	}

	void OnLogin360(){
		Logger.Log("OnLogin360");

		enterGame();
	}

	public void EnterGame()
	{
		enterGame();
	}

	void enterGame(){
		startTime = Time.time;
		view_enterGame.SetActive(true);
		panel_login.SafeSetActive(false);

		// Minimum time before leaving; the bar is full at this point, so 4 of 8 seconds gives 0.5.
		minShowTime = 8;


		if(TorriZoDebug.DebugMode){
            minShowTime = 1;
			isMovieOver = true;
		}

		bar_progress.value = 0;

		MonoBehaviourAPIBridge.Invoke((args)=>{
			loadop = Application.LoadLevelAdditiveAsync("PreLoadContent");

	        Application.LoadLevelAdditive("debugUI");

		},null,0.1f);

	}

	public void Update(){

		// This also runs before enterGame, using the bind time and the default minShowTime, but
		// nothing loads because loadop is still null.
		bar_progress.value = (Time.time - startTime)/minShowTime;

		if(loadop != null){
			Logger.Log(loadop.progress);
			if(loadop.isDone){
				Logger.Log("preLoad done");
				isLoadOver = true;
				loadop = null;
			}
		}

		if(isLoadOver && Time.time - startTime > minShowTime){
			Application.LoadLevel("AreaSelect_my");

			// Removing the component stops Update from requesting the scene load again on later
			// frames.
			GameObject.Destroy(this);
			GameObject.Destroy(gameObject,0.01f);
		}



	}

	public void SetDKProgress(float value){
		Logger.Log("SetDKProgress",value);
	}



	protected override void onStart () {
		base.onStart();

		Logger.Log("Application.dataPath",Application.dataPath);
		Logger.Log("Application.persistentDataPath",Application.persistentDataPath);
		Logger.Log("Application.streamingAssetsPath",Application.streamingAssetsPath);

		bool hasNetWork = Application.internetReachability != NetworkReachability.NotReachable;
		Logger.Log("hasNetWork" , hasNetWork);



	}

	protected override void onData () {
		base.onData();
	}

	protected override void onActive () {
		base.onActive();
	}

	void btn_start_ClickHandler(GameObject btn) {
		enterGame();
	}
	
	protected override void onSleep () {
		base.onSleep();
	}

	protected override void onDispose () {
		base.onDispose();
	}


}
