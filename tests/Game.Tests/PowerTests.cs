using System;
using System.IO;
using Xunit;

public class PowerTests : GameTest
{
    GameModel model = GameModel.Instance;

    [Fact]
    public void PowerComesBackOnePointEachCooldown()
    {
        Run("key Minus");
        Assert.Equal(0, model.Power);
        int cd = GlobalValues.GameConfig.AddPowerCD;
        Assert.InRange(model.AddPowerCD, cd - 1, cd);

        GameData.PlayerData.NextAddPowerTime = DateTime.Now.AddSeconds(-1);
        Run("wait 1");
        Assert.Equal(GlobalValues.GameConfig.AddPowerValue, model.Power);

        Run("key Equals"); // fills power only in debug mode
        Assert.Equal(GlobalValues.GameConfig.AddPowerValue, model.Power);
    }

    [Fact]
    public void PowerMissedWhileAwayComesBackAtOnceButNotPastTheMaximum()
    {
        Run("key Minus");
        GameData.PlayerData.NextAddPowerTime = DateTime.Now.AddSeconds(-GlobalValues.GameConfig.AddPowerCD * 2.5);
        Run("wait 1");
        Assert.Equal(3 * GlobalValues.GameConfig.AddPowerValue, model.Power);

        GameData.PlayerData.NextAddPowerTime = DateTime.Now.AddDays(-30);
        Run("wait 1");
        Assert.Equal(model.MaxPower, model.Power);
    }

    [Fact]
    public void TheSaveIsReadBackAtTheNextStart()
    {
        RunProcess("key Minus", "quit");
        var archived = File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.json"));
        Assert.Contains("\\\"Power\\\":0", archived);

        RunProcess("pause on");
        Assert.Equal(archived.Length, File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.json")).Length);
        Assert.Contains("\\\"Power\\\":0", File.ReadAllText(Path.Combine(DataDir, "PlayerPrefs.json")));
    }
}
