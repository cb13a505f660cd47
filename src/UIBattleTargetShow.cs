/*
 * Builds one UIBattleTargetItem for each BattleTargetVO in the list Data. Each item is a clone of
 * the hidden prefab, placed in the grid and using this panel's spritePrefix.
 */
using UnityEngine;
using System.Collections.Generic;

using KLib;

public class UIBattleTargetShow : PanelEx<List<BattleTargetVO>>
{
    private UIGrid grid_target;

    public GameObject prefab_target;

    public string spritePrefix = "l_";
    

    protected override void onBindComplete()
    {
        base.onBindComplete();
        // The prefab is hidden and kept only as the template, and each clone is switched on after
        // instantiation.
        prefab_target.SetActive(false);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onData()
    {
        base.onData();

        // The grid is not cleared, so each onData call appends another full set of items.
        for (int i = 0; i < Data.Count; i++)
        {
            GameObject go = Instantiate(prefab_target) as GameObject;
            go.SetActive(true);
            grid_target.AddChild(go.transform);
            go.transform.localScale = Vector3.one;
            UIBattleTargetItem target = go.GetComponentOrAdd<UIBattleTargetItem>();
            // The prefix is assigned before Data so the item builds its sprite name with it.
            target.spritePrefix = spritePrefix;
            target.Data = Data[i];

        }
    }

    protected override void onActive()
    {
        base.onActive();

    }
    void _ClickHandler(GameObject btn)
    {

    }

    protected override void onSleep()
    {
        base.onSleep();
    }

    protected override void onDispose()
    {
        base.onDispose();
    }

}
