/*
 * Behavior tree action that loads the skill-up prefab on start. Each update then spawns one copy
 * under the DKDetailInfo text panel and succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

[TaskCategory("杜克/UI/TalentChange")]
public class DKShowTalentChange : DKBaseAction
{

    public GameObject prefab;

    public override void OnStart()
    {
        prefab = Resources.Load("HeroInventory/Prefabs/skillup") as GameObject;
    }

    void ShowTalentLabel()
    {
        // A missing resource leaves prefab null, so nothing is spawned.
        if (prefab != null)
        {
            GameObject tempGameObject = GameObject.Instantiate(prefab) as GameObject;
            tempGameObject.transform.parent = GetComponent<DKDetailInfo>().textPanel.transform;
        }
    }

    public override TaskStatus OnUpdate()
    {
        ShowTalentLabel();
       
        return TaskStatus.Success;
    }
}
