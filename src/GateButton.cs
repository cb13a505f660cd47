/*
 * Renders one gate button on the stage map and handles taps on it. onBindComplete reads an index
 * from the object's name, and onData combines it with the bound group number into a gate id.
 * onData then looks up the gate record, shows its 1-based number, and picks the finished, open or
 * locked look by comparing that id with GateModel's highest open id. doClick opens the battle
 * setup panel for the gate, but a locked gate does nothing unless debug is on.
 */
using System; 
using UnityEngine; 

public class GateButton : PanelEx<int>
{
    UILabel txt_index;
    GameObject btn_hitArea;
    GameObject container_top;
    GameObject state_open;
    GameObject state_lock;
    GameObject state_finish;
    GameObject effect;
    public int GateId {
        get {
            return gateId;
        }
    }
    int gateId;
    int gateIndex;
    protected override void onBindComplete()
    {
        base.onBindComplete();
        // The text after the first underscore must be a whole number: a button named "gate_5"
        // gives 5, and a suffix that is not a number makes int.Parse throw.
        gateIndex = int.Parse(name.Substring(name.IndexOf("_") + 1));
    }
    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onData()
    {
        base.onData();

        // For example, Data 2 and gateIndex 5 give 2005. Ids stay distinct across groups only
        // while gateIndex is below 1000.
        gateId = Data * 1000 + gateIndex;

        GateVO gateVO = GateVO.GetVO(gateId);
        // The sum runs before the string concatenation, so an Index of 0 shows "1".
        txt_index.text = gateVO.Index + 1 + "";
        
        container_top.SetActive(false);
        // By default the number label sits directly under the button. Only the open gate moves it
        // into container_top.
        gameObject.AddChild(txt_index.gameObject, false);

        state_open.SetActive(false);
        state_lock.SetActive(false);
        state_finish.SetActive(false);

        int maxOpenGateId = GateModel.Instance.MaxOpenGateId;
        // The three comparisons are exclusive: a lower id is finished, a higher one is locked, and
        // an equal one is the current open gate.
        if (GateId < maxOpenGateId)
        {
            state_finish.SetActive(true);
        }
        else {

            // The unlock-hero portrait is added to open and locked gates only, never to finished
            // ones.
            if (gateVO.UnlockHero != 0)
            {
                GameObject go = ResUtil.LoadGameObject("GateSelect/Stages/unlockHero", true);
                gameObject.AddChild(go, true);
                go.GetComponentInChildren<UITexture>().mainTexture = ResUtil.LoadHeroHalfTexture(gateVO.UnlockHero);
            }

            if (GateId > maxOpenGateId)
            {
                state_lock.SetActive(true);
            }

            if (GateId == maxOpenGateId)
            {
                state_open.SetActive(true); 
                container_top.SetActive(true);
                container_top.AddChild(txt_index.gameObject, false);
                effect = ResUtil.LoadParticle("gateButtonEffect");
                gameObject.AddChild(effect, false);
                effect.transform.localPosition = Vector3.zero;
                effect.SetActive(true);
            }
        }
    }
    protected override void onActive()
    {
        base.onActive();
    }

    public void doClick()
    {
        Logger.Log("gateBtn Click!!", GateId);
        // With debug on, the lock check is skipped and any gate can be entered.
        if (!GlobalValues.IsDebugOpen)
        {
            int maxOpenGateId = GateModel.Instance.MaxOpenGateId;
            if (GateId > maxOpenGateId)
            {
                return;
            }
        }
        UINavigation.NavigationTo<BattleSetUpPanel>(GateVO.GetVO(gateId));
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
