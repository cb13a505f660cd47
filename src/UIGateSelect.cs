/*
 * Gate selection panel that holds the GateButton children, scrolls to the highest open gate on
 * start, and forwards map clicks to buttons by raycasting. Its effect layer fades through the
 * Alpha property, tweened with DOTween while the UI is locked. It leaves either to the inventory
 * screen or back to area selection. It subscribes to "ToEnterHeroLvUp" when bound and unsubscribes
 * on dispose, and it publishes itself through the static Current for other panels.
 */
using DG.Tweening;
using KLib;
using UnityEngine;

[UINavigation(NavigationType =UINavigationType.Panel)]
public class UIGateSelect : PanelEx<int>
{
    private UIDragObject drag;
    private GateButton[] list_btn;
    private GameObject areaSelectObj;

    private float alpha = 1;
    private UIPanel effectPanel;
    /// <summary>
    /// Assigned in onBindComplete, so it points at the most recently bound instance.
    /// </summary>
    public static UIGateSelect Current;

    /// <summary>
    /// 特效面板的透明度
    /// </summary>
    public float Alpha
    {
        get { return alpha; }
        // Also broadcasts SetAlpha to every child that has the method, so child effects fade in
        // step with effectPanel.
        set
        {
            alpha = value;
            effectPanel.alpha = alpha;
            BroadcastMessage("SetAlpha", alpha, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void FadeIn(TweenCallback callBack)
    {
        // 遮罩层
        GlobalValues.SetUILock(true);
        // The UI stays locked for the 0.45 s tween from 0 to 1; callBack runs after unlocking and
        // is invoked without a null check.
        var t = DOTween.To(a =>
        {
            Alpha = a;
        }, 0, 1, 0.45f).OnComplete(()=> {
            GlobalValues.SetUILock(false);
            callBack();
        }).SetEase(Ease.InSine);
    }

    public void FadeOut(TweenCallback callBack)
    {
        // 遮罩层
        GlobalValues.SetUILock(true);
        // Same as FadeIn but runs from 1 to 0 over 0.55 s.
        var t = DOTween.To(a =>
        {
            Alpha = a;
        }, 1, 0, 0.55f).OnComplete(() => {
            GlobalValues.SetUILock(false);
            callBack();
        }).SetEase(Ease.OutSine);
    }

    protected override void onInit()
    {
        recursivelyDepth = 3;
    }

    protected override void onBindComplete()
    {
        base.onBindComplete();
        // Includes inactive buttons, so scrollTo and onData reach hidden gates too.
        list_btn = GetComponentsInChildren<GateButton>(true);
        areaSelectObj = GameObject.Find("areaSelect");
        GlobalEventDispatcher.AddEventListener("ToEnterHeroLvUp", toEnterHeroUp);
        Current = this;
        var obj = ResUtil.LoadGameObject("GateSelect/Stages/gateSelectBottom");
        // The bottom bar sits under effectPanel, so it fades together with Alpha.
        effectPanel.gameObject.AddChild(obj, true);
        var gateSelectBottom = obj.GetComponent<UIGateSelectBottom>();

        gateSelectBottom.OnBack += GoBack;
        gateSelectBottom.OnHero += toEnterHeroUp;
    }

    protected override void onStart()
    {
        base.onStart();
        // drag's panel and bounds are refreshed before scrollTo reads them.
        drag.SendMessage("FindPanel");
        drag.SendMessage("UpdateBounds");
        scrollTo(GateModel.Instance.MaxOpenGateId);
    }

    protected override void onData()
    {
        base.onData();
        // Every button receives the same panel Data.
        for (int i = 0; i < list_btn.Length; i++) {
            list_btn[i].Data = Data;
        }
    }

    /// <summary>
    /// 滚动到当前最大开放的关卡
    /// </summary>
    void scrollTo(int gateId)
    {
        foreach (var item in list_btn) {
            if (item.GateId == gateId) {
                // Puts the target at minus the button's y minus 200 (a button at y=500 gives
                // -700), then shifts the bounds by the same offset and constrains at once; Bounds
                // is a struct, so only the local copy changes.
                drag.target.localPosition = new Vector3(0, -item.transform.localPosition.y - 200, 0);
                Bounds mBounds = (Bounds)drag.GetPrivateField("mBounds");
                mBounds.center = mBounds.center + (drag.target.localPosition - Vector3.zero);
                drag.panelRegion.ConstrainTargetToBounds(drag.target, ref mBounds, true);
                break;
            }
        }
    }

    protected override void onActive() {
        base.onActive();
    }

    public void updateMainPanelVisible() {
        AreaSelectMouseDetect.Current.SetMainPanelVisible(true);
    }

    void drag_ClickHandler(GameObject btn)
    {
        // Clicks are ignored while AreaPassProcess.IsProgramControl is set.
        if (AreaPassProcess.IsProgramControl) return;

        Ray ray = GlobalValues.MainUICamera.ScreenPointToRay(Input.mousePosition);
        // Every button whose collider is hit within 1000 units is clicked, not just the first.
        for (var i = 0; i < list_btn.Length; i++)
        {
            Collider col = list_btn[i].GetComponentInChildren<Collider>();
            RaycastHit hit;
            if (col.Raycast(ray, out hit, 1000))
            {
                list_btn[i].doClick();
            }
        }
    }

    public void GoBack()
    {
        // Area selection is re-shown first; navigation back and the EnterAreaSelect event wait
        // until the fade ends.
        areaSelectObj.SetActive(true);
        AreaSelectMouseDetect.Current.SetMainPanelVisible(false);
        // 遮罩层
        GlobalValues.SetUILock(true);
        var t = DOTween.To(a =>
        {
            Alpha = a;
        }, 1, 0, 0.55f).OnComplete(() => {
            GlobalValues.SetUILock(false);
            UINavigation.GoBack();
            GlobalEventDispatcher.DispatchEvent("EnterAreaSelect");
        }).SetEase(Ease.OutSine);
    }
    void toEnterHeroUp()
    {
        // Used by the bottom bar's OnHero, so no event is passed and index 0 is used below.
        toEnterHeroUp(null);
    }
    void toEnterHeroUp(KEvent evt)
    {
        // Skips opening when an inventory instance already exists.
        var obj = GameObject.Find("InventoryUI(Clone)");
        if (obj == null)
        {
            if (evt != null)
            {
                // evt.Data must hold an int, or the cast throws.
                DKBodyManager.LoadInventory(transform.gameObject, (int)evt.Data);
            }else
            {
                DKBodyManager.LoadInventory(transform.gameObject, 0);
            }
            // 打开射程界面音效
            SoundManager.Play(SoundLayer.UI, 4, false);
            FadeOut(() =>
            {
                // After the fade the whole root object is deactivated.
                transform.root.gameObject.SetActive(false);
            });
        }
    }

    protected override void onSleep() {
        base.onSleep();
    }

    protected override void onDispose()
    {
        base.onDispose();
        GlobalEventDispatcher.RemoveEventListener("ToEnterHeroLvUp", toEnterHeroUp);
    }
}
