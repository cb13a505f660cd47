/*
 * On start, uses SendMessage to call progressValueUPdate(true) on every script of the GameObject
 * holding DKDetailInfo.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;

[TaskCategory("杜克/UI/LevelBarChange")]
public class DKShowLevelBarChange : DKBaseAction
{
	// Use this for initialization
	public override void  OnStart ()
    {
        GetComponent<DKDetailInfo>().SendMessage("progressValueUPdate", true);
    }
}
