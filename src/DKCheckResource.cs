/*
 * Behavior tree action that does no work and reports Success on every update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("杜克/Check/CheckResource")]
public class DKCheckResource : DKBaseAction
{
    public void OnStart()
    {
       
    }
    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }

    public override void OnReset()
    {
    }
}
