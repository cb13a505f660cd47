/*
 * Moves a marker across a grid of check-in days, seven days to a row. DoJumpNext reads the current
 * sign-in count and tweens the marker onto the matching DKUnitDay. When the tween ends, it either
 * shows a flying item award or enlarges the day cell to play its box or hero animation. Each of
 * those paths clears isJumping when it finishes. The Spine completion handler changes the target
 * day's status once jump animation "2" ends. SetIndexTo and Refresh place the marker without
 * animating it.
 */
using UnityEngine;
using DG.Tweening;
using DK.Hero;
using DK.Data;
/// <summary>
/// 登陆礼物
/// </summary>
public class DKUnitIndex : MonoBehaviour {
	/// <summary>
	/// Stays null when no child SkeletonAnimation exists, and Start only subscribes to its events
	/// in that case.
	/// </summary>
	private SkeletonAnimation skeleAnimation;
	/// <summary>
	/// Target day of the latest jump; State_Complete marks it CurrCheckIn after animation "2" ends.
	/// </summary>
	private DKUnitDay toDay;
	public bool isJumping = false;
	/// <summary>
	/// Day the marker currently sits on; the next jump resets it to CheckIn before moving away.
	/// </summary>
	private DKUnitDay currDay;

	/// <summary>
	/// Indexed by DKCheckInData.GetItem to name a prefab under CheckIn/Prefabs/, so that index must
	/// be 0 to 3.
	/// </summary>
	private string[] AwardStrings = new string[]{"cailiao1+","cailiao2+","yaoshi","zuanshi+"};
	private TweenParams tParms1=new TweenParams().SetLoops(1).SetEase(Ease.InOutCubic);
	 

	public void ResetAllData()
	{
		// Any value of zero or below places the marker at MonthFirstDayPoint.
		SetIndexTo(-1);
	}

	void Start () {
		
	
		skeleAnimation=GetComponentInChildren<SkeletonAnimation>();
		if(skeleAnimation!=null)
		{
			skeleAnimation.state.Complete += State_Complete;
			// Order 18 keeps the marker just below award sprites, which use 19.
			GetComponentInChildren<MeshRenderer>().sortingOrder=18;
		}
		this.transform.localScale=new Vector3(DKBattlePool.current.commonData.checkInInfo.IndexSpriteScale,DKBattlePool.current.commonData.checkInInfo.IndexSpriteScale,1) ;
	}
  
