using System;
using UnityEngine;

/// <summary>
/// 播放Spine动画；OnPlayCompleteOnce 和 OnEventOnce 只对当前这次播放有效
/// </summary>
public class SpinePlayer : MonoBehaviour
{
	public event Action<SpinePlayer> OnPlayCompleteOnce;
	public event Action<string, Spine.Event> OnEventOnce;

	SkeletonAnimation skeleton;

	void Awake()
	{
		skeleton = GetComponentInChildren<SkeletonAnimation>(true);
		skeleton.state.Complete += onComplete;
		skeleton.state.Event += onEvent;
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
