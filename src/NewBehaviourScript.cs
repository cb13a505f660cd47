/*
 * Behavior tree action task whose Start and Update are empty.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class NewBehaviourScript : DKBaseAction
{

	void Start ()
    {
	}
	
	void Update ()
    {
	
	}
}
