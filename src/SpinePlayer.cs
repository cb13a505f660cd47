using System;
using UnityEngine;

/// <summary>
/// 播放Spine动画；OnPlayCompleteOnce 和 OnEventOnce 只对当前这次播放有效
/// </summary>
public class SpinePlayer : MonoBehaviour
{
	public event Action<SpinePlayer> OnPlayCompleteOnce;
	public event Action<string, Spine.Event> OnEventOnce;

	SkeletonAnimation mSkeleton;

	SkeletonAnimation skeleton
	{
		get
		{
			hook();
			return mSkeleton;
		}
	}

	void Awake()
	{
		hook();
	}

	/// <summary>
	/// 第一次用到时（或Awake时）接上Spine的事件
	/// </summary>
	void hook()
	{
		if (mSkeleton == null)
		{
			mSkeleton = GetComponentInChildren<SkeletonAnimation>(true);
			mSkeleton.state.Complete += onComplete;
			mSkeleton.state.Event += onEvent;
		}
	}

	/// <summary>
	/// 当前动画播放到的秒数
	/// </summary>
	public float CurrentTime
	{
		get { return skeleton.state.GetCurrent(0) == null ? 0 : skeleton.state.GetCurrent(0).Time; }
		set
		{
			if (skeleton.state.GetCurrent(0) != null)
			{
				skeleton.state.GetCurrent(0).Time = value;
			}
		}
	}

	/// <summary>
	/// 当前动画的长度
	/// </summary>
	public float TotalTime
	{
		get { return skeleton.state.GetCurrent(0) == null ? skeleton.skeletonDataAsset.GetSkeletonData(false).FindAnimation(skeleton.AnimationName).Duration : skeleton.state.GetCurrent(0).EndTime; }
	}

	/// <summary>
	/// 当前（或设定的）动画名
	/// </summary>
	public string AnimationName
	{
		get { return skeleton.state.GetCurrent(0) == null ? skeleton.AnimationName : skeleton.state.GetCurrent(0).AnimationName; }
	}

	/// <summary>
	/// 从头播放设定的动画
	/// </summary>
	public void Play()
	{
		Play(skeleton.AnimationName, skeleton.loop);
	}

	public void Stop()
	{
		skeleton.state.ClearTrack(0);
	}

	public void Play(string animationName, bool loop = false)
	{
		OnPlayCompleteOnce = null;
		OnEventOnce = null;
		skeleton.state.SetAnimation(0, animationName, loop);
	}

	void onComplete(Spine.AnimationState state, int trackIndex, int loopCount)
	{
		Action<SpinePlayer> handler = OnPlayCompleteOnce;
		OnPlayCompleteOnce = null;
		OnEventOnce = null;
		if (handler != null)
		{
			handler(this);
		}
	}

	void onEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if (OnEventOnce != null)
		{
			OnEventOnce(e.Name, e);
		}
	}
}
