/*
 * Controls the popup that offers to finish a hero's level-up with diamonds. DoOpenNeedDiamondUI
 * loads the hero, hides the body and disables the detail panel's yes button, fills in the cost
 * labels and scales the panel in. DoCloseNeedDiamondUI scales it out and restores the body and, in
 * most cases, the yes button. DKBodyManager reads IsShowUI to block navigation while the popup is
 * up, and DoConsumeDiamond passes an affordable purchase on to DKBodyDetail.ConsumeOK.
 */
using UnityEngine;
using DG.Tweening;

public class DKBodyNeedDiamond : MonoBehaviour {
	public UILabel monsterLabel;
	public UILabel ultramanLabel;
	public UILabel diamondLabel;

	public UISprite closeSprite;

	public SkeletonAnimation yesSkeleton;

	public static DKBodyNeedDiamond current;
	public GameObject buyGo;

	private HeroVO data;
	private TweenParams closeParam = new TweenParams().SetLoops(1).SetEase(Ease.InBack);
	private TweenParams openParma = new TweenParams().SetLoops(1).SetEase(Ease.OutBack);

	/// <summary>
	/// ConsumeOK sets this so that the close following a purchase leaves the yes button disabled.
	/// The close callback resets it.
	/// </summary>
	private bool isConsumeClose = false;

	bool _isShowUI = false;

	public bool IsShowUI() {
		return isShowUI;
	}

	private bool isShowUI {
		get {
			return _isShowUI;
		}
		set {
			DKUtils.DKPrint("SetShowUI", "yellow");
			_isShowUI = value;
		}
	}
	
	private bool doNotClose = false;

	public GameObject blackGo;

	// Use this for initialization

	void Awake() {
		current = this;
	}

	void Start() {

	}
	
	// Update is called once per frame
	void Update () {
		// Does nothing when the popup is not shown, because DoCloseNeedDiamondUI checks isShowUI.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			DoCloseNeedDiamondUI();
		}
	}

	void RefreshAllValues() {
		// The labels stay unchanged if no InventoryVO exists for the hero's level. When gems fall
		// short of the diamond cost, the yes animation is swapped for the buy button.
		InventoryVO vo = InventoryVO.GetVO(data.Level);
		if (vo != null) {
			//refresh values
			monsterLabel.text = DKUtils.GetHeroLevelupNeedMonster(data.Id).ToString();
			ultramanLabel.text = DKUtils.GetHeroLevelupNeedUltraman(data.Id).ToString();
			diamondLabel.text = DKUtils.GetHeroLevelUpNeedDamond(data.Id).ToString();
			if (GameModel.Instance.Gem < DKUtils.GetHeroLevelUpNeedDamond(data.Id)) {
				if (yesSkeleton.gameObject != null) {
					yesSkeleton.gameObject.SetActive(false);
					buyGo.SetActive(true);
				}
			} else {
				yesSkeleton.gameObject.SetActive(true);
				buyGo.SetActive(false);
			}
		}
	}

	void DoRefreshAll() {
		RefreshAllValues(); //update all value
	}

	public void ScaleOut()
	{
		gameObject.SetActive(true);
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.zero;

		// The close hit area is enabled only after the 0.3 s OutBack scale-in finishes.
		gameObject.transform.DOScale(1f, 0.3f).SetAs(openParma).OnComplete(() => {
			closeSprite.transform.parent.gameObject.collider.enabled = true;
			gameObject.transform.DOKill();
		});
	}

	public void DoOpenNeedDiamondUI(int id) {
		DKUtils.DKPrint("DoOpenNeedDiamondUI");
		data = HeroVO.GetVO(id);
		// Ignored when the panel is already active or the id has no HeroVO.
		if (!gameObject.activeSelf && data != null) {
			DKSfx.OpenUI();
			//hide all body
			DKBodyManager.current.bodyDetail.bodySkeleton.transform.parent.gameObject.SetActive(false);
			DKBodyManager.current.bodyDetail.DisableYesBtn();

			isShowUI = true;
			//set values
			DoRefreshAll();
			gameObject.SetActive(true);

			ScaleOut();
			// Sorting order is raised to 1 while the popup is open and set back to 0 on close.
			DKBodyManager.current.topInfoBar.GetComponent<UIPanel>().sortingOrder = 1;
		}
	}

	public void DoCloseNeedDiamondUI() {
		DKUtils.DKPrint("DoCloseNeedDiamondUI");
		if (isShowUI) {
			DKUtils.SafeRunFunction(() => {
				DKSfx.CloseUI();

				closeSprite.transform.parent.gameObject.collider.enabled = false;

				DKUtils.DKPrint("DoCloseNeed...");
				isShowUI = false;

				// The level is read now, and the tween callback compares this value against
				// MaxHeroLevel.
				int level = 0;
				if (data != null) {
					level = data.Level;
				}


				DKBodyManager.current.bodyDetail.DoHideBody();
				// The yes button comes back only when this close was not caused by a purchase and
				// the hero is below MaxHeroLevel.
				gameObject.transform.DOScale(0f, 0.3f).SetAs(closeParam).OnComplete(() => {
					DKBodyManager.current.bodyDetail.bodySkeleton.transform.parent.gameObject.SetActive(true);
					if (!isConsumeClose) {
						if (level < DKUtils.MaxHeroLevel) {
							DKBodyManager.current.bodyDetail.EnableYesBtn();
						}
					} else {
						isConsumeClose = false;
					}

					DKBodyManager.current.bodyDetail.DoShowBody();
					gameObject.SetActive(false);
				});

				DKBodyManager.current.topInfoBar.GetComponent<UIPanel>().sortingOrder = 0;
			});
		}
	}

	void ConsumeOK() {
		// Skipped while the detail panel is already levelling up, so a tap during a level-up does
		// nothing.
		if (!DKBodyManager.current.bodyDetail.IsLeveluping()) {
			DKBodyManager.current.bodyDetail.ConsumeOK();
			isConsumeClose = true;
			DoCloseNeedDiamondUI();
		}
	}

	void ConsumeFail() {
	}

	public void DoConsumeDiamond() {
		DKUtils.DKPrint("DoConsumeDiamond");
		if (data != null) {
			int cost = DKUtils.GetHeroLevelUpNeedDamond(data.Id);
			// A purchase needs gems at least equal to the cost and a hero below max level.
			// Otherwise ConsumeFail runs, which does nothing.
			if (cost <= GameModel.Instance.Gem && data.Level < DKUtils.MaxHeroLevel)
			{
				ConsumeOK();
			} else {
				ConsumeFail();
			}
		}
	}
}
