/*
 * Dialog shown when an area is cleared. Its content pops in from zero scale; Next closes the
 * dialog and then raises OnNext, and Share calls the SDK share.
 */
using KLib;
using System;
using UnityEngine;
using DG.Tweening;
 
[UINavigation("Main/ui_areaPassPanel", NavigationType = UINavigationType.Dialog)]
public class UIAreaPassPanel : PanelEx<object>
{
    GameObject btn_next;
    GameObject btn_share;
    GameObject content;

    public event Action OnNext;

    protected override void onBindComplete()
    {
        base.onBindComplete();
        // Starting at zero scale lets the tween in onStart grow the content from nothing.
        content.transform.localScale = Vector3.zero;
    }

    protected override void onStart()
    {
        base.onStart();

        // After a 0.3 s delay it scales to 1 over 0.6 s, with an OutBack overshoot.
        content.transform.DOScale(1f, 0.6f).SetEase(Ease.OutBack).SetDelay(0.3f);
    }


    protected override void onData()
    {
        base.onData();
    }
      
    protected override void onActive()
    {
        base.onActive();  
    }

    private void btn_next_ClickHandler(GameObject btn)
    {
        // The dialog is closed before the OnNext subscribers run.
        UINavigation.GoBack(); 
        OnNext();
    }
    private void btn_share_ClickHandler(GameObject btn)
    {
        SDKLogic.DoShare();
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
