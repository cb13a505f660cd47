/*
 * Behavior tree action task with no members beyond its base.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;

[TaskCategory("杜克/LevelCal")]
public class DKLevelCal : DKBaseAction
{

	
}
