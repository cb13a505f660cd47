using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTests : NetworkTest
{
    [Fact]
    public void TouristLoginShowsTheLoadingViewThenLoadsTheMap()
    {
        Assert.NotNull(Find("ui_gameStartPanel/panel_login/btn_loginTourist"));
        Run("click btn_loginTourist");
        Assert.NotNull(Find("ui_gameStartPanel/view_enterGame"));
        Assert.Null(Find("ui_gameStartPanel/panel_login"));

        Run("wait 4");
        var bar = Find("view_enterGame/bar_progress").GetComponent<UIProgressBar>();
        Assert.InRange(bar.value, 0.45f, 0.55f);
        Assert.Equal("GameEnterScene", Application.loadedLevelName);

        Run("wait 4.2");
        Assert.Equal("AreaSelect_my", Application.loadedLevelName);
        Assert.Null(Find("ui_gameStartPanel"));
        Assert.NotNull(UINavigation.GetUIRoot());
    }

    [Fact]
    public void TheLoadingViewShowsATipEveryThreeSeconds()
    {
        var tips = Resources.Load<TextAsset>("Data/loadingTips").text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        Run("click btn_loginTourist", "wait 1.5");
        var shown = Find("view_enterGame/tips").GetComponentsInChildren<UILabel>().Where(l => l.name != "prefab_txt_content").ToList();
        Assert.Single(shown);
        Assert.Contains(shown[0].text, tips);

        // one tip at the start, then a new one each 3 s
        Assert.Equal(3, tips.Length);
        for (int i = 0; i < 2; i++)
        {
            var before = shown[0];
            Run("wait 3");
            shown = Find("view_enterGame/tips").GetComponentsInChildren<UILabel>().Where(l => l.name != "prefab_txt_content").ToList();
            Assert.Single(shown);
            Assert.NotSame(before, shown[0]);
            Assert.Contains(shown[0].text, tips);
        }
    }

    [Fact]
    public void Login360SignsInAGuestLogsInToTheServerAndEntersTheGame()
    {
        StartServer();
        Run("click btn_login360");
        Assert.True(WaitFor(() => Find("ui_gameStartPanel/view_enterGame") != null));
        Assert.True(SDKLogic.HasLogin());
        Assert.True(GameData.PlayerData.uid > 0);
        Assert.StartsWith("guest-token-", GameData.PlayerData.sdkUserInfo.token);
        Assert.False(GameFunction.IsCallingServer);

        Assert.True(WaitFor(() => server.BeatCount > 0, 8));
        Net.Instance.connected(null, false); // a dropped connection stops its beat
        int beats = server.BeatCount;
        Assert.False(WaitFor(() => server.BeatCount > beats, 6));
    }

    [Fact]
    public void WithNoServerTheGameStaysOnTheLoginScreenAndTouristLoginStillWorks()
    {
        bool closed = false;
        KLib.GlobalEventDispatcher.AddEventListener("ConnectionClosed", e => closed = true);
        Run("click btn_login360");
        Assert.True(WaitFor(() => closed));
        Assert.False(GameFunction.IsCallingServer);
        Assert.NotNull(Find("ui_gameStartPanel/panel_login"));
        Assert.Null(Find("ui_gameStartPanel/view_enterGame"));

        Run("click btn_loginTourist");
        Assert.NotNull(Find("ui_gameStartPanel/view_enterGame"));
    }
}

public class ResponseTests : GameTest
{
    public class Listener
    {
        public int Logins;
        [ResponseAttibute(3)]
        public void OnLogin(LoginResponse res) { Logins++; }
    }

    public class Unregistering
    {
        public object Other;
        [ResponseAttibute(3)]
        public void OnLogin(LoginResponse res) { ResponseManager.Instance.unregisterResFunc(Other); }
    }

    [Fact]
    public void AHandlerGetsEachResponseOfItsCommandUntilItIsUnregistered()
    {
        var listener = new Listener();
        ResponseManager.Instance.registerResFunc(listener);
        ResponseManager.Instance.ResponseCallBack(new LoginResponse());
        ResponseManager.Instance.ResponseCallBack(new GameLogoutResponse());
        ResponseManager.Instance.ResponseCallBack(new LoginResponse());
        Assert.Equal(2, listener.Logins);

        ResponseManager.Instance.unregisterResFunc(listener);
        ResponseManager.Instance.ResponseCallBack(new LoginResponse());
        Assert.Equal(2, listener.Logins);
    }

    [Fact]
    public void AHandlerThatUnregistersAnotherLeavesTheRestCalled()
    {
        var first = new Unregistering();
        var second = new Listener();
        var third = new Listener();
        first.Other = second;
        ResponseManager.Instance.registerResFunc(first);
        ResponseManager.Instance.registerResFunc(second);
        ResponseManager.Instance.registerResFunc(third);
        ResponseManager.Instance.ResponseCallBack(new LoginResponse());
        Assert.Equal(0, second.Logins);
        Assert.Equal(1, third.Logins);
    }

    [Fact]
    public void APacketOfAnUnknownCommandIsSkippedWholeAndTheNextIsRead()
    {
        var server = new Server();
        server.setProtocolParse(new ProtocolParseImpl());
        // an unknown command with a 4-byte body, then the server's verify answer (a header with an empty body)
        var packets = new byte[] { 0, 0, 0, 0, 0, 0, 0, 5, 99, 1, 2, 3, 4, 0, 0, 0, 1, 0, 0, 0, 0 };
        server.GetReadBuffer().copy(packets, 0, packets.Length);
        server.processMsg();
        Assert.True(server.getRecvVerify());
    }
}
