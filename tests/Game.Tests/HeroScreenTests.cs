using UnityEngine;
using Xunit;

public class HeroScreenTests : GameTest
{
    [Fact]
    public void TheHeroScreenMovesBetweenColumnsLevelsHeroesUpWithMaterialsOrGemsAndKeepsTheLevel()
    {
        HeroVO.GetVO(1001).IsOwn = true;
        HeroModel.Instance.SetTeamHero(1, 1001);
        var model = GameModel.Instance;
        model.Monster = 25;
        model.Ultraman = 10;
        EnterAsTourist();
        EnterStageSelect();
        Run("click btn_hero", "wait 1");
        var camera = Find("DKNewInventory(Clone)/Camera").transform;
        Run("click right", "wait 0.6");
        Assert.Equal(1000, camera.localPosition.x, 0);
        Run("click arrowDown", "wait 0.6");
        Assert.Equal(-1280, camera.localPosition.y, 0);
        Run("click left", "wait 0.6", "click arrowUp", "wait 0.6");
        Assert.Equal(0, camera.localPosition.x, 0);
        Assert.Equal("No_1", Find("bottom/num_light").GetComponent<UISprite>().spriteName);
        Assert.Equal("", Find("bottom/num_dark").GetComponent<UISprite>().spriteName);

        model.Gem = 100;
        Run("click BodyUnit_1001/body", "wait 0.5");
        Assert.Equal("光之战士", Text("detail/name"));
        Assert.Equal("20", Text("detail/monster"));
        Run("click detail/yes", "wait 2");
        Assert.Equal(2, HeroVO.GetVO(1001).Level);
        Assert.Equal(5, model.Monster);
        Assert.Equal(0, model.Ultraman);

        Run("click detail/yes", "wait 0.5");
        Assert.NotNull(Find("needDiamond"));
        Run("click needDiamond/yes", "wait 2");
        Assert.Equal(3, HeroVO.GetVO(1001).Level);
        Assert.True(model.Gem < 100);

        Run("click detail/close", "wait 0.5", "click bottom/back", "wait 1", "pause on");
        Assert.Null(Find("DKNewInventory(Clone)"));
        Assert.NotNull(Find("stageSelect"));
        Assert.Contains("BodyUnit_1001\n  body\n  level \"3\"", RunProcess("click btn_loginTourist", "wait 9", "tap planet_0", "wait 1.5", "click btn_hero", "wait 1", "show BodyUnit_1001", "quit"));
    }
}
