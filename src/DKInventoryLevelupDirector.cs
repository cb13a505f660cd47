/*
 * Plays a level-up sequence on one hero body through tweens, coroutines, an Invoke and two
 * background fades driven by Update. DoStart stores the detail info and the body's start position,
 * picks a background by type and sets isShowOut, after which Update hides the detail widgets,
 * moves the body to the centre and fades the background in. When the centre move ends, a white
 * screen fades in and out while the star effect is swapped. The body then plays its win animation
 * and returns home, and isShowHide fades the background out before the detail info is told the
 * sequence is done.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/*
*	进化导演
*	需要附属在英雄上
*/

public class DKInventoryLevelupDirector : MonoBehaviour
{
	//舞台
	public UISprite backgroundSprite;
	public SkeletonAnimation dengjiSkeletonAnimation;
	//舞台上的演员个体
	public SkeletonAnimation bodySkeletonAnimation;
	public UnityEngine.GameObject oneBody;
	//灯光
	public SpriteRenderer whiteScreen;
	/// <summary>
	/// Shared timer for both background fades; each fade resets it to zero when it ends so the next
	/// fade gets the full duringTime.
	/// </summary>
	private float currTime = 0f; 
	private bool isShowOut = false; 
	private bool isShowHide = false;  
	
	
	//精灵图资源
	public List<UnityEngine.GameObject>sceneChanges;
	
	//背景
	private List<string> bkNames = new List<string>(){
		string.Empty,"BG_light","BG_dark","BG_wood","BG_water","BG_fire"};

	private float duringTime = 1f;
	
	private DKDetailInfo detailInfo;
	
	private int id;
	private int type;
	private int uptype;
	
	private Vector3 oldPos = Vector3.zero;
	
	/// <summary>
	/// Lets the centre move start only once per show, and DoShowHideDone sets it again.
	/// </summary>
	private bool isFirstDoMoveCenter = true;

	private void Step1()
	{
		 
	}
	
	private void BeforeDirector(int id, int type, int uptype){
		DoShowOut(type);
	}
	
	public void DoStart(int _id, int _type, int _uptype, DKDetailInfo _info){
		detailInfo = _info;
		oldPos = oneBody.transform.localPosition;
		id = _id;
		type = _type;
		uptype = _uptype;
		
		BeforeDirector(id, type, uptype);
	}
	
		
	// Use this for initialization
	void Start ()
	{
	
	}
	
	/*
	 *  舞台演员出场 背景升起
	 * 
	 */
	private void DoShowOut(int type){
		if (backgroundSprite != null){
			// type indexes bkNames directly, so 1 gives BG_light and 5 gives BG_fire, while 0
			// gives an empty name.
			backgroundSprite.spriteName = bkNames[type];
		}
		
		isShowOut = true;
	}
	
	private void DoShowOutDone(){
	}
	
	private void DoShowWinAndWhitePanel(){
		DoShengliAnimationDone();
	}
	
	private void ShowWinAnimation(){
		//播放胜利的动作 
		if (bodySkeletonAnimation != null)
		{
			bodySkeletonAnimation.state.ClearTrack(0);
			bodySkeletonAnimation.state.SetAnimation(0, "shengli", false);
			bodySkeletonAnimation.state.TimeScale = 1f;
			
			bodySkeletonAnimation.state.Complete += AnimationCompletedEventHandler;
			// The return trip is timed by Invoke after 1.5 seconds, not by the animation's
			// Complete event.
			Invoke("WinAnimationDone", 1.5f);
		}
	}
	
	private void WinAnimationDone(){
		MoveBackToOldPos();
		if (bodySkeletonAnimation != null){
			bodySkeletonAnimation.state.Complete -= AnimationCompletedEventHandler;
		}
	}
	
	private void AnimationCompletedEventHandler (Spine.AnimationState state, int trackIndex, int loopCount) {
	}
	
	private void DoShengliAnimationDone(){
		// The white screen step and everything after it run only when sceneChanges has at least
		// one entry.
		if (sceneChanges != null && sceneChanges.Count > 0){
			StartCoroutine(WhiteWorld());
		}
	}
	
