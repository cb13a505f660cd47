using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class DebugTests : GameTest, System.IDisposable
{
    public void Dispose()
    {
        GlobalValues.IsDebugOpen = false;
        Qihoo.QihooSDK.Shared.Clear();
    }

    /// <summary>The Player's --editor start, logged in as a tourist, on the map, with the debug switch off.</summary>
    static void EnterInEditor()
    {
        Player.Boot(true);
        GlobalValues.IsDebugOpen = false;
        EnterAsTourist();
    }

    [Fact]
    public void OutsideTheEditorTheDebugPanelRemovesItself()
    {
        EnterAsTourist();
        Assert.Null(Find("debugUI"));
    }

    [Fact]
    public void ALongPressOnFpsOpensTheCheatsForHeroesItemsSharingAndGates()
    {
        EnterInEditor();
        Run("press debugUI/fps 0.5");
        Assert.False(GlobalValues.IsDebugOpen);
        Run("press debugUI/fps 1.1");
        Assert.True(GlobalValues.IsDebugOpen);
        Assert.NotNull(Find("debugUI/content/btn_getAllHero"));

        Run("click btn_getAllHero", "click addGold/btn_add", "type addGem/txt_num 7", "click addGem/btn_add", "click btn_share");
        Assert.All(HeroVO.GetVOList(), vo => Assert.True(vo.IsOwn));
        Assert.Equal(1000, GameModel.Instance.Gold);
        Assert.Equal(7, GameModel.Instance.Gem);
        Assert.Equal("KaKa XiaoXiaoLe", Qihoo.QihooSDK.Shared.Last());

        Run("click btn_unlockAllGate", "wait 1");
        Assert.Equal(GateVO.GetVOList().Last().Id, GameData.GateData.maxOpenGateId);
        Assert.NotNull(Find("areaSelect"));
    }

    [Fact]
    public void TheBattleCheatsReduceTargetsKillTheBossAndWin()
    {
        GameData.GateData.maxOpenGateId = 1002;
        HeroVO.GetVO(1001).IsOwn = true;
        HeroModel.Instance.SetTeamHero(1, 1001);
        EnterInEditor();
        EnterStageSelect();
        Run("click gate_2", "click btn_start", "wait 1.9", "click btn_go", "press debugUI/fps 1.1");
        Run("click btn_reduceTarget", "click btn_killBoss", "wait 0.3");
        Assert.Null(Find("bossPoint1/boss_stone"));
        Assert.Equal(0, BattleModel.Instance.GetTargetNum(BattleTargetType.KillBoss));
        Run("click btn_win", "wait 1.1");
        Assert.NotNull(Find("ui_battleResultPanel/go_win"));
    }

    [Fact]
    public void ClearDataDeletesTheSaveAndQuits()
    {
        EnterInEditor();
        GameData.Save();
        Assert.True(ObscuredPrefs.HasKey("Archived"));
        Run("press debugUI/fps 1.1", "click btn_clearData", "wait 0.2");
        Assert.True(Player.Quit);
        Assert.False(ObscuredPrefs.HasKey("Archived"));
    }

    [Fact]
    public void AWrongDebugPasswordShowsTheFaultForTwoSeconds()
    {
        EnterInEditor();
        Run("press debugUI/fps 1.1");
        Object.FindObjectOfType<DebugPanel>().transform.Find("content/panel_enter").gameObject.SetActive(true);
        Run("type panel_enter/txt_pwd 1234", "click panel_enter/btn_enter");
        Assert.NotNull(Find("panel_enter/txt_fault"));
        Assert.Equal("", GameData.PlayerData.debugPwd);
        Run("wait 2.1");
        Assert.Null(Find("panel_enter/txt_fault"));
    }
}