	private void State_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		if(state.GetCurrent(0).Animation.Name.Equals("2"))
		{
			if(toDay!=null)
				toDay.SetStatus(CheckInBtnType.CurrCheckIn);
			// After the one-shot jump animation, "3" loops until the next jump.
			state.SetAnimation(0,"3",true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void DoShowAward()
	{
		int itemIndex=DKCheckInData.current.GetItem();
		int itemAmount=DKCheckInData.current.GetItemAmount();
		if(itemIndex>=0)
		{
			// For example, item index 1 loads "CheckIn/Prefabs/cailiao2+", which is parented to
			// the marker at scale 80.
			GameObject go=Instantiate(Resources.Load("CheckIn/Prefabs/"+AwardStrings[itemIndex])) as GameObject;
			go.transform.parent=this.transform;
			go.layer=5;
			go.transform.localScale=new Vector3(80,80,1);
			go.transform.localPosition=Vector3.zero;
			go.GetComponent<SpriteRenderer>().sortingOrder=19;
			if(go.GetComponentInChildren<DKNumber>()!=null)
			{
                go.GetComponentInChildren<DKNumber>().gameObject.layer = 20;
				go.GetComponentInChildren<DKNumber>().tempInt=itemAmount;
				go.GetComponentInChildren<DKNumber>().transform.localPosition=DKBattlePool.current.commonData.checkInInfo.AwardNumberPos;

			}
		    // When the flight ends, ShowAwardDone clears isJumping.
		    DKUtils.CheckInUnityFly(go.transform,ShowAwardDone);                                                                        //领取奖励
		}
	}

	private void DoShowHero(DKUnitDay day)
	{
		DKUtils.DKPrint("Get Hero!","yellow");
		isJumping=false;
	}
	
	private void DoShowGoldBox(DKUnitDay day)
	{
		DKUtils.DKPrint("Get Box!","yellow");
		if(day!=null)
		{

			Sequence mySequence = DOTween.Sequence();
			// The prize day cell moves to a fixed local point and grows to scale 100 over one
			// second.
			mySequence.Append(day.transform.DOLocalMove(new Vector3(-21f,7f,0f),1f,false).SetAs(tParms1));//展示大奖
			mySequence.Join(day.transform.DOScale(100f,1f));	
			// The cell's own animation is chosen by its type, and the jump only counts as finished
			// after the move.
			mySequence.OnComplete(()=>{
				if(day!=null)
				{
					if(day.GetDayType()==CheckInBtnType2.Box)
					{
                        day.IfBoxAndPlayAnimation();
					}else if(day.GetDayType()==CheckInBtnType2.Hero)
					{
                        day.IfHeroAndPlayAnimation();
					}
				}
				isJumping=false;
			});
		}	
	}
	
	public void SetIndexTo(int n)
	{
	
		if(n<=0)
		{
			this.transform.localPosition=DKBattlePool.current.commonData.checkInInfo.MonthFirstDayPoint;
		}else{
			//index 基于累计签到的 0~28
			DKUnitDay day=DKCheckInManager.current.GetDay(n-1);
			// Rows alternate side: for n = 9, 9/7 = 1 is odd, so IndexJumpFixPos2 is used; for n =
			// 15, 2 is even, so IndexJumpFixPos is used.
			if(day!=null&&day.gameObject!=null)
			if((n/7)%2==1)
			   this.transform.position=day.transform.position+DKBattlePool.current.commonData.checkInInfo.IndexJumpFixPos2 ;
			 else
				this.transform.position=day.transform.position+DKBattlePool.current.commonData.checkInInfo.IndexJumpFixPos ;
		}
	}

	private void ShowAwardDone()
	{
        //在奖励动画隐藏后或8天奖励动画完成后
		isJumping=false;
	}


	public void DoJumpNext()
	{
		DKUtils.DKPrint("DoJumpNext","yellow");
		int currSignDay=DKCheckInData.current.GetCurrSignDay();
		// The sign-in count doubles as the zero-based index of the next day to land on.
		toDay=DKCheckInManager.current.GetDay(currSignDay);
		Vector3 targetPos=Vector3.zero;
		if(toDay==null)
			return;
		if((currSignDay/7)%2==1)
			targetPos=toDay.transform.position+DKBattlePool.current.commonData.checkInInfo.IndexJumpFixPos2 ;
		else
			targetPos=toDay.transform.position+DKBattlePool.current.commonData.checkInInfo.IndexJumpFixPos ;
		if(toDay!=null)
		{
			float jp=DKBattlePool.current.commonData.checkInInfo.JumpPower;
			if(currSignDay>0&&DKCheckInManager.current.GetCurrWeekDay()==0)//是否是第八天
			   jp=DKBattlePool.current.commonData.checkInInfo.Jump7DayPower;
					
			DKUtils.TryToPlayAnimation(skeleAnimation,"2");//播放贴图上跳动画
			if(currDay!=null)
				currDay.SetStatus(CheckInBtnType.CheckIn);
			// Stops any running marker tween so two moves never fight over the position.
			this.transform.DOKill();
			this.transform.DOMove(targetPos,DKBattlePool.current.commonData.checkInInfo.IndexJumpTime).OnComplete(()=>{
				currDay=toDay;
				int day=currDay.GetDay();
				// Days 7, 14, 21 and so on show the big prize, and every other day gives the
				// regular award.
				if(day%7==0&&day!=0)
				{
					if(day==7)//第七天
						DoShowGoldBox(currDay);
					else
						DoShowGoldBox(currDay);                    //获取第7天的大奖
				}
				else
				{
					DoShowAward();                               //领取登录礼物
				}
				
				// The marker faces the row's direction: day 10 gives 10/7 = 1, odd, so it turns
				// 180° around Y.
				if((day/7)%2==1)
				{
				    this.transform.localEulerAngles=new Vector3(0f,180f,0f);
				}
				else
				{
				   this.transform.localEulerAngles=Vector3.zero;
				}		
				
				
				//index旋转180度
				if((day/7)%2==1)
				{
					this.transform.localEulerAngles=new Vector3(0f,180f,0f);
				}
				else
				{
					this.transform.localEulerAngles=Vector3.zero;
				}					
				
			});
		}
	}

	public void Refresh()
	{
		// Snaps the marker to the last signed day, for example after reopening. Rotation follows
		// that day's number, while the offset follows currSignDay's row parity.
		int currSignDay=DKCheckInData.current.GetCurrSignDay();
		DKUnitDay oldDay=DKCheckInManager.current.GetDay(currSignDay-1);
		if(oldDay!=null)
		{
			//index旋转180度
			int n= oldDay.GetDay();
			if((n/7)%2==1)
			{
				this.transform.localEulerAngles=new Vector3(0f,180f,0f);
			}
			else
			{
				this.transform.localEulerAngles=Vector3.zero;
			}		
			if((currSignDay/7)%2==1)
			   this.transform.position=oldDay.transform.position+DKBattlePool.current.commonData.checkInInfo.IndexJumpFixPos2 ;
			else
			   this.transform.position=oldDay.transform.position+DKBattlePool.current.commonData.checkInInfo.IndexJumpFixPos ;
		}
	}
}
