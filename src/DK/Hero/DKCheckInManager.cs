/*
 * Runs the 28-day check-in dialog. On start it asks DKCheckInData to refresh and hides itself
 * until that data's OnInfoBack callback fires. The callback then marks the current day on the
 * DKUnitArea grid, moves the DKUnitIndex marker to it, fills the currency labels, and enables
 * either the free or the paid check-in button. Button handlers send check-ins to DKCheckInData and
 * leave through UINavigation. Every frame it moves four marker objects under the grid to points
 * taken from the shared check-in config. onBindComplete sets current and adds the DKCheckInData
 * component that Start then reads.
 */
using UnityEngine;
using System.Collections.Generic;
using DK.Data;
using KLib;
using DG.Tweening;
using System;

namespace DK.Hero
{
	[UINavigation("CheckIn/Prefabs/CheckInObject", NavigationType = UINavigationType.Dialog, WithLayerMask= false, TransitionIn = null, TransitionOut = null)]
	public class DKCheckInManager : PanelEx<object> {

		/// <summary>
		/// Last bound instance, assigned in onBindComplete.
		/// </summary>
		public static DKCheckInManager current;
		public DKUnitArea unitArea;
		
		public DKUnitIndex unitIndex;
		
		public Server serv;
		[UnityEngine.HideInInspector]
		public int MaxDay = 28;

		public UISprite moneyTypeSprite;

		public UILabel moneyLabel;

		public UILabel nofreeCheckinAmountLabel;
		public UIButton CheckIn;
		public UIButton Expensive;
		/// <summary>
		/// GetBtnStatusString returns this same array instance, so callers that write into it
		/// change it here too.
		/// </summary>
		private string[] btnStatusString = new string[] { "day_1" ,"day_2" ,"day_3"};
		public GameObject btn_Close;
		public GameObject btn_Close1;
		public GameObject btn_Close2;
		public GameObject btn_Close3;
		public GameObject btn_Close4;
		public GameObject btn_Close5;
		public GameObject btn_Close6;
		public GameObject btn_Close8;
		public DKCheckInBodyDetail checkInBodyDetail;
		/// <summary>
		/// Created in Start under unitArea in a fixed order: ultraman, monster, diamond and gold
		/// destination markers. Update and OnDrawGizmos depend on that index order.
		/// </summary>
		public GameObject[] gos = new GameObject[4];
		public bool isInitShow = true;
		public bool isInit;
		public Camera[] cameras;
		/// <summary>
		/// Depths restored by SetUILayerBack(false), indexed in step with cameras, so it needs at
		/// least cameras.Length entries.
		/// </summary>
		public int[] cameraOldLayers;
		/// <summary>
		/// Depths applied by SetUILayerBack(true), indexed the same way as cameraOldLayers.
		/// </summary>
		public int[] cameraBackLayers;
		public bool isCheckin;
		public GameObject alertUI;
		public UILabel alertLabel;

		/// <summary>
		/// Flipped by the debug 9 key and passed to SetUILayerBack.
		/// </summary>
		bool isUILayerBack = false;


		public string[] GetBtnStatusString ()
		{
			return btnStatusString;
		}

		/// <summary>
		/// Requests fresh data before hooking OnInfoBack, then hides the dialog until that callback
		/// shows it again.
		/// </summary>
		void Start ()
		{
			WaitTimeToInit ();

			DKCheckInData.current.OnInfoBack = OnInfoBack;
			this.gameObject.SetActive (false);

			gos [0] = new GameObject ("UltraObj");
			gos [0].transform.parent = unitArea.transform;
			
			
			gos [1] = new GameObject ("MonsterObj");
			gos [1].transform.parent = unitArea.transform;
			
			
			gos [2] = new GameObject ("DiamondObj");
			gos [2].transform.parent = unitArea.transform;
			
			
			gos [3] = new GameObject ("GoldObj");
			gos [3].transform.parent = unitArea.transform;
		}

		void OnInfoBack ()
		{
			unitArea.SetCheckInDay (DKCheckInData.current.GetCurrSignDay());
			unitIndex.SetIndexTo (DKCheckInData.current.GetCurrSignDay());
			unitIndex.Refresh ();
			nofreeCheckinAmountLabel.text = DKCheckInData.current.MoneyCheckInAmount ().ToString();
			moneyLabel.text = DKCheckInData.current.MoneyAmount ().ToString ();

			CheckIn.isEnabled = DKCheckInData.current.CanFreeCheckIn ();
			
			// The paid button is only considered when a free check-in is not available, so at most
			// one of the two buttons is enabled.
			if (!DKCheckInData.current.CanFreeCheckIn ()) {
				Expensive.isEnabled = DKCheckInData.current.CanMoneyCheckIn ();
			}else{
				Expensive.isEnabled = false;
			}
			
			// Runs before SetActive(true), so heroes are already on their days when the dialog
			// appears.
			ShowHeroInPos ();
			this.gameObject.SetActive (true);
			
		}

