using KLib;
using UnityEngine;
using Xunit;

public class HudTests : GameTest
{
    GameModel model = GameModel.Instance;

    [Fact]
    public void TheHudShowsPowerItsCountdownAndCountsItemsUp()
    {
        EnterAsTourist();
        EnterStageSelect();
        Assert.Equal("30/30", Text("sp_vitality/txt_vitality"));
        Assert.Equal("", Text("sp_vitality/txt_vitalityTime"));

        Run("key Minus", "wait 0.4");
        Assert.Equal("0/30", Text("sp_vitality/txt_vitality"));
        Assert.Matches("^0[45]:[0-9][0-9]$", Text("sp_vitality/txt_vitalityTime"));

        model.ChangeItemNum(ItemId.Gold, 1400);
        Run("wait 0.5");
        Assert.InRange(int.Parse(Text("sp_gold/txt_gold")), 1, 1399);
        Run("wait 0.6");
        Assert.Equal("1400", Text("sp_gold/txt_gold"));
        Assert.Equal("0", Text("sp_gem/txt_gem"));
    }

    [Fact]
    public void SettingsToggleTheSoundsAndHoldAfterARestart()
    {
        EnterAsTourist();
        EnterStageSelect();
        Run("click go_top/btn_setting", "click btn_music");
        Assert.NotNull(Find("btn_music/disable_music"));
        Assert.True(GameObject.Find("Sound_BackgroundMusic").GetComponent<AudioSource>().mute);
        Run("click btn_sound", "click btn_sound");
        Assert.Null(Find("btn_sound/disable_sound"));
        Assert.False(GameObject.Find("Sound_UI").GetComponent<AudioSource>().mute);
        Run("click ui_settingPanel/btn_close");
        Assert.Null(Find("ui_settingPanel"));

        // a new start reads the save again
        GameData.SettingData = new SettingData();
        PlayerPrefs.Reload();
        GameData.Load(GameData.GetString("Archived"));
        UnityPlayer.Player.Boot();
        Assert.True(GameObject.Find("Sound_BackgroundMusic").GetComponent<AudioSource>().mute);
        EnterAsTourist();
        EnterStageSelect();
        Run("click go_top/btn_setting");
        Assert.NotNull(Find("btn_music/disable_music"));
        Assert.Null(Find("btn_sound/disable_sound"));
    }

    [Fact]
    public void RechargeSpendsGoldOnTheFlyEventToFillPowerOrRaiseItsMaximum()
    {
        EnterAsTourist();
        EnterStageSelect();
        model.ChangeItemNum(ItemId.Gold, 1000);
        Run("key Minus", "click sp_vitality");
        Assert.Equal("0/30", Text("ui_rechargePowerPanel/txt_power"));

        Run("click btn_addPower", "wait 0.4");
        Assert.Equal(1000, model.Gold);
        Run("wait 0.7");
        Assert.Equal(1000 - GlobalValues.GameConfig.AddPowerCost, model.Gold);
        Assert.Equal(30, model.Power);
        Assert.Equal("btn_addPower is disabled\n", Run("wait 1", "click btn_addPower"));

        Run("click btn_addMaxPower", "wait 1.1");
        Assert.Equal(1000 - GlobalValues.GameConfig.AddPowerCost - GlobalValues.GameConfig.AddMaxPowerCost, model.Gold);
        Assert.Equal(33, model.MaxPower);
        Assert.Equal(33, model.Power);

        Run("click btn_close");
        Assert.Null(Find("ui_rechargePowerPanel"));
    }

    [Fact]
    public void WithTooLittleGoldRechargeSpendsNothingAndOpensNoShopWhenNotLoggedIn()
    {
        EnterAsTourist();
        EnterStageSelect();
        Run("key Minus", "click sp_vitality", "click btn_addPower", "wait 2");
        Assert.Equal(0, model.Gold);
        Assert.Equal(0, model.Power);
        Assert.Null(Find("ui_shopPanel"));
        Run("click btn_blank");
        Assert.Null(Find("ui_rechargePowerPanel"));
    }

    [Fact]
    public void AnAlertShowsItsMessageAndTellsItsCallerWhenClosed()
    {
        bool closed = false;
        GameFunction.Alert("连接已断开", () => closed = true);
        Assert.Equal("连接已断开", Text("ui_alertPanel/txt_message"));
        Run("click ui_alertPanel/btn_ok");
        Assert.True(closed);
        Assert.Null(Find("ui_alertPanel"));
    }

    [Fact]
    public void ATipGoesAwayByItself()
    {
        TipsManager.ShowTips("上传存档成功");
        Assert.Equal("上传存档成功", Text("ui_tips(Clone)/txt_tips"));
        Run("wait 2.1");
        Assert.Null(Find("ui_tips(Clone)"));
    }

    [Fact]
    public void GoldNeedsA360LoginBeforeTheShop()
    {
        EnterAsTourist();
        EnterStageSelect();
        Run("click sp_gold");
        Assert.Null(Find("ui_shopPanel"));
        Assert.Equal("请先登录360账号", Text("txt_tips"));
    }
}
