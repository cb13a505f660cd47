using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game in this process, as the Player does, with its own save folder.</summary>
public abstract class GameTest
{
    protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "kakagame-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(DataDir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
        GameData.PlayerData = new PlayerData { IsFirstPlay = false };
        GameData.SettingData = new SettingData();
        GameData.GateData = new GateData();
        GameData.Heros = new System.Collections.Generic.List<HeroData>();
        GameData.LotteryData = new LotteryData();
        UnityEngine.Random.InitState(1); // the same boards each run
        Player.Paced = false;
        Player.Boot();
    }

    protected static string Run(params string[] commands)
    {
        var output = "";
        foreach (var c in commands) output += Player.Run(c);
        return output;
    }

    /// <summary>Steps frames, giving the network real time, until the condition holds or the seconds have passed.</summary>
    protected static bool WaitFor(Func<bool> condition, float seconds = 5)
    {
        var end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.Now > end) return false;
            Engine.Step();
            System.Threading.Thread.Sleep(5);
        }
        return true;
    }

    protected static GameObject Find(string path) { return Engine.FindByPath(path); }

    protected static string Text(string path) { return Find(path).GetComponent<UILabel>().text; }

    /// <summary>Logs in as a tourist and waits for the map, with the HUD of PreLoadContent.</summary>
    protected static void EnterAsTourist() { Run("click btn_loginTourist", "wait 8.2"); }

    /// <summary>From the map into the first planet's stage select, where the HUD's top shows.</summary>
    protected static void EnterStageSelect() { Run("tap planet_0", "wait 1.5"); }

    /// <summary>Runs the Player program in a process of its own on the typed commands; returns what it printed.</summary>
    protected string RunProcess(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", "Player.dll")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
        };
        info.Environment["GAME_DATA_DIR"] = DataDir;
        using (var p = Process.Start(info))
        {
            foreach (var c in commands) p.StandardInput.WriteLine(c);
            p.StandardInput.Close();
            var output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }
    }
}
