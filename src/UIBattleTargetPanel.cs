/*
 * Dialog that previews the current battle targets before play. Binding collects target_0, target_1
 * and so on until a name is missing. Each activation fills those slots from BattleModel, delays
 * every child tween by another 0.7 s, and schedules autoEnd for 5.7 s later. autoEnd or the go
 * button sends each target icon flying to its in-battle counter, then goes back, dispatches Close
 * and removes all listeners.
 */
using UnityEngine;
using System.Collections.Generic;
using KLib;
using DG.Tweening;

[UINavigationAttribute("Battle/ui_battleTargetPanel",NavigationType=UINavigationType.Dialog)]
public class UIBattleTargetPanel : PanelEx<object>
{
    public const string Close = "Close";

    private GameObject btn_go;
    private Transform BG;
    List<UIBattleTargetItem> list_target = new List<UIBattleTargetItem>();

    protected override void onBindComplete()
    {
        base.onBindComplete();

        // The loop has no bound and stops at the first missing index, so the target children must
        // be numbered with no gaps from 0.
        for (int i = 0; ; i++)
        {
            GameObject target = this.SearchChild("target_" + i);
            if (target == null)
                break;
            list_target.Add(target.GetComponent<UIBattleTargetItem>());
        }

    }

    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onData()
    {
        base.onData();
    }

    protected override void onActive()
    {
        base.onActive();
        const float addtion = 0.7f;
        Invoke("autoEnd", 5f + addtion);

        UITweener[] tweeners = GetComponentsInChildren<UITweener>();
        foreach(UITweener tweener in tweeners)
        {
            // The added delay stays on the tweener, so each later activation pushes it another 0.7
            // s further.
            tweener.delay += addtion;
            tweener.ResetToBeginning();
        }

        BG.transform.MoveBy(-800f);

        List<BattleTargetVO> list_data = BattleModel.Instance.GetCurrentTargets();
        for (int i = 0; i < list_target.Count; i++)
        {
            UIBattleTargetItem target = list_target[i];
            // Slots beyond the model's target count are hidden, so with two targets and four
            // slots, slots 2 and 3 are switched off.
            if (i < list_data.Count)
            {
                target.gameObject.SetActive(true);
                target.Data = list_data[i];
                target.transform.MoveBy(-800f);

            }
            else
            {
                target.gameObject.SetActive(false);
            }

            GameObject bg = this.SearchChild("bg_" + i);
            // Only the background whose index matches the last filled slot is shown: with three
            // targets only bg_2 is active.
            UIExtension.SafeSetActive(bg, i == list_data.Count - 1);
        }
    }

    void autoEnd()
    {
        doFly();
        // The panel slides to local x 1000 over 0.6 s and closes only after the slide ends.
        Tweener tweener = transform.DOLocalMoveX(1000f, 0.6f);
        tweener.OnComplete(() => {
            doClose();
        });
    }

    void btn_go_ClickHandler(GameObject btn)
    {
        doFly();
        doClose();
    }

    void doFly()
    {
        //飞入目标
        for (int i = 0; i < list_target.Count; i++)
        {
            UIBattleTargetItem target = list_target[i];
            // Starts are staggered by 0.1 s per slot, so slot 2 waits 0.2 s.
            target.FlyToTarget(i * 0.1f);
        }
    }

    void doClose()
    {
        UINavigation.GoBack();
        this.DispatchEvent(Close);
        // Listeners are removed after Close is dispatched so they still receive it.
        RemoveAllEventListener();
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
