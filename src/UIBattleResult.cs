/*
 * Battle result panel whose bool Data chooses the win view or the fail view. The next button and
 * go_movieOver stay hidden until the visible common panel raises OnComplete. Once data is set, the
 * effect's particle systems restart every 2.3 seconds. Next either routes a first clear to the
 * hero unlock or lottery screen, or advances BattleModel.GateId and reloads the area select scene
 * with the setup panel. Restart re-enters the same gate, and Back only returns to area select.
 */
using UnityEngine;
using DG.Tweening;
using KLib;

[UINavigationAttribute("Battle/ui_battleResultPanel", NavigationType=UINavigationType.Panel, TransitionIn="AlphaIn")]
public class UIBattleResult : PanelEx<bool>
{
    private GameObject btn_next;
    private GameObject btn_restart;
    private GameObject btn_back;

    private GameObject go_movieOver;

    private UIBattleResultCommonPanel commonPanelWin;
    private UIBattleResultCommonPanel commonPanelFail;
    private GameObject go_win;
    private GameObject go_fail;

    private GameObject effect;

    protected override void onInit()
    {
        recursivelyDepth = 4;
    }

    protected override void onBindComplete()
    {
        base.onBindComplete();

        UIExtension.SafeSetActive(btn_next, false);

        go_movieOver.SetActive(false);

        // Both panels are subscribed because Data decides at runtime which of them is shown.
        commonPanelWin.OnComplete += showOverButton;
        commonPanelFail.OnComplete += showOverButton;
    }

    private void showOverButton()
    {
        UIExtension.SafeSetActive(btn_next, true);
        go_movieOver.SetActive(true);
	}
	
    protected override void onStart()
    {
        base.onStart();

        // The main panel's top bar is made visible half a second after start, not at once.
        MonoBehaviourAPIBridge.Invoke(delegate {
            UIMainPanel.TopVisible = true;
        },null,0.5f);
    }

    protected override void onData()
    {
        base.onData();

        UIExtension.SafeSetActive(go_win, Data);
        UIExtension.SafeSetActive(go_fail, !Data);

        // The first call comes 2.3 s after data and then every 2.3 s after that, and each onData
        // call adds its own repeating schedule.
        InvokeRepeating("playEffect", 2.3f, 2.3f);
    }

    private void playEffect()
    {
        ParticleSystem[] paticles = effect.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem effectItem in paticles)
        {
            // Stopping with children before playing restarts every particle system from the
            // beginning instead of continuing the current cycle.
            effectItem.Stop(true);
            effectItem.Play(true);
        }
    }

    protected override void onActive()
    {
        base.onActive();
    }
    
    void btn_next_ClickHandler(GameObject btn)
    {
        // A pass count of exactly 1 means this win was the first clear of the gate, which leads to
        // rewards instead of the next gate.
        if (GateModel.Instance.GetGatePassCount(BattleModel.Instance.GateId) == 1)
        {
            UINavigation.ClearAllUI();

            GateVO gate = BattleModel.Instance.GateInfo;

            // A value of 0 means the gate unlocks no hero, so the lottery panel opens instead.
            if(gate.UnlockHero != 0)
            {
                UINavigation.NavigationTo<UIHeroUnlockPanel>(gate.UnlockHero);
            }
            else
            {
                UINavigation.NavigationTo<UILotteryPanel>();
            }
            return;
        }

        GateVO nextGate = BattleModel.Instance.GateInfo.Next;

        // On the last gate there is no Next, so the same gate's setup is reopened.
        if (nextGate == null)
        {
            nextGate = BattleModel.Instance.GateInfo;
        }
        // The model is set before the scene load, and the callback passes the same nextGate to the
        // setup panel.
        BattleModel.Instance.GateId = nextGate.Id;
        GameFunction.LoadScene("AreaSelect_my",
        () =>
        {
            
            // Inside the load callback, UI is cleared before gate selection is checked and the
            // setup panel opens.
            UINavigation.ClearAllUI();
            AreaSelectMouseDetect.Current.CheckOpenGateSelect();
            UINavigation.NavigationTo<BattleSetUpPanel>(nextGate);
        });
    }

    void btn_restart_ClickHandler(GameObject btn)
    {
        // The current gate and the model's HasStart flag are passed unchanged to replay the
        // battle.
        GameFunction.EnterBattle(BattleModel.Instance.GateInfo, BattleModel.Instance.HasStart);
    }

    void btn_back_ClickHandler(GameObject btn)
    {
        GameFunction.LoadScene("AreaSelect_my",
        () =>
        {
            UINavigation.ClearAllUI();
            AreaSelectMouseDetect.Current.CheckOpenGateSelect();
        });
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
