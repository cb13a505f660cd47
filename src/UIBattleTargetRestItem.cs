/*
 * In-battle counter for one target type. The first data shows its count directly. Later data with
 * a new count sets toNum, and Update steps nowNum one per frame until the two are equal. Reaching
 * zero or below plays a finish animation, delayed by index times 0.1 s, that swaps the number for
 * a finish mark. ReceiveIcon flies a given icon onto this sprite, destroys it, then pulses the
 * number.
 */
using UnityEngine;
using KLib;
using DG.Tweening;

public class UIBattleTargetRestItem : PanelEx<BattleTargetVO>
{
    private UISprite sp_target;
    private UILabel txt_num;
    private GameObject finish;
    private SpinePlayer finishMovie;

    /// <summary>
    /// Stays false until the first onData, which uses it to tell the initial count from later
    /// changes.
    /// </summary>
    private bool isReduceMode = false;

    public int index;

    private bool inUpdate;
    private int toNum;
    private int nowNum;

    protected override void onBindComplete()
    {
        base.onBindComplete();
        UIExtension.SafeSetActive(finishMovie, false);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onData()
    {
        base.onData();
        CancelInvoke("goNext");
        sp_target.spriteName = "s_" + Data.type.ToString();
        sp_target.MakePixelPerfect();

        if(!isReduceMode)
        {
            //第一次更新
            isReduceMode = true;
            // First data, for example num 10, shows 10 at once with no counting animation.
            nowNum = toNum = Data.num;
            updateNum();
            return;
        }


        // An unchanged target count is ignored, so no new animation starts.
        if (toNum == Data.num)
            return;
        toNum = Data.num;

        if (nowNum == toNum)
            return;

        // From nowNum 10 to toNum 7, Update shows 9, 8 and 7 on three frames and then stops.
        inUpdate = true;

        txt_num.transform.DOScale(1.3f, 0.3f);
    }

    private void Update()
    {
        if(!inUpdate)
        {
            return;
        }

        goNext();
    }

    void goNext()
    {
        // Counting only goes down: with nowNum 5 and toNum 8, the first step gives 4, which is
        // below 8, so the value jumps straight to 8.
        nowNum -= 1;
        if (nowNum < toNum)
            nowNum = toNum; 
        updateNum();
        if(nowNum == toNum)
        {
            inUpdate = false;
            txt_num.transform.DOScale(1.5f, 0.1f);
            txt_num.transform.DOScale(1f, 0.2f).SetDelay(1f);
        }
    }

    void updateNum()
    {
        bool isFinish = nowNum <= 0;
        // The number is shown and the mark hidden on every update, and only the delayed finish
        // animation swaps them back.
        UIExtension.SafeSetActive(txt_num, true);
        finish.SetActive(false);
        if (isFinish)
        {
            // The index*0.1 s delay staggers finish animations across items. The Spine event shows
            // the finish mark growing from zero scale while hiding the number.
            MonoBehaviourAPIBridge.Invoke((args) =>
            {
                UIExtension.SafeSetActive(finishMovie, true);
                finishMovie.Play("5", false);
                finishMovie.OnEventOnce += (ppp, qqq) =>
                {
                    UIExtension.SafeSetActive(txt_num, false);
                    finish.SetActive(true);
                    finish.transform.localScale = Vector3.zero;
                    finish.transform.DOScale(1f, 0.7f);
                };

                finishMovie.OnPlayCompleteOnce += (ppp) =>
                {
                    UIExtension.SafeSetActive(finishMovie, false);
                };
            }, null, index * 0.1f);
        }

        txt_num.text = nowNum.ToString();
    }

    public void ReceiveIcon(GameObject icon, float delay = 0)
    {
        // The icon is moved under the global effect layer so it can travel from the preview dialog
        // to this item.
        UIExtension.AddChild(GlobalValues.UIEffectLayer, icon, false);

        // The icon moves to the sprite's world position over 1 s after the given delay, and the
        // landing both destroys it and pulses the number.
        icon.transform.DOMove(sp_target.transform.position, 1f).SetDelay(delay).OnComplete(() =>
        {
            Destroy(icon);
            
            txt_num.transform.DOScale(1.8f, 0.15f).OnComplete(() =>
            {
                txt_num.transform.DOScale(1f, 0.25f).SetDelay(0.1f);
            });
        });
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
