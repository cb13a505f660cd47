/*
 * Shows a picker of the heroes of one attribute, where the panel's int Data is the attribute
 * number (the loops only match 1 to 5). onData sets the header label, the attribute bar sprite and
 * the background tint. It then fetches that attribute's heroes from HeroModel, moves the first one
 * already in the team to the front, and rebuilds the grid with eight cloned item slots. Clicking a
 * filled slot makes that hero the team hero for the attribute in HeroModel and raises HeroSelect
 * with the hero.
 */
using UnityEngine;
using System.Collections.Generic;
using KLib;

public class BattleSetUpChoosePanel : PanelEx<int>
{
    public const string HeroSelect = "HeroSelect";

    private UILabel txt_attr;
    private UISprite bg_attr;
    private UIGrid grid;
    private UITexture colorBG;

    public GameObject prefab_item;

    /// <summary>
    /// Hex colour strings, one per attribute, where attribute n uses index n-1 (Data 3 reads the
    /// third entry).
    /// </summary>
    static string[] list_bgColor = new string[] { "3e370f", "370f3e", "28320c", "0f353e", "3e140f" };
    protected override void onBindComplete()
    {
        base.onBindComplete();
        // The prefab stays in the hierarchy only as a template for cloning, so it is hidden and
        // each clone is switched on.
        prefab_item.SetActive(false);
    }

    protected override void onStart()
    {
        base.onStart();
    }

    protected override void onData()
    {
        base.onData();
        UIExtension.SafeSetText(txt_attr, KLib.I18NTextManager.GetText("attr_" + Data) + "属性角色");
        UIExtension.SafeSetSpriteName(bg_attr, "底板属性条_" + Data);

        // Only Data values 1 to 5 match, and any other value leaves colorBG's colour as it was.
        for(int i = 1; i <= 5; i++)
        {
            if(i == Data)
            {
                UIExtension.SafeSetColor(colorBG, ColorUtils.StringToColor(list_bgColor[i-1]));
                break;
            }
        }

        List<HeroVO> list_hero = HeroModel.Instance.GetHeroListByAttr(Data);
        // Clearing first keeps repeated onData calls from stacking slots in the grid.
        UIExtension.ClearAllChild(grid);

        //keep team hero at first position
        for(int i = 0; i < list_hero.Count; i++)
        {
            // Only the first team hero found is moved, and the rest keep their order: with [A, B,
            // C] and C in the team, the list becomes [C, A, B].
            if(HeroModel.Instance.IsInTeam(list_hero[i].Id))
            {
                HeroVO teamHero = list_hero[i];
                list_hero.RemoveAt(i);
                list_hero.Insert(0, teamHero);
                break;
            }
        }

        // There are always eight slots. With ten heroes only the first eight show; with three
        // heroes, slots 4 to 8 get null Data and no click handler.
        for(int i = 1; i <= 8; i++)
        {            
            GameObject itemGO = Instantiate(prefab_item) as GameObject;
            itemGO.SetActive(true);           
            grid.AddChild(itemGO.transform);
			itemGO.transform.localScale = Vector3.one;
			BattleSetUpHeroItem item = itemGO.GetComponentOrAdd<BattleSetUpHeroItem>();
            // This makes the item load the half-body portrait instead of the team portrait.
            item.isChooseItem = true;
            if(i <= list_hero.Count)
            {
                item.Data = list_hero[i - 1];
                // Only filled slots get the handler, so heroClickHandler can read
                // heroItem.Data.Id.
                UIExtension.getUIEventListener(itemGO).onClick += heroClickHandler;
            }
            else
            {
                item.Data = null;
            }

            item.SetAttr(this.Data);
        }
    }

    private void heroClickHandler(GameObject itemGO)
    {
        BattleSetUpHeroItem heroItem = itemGO.GetComponent<BattleSetUpHeroItem>();
        // The model changes before the event is sent, so HeroSelect listeners already see the new
        // team.
        HeroModel.Instance.SetTeamHero(this.Data, heroItem.Data.Id);
        this.DispatchEvent(HeroSelect, heroItem.Data);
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
