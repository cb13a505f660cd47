using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    BattleSceneControl Battle { get { return BattleSceneControl.Current; } }

    /// <summary>From the map: the gate's setup, then start, then wait for the camera to reach the first enemy.</summary>
    void EnterBattle(int gateId, bool withTeam = true)
    {
        GameData.GateData.maxOpenGateId = gateId;
        if (withTeam)
        {
            HeroVO.GetVO(1001).IsOwn = true;
            HeroModel.Instance.SetTeamHero(1, 1001);
        }
        EnterAsTourist();
        EnterStageSelect();
        Run("click gate_" + gateId % 1000, "click btn_start", "wait 0.2");
    }

    [Fact]
    public void TheBattleStartsWithTheTeamTheBossesAndTheTargets()
    {
        EnterBattle(1002);
        Assert.NotNull(Find("Heros/pos1/guang_1"));
        var boss = Find("bossPoint1/boss_stone").GetComponent<BattleHero>();
        Assert.Equal(400, boss.HP);
        Assert.NotNull(Find("bossPoint2/boss_lava"));
        Assert.Equal("25/30", Text("topBar/power"));
        Assert.False(UIMainPanel.TopVisible);
        Assert.Null(Find("ui_enemyBloodBar"));

        Run("wait 1.7");
        Assert.Equal("400/400", Text("ui_enemyBloodBar/txt_hp"));
        Assert.Equal("击败BOSS", Text("ui_battleTargetPanel/target_0/txt_doWhat"));
        Assert.Null(Find("ui_battleTargetPanel/target_2"));

        bool started = false;
        Battle.OnSceneInitComplete += () => started = true;
        Run("click ui_battleTargetPanel/btn_go");
        Assert.True(started);
        Assert.Null(Find("ui_battleTargetPanel"));
    }

    [Fact]
    public void AForcedHeroJoinsAndATutorialGateStartsAtOnce()
    {
        EnterBattle(1001, false);
        Assert.True(HeroVO.GetVO(1001).IsOwn);
        Assert.NotNull(Find("Heros/pos1/guang_1"));
        Run("wait 1.7");
        Assert.Null(Find("ui_battleTargetPanel"));
    }

    [Fact]
    public void ABossPlaysItsWarningBeforeTheCameraMoves()
    {
        EnterBattle(1003);
        Assert.NotNull(Find("BattleUI/warningMovie"));
        Run("wait 1.7");
        Assert.Null(Find("ui_enemyBloodBar"));
        Run("wait 2.5");
        Assert.Null(Find("BattleUI/warningMovie"));
        Assert.Equal("900/900", Text("ui_enemyBloodBar/txt_hp"));
        Assert.NotNull(Find("ui_enemyImmune/grid/sp_attr(Clone)"));
        Assert.Equal("消除光珠", Text("ui_battleTargetPanel/target_1/txt_doWhat"));
    }

    [Fact]
    public void AnAttackPreviewsTakesTheDamageAndCarriesItToTheNextBoss()
    {
        EnterBattle(1002);
        Run("wait 1.7", "click btn_go");
        Battle.SetAttackState(1, 3, 300);
        Assert.Equal(0.25f, Find("ui_enemyBloodBar/bar").GetComponent<UISlider>().value, 2);
        Battle.CancelAttack();
        Assert.Equal(1f, Find("ui_enemyBloodBar/bar").GetComponent<UISlider>().value, 2);

        Battle.SetAttackState(1, 5, 500);
        Battle.Attack(1, 5, 500);
        Run("wait 2");
        Assert.Null(Find("bossPoint1/boss_stone"));
        Assert.Equal(600, Battle.CurrentEnemy.HP);
        Assert.Equal(0, BattleModel.Instance.GetTargetNum(BattleTargetType.KillBoss));
    }

    [Fact]
    public void WinningPassesTheGateGivesKeysAndShowsTheResult()
    {
        EnterBattle(1002);
        Run("wait 1.7", "click btn_go", "key P", "wait 1.1");
        Assert.Equal(1, GateModel.Instance.GetGatePassCount(1002));
        Assert.Equal(1003, GateModel.Instance.MaxOpenGateId);
        Assert.Equal(3, GameModel.Instance.Key);
        Assert.NotNull(Find("ui_battleResultPanel/shengliMovie"));
        Assert.NotNull(Find("ui_battleResultPanel/go_win"));
        Assert.Null(Find("ui_battleResultPanel/go_fail"));
        Assert.True(Find("Heros/pos1/guang_1").GetComponent<BattleHero>().spinePlayer.AnimationName == "shengli");

        Run("wait 1", "click btn_back", "wait 0.2");
        Assert.Equal("AreaSelect_my", Application.loadedLevelName);
        Assert.NotNull(Find("stageSelect/drag/content/gate_3/state_open"));
        Assert.Equal(20, BattleModel.Instance.Move);
    }

    [Fact]
    public void AfterAnotherWinNextOpensTheNextGatesSetupAndRestartPlaysAgain()
    {
        GameData.GateData.passCount[1002] = 1;
        EnterBattle(1002);
        Run("wait 1.7", "click btn_go", "key P", "wait 2", "click btn_next", "wait 0.3");
        Assert.Equal("3:巨石之门", Text("ui_battleSetUpPanel/content/txt_gateName"));
        Assert.NotNull(Find("stageSelect"));

        Run("click btn_start", "wait 1.9", "key P", "wait 2", "click btn_restart", "wait 0.2");
        Assert.Equal("BattleScene_1", Application.loadedLevelName);
        Assert.NotNull(Find("bossPoint1/boss_lava"));
        Assert.Equal(19, GameModel.Instance.Power);
    }

    [Fact]
    public void AFirstWinLeadsToTheLotteryOrFirstToTheUnlockedHero()
    {
        EnterBattle(1002);
        Run("wait 1.7", "click btn_go", "key P", "wait 2");
        Assert.Null(Find("lottery/go_lottery"));
        Run("click btn_next");
        Assert.Null(Find("ui_battleResultPanel"));
        Assert.Equal("3", Text("ui_lotteryPanel/content/go_hasKey/txt_key"));

        GameData.GateData.maxOpenGateId = 1003;
        Run("click ui_lotteryPanel/btn_next", "wait 0.2", "click gate_3", "click btn_start", "wait 2", "wait 1.7", "click btn_go", "key P", "wait 2", "click btn_next");
        Assert.Equal("每次抽奖都有概率获得[圣光天使]", Text("ui_heroUnlockPanel/txt_info"));
        Run("click ui_heroUnlockPanel/btn_ok");
        Assert.NotNull(Find("ui_lotteryPanel"));
    }

    [Fact]
    public void TheDebugKeysKillTheBossTakeAMoveAndLose()
    {
        EnterBattle(1002);
        Run("wait 1.7", "click btn_go", "key M");
        Assert.Equal(19, BattleModel.Instance.Move);
        Run("key K", "wait 0.3");
        Assert.Null(Find("bossPoint1/boss_stone"));
        Assert.Equal(0, BattleModel.Instance.GetTargetNum(BattleTargetType.KillBoss));
        Run("key F", "wait 0.1", "click btn_over", "wait 0.1");
        Assert.NotNull(Find("ui_battleResultPanel/go_fail"));
        Assert.NotNull(Find("lottery/go_lottery"));
    }

    [Fact]
    public void OutOfMovesTheFailPanelGivesFiveMoreAgainstTheNextBoss()
    {
        EnterBattle(1002);
        Run("wait 1.7", "click btn_go");
        BattleModel.Instance.Move = 0;
        Battle.SetAttackState(1, 1, 400); // the last move kills the first boss
        Battle.Attack(1, 1, 400);
        Battle.BeadRoundOver();
        Run("wait 3");
        Assert.NotNull(Find("ui_battleFailPanel/txt_noMove"));
        Run("click btn_addChance", "wait 5");
        Assert.Equal(5, BattleModel.Instance.Move);
        Assert.False(Battle.IsEnd);
        var boss = Find("bossPoint2/boss_lava").GetComponent<BattleHero>();
        Assert.Equal(boss.HP + "/" + boss.MaxHP, Text("ui_enemyBloodBar/txt_hp"));
    }

    [Fact]
    public void GivingUpFromThePauseShowsTheLostResult()
    {
        EnterBattle(1002);
        Run("wait 1.7", "click btn_go", "click btn_pause", "click btn_giveUp", "wait 0.1");
        Assert.True(Battle.IsEnd);
        Assert.NotNull(Find("ui_battleResultPanel/go_fail"));
    }
}

