/*
 * Runs the hero inventory screen, where a camera moves across five columns (one per block type)
 * and two rows, and the bottom buttons, background colour and arrows follow its position. hIdx
 * (0–4) indexes blockTypeOrder, XS, bkColors and the sprite-name arrays, all in DARK, WOOD, LIGHT,
 * ICE, FIRE order; vIdx (0–1) indexes YS. LoadInventory creates the screen with hIdx preset to a
 * hero's column, waits a configured time, then jumps there and clicks that hero's unit. Navigation
 * is refused while the detail or need-diamond panel is open, or while the target column's
 * bodyLoadCount is 4 or less. Go_Main tears the screen down and returns to the stored back object.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class DKBodyManager : MonoBehaviour {
	public static DKBodyManager current;

	/// <summary>
	/// DoShowGemShop sets these together. While isListener is true, FixedUpdate watches either the
	/// shop panel or the alert panel, depending on which flag is set.
	/// </summary>
	bool isStartAlert = false;
	bool isStartGemShop = false;
	bool isListener = false;

	public int vIdx = 0;
	UISprite[] bkSprites;
	public GameObject bkGo;
	public bool isSelectAct = false;
	public float loadingTime = 0;

	public Camera uiCamera;
	public DKBodyDetail bodyDetail;
	public DKBodyNeedDiamond needDiamond;

	public GameObject topInfoBar;

	GameObject backGO;
	GameObject _OtherNeedBeClose;
	GameObject _topBar;
	GameObject _mainUI;
	public GameObject[] dirBtns;
	public UISprite[] numSprites;
	public bool isLoadDone;
	public GameObject tempUIGo;
	/// <summary>
	/// Dim and highlighted bottom-button sprite names, in the same order as blockTypeOrder.
	/// </summary>
	string[] lowBottomBlocks = { "dark02", "wood02", "light02", "water02", "fire02" };
	string[] highBottomBlocks = { "dark", "wood", "light", "water", "fire" };
	string[] bkName = { "BG_dark", "BG_wood", "BG_light", "BG_water", "BG_fire" };

	public BLOCK_TYPE[] blockTypeOrder = new BLOCK_TYPE[] {
		//left and right order
		BLOCK_TYPE.DARK,  BLOCK_TYPE.WOOD, BLOCK_TYPE.LIGHT, BLOCK_TYPE.ICE, BLOCK_TYPE.FIRE
	};

	/// <summary>
	/// Each type maps to its own index in blockTypeOrder, so order2Index[blockTypeOrder[i]] equals
	/// i.
	/// </summary>
	public Dictionary<BLOCK_TYPE, int> order2Index = new Dictionary<BLOCK_TYPE, int> {
		//left and right order 相对 position 位置 
		{ BLOCK_TYPE.DARK, 0 },
		{ BLOCK_TYPE.WOOD, 1 },
		{ BLOCK_TYPE.LIGHT, 2 },
		{ BLOCK_TYPE.ICE, 3 },
		{ BLOCK_TYPE.FIRE, 4 }
	};

	/// <summary>
	/// Camera X for each column, 1000 apart. YS holds the camera Y for the top row (0) and the
	/// bottom row (1).
	/// </summary>
	public float[] XS = new float[] { -2000, -1000, 0, 1000, 2000 };
	public float[] YS = new float[] { 0, -1280 };
	string alertString = "Container_ui_alertPanel";
	string gemShopString = "Container_ui_shopPanel";

	void Awake() {
		current = this;
	}

	UnityEngine.Color[] bkColors = new Color[] {
		new UnityEngine.Color(0.73725f, 0.48627f, 0.80784f),
		new UnityEngine.Color(0.7255f,0.898f,0.4392f),
		new UnityEngine.Color(0.93333f,0.898f,0.4392f),
		new UnityEngine.Color(0.4392f,0.898f,0.898f),
		new UnityEngine.Color(0.8862f,0.4431f,0.4431f),
		//DARK WOOD LIGHT ICE FIRE
	};

	/// <summary>
	/// Starts on the centre column (LIGHT). LoadInventory overwrites it before Start runs.
	/// </summary>
	public int hIdx = 2;
	private TweenParams tParams = new TweenParams().SetLoops(1).SetEase(Ease.OutQuad);
	/// <summary>
	/// Per-column flags and counts, indexed by order2Index. A column needs a count above 4 before
	/// the camera may move to it.
	/// </summary>
	public bool[] typeLoadDone = new bool[5];
	public int[] bodyLoadCount = new int[5];

	bool isTypeLoadDone(BLOCK_TYPE bt) {
		return typeLoadDone[order2Index[bt]];
	}

	void Start() {
		//icon set
		DKBottomHandle.current.bottomBtns[hIdx].spriteName = highBottomBlocks[hIdx];

		bkSprites = bkGo.GetComponents<UISprite>();
		bkSprites[0].color = bkColors[hIdx];
	}

	void Update() {
		// Reapplied every frame, so the background and arrow buttons stay pinned to the shared
		// inventory settings.
		bkSprites[0].transform.localPosition = Vector3.zero;

		Vector3 v = dirBtns[0].transform.localPosition;
		v.y = DKBattlePool.current.commonData.inventoryCommon.UpArrowY;
		dirBtns[0].transform.localPosition = v;

		Vector3 v2 = dirBtns[1].transform.localPosition;
		v2.y = DKBattlePool.current.commonData.inventoryCommon.DownArrowY;
		dirBtns[1].transform.localPosition = v2;

		// Pressing the 4 key opens the gem shop.
		if (Input.GetKeyDown(KeyCode.Alpha4)) {
			DoShowGemShopUI();
		}
	}

	//加载是否完成的按钮设定
	public void Go(int idx) {
		//need check
		if (!current.bodyDetail.IsDetailUIShow()) {
			if (!current.needDiamond.IsShowUI()) {
				// A column with 4 or fewer loaded bodies is ignored. GoLeftRight repeats these
				// same guards.
				if (bodyLoadCount[idx] > 4) {
					GoLeftRight(idx);
				}
			}
		}
	}

	public void GoImmediately(int idx) {
		//need check
		if (!current.bodyDetail.IsDetailUIShow()) {
			if (!current.needDiamond.IsShowUI()) {
				if (bodyLoadCount[idx] > 4) {
					GoLeftRightImmediately(idx); //直接刷新到
				}
			}
		}
	}
	
	public void OpenUpBottomBtn() {
		DKUtils.SafeRunFunction(() => {
			dirBtns[0].gameObject.SetActive(false);
			dirBtns[1].gameObject.SetActive(false);
		});
	}

	public void CloseUpBottomBtn() {
		DKUtils.SafeRunFunction(() => {
			if (vIdx == 0) {
				dirBtns[0].gameObject.SetActive(false);
				dirBtns[1].gameObject.SetActive(true);
			} else if (vIdx == 1) {
				dirBtns[0].gameObject.SetActive(true);
				dirBtns[1].gameObject.SetActive(false);
			}
		});
	}

	public void GoLeft() {
		// At column 0 this gives -1, which GoLeftRight's range check rejects; GoRight at column 4
		// gives 5, rejected the same way.
		GoLeftRight(hIdx - 1);
	}

	public void GoRight() {
		GoLeftRight(hIdx + 1);
	}

	public void GoTop() {
		GoTopBottom(0);
	}

	public void GoBottom() {
		GoTopBottom(1);
	}

	void GoTopBottom(int idx) {
		// Gated on the current column's load count. An idx outside 0–1 is ignored.
		if (bodyLoadCount[hIdx] > 4) {
			if (idx == 0 || idx == 1) {
				vIdx = idx;
				uiCamera.transform.DOLocalMoveY(YS[vIdx], 0.5f, false).SetAs(tParams).OnComplete(() => {
				});

				RefreshPosInfo();
			}
		}
	}

	public void SetBackGameObject(GameObject obj) {
		backGO = obj;
	}

	void GoLeftRight(int idx) {
		// The camera tweens over 0.5 s with OutQuad, but hIdx and the indicators change at once,
		// before the tween ends. For idx 3 the camera heads to x = 1000 and the ICE button is
		// highlighted.
		if (idx >= 0 && idx < 5) {
			if (!current.bodyDetail.IsDetailUIShow()) {
				if (!current.needDiamond.IsShowUI()) {
					if (bodyLoadCount[idx] > 4) {
						hIdx = idx;
						uiCamera.transform.DOLocalMoveX(XS[hIdx], 0.5f, false).SetAs(tParams).OnComplete(() => {
					});

						RefreshPosInfo();
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the camera X directly with no tween. waitSomeTimeTo uses it through GoImmediately.
	/// </summary>
	void GoLeftRightImmediately(int idx) {
		if (idx >= 0 && idx < 5) {
			if (!current.bodyDetail.IsDetailUIShow()) {
				if (!current.needDiamond.IsShowUI()) {
					if (bodyLoadCount[idx] > 4) {
						hIdx = idx;
						Vector3 v = uiCamera.transform.localPosition;
						v.x = XS[hIdx];
						uiCamera.transform.localPosition = v;
						RefreshPosInfo();
					}
				}
			}
		}
	}

	void OnDestroy() {
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	//空白处
	public void Go_Main() {
		// Runs only once per screen because isGoMain blocks repeats. It reactivates and fades in
		// the back object's root, nulls current so DKBodyManager.current no longer points here,
		// and then destroys this screen's root.
		if (!current.bodyDetail.IsDetailUIShow()) {
			if (!current.needDiamond.IsShowUI()) {
				if (backGO != null) {
					if ((Time.realtimeSinceStartup - loadingTime) > 0) {
						if (!isGoMain) {
							isGoMain = true;
							DKUtils.DKPrint("----GO_MAIN----");
							backGO.transform.root.gameObject.SetActive(true);
							backGO.GetComponent<UIGateSelect>().FadeIn(() => { });
							current = null;
							Destroy(transform.root.gameObject);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Highlights only the hIdx button and recolours the background. It then shows the arrow toward
	/// the other row: down on row 0, up on row 1.
	/// </summary>
	void RefreshPosInfo() {
		//更新Bottom的显示
		for (var i = 0; i < 5; i++) {
			if (i == hIdx) {
				DKBottomHandle.current.bottomBtns[i].spriteName = highBottomBlocks[i];
			} else {
				DKBottomHandle.current.bottomBtns[i].spriteName = lowBottomBlocks[i];
			} 
		}

		bkSprites[0].color = bkColors[hIdx];

		if (vIdx == 0) {
			dirBtns[0].SetActive(false);
			dirBtns[1].SetActive(true);
		} else if (vIdx == 1) {
			dirBtns[0].SetActive(true);
			dirBtns[1].SetActive(false);
		}
	}

	//加载背包
	public static void LoadInventory(GameObject obj, int id) {
		// hIdx is set before the new object's Start methods run, so the first generated column and
		// the starting background match the hero's area. The coroutine runs on the new manager and
		// ends when that manager is destroyed.
		var inventory = Resources.Load("HeroInventory/Prefabs/New/DKNewInventory") as GameObject;
		if (inventory != null) {
			inventory = Instantiate(inventory) as GameObject;
			DKBodyManager manager = inventory.GetComponentInChildren<DKBodyManager>();
			manager.hIdx = manager.getHeroInWhichArea(id);
			manager.loadingTime = Time.realtimeSinceStartup;
			manager.SetBackGameObject(obj);

			manager.StartCoroutine(manager.waitSomeTimeTo(DKBattlePool.current.commonData.talentCommon.SelectHeroAndCheckInWaitTime, id));
		}
	}

	int getHeroInWhichArea(int id) {
		// Stays at 2, the centre column, when the id has no HeroVO.
		int which = 2;
		DKUtils.SafeRunFunction(() => {
			HeroVO vo = HeroVO.GetVO(id);
			if (vo != null) {
				BLOCK_TYPE bt = DKBlockGenerateCore.exchangeXKType2BlockType[vo.Attr];
				which = order2Index[bt];
			}
		});
		return which;
	}

	/// <summary>
	/// Returns true only when all five columns have finished DoGenerateType.
	/// </summary>
	public bool isAllLoadDone() {
		bool isLoadDone = true;
		foreach (bool b in typeLoadDone) {
			if (!b) {
				isLoadDone = false;
				break;
			}
		}
		return isLoadDone;
	}

	//new方法管理open到crystal shop 和 big shop的closeWithoutTip
	bool isShopClose() {
		//UI Root Global/Container_ui_shopPanel
		if (GameObject.Find("UI Root Global/" + gemShopString) != null) {
			return false;
		}
		return true;
	}

	bool isAlertClose() {
		if (GameObject.Find("UI Root Global/" + alertString) != null) {
			return false;
		}
		return true;
	}

	//这现特殊需求只可以暂时用FixedUpdate 管理 20140506 Update有错误
	void FixedUpdate() {
		// Once the watched panel disappears, listening stops and the back object's root is hidden
		// again, undoing the activation in DoShowGemShop.
		if (isListener) {
			if (isStartGemShop && !isStartAlert) {
				if (isShopClose())
				{
					isListener = false;
					backGO.transform.root.gameObject.SetActive(false);
				}
			}
			else if (!isStartGemShop && isStartAlert)
			{
				if (isAlertClose())
				{
					isListener = false;
					backGO.transform.root.gameObject.SetActive(false);
				}
			}
		}
	}

	public bool isGoMain = false;

	/// <summary>
	/// Ids of 1000 or less only move the camera. Larger ids also search that type's eight slots for
	/// the unit with the same id and simulate a click on it.
	/// </summary>
	IEnumerator waitSomeTimeTo(float f, int id) {
		yield return new WaitForSeconds(f);
		//保证滑到位置的时候处于可操作状态
		//GO TORIGHT POSITION
		int idx = getHeroInWhichArea(id);
		if (idx >= 0 && idx < 5) {
			DKUtils.SafeRunFunction(() => {
				current.GoImmediately(idx);

				//触发选中的英雄的弹出的框框
				if (id > 1000) {
					HeroVO vo = HeroVO.GetVO(id);
					if (vo != null) {
						BLOCK_TYPE bt = DKBlockGenerateCore.exchangeXKType2BlockType[vo.Attr];
						DKBodyUnit[] des = DKBodyGenerate.current.getUnitsByType(bt);
						//在idx的箱子里找到对应的HERO位置						
						foreach (var item in des) {
							if (item != null) {
								DKUtils.DKPrint("<color=orange>" + item.getData().Id + "</color>");
								if (item.getData().Id == id) {
									//hard hack to push events go on
									item.PlayerClick();
									break;
								}
							}
						}
					}
				}
			});
		}
	}

	//刷新可刷新对应数量
	public void refreshAllTypeCanLevelupInfo() {
		// For each column, counts the usable heroes with enough resources to level up and shows
		// that count as a number sprite. A count of 3 gives "No_3"; zero, or no heroes, clears the
		// sprite name.
		for (var i = 0; i < 5; i++) {
			var bt = blockTypeOrder[i];

			int attr = DKBlockGenerateCore.exchangeBlockType[bt];
			
			List<HeroVO> heros = HeroVO.Where((HeroVO a) => { return a.Attr == attr; });
			int can = 0;
			if (heros != null && heros.Count > 0) {
				foreach(var item in heros) {
					if(item.HeroData.canUsed)
						if(DKUtils.HasEnoughResToLevelupHero(item.Id))
							can ++;
				}
				if (can <= 0) {
					numSprites[i].spriteName = string.Empty;
				} else {
					numSprites[i].spriteName = "No_" + can;
				}
				
			} else {
				numSprites[i].spriteName = string.Empty;
			}
		}
	}

	//金币商店
	public void DoShowGoldShopUI() {
		UINavigation.NavigationTo<UIShopPanel>(ItemId.Gold);
	}

	//打开钻石商店
	public void DoShowGemShopUI() {
		UINavigation.NavigationTo<UIShopPanel>(ItemId.Gem);
	}

	public void DoShowGemShop() {
		// Closes the need-diamond panel and reactivates the back object's root so the shop or
		// alert can show over it. FixedUpdate hides that root again once the opened panel closes.
		// Without a login, an alert is shown instead of the shop.
		DKUtils.DKPrint("DoShowGemShop", "yellow");

		//close  alert
		needDiamond.DoCloseNeedDiamondUI();

		if (backGO != null) {
			backGO.transform.root.gameObject.SetActive(true);
			if (SDKLogic.HasLogin(true)) {
				isListener = true;
				isStartAlert = false;
				isStartGemShop = true;
				UINavigation.NavigationTo<UIShopPanel>(ItemId.Gem);
			} else {
				//玩家不在线
				isListener = true;
				isStartAlert = true;
				isStartGemShop = false;
				GameFunction.Alert("未连接服务器，无法进入", null);
			}
		}
	}
}
