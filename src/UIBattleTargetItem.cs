/*
 * Shows one battle target: a sprite named from spritePrefix plus the target type, the remaining
 * count, and localized action text. An optional finish mark replaces the count once it drops to
 * zero or below. FlyToTarget hands this item's icon to the UIBattleTargetRestItem of the same
 * type, which animates it and destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class UIBattleTargetItem : PanelEx<BattleTargetVO>
{
    private UISprite sp_target;
    private UILabel txt_doWhat;
    private UILabel txt_num;

    private GameObject finish;

    /// <summary>
    /// UIBattleTargetShow sets this to "l_" before Data, while the default "s_" matches the sprites
    /// used by UIBattleTargetRestItem.
    /// </summary>
    public string spritePrefix = "s_";

    protected override void onBindComplete()
    {
        base.onBindComplete();
    }

    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onData()
    {
        base.onData();
        sp_target.spriteName = spritePrefix + Data.type;
        txt_num.text = Data.num.ToString();
        UIExtension.SafeSetText(txt_doWhat, KLib.I18NTextManager.GetText("targetDo_" + Data.type));
        if (finish != null)
        {
            // A count of 0 or below, for example 0, hides the number and shows the finish mark.
            bool isFinish = Data.num <= 0;
            UIExtension.SafeSetActive(txt_num, !isFinish);
            finish.SetActive(isFinish);
        }
    }

    public void FlyToTarget(float delay)
    {
        if (Data == null)
            return;
        // All scene rest items are scanned, and only the first one with the same type receives the
        // icon. That item reparents the icon and destroys it when it lands.
        UIBattleTargetRestItem[] items = FindObjectsOfType<UIBattleTargetRestItem>();
        foreach (UIBattleTargetRestItem item in items)
        {
            if (item.Data.type == Data.type)
            {
                item.ReceiveIcon(sp_target.gameObject, delay);
                break;
            }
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
