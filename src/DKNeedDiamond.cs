/*
 * Shows a popup with the monster, ultraman and diamond costs of levelling a hero and lets the
 * player pay with diamonds. DoShow raises the top bar's sorting order and layer, fills the labels
 * and scales the popup in. DoClose undoes the top bar change and scales the popup out, after which
 * the detail info is told to show its list again. DoUseDiamond spends gems and passes the hero to
 * DKStandArea for the level-up.
 */
using DG.Tweening;
using UnityEngine;

public class DKNeedDiamond : MonoBehaviour
{
	public static DKNeedDiamond current;
	
	public UILabel needMonsterLabel;
	public UILabel needUltramanLabel;
	public UILabel needDiamondLabel;
	
	public UISprite backgroundSprite;
	
	public GameObject confirmGo;
	
	public UIPanel topBar;

	private TweenParams tParms = new TweenParams().SetLoops(1).SetEase(Ease.OutBack);
	private TweenParams tParms2 = new TweenParams().SetLoops(1).SetEase(Ease.InBack);
	
	private float ANIMATION_SHOW_TIME = 0.4f;
	
	private DKDetailInfo detailInfo;
	
	private TweenParams tParam = new TweenParams().SetLoops(1).SetEase(Ease.InBack);
	private HeroData currHeroData;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void Awake(){
		current = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	public void DoShow(int id, DKDetailInfo di){
		if (gameObject != null){
		
			DKSfx.OpenUI();
			topBar.sortingOrder = 3000;
			topBar.gameObject.layer = 22;
			DKStandArea.current.topbarGO.GetComponent<UIPanel>().alpha = 1f;
		
			detailInfo = di;
		
			currHeroData = DKInitData.getHero(id);
		
			// An unknown id returns after the sound and top bar changes but before the popup is
			// activated.
			if (currHeroData == null){
				return;
			}
			DKStandArea.current.isNeedDiamondShow = true;
			
			gameObject.SetActive(true);
			
			if (backgroundSprite != null){
				backgroundSprite.gameObject.SetActive(true);
			}
			
			var v = InventoryVO.GetVO(currHeroData.Level);
			
			if(v!=null){
				needMonsterLabel.text = DKUtils.GetHeroLevelupNeedMonster(id).ToString();
				needUltramanLabel.text = DKUtils.GetHeroLevelupNeedUltraman(id).ToString();
			
				needDiamondLabel.text = DKUtils.GetHeroLevelUpNeedDamond(id).ToString();
			
				// The confirm button appears only when the current gems cover the diamond cost.
				if (GameModel.Instance.Gem < DKUtils.GetHeroLevelUpNeedDamond(id)){
					if(confirmGo != null){
						confirmGo.SetActive(false);
					}
				}else{
					confirmGo.SetActive(true);
				}
			
			}
			
			DoAnimationShow();
			
		}
	}	
	
	//进入动画播放完毕
	private void DoAnimationShowDone(){
	}
	
	//退出动画播放完毕
	private void DoAnimationCloseDone(){
		DiamondUICloseAndShowHideList();
		gameObject.SetActive(false);
	}
	
	//关闭
	private void DiamondUICloseAndShowHideList(){
		if (detailInfo != null)
			detailInfo.CloseDiamondUIToShowList();
		detailInfo = null;
	}
	
	//动画进入屏幕
	private void DoAnimationShow(){
		// Starting from zero scale, the OutBack ease over 0.4 seconds briefly overshoots 1 before
		// settling.
		transform.localScale = new Vector3(0f,0f,0f);
		
		transform.DOScale(1f, ANIMATION_SHOW_TIME).SetAs(tParms).OnComplete(DoAnimationShowDone);		
	}	
	//动画退出屏幕
	private void DoAnimationClose(){
		
		transform.DOScale(0f, ANIMATION_SHOW_TIME).SetAs(tParms2).OnComplete(DoAnimationCloseDone);
	}
	
	public void DoClose(){
		if (gameObject != null){
		
			DKSfx.CloseUI();
			// Restores the sorting order and layer that DoShow raised; the popup is hidden only
			// after the scale-out finishes.
			topBar.sortingOrder = 0;
			topBar.gameObject.layer = 5;
			DoAnimationClose();
			DKStandArea.current.isNeedDiamondShow = false;
			currHeroData = null;
			backgroundSprite.gameObject.SetActive(false);
		}
	}
	
	//使用钻石
	public void DoUseDiamond(){
		if(GameModel.Instance.Gem >= DKUtils.GetHeroLevelUpNeedDamond(currHeroData.Id)){
		
			var needMonster = false;
			var needUltraman = false;
		
			if (DKUtils.GetHeroLevelupNeedMonster(currHeroData.Id) > 0){
				needMonster = true;
			}
			
			if (DKUtils.GetHeroLevelupNeedUltraman(currHeroData.Id) > 0){
				needUltraman = true;
			}
			
			// With 50 gems and a cost of 30, 20 remain; the monster and ultraman counts are set to
			// zero rather than reduced, and only when the level needs them.
			GameModel.Instance.Gem -= DKUtils.GetHeroLevelUpNeedDamond(currHeroData.Id);
			
			if(needMonster){
				GameModel.Instance.Monster = 0;
			}
			if(needUltraman){
				GameModel.Instance.Ultraman = 0;
			}
		
			DKStandArea.current.DoLevelUp(currHeroData);
		}
		
		// The popup closes whether or not the purchase went through.
		DoClose();
	}
}
