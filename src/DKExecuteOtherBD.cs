/*
 * Behavior tree action that, on start, asks the DKDetailInfo on the same object to switch to the
 * behavior tree named in otherBDName, then succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("杜克/Util/Execute Other Behavior designer")]
public class DKExecuteOtherBD : DKBaseAction
{
    public string otherBDName = string.Empty;

    //以名字传递行为树
    public override void OnStart()
    {
        // Null, empty or whitespace-only names skip the switch.
        if (otherBDName != null &&otherBDName.Trim().Length>0)
        {
            GetComponent<DKDetailInfo>().BDChangeByName(otherBDName);
        }
       
    }
    public override TaskStatus OnUpdate()
    {
        return TaskStatus.Success;
    }
}
