using System;
using GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>A test with its own server stand-in at the game's server setting.</summary>
public abstract class NetworkTest : GameTest, IDisposable
{
    protected GameServer server;

    protected void StartServer()
    {
        var url = Resources.Load<TextAsset>("Settings/server").text.Trim();
        server = new GameServer(int.Parse(url.Substring(4).Split(':')[1]));
        server.Start();
    }

    /// <summary>Signs in through 360 and waits for the map.</summary>
    protected void EnterAs360()
    {
        if (server == null) StartServer();
        Run("click btn_login360");
        Assert.True(WaitFor(() => Find("ui_gameStartPanel/view_enterGame") != null));
        Run("wait 8.2");
        EnterStageSelect();
    }

    /// <summary>Signs this game in to the server with a 360 token, as SDKLogic hands it to Net; returns the uid.</summary>
    protected static string SignIn(string token)
    {
        Net.Instance.connected(null, false);
        Net.Instance.login(LOGIN_TYPE.LOGIN_TYPE_QIHOO, token);
        Assert.True(WaitFor(() => Net.Instance.IsLogin));
        Request("wait 0.5");
        return GameData.PlayerData.uid.ToString();
    }

    /// <summary>A command, then the server's answers: until the game has waited on none for 150 ms.</summary>
    protected static void Request(string command)
    {
        Run(command);
        var quietSince = System.DateTime.Now;
        Assert.True(WaitFor(() =>
        {
            if (GameFunction.IsCallingServer) quietSince = System.DateTime.Now;
            return (System.DateTime.Now - quietSince).TotalMilliseconds > 150;
        }));
    }

    public void Dispose()
    {
        if (server != null) server.Stop();
        Net.Instance.connected(null, false);
        Qihoo.QihooSDK.PayAnswer = false;
    }
}