public class SceneryTests : GameTest
{
    [Fact]
    public void TheGateSceneHelpersFollowTheCameraThatTheCutsceneMoves()
    {
        GameData.GateData.maxOpenGateId = 1002;
        EnterAsTourist();
        EnterStageSelect();
        Run("click gate_2", "click btn_start", "wait 0.2");
        var camera = GameObject.Find("Camera_Scene").transform;
        var loop = GameObject.Find("loopArea1").transform;
        Assert.True(camera.position.z < -25);

        Run("wait 1.7");
        Assert.Equal(-10, camera.position.z, 1);
        Assert.NotNull(Find("scenery/tree1"));
        Assert.Null(Find("scenery/tree2"));
        Assert.Equal(0f, Find("farRocks/rock").GetComponent<Renderer>().material.GetColor("_Color").a, 2);
        Assert.Equal(0.5f, Find("sky").transform.localPosition.y, 1);
        Assert.Equal(Find("sky").transform.localPosition, Find("skyGlow").transform.localPosition);

        Assert.True(loop.position.z < -5);
        Run("wait 2");
        Assert.True(loop.position.z > 30);

        // next while a cutscene still plays finishes it before the next one
        var player = Object.FindObjectOfType<LegendaryTales.CutscenePlayer>();
        player.PlayTo(1);
        Run("wait 0.5");
        player.GoNext();
        Assert.Equal(1, player.CutsceneIndex);
        Run("wait 3.5");
        Assert.Equal(2, player.CutsceneIndex);
        Assert.Equal(30, camera.position.z, 1);
    }
}