		public void ResetAll ()
		{
			unitArea.ResetAllData ();
			unitIndex.ResetAllData ();
			unitIndex.gameObject.transform.localEulerAngles = Vector3.zero;
		}
		public void RefreshData ()
		{
		}

		/// <summary>
		/// Treats each hero-list key as a week and looks up day key*7 through the 1-based
		/// unitArea.GetDay. Key 2 gives day 14, the last cell of row 1. Keys of 0 or less give null
		/// and are skipped.
		/// </summary>
		void ShowHeroInPos ()
		{
			Dictionary<int, int> heros = DKCheckInData.current.GetHeroList ();
			foreach (int key in heros.Keys) {
				DKUnitDay unitDay = unitArea.GetDay (key * 7);
				if (unitDay != null)
					unitDay.SetHero (heros [key]);
			}
		}


		void WaitTimeToInit ()
		{
			DKCheckInData.current.FreshData ();

		}

		protected override void onBindComplete ()
		{
			current = this;
			gameObject.AddComponent<DKCheckInData>();

			// Paired with the RemoveEventListener in OnDestroy.
			GlobalEventDispatcher.AddEventListener ("ServerError", ErrMsg);
			DOTween.useSafeMode=true;
			UIMainPanel.CenterVisible = true;
		}

		public void Share ()
		{
			SDKLogic.DoShare ();
		}

		void Update ()
		{
			// Debug keys: 7 does a free check-in, 8 a paid check-in, and 9 toggles the camera
			// layering and gem shop.
			if (TorriZoDebug.DebugMode) {
				if (Input.GetKeyDown (KeyCode.Alpha7)) {
					DKCheckInData.current.DoFreeCheckIn ();
				}else if (Input.GetKeyDown (KeyCode.Alpha8)) {
					DKCheckInData.current.DoMoneyCheckIn ();
				}else if (Input.GetKeyDown (KeyCode.Alpha9)) {
					isUILayerBack = !isUILayerBack;
					SetUILayerBack (isUILayerBack);
				}
			}

			// Config points are scaled by 100 into unitArea local space; for example (1.2, 0.5, 0)
			// becomes (120, 50, 0).
			gos [0].transform.localPosition = DKBattlePool.current.commonData.checkInInfo.UltramanDestPoint * 100;
			
			
			gos [1].transform.localPosition = DKBattlePool.current.commonData.checkInInfo.MonsterDestPoint * 100;
			
			
			gos [2].transform.localPosition = DKBattlePool.current.commonData.checkInInfo.DiamondDestPoint * 100;
			
			
			gos [3].transform.localPosition = DKBattlePool.current.commonData.checkInInfo.GoldDestPoint * 100;
			
			
		}
		void OnDrawGizmos ()
		{
			// Red, green, blue and grey cubes of edge destPointGizSize mark the four markers in
			// the editor. Null checks cover the time before Start has created them.
			Gizmos.color = Color.red;
			if (gos [0] != null)
				Gizmos.DrawCube (gos [0].transform.position, 
			                 new Vector3 (DKBattlePool.current.commonData.checkInInfo.destPointGizSize, 
			             DKBattlePool.current.commonData.checkInInfo.destPointGizSize, 
			             DKBattlePool.current.commonData.checkInInfo.destPointGizSize));
			
			
			Gizmos.color = Color.green;
			if (gos [1] != null)
				Gizmos.DrawCube (gos [1].transform.position,
			                 new Vector3 (DKBattlePool.current.commonData.checkInInfo.destPointGizSize, 
			             DKBattlePool.current.commonData.checkInInfo.destPointGizSize, 
			             DKBattlePool.current.commonData.checkInInfo.destPointGizSize));
			
			
			Gizmos.color = Color.blue;
			if (gos [2] != null)
				Gizmos.DrawCube (gos [2].transform.position, 
			                 new Vector3 (DKBattlePool.current.commonData.checkInInfo.destPointGizSize, 
			             DKBattlePool.current.commonData.checkInInfo.destPointGizSize, 
			             DKBattlePool.current.commonData.checkInInfo.destPointGizSize));
			
			
			
			Gizmos.color = Color.grey;
			if (gos [3] != null)
				Gizmos.DrawCube (gos [3].transform.position, 
			                 new Vector3 (DKBattlePool.current.commonData.checkInInfo.destPointGizSize, 
			             DKBattlePool.current.commonData.checkInInfo.destPointGizSize, 
			             DKBattlePool.current.commonData.checkInInfo.destPointGizSize));
			
		}


		
		/// <summary>
		/// 0~27
		/// </summary>
		/// <param name="n">N.</param>
		public DKUnitDay GetDay (int n)
		{
			// Takes a 0-based day: n = 9 gives row 1, pos 2. This differs from
			// unitArea.GetDay(int), which is 1-based.
			if (n >= 0 && n < 28) {
				int row = n / 7;
				int pos = n % 7;
				return unitArea.GetDay (row, pos);
			} else
				return null;
		}

