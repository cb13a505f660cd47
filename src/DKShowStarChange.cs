/*
 * On start, uses SendMessage to call SetStart(true) on every script of the GameObject holding
 * DKDetailInfo.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("杜克/UI/StarChange")]
public class DKShowStarChange : DKBaseAction
{

	// Use this for initialization
	public override void  OnStart ()
    {
        GetComponent<DKDetailInfo>().SendMessage("SetStart", true);
    }
}
