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

        model.Ultraman = 0;
        Run("click BodyUnit_1001/body", "wait 0.5");
        Assert.Equal("光之战士", Text("detail/name"));
        Assert.Equal("20", Text("detail/monster"));
        Run("click detail/yes", "wait 0.5");
        Assert.Equal("10", Text("needDiamond/ultraman"));
        Assert.NotNull(Find("needDiamond/buy")); // no gems: buy them instead of yes
        Run("click needDiamond/closeBtn", "wait 0.5");
        model.Ultraman = 10;
        model.Gem = 100;
        Run("click detail/yes", "wait 2");
        Assert.Equal(2, HeroVO.GetVO(1001).Level);
        Assert.Equal(5, model.Monster);
        Assert.Equal(0, model.Ultraman);

        Run("click detail/yes", "wait 0.5");
        Assert.NotNull(Find("needDiamond"));
        Run("click needDiamond/yes", "wait 2");
        Assert.Equal(3, HeroVO.GetVO(1001).Level);
        Assert.True(model.Gem < 100);

        // level 5 plays the special level-up over a dark background, which fades out again
        HeroVO.GetVO(1001).HeroData.Level = 4;
        model.Monster = model.Ultraman = 500;
        Run("click detail/yes", "wait 5");
        Assert.Equal(5, HeroVO.GetVO(1001).Level);
        Assert.Equal(0, Object.FindObjectOfType<DKBodyDetail>().speicialLevelupBlackground.alpha);

        Run("click detail/close", "wait 0.5", "click bottom/back", "wait 1", "pause on");
        Assert.Null(Find("DKNewInventory(Clone)"));
        Assert.NotNull(Find("stageSelect"));
        Assert.Contains("BodyUnit_1001\n  body\n  level \"5\"", RunProcess("click btn_loginTourist", "wait 9", "tap planet_0", "wait 1.5", "click btn_hero", "wait 1", "show BodyUnit_1001", "quit"));
    }

    [Fact]
    public void StopGenerateLeavesTheOtherColumnsUnbuilt()
    {
        EnterAsTourist();
        EnterStageSelect();
        Run("click btn_hero", "wait 0.1");
        DKBodyGenerate.current.StopGenerate();
        Run("wait 1");
        Assert.False(DKBodyManager.current.isLoadDone);
    }
}

public class OldHeroScreenTests : GameTest
{
    [Fact]
    public void TheOldScreenShowsColumnsAHerosDetailAndLevelsUpThroughItsTreesTheDirectorAndGems()
    {
        HeroVO.GetVO(1001).IsOwn = true;
        HeroModel.Instance.SetTeamHero(1, 1001);
        EnterAsTourist();
        EnterStageSelect();
        var back = Object.FindObjectOfType<UIGateSelect>().gameObject;
        DKInventory.LoadInventory(back, 1001);
        Run("wait 1.5");
        var camera = Find("InventoryUI(Clone)/Camera").transform;
        Assert.Equal("光之战士", Text("StandArea/0/0/frontName"));
        Assert.Equal(1720, camera.localPosition.x, 0); // the light hero's column
        Run("click InventoryUI(Clone)/right", "wait 0.6");
        Assert.Equal(2580, camera.localPosition.x, 0);
        Run("click InventoryUI(Clone)/down", "wait 0.6");
        Assert.True(camera.localPosition.y < -1000);

        var model = GameModel.Instance;
        model.Monster = 20;
        model.Ultraman = 10;
        Run("click StandArea/0/0/body", "wait 0.2");
        Assert.Equal("光之战士", Text("detail/name"));
        Assert.Equal("20", Text("detail/monster"));
        Run("click detail/levelUp", "wait 0.1");
        Assert.Equal(2, HeroVO.GetVO(1001).Level);
        Assert.Equal(0, model.Monster + model.Ultraman);
        Assert.NotNull(Find("detail/textPanel/levelup(Clone)"));
        Assert.Equal("2", Text("detail/level"));

        HeroVO.GetVO(1001).HeroData.Level = 4;
        model.Gem = 500;
        Run("click detail/levelUp", "wait 0.5");
        Assert.NotNull(Find("needDiamond/confirm"));
        Run("click needDiamond/confirm", "wait 0.5");
        Assert.Equal(5, HeroVO.GetVO(1001).Level);
        Assert.True(model.Gem < 500);
        Assert.NotNull(Find("director"));
        Run("wait 6");
        Assert.Null(Find("director"));
        Assert.Equal("star huode", Find("detail/star1").GetComponent<UISprite>().spriteName);

        Assert.Null(GameObject.Find("CameraContainer"));
        Run("click InventoryUI(Clone)/back", "wait 1");
        Assert.Null(Find("InventoryUI(Clone)"));
        Assert.NotNull(GameObject.Find("CameraContainer"));
        Assert.True(back.activeInHierarchy);

        back.AddComponent<DKTempLoadInventory>();
        Run("wait 4.5");
        Assert.Null(Find("InventoryUI(Clone)"));
        Run("wait 1");
        Assert.NotNull(Find("InventoryUI(Clone)"));
    }

    [Fact]
    public void TheOldScreenOpensAtItsHerosColumnBuildsEveryColumnAndGoesToAnotherHerosColumn()
    {
        HeroVO.GetVO(1001).IsOwn = true;
        HeroVO.GetVO(1003).IsOwn = true;
        EnterAsTourist();
        EnterStageSelect();
        DKInventory.LoadInventory(Object.FindObjectOfType<UIGateSelect>().gameObject, 0);
        DKInventory.current.incomingHeroID = 1003; // the wood hero
        Run("wait 0.1");
        var camera = Find("InventoryUI(Clone)/Camera").transform;
        Assert.Equal(860, camera.localPosition.x, 0);
        Run("wait 1.4");
        Assert.NotNull(Find("StandArea/0/0/body")); // the light column too

        Object.FindObjectOfType<DKStandArea>().transform.Find("0/0").GetComponent<DKStandInfo>().DoInit(1001);
        Run("wait 0.1");
        Assert.Equal(1, Find("StandArea/0/0/effect").transform.childCount);

        DKInventory.current.ShowHeroDetail(1001);
        Run("wait 0.6");
        Assert.Equal(1720, camera.localPosition.x, 0);
    }
}
