/*
 * Dialog for a gate that shows its name, move cost, recommended power and targets, holds five team
 * hero slots, and starts the battle for that gate. On bind, children hero_1 to hero_5 get a
 * BattleSetUpHeroItem and a click handler, and onData fills them with team heroes 1 to 5. Clicking
 * a slot opens the choose panel with that slot's Attr. The panel's HeroSelect event writes the
 * chosen HeroVO into list_hero at the panel's Data minus one, so Data acts as a 1-based slot
 * number. Each scale tween locks UI input until it completes.
 */
using UnityEngine;
using System.Collections.Generic;
using KLib;
using DG.Tweening;

[UINavigation("BattleSetUp/ui_battleSetUpPanel", NavigationType=UINavigationType.Dialog, TransitionOut = null)]
public class BattleSetUpPanel : PanelEx<GateVO>
{
    List<BattleSetUpHeroItem> list_hero = new List<BattleSetUpHeroItem>();
    GameObject btn_close;
    GameObject btn_blank;
    GameObject btn_start;
    GameObject content;
    GameObject btn_cancelChoose;

    UILabel txt_gateName;//关卡名
    UILabel txt_move;//行动力消耗
    UILabel txt_costPower;//战斗力推荐

    BattleSetUpChoosePanel panel_choose;
    UIBattleTargetShow panel_target;//过关条件

    float choosePanelY;
    protected override void onInit()
    {
        recursivelyDepth = 3;
    }

    protected override void onBindComplete()
    {
        base.onBindComplete();
        btn_cancelChoose.SetActive(false);
        panel_choose.SafeSetActive(false);
        // Starts at zero scale so that teamHeroClickHandler can tween it up to full size.
        panel_choose.transform.localScale = Vector3.zero;
        choosePanelY = panel_choose.transform.localPosition.y;
        panel_choose.AddEventListener("HeroSelect", HeroSelectHandler);
        // Slots are added in order, so list_hero index i holds hero_(i+1).
        for (int i = 1; i <= 5; i++)
        {
            GameObject hero = this.SearchChild("hero_" + i);
            list_hero.Add(hero.GetComponentOrAdd<BattleSetUpHeroItem>());
            hero.getUIEventListener ().onClick += teamHeroClickHandler;
        }
    }

    protected override void onStart()
    {
        base.onStart();
    }
    protected override void onData()
    {
        base.onData();
        // The index is shown 1-based: Index 0 with name X gives "1:X".
        txt_gateName.SetAllUILabelText((Data.Index + 1) + ":" + Data.Name);
        txt_move.SafeSetText(Data.Move);
        txt_costPower.SafeSetText(Data.CostPower);
        for (int i = 0; i < list_hero.Count; i++)
        {
            list_hero[i].Data = HeroModel.Instance.GetTeamHero(i + 1);
            list_hero[i].SetAttr(i + 1);
        }
        panel_target.Data = Data.Targets;
    }

    void teamHeroClickHandler(GameObject go)
    {
        BattleSetUpHeroItem item = go.GetComponent<BattleSetUpHeroItem>();
        btn_cancelChoose.SetActive(true);
        panel_choose.SafeSetActive(true);
        panel_choose.Data = item.Attr;
        // Released only when the 0.5 s tween ends, which starts after a 0.1 s delay.
        GlobalValues.SetUILock(true);
        panel_choose.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(0.1f).OnComplete(() =>
        {
            GlobalValues.SetUILock(false);
        });
    }

    void HeroSelectHandler(KEvent evt)
    {
        HeroVO hvo = (HeroVO)evt.Data;

        // Slot 3 in Data updates list_hero[2].
        list_hero[panel_choose.Data - 1].Data = hvo;

        hideChoosePanel();
    }

    void btn_cancelChoose_ClickHandler(GameObject go)
    {
        hideChoosePanel();
    }

    void hideChoosePanel()
    {
        GlobalValues.SetUILock(true);
        panel_choose.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            GlobalValues.SetUILock(false);
            // Hidden only after the shrink ends, so the panel stays visible while it animates.
            panel_choose.SafeSetActive(false);
            btn_cancelChoose.SetActive(false);
        });
    }

    protected override void onActive()
    {
        base.onActive();
    }

    void doClose()
    {
        GlobalValues.SetUILock(true);
        // Shrinks the content and goes back only after the tween finishes; the close and blank
        // clicks both come here.
        content.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            GlobalValues.SetUILock(false);
            UINavigation.GoBack();
        });
    }

    void btn_close_ClickHandler(GameObject btn)
    {
        doClose();
    }

    void btn_blank_ClickHandler(GameObject btn)
    {
        doClose();
    }

    void btn_start_ClickHandler(GameObject btn)
    {
        DoStart();
    }

    /// <summary>
    /// 关卡进入战斗逻辑
    /// </summary>
    public void DoStart()
    {
        GameFunction.EnterBattle(Data);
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
