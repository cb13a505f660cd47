/*
 * Behavior tree action task whose Start and Update are empty.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("杜克/UI/LevelChange")]
public class DKShowNeedDiamond : DKBaseAction
{

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}
}
