/*
 * Password prompt for the debug panel. On enter, it checks txt_pwd with KaKaVerification. A match
 * is stored in the player data, saved and reported through OnCorrect; a mismatch shows txt_fault
 * for two seconds.
 */
using UnityEngine;
using System;
using kakaGameLib;

public class DebugEnterPanel : PanelEx<object> {

    GameObject btn_close;
    UILabel txt_pwd;
    UILabel txt_fault;
    GameObject btn_enter;

    public event Action OnCorrect;

    protected override void onBindComplete()
    {
        base.onBindComplete();
        // The fault label starts hidden and only appears after a rejected password.
        txt_fault.SafeSetActive(false);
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
    }

    void btn_enter_ClickHandler(GameObject btn)
    {
        if (KaKaVerification.VerifyPassword(txt_pwd.text))
        {
            // The stored password is verified again by DebugPanel in its onStart.
            GameData.PlayerData.debugPwd = txt_pwd.text;
            GameData.Save();
            // OnCorrect is invoked without a null check, so a subscriber must exist before a
            // correct entry; DebugPanel subscribes in onBindComplete.
            OnCorrect();
        }
        else
        {
            txt_fault.SafeSetActive(true);
            MonoBehaviourAPIBridge.Invoke(args =>
            {
                txt_fault.SafeSetActive(false);
            }, null, 2f);
        }
    }

    void btn_close_ClickHandler(GameObject btn)
    {
        gameObject.SetActive(false);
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
