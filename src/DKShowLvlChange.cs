/*
 * Behavior tree action that plays the level-change effect. It works like the attack-change task,
 * but on level data. OnStart finds DKDetailInfo on this object, takes its level label and level-up
 * sprite, and loads the level-up prefab from Resources. OnUpdate shrinks the label from valueScale
 * to 1 over one second and spawns one prefab copy under the detail info's text panel. It returns
 * Success at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;

[TaskCategory("杜克/UI/LevelChange")]
public class DKShowLvlChange : DKBaseAction
{
    public UILabel valueGo;
    public UILabel textGo;

    DKDetailInfo detailInfo;

    public GameObject prefab;

    /// <summary>
    /// With the default 3, the label starts at triple size before DOScale returns it to 1.
    /// </summary>
    public float valueScale = 3;
    public float waitToShowText = 0.5f;
    TweenParams tParms3 = new TweenParams().SetLoops(1)
    .SetEase(Ease.InCirc);



    void AttNumAnimation()
    {
        if (valueGo != null)
        {
            valueGo.transform.localScale = new Vector3(valueScale, valueScale, valueScale);
            valueGo.transform.DOScale(1, 1f); 
        }
    }

    void EffectDone()
    {
        
        // Unlike the attack version, textGo is not null-checked here.
        textGo.gameObject.SetActive(false);
    }

    void ShowLvlLabel()
    {
        if (textGo!=null)
        {
            textGo.gameObject.SetActive(true);
            textGo.GetComponent<TweenScale>().onFinished.Add(new EventDelegate(EffectDone));
        }
    }

    void ShowIt()
    {
        if (prefab != null)
        {
            GameObject tempGameObject = GameObject.Instantiate(prefab) as GameObject;
            tempGameObject.transform.parent = GetComponent<DKDetailInfo>().textPanel.transform;
        }
    }

    public override void OnStart()
    {
        detailInfo = GetComponent<DKDetailInfo>();

        // A missing resource leaves prefab null, so ShowIt spawns nothing.
        prefab = Resources.Load("HeroInventory/Prefabs/levelup") as GameObject;

        if (detailInfo != null)
        {
            valueGo = detailInfo.levelLabel;
            textGo = detailInfo.levelupSprite;


        }
    }

    public override TaskStatus OnUpdate()
    {
 

        if (valueGo != null)
        {
            AttNumAnimation();
        }

            ShowIt();
        return TaskStatus.Success;
    }
}