		public int GetCurrWeek ()
		{
			// Integer division and remainder by 7: sign day 15 gives week 2 and weekday 1.
			return DKCheckInData.current.GetCurrSignDay () / 7;
		}

		public int GetCurrWeekDay ()
		{
			return DKCheckInData.current.GetCurrSignDay () % 7;
		}

		
		
		public void OnClose ()
		{

		}

		void OnDestroy ()
		{
			GlobalEventDispatcher.RemoveEventListener ("ServerError", ErrMsg);
			// Kills the sequences that DKUnitArea.OpenGoldBox tags with unitArea as id, completing
			// them first.
			DOTween.Kill(unitArea, true);
		}
		/// <summary>
		/// Clears the flags and requests data; the dialog becomes visible again through OnInfoBack.
		/// </summary>
		public void DoShowCheckInUI()
		{
			isCheckin = false;
			isInit = true;
			WaitTimeToInit ();
		}
		
		public void DoCloseCheckInUI()
		{
			UIMainPanel.CenterVisible = false;
			this.gameObject.SetActive (false);
		}

		public void btn_Close_ClickHandler (GameObject g)
		{
			UINavigation.GoBack ();
		}
		public void btn_Close1_ClickHandler (GameObject g)
		{
			// An open hero detail panel is closed first; only a press with no panel open leaves
			// the dialog.
			if(checkInBodyDetail.gameObject.activeSelf)
			{
				checkInBodyDetail.CloseDetailUI();
				return;
			}

			UIMainPanel.CenterVisible = false;
			UINavigation.GoBack ();
		}
		public void btn_Close2_ClickHandler (GameObject g)
		{
			
			if(checkInBodyDetail.gameObject.activeSelf)
			{
				checkInBodyDetail.CloseDetailUI();
				return;
			}
			
			UIMainPanel.CenterVisible = false;
			UINavigation.GoBack ();
		}
		public void btn_Close3_ClickHandler (GameObject g)
		{
			if(checkInBodyDetail.gameObject.activeSelf)
			{
				checkInBodyDetail.CloseDetailUI();
				return;
			}

			UIMainPanel.CenterVisible = false;
			UINavigation.GoBack ();
		}
		public void btn_Close4_ClickHandler (GameObject g)
		{
			if(checkInBodyDetail.gameObject.activeSelf)
			{
				checkInBodyDetail.CloseDetailUI();
				return;
			}
			
			UIMainPanel.CenterVisible = false;
			UINavigation.GoBack ();
		}
		public void btn_Close8_ClickHandler (GameObject g)
		{
			if(checkInBodyDetail.gameObject.activeSelf)
			{
				checkInBodyDetail.CloseDetailUI();
				return;
			}
			
			UIMainPanel.CenterVisible = false;
			UINavigation.GoBack ();
		}

		public void btn_Close5_ClickHandler (GameObject g)
		{
		}
		public void btn_Close6_ClickHandler (GameObject g)
		{
		}
		public void ShowHeroDetail (int id, Action act)
		{
			// Opens the detail panel only for ids that HeroVO.GetVO resolves; act is handed to the
			// panel.
			HeroVO vo = HeroVO.GetVO (id);

			if (vo != null) {
				checkInBodyDetail.gameObject.SetActive (true);
				checkInBodyDetail.SetData (id, act);
			}
		}
		public void SetUILayerBack (bool flag)
		{
			// true moves the cameras to cameraBackLayers and opens the gem shop; false restores
			// cameraOldLayers and navigates back.
			if (flag) {
				for (int i = 0; i < cameras.Length; i++) {
					cameras [i].depth = cameraBackLayers [i];
				}
				
				UINavigation.NavigationTo<UIShopPanel> (ItemId.Gem);
			} else {
				for (int i = 0; i < cameras.Length; i++) {
					cameras [i].depth = cameraOldLayers [i];
				}
				
				UINavigation.GoBack ();
			}
		}


		
		void Expensive_ClickHandler (GameObject btn)
		{
			DKUtils.DKPrint("Expensive!","yellow");
			DKCheckInData.current.DoMoneyCheckIn ();
		}
		
		void CheckIn_ClickHandler (GameObject btn)
		{
			DKUtils.DKPrint("Checkin!","yellow");
			DKCheckInData.current.DoFreeCheckIn ();
		}

		public void HideCamera ()
		{
			for (int i = 0; i < cameras.Length; i++) {
				// Every camera gets depth 5.
				cameras [i].depth =5;

			}
		}
		public void ShowCamera ()
		{
			for (int i = 0; i < cameras.Length; i++) {
				// Depth grows with the index: three cameras get 10, 11 and 12.
				cameras [i].depth = 10+i;
				
			}
		}
		public void ErrMsg (KEvent e)
		{
			// e.Data is unboxed as int, so the event must carry an int. Only code 22 clears
			// unitIndex.isJumping; any other code is only logged.
			DKUtils.DKPrint("Err:"+(int)e.Data,"yellow");
			if ((int)e.Data == 22) {
				unitIndex.isJumping = false;
			}
		}

	}
}
