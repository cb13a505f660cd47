using UnityEngine;
using Xunit;

public class LotteryTests : GameTest
{
    void WinFirstTime(int gateId)
    {
        GameData.GateData.maxOpenGateId = gateId;
        EnterAsTourist();
        EnterStageSelect();
        Run("click gate_" + gateId % 1000, "click btn_start", "wait 4.5", "click btn_go", "key P", "wait 2", "click btn_next");
    }

    [Fact]
    public void KeysOpenItemsTheFirstHeroJoinsTheTeamItemsAreAddedGemsBuyKeysAndAFullRoundResets()
    {
        WinFirstTime(1002);
        var model = GameModel.Instance;
        Run("click item_0", "wait 4");
        Assert.True(HeroVO.GetVO(1001).IsOwn);
        Assert.Equal(1001, HeroModel.Instance.GetTeamHero(1).Id);
        Assert.Equal("光之战士", Text("ui_heroInfoPanel/txt_name"));
        Run("click ui_heroInfoPanel/btn_close", "click item_1", "wait 4", "click item_2", "wait 4");
        Assert.Equal(0, model.Key);
        int items = model.Monster + model.Ultraman + model.Gold;
        Assert.True(items > 0);
        Assert.Equal(model.Monster, GameData.LotteryData.GetProductionNum(ItemId.Monster));

        Run("click item_3", "wait 0.1");
        Assert.Equal("2", Find("noKeyMovie").GetComponent<SpinePlayer>().AnimationName);
        model.Gem = 100;
        Run("click go_gem", "wait 0.5");
        Assert.Equal(3, model.Key);
        Assert.Equal(70, model.Gem);
        Run("click item_3", "wait 4", "click item_4", "wait 4", "click item_5", "wait 4");
        Assert.False(Find("item_5").GetComponent<UILotteryItem>().hasOpen);
        Assert.NotNull(Find("item_0/itemLock"));

        Run("click ui_lotteryPanel/btn_back", "wait 0.3");
        Assert.Equal("AreaSelect_my", Application.loadedLevelName);
    }

    [Fact]
    public void EveryTenthOrdinaryDrawIsCritical()
    {
        var vo = LotteryUtils.CurrentLotteryVO = LotteryVO.GetVO(1002);
        HeroVO.GetVO(1001).IsOwn = HeroVO.GetVO(1002).IsOwn = HeroVO.GetVO(1003).IsOwn = true; // no hero left to draw
        foreach (var odds in vo.ItemOdds) // each item one smallest draw short of its total: no critical for that
            GameData.LotteryData.Production[odds.Key] = vo.GetItemTotalNum(odds.Key) - vo.GetItemNums(odds.Key)[0];
        int crits = 0;
        for (int i = 0; i < 10; i++)
            if (LotteryUtils.DoLottery(false).IsCrit) crits++;
        Assert.Equal(1, crits);
    }

    [Fact]
    public void TheAreasLastGateShowsTheAreaClearedPanelSharesAndGoesOnToTheNextPlanetsFirstGate()
    {
        GameData.GateData.passCount[1001] = 1;
        GameData.GateData.passCount[1002] = 1;
        HeroVO.GetVO(1001).IsOwn = true;
        HeroModel.Instance.SetTeamHero(1, 1001);
        WinFirstTime(1003);
        Assert.Equal("每次抽奖都有概率获得[圣光天使]", Text("ui_heroUnlockPanel/txt_info"));
        Run("click ui_heroUnlockPanel/btn_ok");
        HeroVO.GetVO(1004).IsOwn = HeroVO.GetVO(1005).IsOwn = true;
        GameData.LotteryData.HeroPec = 100;
        Assert.Equal(1006, LotteryUtils.DoLottery(false).HeroId); // as the unlock panel promises
        Run("click ui_lotteryPanel/btn_next", "wait 1");
        Assert.NotNull(Find("ui_areaPassPanel"));
        Run("click btn_share");
        Assert.Single(Qihoo.QihooSDK.Shared);
        Run("click ui_areaPassPanel/content/btn_next", "wait 6");
        Assert.Equal("4:冰原", Text("ui_battleSetUpPanel/content/txt_gateName"));
    }
}
