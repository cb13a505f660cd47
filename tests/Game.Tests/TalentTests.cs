using System;
using System.IO;
using Xunit;

public class TalentTests : BoardTest
{
    [Fact]
    public void ALineFillsItsColoursTalentTheHerosTalentDropsAndAColourWithoutAHeroShowsForbid()
    {
        EnterBattle(1003);
        DKTalentBar.current.talentNeed = 3;
        for (int x = 1; x < 4; x++) Paint(1, x, BLOCK_TYPE.LIGHT);
        Run("down " + Block(1, 1).name, "enter " + Block(1, 2).name);
        Assert.Equal("+2", Text("talentBar/light"));
        Run("enter " + Block(1, 3).name, "up", "wait 0.2");
        Assert.Null(Find("talentBar/light"));
        Run("wait 4");
        Assert.Equal(1, Count("bomb"));
        Assert.Equal(0f, Find("talentBar/bar_light").GetComponent<UISprite>().fillAmount);

        for (int x = 1; x < 4; x++) Paint(5, x, BLOCK_TYPE.FIRE);
        Run(Line(5, 1, 5, 2, 5, 3));
        Run("wait 1.5");
        Assert.NotNull(Find("forbid(Clone)"));
        Run("wait 4");
        Assert.Null(Find("forbid(Clone)"));
    }

    [Fact]
    public void TheDarkHerosSpiderBombsObstaclesAndTheWoodHerosTalentExchangesABlock()
    {
        HeroVO.GetVO(1002).IsOwn = true;
        HeroModel.Instance.SetTeamHero(2, 1002);
        HeroVO.GetVO(1003).IsOwn = true;
        HeroModel.Instance.SetTeamHero(3, 1003);
        EnterBattle(1002);
        DKTalentBar.current.talentNeed = 3;
        int obstacles = Count("grass") + Count("stone") + Count("city");
        for (int x = 4; x < 7; x++) Paint(5, x, BLOCK_TYPE.DARK);
        Run(Line(5, 4, 5, 5, 5, 6));
        Run("wait 6");
        Assert.InRange(Count("grass") + Count("stone") + Count("city"), obstacles - 4, obstacles - 1);

        obstacles = Count("grass") + Count("stone") + Count("city");
        UnityEngine.Random.InitState(2); // here a cell picked from rows and columns 1 to 6 would be an obstacle
        for (int x = 4; x < 7; x++) Paint(6, x, BLOCK_TYPE.WOOD);
        Run(Line(6, 4, 6, 5, 6, 6));
        Run("wait 1.9");
        Assert.NotNull(Find("exchange(Clone)"));
        Run("wait 3");
        Assert.Null(Find("exchange(Clone)"));
        Assert.False(DKBlockManager.current.hasNullBlock());
        Assert.Equal(obstacles, Count("grass") + Count("stone") + Count("city"));
    }

    [Fact]
    public void OnAGateWithoutObstaclesTheSpiderFindsNoneToBombAndThrowsNothing()
    {
        HeroVO.GetVO(1002).IsOwn = true;
        HeroModel.Instance.SetTeamHero(2, 1002);
        EnterBattle(1003);
        DKTalentBar.current.talentNeed = 3;
        for (int x = 4; x < 7; x++) Paint(5, x, BLOCK_TYPE.DARK);
        var log = new StringWriter();
        var console = Console.Out;
        Console.SetOut(log);
        try { Run(Line(5, 4, 5, 5, 5, 6)); Run("wait 6"); }
        finally { Console.SetOut(console); }
        Assert.Contains("DKBossSkillFlow done", log.ToString());
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void TheTalentBoardOpensAndClosesBetweenTurns()
    {
        EnterBattle(1003);
        Run("down talentButton", "up");
        Assert.NotNull(Find("talentBoard"));
        Assert.Equal("100", Text("atkLabels/atk_light"));
        Assert.Equal("Lv1", Text("atkLabels/lvl_light"));
        Assert.NotNull(Find("heroInfo/show0"));
        Assert.Null(Find("heroInfo/show1"));
        Run("down talentButton", "up");
        Assert.Null(Find("talentBoard"));

        for (int x = 1; x < 4; x++) Paint(1, x, BLOCK_TYPE.LIGHT);
        Run(Line(1, 1, 1, 2, 1, 3));
        Run("down talentButton", "up");
        Assert.Null(Find("talentBoard"));
    }
}
