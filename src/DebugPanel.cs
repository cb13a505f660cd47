/*
 * Debug overlay. Outside the editor, it removes itself unless TorriZoDebug is on. Holding the fps
 * label for one second turns debug mode on and opens the content panel; after that, clicking the
 * label toggles the panel. The buttons grant heroes, unlock gates, force battle results, share,
 * quit or erase the save. One randomly chosen child of cats is shown on bind.
 */
using UnityEngine;
using System.Linq;
using System.Linq.Expressions;

public class DebugPanel : PanelEx<object>
{
    GameObject txt_fps;
    GameObject fps;
    GameObject content;
    GameObject btn_close;

    GameObject btn_quit;
    GameObject btn_clearData;
    GameObject btn_getAllHero;
    GameObject btn_unlockAllGate;
    GameObject btn_win;
    GameObject btn_fail;
    GameObject btn_killBoss;
    GameObject btn_reduceTarget;
    GameObject btn_share;

    UILabel txt_uid;

    DebugEnterPanel panel_enter;
    GameObject realPanel;
    Transform cats;

    protected override void onBindComplete()
    {
        base.onBindComplete();

        if (!Application.isEditor && !TorriZoDebug.IsTorriZoDebug)
        {
            // Destroys the whole UI root, not just this panel.
            Destroy(transform.root.gameObject);
        }

        panel_enter.OnCorrect += () =>
        {
            realPanel.SetActive(true);
            panel_enter.SafeSetActive(false);
        };

        var count = cats.childCount;
        foreach (Transform cat in cats)
        {
            cat.gameObject.SetActive(false);
        }
        // Random.Range with int bounds excludes the upper bound, so any of the count children can
        // be picked.
        cats.GetChild(UnityEngine.Random.Range(0, count)).gameObject.SetActive(true);
    }

    protected override void onStart()
    {
        base.onStart();
        content.SetActive(false);
        txt_fps.SetActive(GlobalValues.IsDebugOpen);
        var isVerificationed = kakaGameLib.KaKaVerification.VerifyPassword(GameData.PlayerData.debugPwd);
		isVerificationed = true;
        realPanel.SetActive(isVerificationed);
        panel_enter.SafeSetActive(!isVerificationed);

        fps.getUIEventListener().onPress += onFpsPress;
    }

    protected override void onData()
    {
        base.onData();
    }

    protected override void onActive()
    {
        base.onActive();
        txt_uid.text = "uid:  " + GameData.PlayerData.uid;
    }

    void onFpsPress(GameObject go, bool state)
    {
        if (state)
        {
            // Pressing starts a one-second timer and releasing cancels every pending Invoke on
            // this behaviour, so only a hold of at least one second reaches OnLongPress.
            Invoke("OnLongPress", 1);
        }
        else
        {
            CancelInvoke();
        }
    }


    void OnLongPress()
    {
        // Only the first long press has an effect; later ones do nothing once debug mode is on.
        if (GlobalValues.IsDebugOpen)
        {
            return;
        }
        GlobalValues.IsDebugOpen = true;
        txt_fps.SetActive(true);
        Show();
    }

    public void Show()
    {
        content.SetActive(true);
    }

    void btn_close_ClickHandler(GameObject btn)
    {
        content.SetActive(false);
    }

    void fps_ClickHandler(GameObject btn)
    {
        if (!GlobalValues.IsDebugOpen)
        {
            return;
        }
        content.SetActive(!content.activeSelf);
    }

    void btn_getAllHero_ClickHandler(GameObject btn)
    {
        foreach (var vo in HeroVO.GetVOList())
        {
            vo.IsOwn = true;
        }
    }

    void btn_unlockAllGate_ClickHandler(GameObject btn)
    {
        // Unlocks every gate by making the last gate in the VO list the max open gate, then saves
        // and reloads the area map so that it rebuilds with all planets open.
        GameData.GateData.maxOpenGateId = GateVO.GetVOList().Last(vo => true).Id;
        GameData.Save();
        UINavigation.ClearAllUI();
        Application.LoadLevel("AreaSelect_my");
    }

    void btn_win_ClickHandler(GameObject btn)
    {
        // These battle buttons call BattleSceneControl.Current and so need a battle scene to be
        // loaded.
        BattleSceneControl.Current.DebugWin();
    }

    void btn_fail_ClickHandler(GameObject btn)
    {
        BattleSceneControl.Current.DebugFail();
    }

    void btn_killBoss_ClickHandler(GameObject btn)
    {
        BattleSceneControl.Current.DebugKillBoss();
    }

    void btn_reduceTarget_ClickHandler(GameObject btn)
    {
        BattleSceneControl.Current.DebugReduceAllTarget();
    }

    void btn_share_ClickHandler(GameObject btn)
    {
        SDKLogic.DoShare();
    }

    void btn_quit_ClickHandler(GameObject btn)
    {
        Application.Quit();
    }

    void btn_clearData_ClickHandler(GameObject btn)
    {
        var auto = FindObjectOfType<AutoSaveGameData>();
        // The auto-save component is destroyed immediately, before the saved keys are deleted, so
        // it receives no further Unity callbacks, including on quit.
        DestroyImmediate(auto);
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey("Archived");
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DeleteKey("ArchivedServerTimeStamp");
        // Quitting waits 0.1 s after the keys are deleted.
        MonoBehaviourAPIBridge.Invoke(args => Application.Quit(), null, .1f);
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
