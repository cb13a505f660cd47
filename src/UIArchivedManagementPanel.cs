/*
 * Compares local progress with a cloud archive and lets the player upload or download it. onData
 * fills the local and cloud columns and, when no server timestamp is stored, opens the
 * instructions and marks a first-time flow. The Net callbacks, subscribed in onStart and removed
 * in onDispose, show a success tip. In the first-time flow, toCallEnterGame then closes the dialog
 * after a delay and starts the game through UIGameStartPanel.
 */
using UnityEngine;
using KLib;

[UINavigation("Main/ui_archivedManagementPanel", NavigationType = UINavigationType.Dialog,TransitionIn = null,TransitionOut = null)]
public class UIArchivedManagementPanel : PanelEx<ArchivedInfoResponse> {

	private UIButton btn_upload;
	private UIButton btn_download;
	private UIButton btn_instruction;
	private UIButton btn_instructionOK;
	private UIButton btn_close;
	private UIButton btn_blank;
	private UILabel txt_localInfoLeft;
	private UILabel txt_localInfoRight;
	private UILabel txt_cloudInfoLeft;
	private UILabel txt_cloudInfoRight;

	private GameObject panel_instruction;

	private bool wasFirstTime;


	/// <summary>
	/// True when no ArchivedServerTimeStamp value is stored; doClose refuses to close while this
	/// holds.
	/// </summary>
	private bool hasSynchronizedData{
		get{
			return string.IsNullOrEmpty(GameData.GetString("ArchivedServerTimeStamp"));
		}
	}

	protected override void onBindComplete(){
		base.onBindComplete();
		panel_instruction.SetActive(false);
	}

	protected override void onStart(){
		base.onStart();
 
		Net.Instance.OnDownLoadArchived += OnDownLoadArchived;
		Net.Instance.OnUpLoadArchived += OnUpLoadArchived;
	}

 


	void OnDownLoadArchived(){
		// Runs before wasFirstTime is cleared, so it still sees the first-time value when it
		// schedules its delayed callback.
		toCallEnterGame();

		wasFirstTime = false;

		UIGameStartPanel gameStartPanel = FindObjectOfType<UIGameStartPanel>();
		if(gameStartPanel == null){
			// Without a start panel in the scene, the success tip and the UI clear wait until the
			// area-select scene has loaded.
			GameFunction.LoadScene("AreaSelect_my",()=>{
				TipsManager.ShowTips("下载存档成功");
				UINavigation.ClearAllUI();
			});
		}else{
			TipsManager.ShowTips("下载存档成功");
		}


	}

	void OnUpLoadArchived(){

		TipsManager.ShowTips("上传存档成功");

		Net.Instance.CheckArchivedInfo();

		toCallEnterGame();
	}


	void toCallEnterGame(){
		if(!wasFirstTime){
			return;
		}
		

		// The UI lock blocks input until the delayed callback destroys it.
		GameObject ui = GameFunction.LockUI();
		MonoBehaviourAPIBridge.Invoke((args)=>{
			ui.DestroySelf();


			doClose();

			UIGameStartPanel gameStartPanel = FindObjectOfType<UIGameStartPanel>();
			if(gameStartPanel != null){
				gameStartPanel.EnterGame();
			}
		},null,1);
		


	}

	protected override void onData(){
		base.onData();

		txt_localInfoRight.SafeSetText(string.Format(
			"{0}\r\n{1}\r\n{2}\r\n{3}",
			GameModel.Instance.Gold,
			GameModel.Instance.Gem,
			GateModel.Instance.MaxOpenGate.Index,
			HeroModel.Instance.HeroList.Count
		));

		txt_cloudInfoRight.SafeSetText(string.Format(
			"{0}\r\n{1}\r\n{2}\r\n{3}",
			Data.getGold(),
			Data.getGem(),
			GateVO.GetVO(Data.getLastGateId()).Index,
			Data.getHeroNum()
		));


		// Recomputed on each data refresh, so a later onData can turn the first-time flow back on.
		wasFirstTime = hasSynchronizedData;


		if(wasFirstTime){
			btn_instruction_ClickHandler(null);
		}


	}


	protected override void onActive () {
		base.onActive();
	}

	void btn_upload_ClickHandler(GameObject btn) {
		Net.Instance.UpLoadArchived();
	}
	void btn_download_ClickHandler(GameObject btn) {
		Net.Instance.DownLoadArchived();
	}
	void btn_instruction_ClickHandler(GameObject btn) {
		panel_instruction.SetActive(true);
	}

	void btn_instructionOK_ClickHandler(GameObject btn) {
		panel_instruction.SetActive(false);
	}





	void doClose(){
		// Keeps the dialog open, with an alert asking the player to sync or upload, until a server
		// timestamp exists.
		if(hasSynchronizedData){
			GameFunction.Alert("请选择同步云端数据或上传本地数据");


			return;
		}

		UINavigation.GoBack();
	}

	void btn_blank_ClickHandler(GameObject btn) {
		doClose();
	}
	void btn_close_ClickHandler(GameObject btn)	{
		doClose();
	}


	protected override void onSleep () {
		base.onSleep();
	}

	protected override void onDispose () {
		base.onDispose();

		Net.Instance.OnDownLoadArchived -= OnDownLoadArchived;
		Net.Instance.OnUpLoadArchived -= OnUpLoadArchived;
	}
}
