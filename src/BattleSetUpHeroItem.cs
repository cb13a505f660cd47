/*
 * Displays one hero card, or an empty placeholder when Data is null. updateView fills in the name,
 * attack, level, talent icon, in-team marker, star marker and portrait, and loops a Spine state
 * chosen by whether the hero can level up. It runs on new data and again each time the item
 * becomes active. The owner sets isChooseItem before Data, which picks the half-body portrait over
 * the team portrait, and SetAttr picks the attribute gem and team background sprites.
 */
using UnityEngine;

using KLib;

public class BattleSetUpHeroItem : PanelEx<HeroVO>
{
    GameObject go_content;
    GameObject go_noData;
    GameObject go_inTeam;

    UITexture view_hero;
    UITexture ut_tianfu;
    UILabel txt_name;
    UILabel txt_lv;
    UILabel txt_attack;
	UILabel atk;

    UISprite bg_attr;
    UISprite bg_team;
	GameObject btn_heroUp;
	SpinePlayer heroStatus;

    public int Attr;

    public bool isChooseItem;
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
        // The placeholder and the content are switched as opposites, so exactly one of them is
        // visible.
        UIExtension.SafeSetActive(go_noData, Data == null);
        go_content.SetActive(Data != null);
        if(Data == null)
        {
            return;
        }

        updateView();
    }

    private void updateView()
    {
        // onActive can reach this before any data has been set, so the guard is needed there.
        if (Data == null)
            return;

        txt_name.text = Data.Name;
        UIExtension.SafeSetText(txt_attack, Data.Attack);
        UIExtension.SafeSetText(txt_lv, Data.Level);
        // The icon path is built from the hero's Skill value, and Resources.Load gives null when
        // no texture exists at that path.
        UIExtension.SafeSetTexture(ut_tianfu, Resources.Load<Texture>("UI/Textures/TianFuIcon/" + Data.Skill));

        UIExtension.SafeSetActive(go_inTeam, HeroModel.Instance.IsInTeam(Data.Id));

        int star = Data.Star;
        // The loop covers star_1 to star_4 only and lights only the child equal to Star: Star 3
        // shows star_3 alone, and Star 5 shows none.
        for (int i = 1; i < 5; i++)
        {
            UIExtension.SafeSetActive(this.SearchChild("star_" + i), star == i);
        }

        if (isChooseItem)
        {
            view_hero.mainTexture = ResUtil.LoadHeroHalfTexture(Data.Id);
        }
        else
        {
            view_hero.mainTexture = ResUtil.LoadHeroTeamTexture(Data.Id);
            
            // Re-centring is done only in the team layout, after the attack text has changed its
            // width.
            UIUtils.AdaptUIWidgetsToMiddle(atk, txt_attack);
        }

        if(heroStatus != null)
        {
			// Spine animation "1" loops when the hero has enough resources to level up, and "2"
			// loops otherwise.
			if (DKUtils.HasEnoughResToLevelupHero(Data.Id))
            {
                heroStatus.Play("1", true);
            }
            else
            {
                heroStatus.Play("2", true);
            }
        }
    }

    public void SetAttr(int attr)
    {
        // Attr is stored for any value, but only 1 to 5 change the sprites.
        Attr = attr;
        for (int i = 1; i <= 5; i++)
        {
            if (i == attr)
            {
                UIExtension.SafeSetSpriteName(bg_attr, "宝石_" + i);
                UIExtension.SafeSetSpriteName(bg_team, "bg_team_" + i);
                break;
            }
        }
    }

    protected override void onActive()
    {
        base.onActive();
        // Refreshing on activation picks up changes to the team or resources made while the item
        // was hidden.
        updateView();
    }

	void btn_heroUp_ClickHandler(GameObject btn)
	{
		// Relies on Data being set, and passes the hero Id to global listeners of ToEnterHeroLvUp.
		KLib.GlobalEventDispatcher.DispatchEvent("ToEnterHeroLvUp", Data.Id);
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
