/*
 * Runs the inventory screen. On start it hides the main UI and the camera container, then after a
 * short delay pans the stand area to an incoming hero's column and triggers that hero's stand
 * entry. Swipes and drags are passed to DKStandArea.current, and the static current field lets
 * other scripts reach the live instance. Going back shows the hidden objects again, fades in the
 * gate screen held in backGO, clears current and destroys this object. LoadInventory builds the
 * screen from a prefab and supplies backGO and the hero id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DKInventory : MonoBehaviour
{
	public Camera mainCamera;
	private bool isMove = false;
	private int dir = 1;
	private float cameraMoveAcc = 0f;
	private float _oldCameraMoveAcc = 0f;
	private bool isDeCelerate = false;
	private float _oldX = 0;
	private bool isLeft = false;
	private bool isAutoMove = false;
    private GameObject backGO;
	private GameObject _topBar;
	private GameObject _mainUI;
	private GameObject _OtherNeedBeClose;
	private int currIdx = -1;
	
	private int basewidth = 720;
	float[] XS = new float[]{0f,720f, 1440f, 2160f, 2880f};
	
	public UILabel powerLabel;
	public UILabel powerTimeLabel;
	public UILabel monsterLabel;
	public UILabel ultramanLabel;
				
	public UILabel goldLabel;
	public UILabel gemLabel;
	
	public float loadingTime = 0f;
	
	private TweenParams tParms = new TweenParams().SetLoops(1).SetEase(Ease.OutSine);
	
	/// <summary>
	/// Maps each block type to its column index in the stand area, which getHeroInWhichArea uses to
	/// choose where to pan.
	/// </summary>
	private Dictionary<BLOCK_TYPE, int> blocksOrder = new Dictionary<BLOCK_TYPE, int> { 
		{BLOCK_TYPE.DARK, 0}, {BLOCK_TYPE.WOOD, 1}, {BLOCK_TYPE.LIGHT, 2}, {BLOCK_TYPE.ICE,3}, {BLOCK_TYPE.FIRE, 4} };
			
	[HideInInspector]
	public int incomingHeroID = -1;
	
	/// <summary>
	/// Set in Awake and cleared in Go_Main; DKHeroTouch reads it to check whether the screen is
	/// moving.
	/// </summary>
	public static DKInventory current = null;
	
	void Awake () {
		current = this;
	}
	
	void Start ()
	{
		_oldX = mainCamera.transform.localPosition.x;
		
		_mainUI = GameObject.FindWithTag("MainUI");
		
		if (_mainUI != null){
			_mainUI.SetActive(false);				
			_topBar = Resources.Load("UI/Main/ui_topPanel") as GameObject;
		}	
		
		_OtherNeedBeClose = GameObject.Find("CameraContainer");
		if (_OtherNeedBeClose != null){
			_OtherNeedBeClose.SetActive(false);
		}
		
		// Marks the load moment, and Go_Main ignores back requests until more than one second has
		// passed since then.
		current.loadingTime = Time.realtimeSinceStartup;		

        StartCoroutine(waitSomeTimeTo(0.80f, incomingHeroID));
    }
	
	void Update()
	{
	}
	
	private IEnumerator FadeOutAllWidge(){
		
		var ws = this.GetComponentsInChildren<UIWidget>();
		var srs = this.GetComponentsInChildren<SkeletonRenderer>();
		
		var curr = 1f;
		if (ws != null && ws.Length > 0){
			while (true){
				yield return new WaitForEndOfFrame();
				foreach(var w in ws){
					w.alpha = curr;
				}
				
				foreach(var sr in srs){
					sr.SetMixedAlpha(true, curr);
				}
				
				// Alpha drops by one per second of frame time, so the fade takes about a second;
				// with no widgets the loop is skipped and the container is enabled at once.
				curr -= Time.deltaTime;
				
				if (curr <= 0f){
					break;
				}
			}
			
		}
		
		if (_OtherNeedBeClose != null){
			_OtherNeedBeClose.SetActive(true);
		}
		
	}
	
	private void Go_Main(){
		
		var aloadingTime = Time.realtimeSinceStartup - loadingTime;		
		// A back request does nothing unless a return target exists and more than one second has
		// passed since loading.
		if(backGO!=null && aloadingTime > 1f){
			DKUtils.DKPrint("----GO_MAIN----");
			_OtherNeedBeClose.SetActive(true);
			
			backGO.transform.root.gameObject.SetActive(true);
			
			backGO.GetComponent<UIGateSelect>().FadeIn(()=>{
			});
			current = null;
		
			Destroy(this.gameObject);
			if (_mainUI != null){
				_mainUI.SetActive(true);
			}
			
			if(_topBar!=null){
				_topBar = null; //Resources.Load 出来的是资源本身，不能销毁
			}
		}
		
	}
	
	public void Go_Back(){
		DKSfx.CloseUI();
		Go_Main();		
	}
   	
	public bool isMoveing(){
		return isMove;
	}
	
	private void OnMoveDone(){
		isMove = false;
	}
	
	public static void LoadInventory(GameObject obj, int id){
		GameObject go = Resources.Load("HeroInventory/Prefabs/InventoryUI") as GameObject;
		if ( go != null){
			
			go = GameObject.Instantiate(go) as GameObject;
			
			// Instantiate runs Awake first, so current already points at the new instance here.
			current.loadingTime = Time.realtimeSinceStartup;
			go.GetComponent<DKInventory>().SetBackGameObject(obj);
			go.GetComponent<DKInventory>().StartCoroutine(
				go.GetComponent<DKInventory>().waitSomeTimeTo(0.80f,id));
		}
	}
	
	private int getHeroInWhichArea(int id){
		
		var hvo = HeroVO.GetVO(id);
		
		if (hvo != null){
			// A hero whose attribute maps to ICE gives column 3, and a hero with no VO falls back
			// to column 2.
			var blockType = DKBlockGenerateCore.exchangeXKType2BlockType[hvo.Attr];
			
			return blocksOrder[blockType];
		}
		
		return 2;
	}
	
	private IEnumerator waitSomeTimeTo(float f, int id){

		yield return new WaitForSeconds(f);
		
        DKUtils.DKPrint("EXECUTE!" + id);
		
		var idx = getHeroInWhichArea(id);
		
		if (idx >= 0 && idx < 5 && HeroVO.GetVO(id) != null)
		{
			
			DKStandArea.current.Go(idx);		
		
			var hvo = HeroVO.GetVO(id);
	
			var bt = DKBlockGenerateCore.exchangeXKType2BlockType[hvo.Attr];
			
			// The stand area child is looked up by the block type's integer value.
			var go = GameObject.Find("InventoryUI(Clone)/StandArea/" + ((int)bt).ToString());
			
			DKUtils.DKPrint("Find:" + go +" " + idx);
			
			var infos = go.GetComponentsInChildren<DKStandInfo>();
			
			if(infos!=null && infos.Length>0){
				// Only the first entry whose body id matches the hero is touched.
				foreach(var info in infos){
					if(info.getBodyID() == id){
						info.OnHeroTouchEvent();					
						break;
					}	
				}
				
			}
		}
		
	}
	
	public void SetBackGameObject(GameObject obj){
		backGO = obj;
	}
	
	public void ShowHeroDetail(int id){
		DKStandArea.current.DoShowHeroDetail(id);
	}
	
	
	void FixedUpdate()
	{
	}
	
	private void AutoMoveDone(){
		isAutoMove = false;
		isMove = false;
	}
	
	private void OnDrag(DragGesture dg){
		DKStandArea.current.isClickBeBroke = true;
	}
	
	void OnSwipe(SwipeGesture gesture){
		var dir = gesture.Direction;
		
		switch(dir){
		// Vertical swipes are inverted: swiping up moves the stand area down and swiping down
		// moves it up.
		case FingerGestures.SwipeDirection.Up:
			DKStandArea.current.GoDown();
			break;			
		case FingerGestures.SwipeDirection.Down:
			DKStandArea.current.GoUp();
			break;			
		case FingerGestures.SwipeDirection.Left:
			DKStandArea.current.GoLeft();
			break;			
		case FingerGestures.SwipeDirection.Right:
			DKStandArea.current.GoRight();
			break;			
		}
		
	}
	
}
