/*
 * Behavior tree action task with no members beyond its base.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("杜克/UI/ShowDetail")]
public class DKShowDetail : DKBaseAction{


}
