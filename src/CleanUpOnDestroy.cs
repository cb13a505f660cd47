/*
 * Kills every DOTween tween on this object's transform when it is destroyed.
 */
using UnityEngine;
using DG.Tweening;

public class CleanUpOnDestroy : MonoBehaviour 
{	
	public void OnDestroy()
	{
		DOTween.Kill(transform);
	}
}