	private IEnumerator WhiteWorld(){
		
		float w = 0f;
		
		yield return new WaitForSeconds(0.1f);
		
		while (true){
			
			yield return new WaitForEndOfFrame();
			
			// Alpha rises by 1.2 per second, so full white takes about 0.83 seconds after the 0.1
			// second wait.
			w += Time.deltaTime * 1.2f;
			
			if(w>=1f){
				var c = whiteScreen.color;
				c.a = 1f;
				whiteScreen.color = c;
				break;
			}
			var cw = whiteScreen.color;
			cw.a = w;
			whiteScreen.color = cw;
		}
		
		yield return new WaitForSeconds(0.3f);
		
		StartCoroutine(MyWorld());
		
	}
	
	private SkeletonDataAsset GetStarEffectSkeletonDataAsset(){
	
		// uptype chooses the prefab by suffix, so 2 loads dengji2; zero or below gives no asset
		// and the effect stays unchanged.
		if(uptype>0){
			GameObject skeltonobj = Resources.Load("HeroInventory/Prefabs/dengji" + uptype) as GameObject;
			if (skeltonobj != null){
				return skeltonobj.GetComponent<SkeletonAnimation>().skeletonDataAsset;
			}
		}
		
		return null;
	}
	
	//使用特效出现
	private void ChangeToNewLevel(){
		if (dengjiSkeletonAnimation != null){
			SkeletonDataAsset sda = GetStarEffectSkeletonDataAsset();
			if (sda != null){
				dengjiSkeletonAnimation.skeletonDataAsset = sda;
				dengjiSkeletonAnimation.Reset();
				dengjiSkeletonAnimation.state.SetAnimation(0, "1", true);
			}
		}
	}
	
	private IEnumerator MyWorld(){
		float w = 1f;
		
		// The star effect is swapped while the screen is still fully white, then the white fades
		// at 1.5 per second, which takes about 0.67 seconds.
		ChangeToNewLevel();
		
		while (true){
			yield return new WaitForEndOfFrame();
			
			w -= Time.deltaTime * 1.5f;
			
			if(w<=0f){
				var c = whiteScreen.color;
				c.a = 0f;
				whiteScreen.color = c;
				break;
			}
			var c1 = whiteScreen.color;
			c1.a = w;
			whiteScreen.color = c1;
		}
		
		ShowWinAnimation();
	}
	
	//将英雄移动到中心
	private void MoveBodyToCenter(){
		if(oneBody!=null){
			oneBody.transform.DOLocalMove(new Vector3(-61f, -90f, 0f), 1f, false).OnComplete(DoShowWinAndWhitePanel);
			oneBody.transform.DOScale(2.0f, 1f);
		}
	}
	
	
	
	private void MoveBackToOldPos(){
		
		if(oneBody != null){
			oneBody.transform.DOLocalMove(oldPos, 1f, false).OnComplete(MoveBackToOldPosDone);
			oneBody.transform.DOScale(1.0f, 1f);
		}
	}
	
	//移动回老家
	private void MoveBackToOldPosDone(){
		//开始隐藏
		isShowHide = true;
	}
	
	//视野消失完毕
	private void DoShowHideDone(){
		isFirstDoMoveCenter = true;

		if(detailInfo!=null){
			detailInfo.OnDirectorDone();
			
			detailInfo.levelUpGO.SetActive(true);
			detailInfo.talentSkeletonAnimation.gameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isShowOut){
			
			// These run every frame while isShowOut is set and need the detail info passed to
			// DoStart.
			detailInfo.levelUpGO.SetActive(false);
			detailInfo.talentSkeletonAnimation.gameObject.SetActive(false);
			
			if(isFirstDoMoveCenter){
				isFirstDoMoveCenter = false;
				MoveBodyToCenter();
			}
			
			if (currTime < duringTime){
				currTime += Time.deltaTime;
				if (backgroundSprite != null){
					backgroundSprite.alpha += Time.deltaTime;
				}
				
				// Alpha rises by one unit per second of frame time; once it reaches 1 it is
				// clamped and the show phase ends.
				if (backgroundSprite.alpha >= 1f){
					currTime = 0f;
					DoShowOutDone();
					backgroundSprite.alpha = 1f;
					isShowOut = false;
				}
				
			}
			
		}
		
		if (isShowHide){
			
			if (currTime < duringTime){
				currTime += Time.deltaTime;
				if (backgroundSprite != null){
					backgroundSprite.alpha -= Time.deltaTime;
				}
				
				if (backgroundSprite.alpha <= 0f){
					currTime = 0f;
					isShowHide = false;
					if(bodySkeletonAnimation != null){
						bodySkeletonAnimation.state.ClearTrack(0);
					}
				
					DoShowHideDone();
					
					backgroundSprite.alpha = 0f;
				}
				
			}
		
		}
		
		
	}
}
