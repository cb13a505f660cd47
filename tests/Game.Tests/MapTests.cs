using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
    void EnterMap(int maxOpenGateId = 1001)
    {
        GameData.GateData.maxOpenGateId = maxOpenGateId;
        EnterAsTourist();
    }

    static Vector3 CameraAt { get { return GameObject.Find("CameraContainer").transform.position; } }

    [Fact]
    public void TheMapShowsTheOpenPlanetsWithCloudsAndMovesBetweenThem()
    {
        EnterMap(1002);
        Assert.Contains("planets\n    planet_0\n      body\n      cloud_02\n    blackPlanet\n      body\n    blackPlanet\n", Run("show areaSelect"));
        Assert.Equal(0.6f, CameraAt.y, 2);
        Assert.Equal(1f, Find("planet_0").transform.localScale.x, 2);
        Assert.Equal(0.25f, GameObject.Find("blackPlanet").transform.localScale.x, 2);

        var body = Find("planet_0/body").transform;
        var turned = body.localEulerAngles.y;
        Run("wait 1");
        Assert.NotEqual(turned, body.localEulerAngles.y);

        Run("drag -300 0");
        Assert.True(Find("planet_0/body").GetComponent<PlanetSwipe>().SwipeSpeedY > 100);

        Run("drag 0 300", "wait 2"); // no planet below the first
        Assert.Equal(0.6f, CameraAt.y, 2);
        Run("drag 0 -300", "wait 2");
        Assert.Equal(2.1f, CameraAt.y, 2);
        Assert.Equal(1f, GameObject.Find("blackPlanet").transform.localScale.x, 2);

        Run("drag 0 100", "wait 2");
        Assert.Equal(2.1f, CameraAt.y, 2);

        Run("tap planet_0", "wait 2");
        Assert.Equal(0.6f, CameraAt.y, 2);
    }

    [Fact]
    public void ALockedPlanetShowsTheLockTips()
    {
        EnterMap();
        Run("drag 0 -300", "wait 2", "tap planets/blackPlanet");
        Assert.NotNull(Find("ui_planetLockTips/txt_lock"));
        Run("tap planet_0");
        Assert.Equal(2.1f, CameraAt.y, 2);
        Run("click ui_planetLockTips/btn_close", "tap planet_0", "wait 2");
        Assert.Equal(0.6f, CameraAt.y, 2);
    }

    [Fact]
    public void EnteringAPlanetOpensItsStageSelectAndTheBottomBarGoesBack()
    {
        EnterMap(1002);
        Run("tap planet_0", "wait 1.5");
        Assert.Null(Find("areaSelect"));
        Assert.True(UIMainPanel.TopVisible);
        Assert.Equal(-500, Find("drag/content").transform.localPosition.y, 1);
        var screen = Run("show stageSelect");
        Assert.Contains("gate_1\n        btn_hitArea\n        state_finish [gate_finish]\n        txt_index \"1\"", screen);
        Assert.Contains("gate_2\n        btn_hitArea\n        container_top\n          txt_index \"2\"\n        state_open [gate_open]\n        gateButtonEffect", screen);
        Assert.NotNull(Find("gate_3/state_lock"));
        Assert.NotNull(Find("gate_3/unlockHero"));

        bool back = false;
        KLib.GlobalEventDispatcher.AddEventListener("EnterAreaSelect", e => back = true);
        Run("click btn_back", "wait 0.6");
        Assert.True(back);
        Assert.Null(Find("stageSelect"));
        Assert.NotNull(Find("areaSelect"));
        Assert.False(UIMainPanel.TopVisible);
    }

    [Fact]
    public void TheFirstPlayFliesTheHeroAndEntersTheFirstGate()
    {
        GameData.PlayerData.IsFirstPlay = true;
        EnterAsTourist();
        Assert.False(GameData.PlayerData.IsFirstPlay);
        Assert.Contains("\"IsFirstPlay\":false", GameData.GetString("Archived"));
        Run("wait 1");
        Assert.NotNull(Find("areaSelect/flyHero"));
        Run("wait 1.5");
        Assert.Equal("BattleScene_1", Application.loadedLevelName);
        Assert.Equal(1001, BattleModel.Instance.GateId);
        Assert.Equal(25, GameModel.Instance.Power);
    }
}

public class BattleSetUpTests : GameTest
{
    void OpenGate(string gate)
    {
        GameData.GateData.maxOpenGateId = 1002;
        EnterAsTourist();
        EnterStageSelect();
        Run("click " + gate);
    }

    [Fact]
    public void AnOpenGateShowsItsSetupAndChoosingAHeroSetsTheTeam()
    {
        HeroVO.GetVO(1001).HeroData.canUsed = true;
        HeroVO.GetVO(1006).HeroData.canUsed = true;
        OpenGate("gate_2");
        Assert.Equal("2:宝石森林", Text("txt_gateName"));
        Assert.Equal("20", Text("ui_battleSetUpPanel/content/txt_move"));
        Assert.Equal("5", Text("txt_costPower"));
        Assert.Contains("grid_target\n    prefab_target(Clone)\n      sp_target [l_KillBoss]\n      txt_doWhat \"击败BOSS\"\n      txt_num \"1\"\n    prefab_target(Clone)\n      sp_target [l_gem]", Run("show panel_target"));
        Assert.NotNull(Find("hero_1/go_noData"));

        Run("click hero_1", "wait 0.7");
        var items = Find("panel_choose/grid").GetComponentsInChildren<BattleSetUpHeroItem>();
        Assert.Equal(8, items.Length);
        Assert.Equal(1001, items[0].Data.Id);
        Assert.Equal(1006, items[1].Data.Id);
        Assert.Null(items[2].Data);

        UICamera.Click(items[1].gameObject);
        Run("wait 0.7");
        Assert.Equal(1006, HeroModel.Instance.GetTeamHero(1).Id);
        Assert.Equal("圣光天使", Text("hero_1/go_content/txt_name"));
        Assert.Null(Find("panel_choose"));

        Run("click content/btn_close", "wait 0.6");
        Assert.Null(Find("ui_battleSetUpPanel"));
        Run("click gate_2", "click hero_1/go_content/btn_heroUp", "wait 2");
        Assert.Equal("圣光天使", Text("detail/name"));
    }

    [Fact]
    public void StartSpendsPowerAndLoadsTheGatesBattle()
    {
        OpenGate("gate_1");
        Run("click btn_start", "wait 0.2");
        Assert.Equal(25, GameModel.Instance.Power);
        Assert.Equal(1001, BattleModel.Instance.GateId);
        Assert.Equal("BattleScene_1", Application.loadedLevelName);
        Assert.True(GateModel.Instance.hasEntered);
    }

    [Fact]
    public void WithTooLittlePowerStartOpensTheRecharge()
    {
        OpenGate("gate_2");
        Run("key Minus", "click btn_start", "wait 0.2");
        Assert.NotNull(Find("ui_rechargePowerPanel"));
        Assert.Equal("AreaSelect_my", Application.loadedLevelName);
    }

    [Fact]
    public void ALockedGateDoesNotOpen()
    {
        OpenGate("gate_3");
        Assert.Null(Find("ui_battleSetUpPanel"));
    }
}
