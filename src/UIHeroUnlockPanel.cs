/*
 * Holds the outcome type of a lottery draw and two hero panels. LotteryResultVO carries one draw
 * from DoLottery: Receive grants the hero or the items, and AddToProduction records free material
 * yields against the per-gate limits. UIHeroUnlockPanel is a dialog naming a hero that draws can
 * now yield, and it continues to UILotteryPanel. UILotteryHeroPanel shows a HeroVO's stats, hosts
 * one hero object, and raises OnClose when dismissed.
 */
using System;
using UnityEngine;

public class LotteryResultVO{
    public bool IsBuyKey;
    public bool IsCrit;
    public bool IsHero;
    public int HeroId;
    public ItemId ItemId;
    public int MaterialNum;
    /// <summary>
    /// Index into the gate's count list; stays 0 for crits and for the first-count case.
    /// </summary>
    public int MaterialNumIndex;

    public void Receive()
    {
        // Hero results only mark the hero as owned; item results add MaterialNum through
        // ChangeItemNum.
        if (IsHero)
        {
            var heroVo = HeroVO.GetVO(HeroId);
            heroVo.IsOwn = true;
            Logger.Log("获得英雄", HeroId);
        }
        else
        {
            GameModel.Instance.ChangeItemNum(ItemId, MaterialNum);
            Logger.Log("获得材料", ItemId.ToString(), MaterialNum);
        }
    }
    public void AddToProduction()
    {
        // Bought-key draws and heroes are excluded, so only free material yields count toward
        // production.
        if (IsBuyKey == false && IsHero == false)
        {
            GameData.LotteryData.ChangeProductionNum(ItemId, MaterialNum);
        }
    }
}

[UINavigation("Lottery/ui_heroUnlockPanel", LayerMaskAlpha = 0.8f,TransitionIn = "ScaleIn",NavigationType = UINavigationType.Dialog,WithLayerMask = true)]
public class UIHeroUnlockPanel : PanelEx<int>
{
    GameObject btn_ok;
    UITexture ut_hero;
    UILabel txt_info;
    protected override void onBindComplete()
    {
        base.onBindComplete();
    }

    protected override void onStart()
    {
        base.onStart();
        SoundManager.Play(SoundLayer.UI, 119, false);
    }

    protected override void onData()
    {
        base.onData();
        var heroVo = HeroVO.GetVO(Data);
        // Data is a hero id, used both for the VO and for the texture.
        ut_hero.mainTexture = ResUtil.LoadHeroHalfTexture(Data);
        txt_info.text = string.Format("每次抽奖都有概率获得[{0}]",heroVo.Name);
    }

    protected override void onActive()
    {
        base.onActive();
    }

    void btn_ok_ClickHandler(GameObject btn)
    {
        // Closes this dialog before opening the lottery panel.
        UINavigation.GoBack();
        UINavigation.NavigationTo<UILotteryPanel>();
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

public class UILotteryHeroPanel : PanelEx<HeroVO>
{
    GameObject btn_close;
    GameObject btn_ok;

    GameObject heroContainer;

    UILabel txt_index;
    UILabel txt_name;
    UILabel txt_attack;
    UILabel txt_description;

    UITexture title;
    UITexture ut_atk;
    UITexture backGround;
    UITexture ut_tianfu;

    public Action OnClose;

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
        txt_index.SafeSetText(Data.Level);
        txt_name.SafeSetText(Data.Name);
        txt_attack.SafeSetText(Data.Attack);
        txt_description.SafeSetText(Data.Detail);

        // Textures are picked by suffixing paths with the hero's Attr and Skill.
        title.SafeSetTexture(Resources.Load<Texture>("UI/Textures/HeroInfoPanel/titleBG_" + Data.Attr));
        ut_atk.SafeSetTexture(Resources.Load<Texture>("UI/Textures/HeroInfoPanel/heroAtk_" + Data.Attr));
        backGround.SafeSetTexture(Resources.Load<Texture>("UI/Textures/HeroInfoPanel/heroInfoBG_" + Data.Attr));
        ut_tianfu.SafeSetTexture(Resources.Load<Texture>("UI/Textures/TianFuIcon/" + Data.Skill));
    }

    public Vector3 HeroPosition
    {
        get { return heroContainer.transform.position; }
    }

    GameObject hero;
    public GameObject Hero
    {
        get { return hero; }
        set
        {
            // A new hero replaces and destroys the previous one before being parented under
            // heroContainer.
            if (hero != null)
            {
                Destroy(hero);
            }
            hero = value;
            heroContainer.AddChild(hero, false);
        }
    }

    protected override void onActive()
    {
        base.onActive();
    }

    /// <summary>
    /// Both buttons land here: the hero is destroyed, the panel hidden, then OnClose invoked if
    /// set.
    /// </summary>
    void onClose()
    {
        if (Hero != null)
        {
            Destroy(Hero);
        }
        gameObject.SetActive(false);
        if (OnClose != null)
        {
            OnClose();
        }
    }
    void btn_close_ClickHandler(GameObject btn)
    {
        onClose();
    }

    void btn_ok_ClickHandler(GameObject btn)
    {
        onClose();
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
