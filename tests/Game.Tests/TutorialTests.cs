using System.Linq;
using Xunit;

public class TutorialTests : BoardTest
{
    [Fact]
    public void TheFirstGatesTutorialTalksMasksTheBoardToTheFingersLineAndDropsABomb()
    {
        EnterBattle(1001);
        Assert.Equal("把相同颜色的积木连起来，就能攻击BOSS", Text("talklabel(Clone)"));
        Assert.NotNull(Find("tutorialUI"));
        Assert.NotNull(Find("blackMask"));

        Run("down " + Block(5, 3).name, "up");
        Assert.Null(Find("talklabel(Clone)"));
        Assert.Null(Find("blackMask"));
        Assert.NotNull(Find("finger"));
        Assert.True(Board.isTutorialShow);
        Paint(2, 2, BLOCK_TYPE.LIGHT);
        Run(Line(1, 2, 2, 2, 1, 3, 1, 4));
        Run(Line(1, 2, 1, 3));
        Assert.Equal(20, BattleModel.Instance.Move);

        Run(Line(1, 2, 1, 3, 1, 4));
        Assert.Null(Find("finger"));
        Run("wait 6");
        Assert.Equal(19, BattleModel.Instance.Move);
        Assert.Equal("bomb", Block(3, 3).data.Name);
        Assert.Equal("炸弹可以和任何颜色连在一起，炸掉上下的积木", Text("talklabel(Clone)"));
        Run("down " + Block(5, 3).name, "up");
        Assert.Null(Find("talklabel(Clone)"));
    }

    [Fact]
    public void APassedGateHasNoTutorial()
    {
        GameData.GateData.passCount[1001] = 1;
        GameData.GateData.maxOpenGateId = 1002;
        HeroVO.GetVO(1001).IsOwn = true;
        HeroModel.Instance.SetTeamHero(1, 1001);
        EnterAsTourist();
        EnterStageSelect();
        Run("click gate_1", "click btn_start", "wait 4.5", "click btn_go", "wait 0.5");
        Assert.Null(Find("talklabel(Clone)"));
        Assert.False(Board.isTutorialShow);
        Assert.Empty(DKTutorialCtl.current.currExecuteEvents);
    }

    [Fact]
    public void TheTablesDecimalsReadTheSameOnADeviceWithACommaDecimalSeparator()
    {
        var cache = typeof(TutorialVO).GetField("list_vo", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            cache.SetValue(null, null);
            Assert.Equal(new[] { 0.5f, 0.35f }, TutorialVO.GetVOList()[0].HoleXY);
            Assert.Equal(1.5f, TutorialVO.GetVOList()[1].Time);
            var cell = new byte[] { 0, 9 }.Concat(System.Text.Encoding.UTF8.GetBytes("(0.5,1,0)")).ToArray();
            Assert.Equal(new UnityEngine.Vector3(0.5f, 1, 0), ExcelFieldReader.ReadVector3(new KLib.EndianBinaryReader(cell)));
        }
        finally
        {
            System.Globalization.CultureInfo.CurrentCulture = culture;
            cache.SetValue(null, null);
        }
    }
}
