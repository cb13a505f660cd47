using System;
using System.IO;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class ArchiveTests : NetworkTest
{
    GameModel model = GameModel.Instance;

    void OpenArchive()
    {
        Run("click go_top/btn_setting", "click btn_archived");
        Assert.True(WaitFor(() => Find("ui_archivedManagementPanel") != null));
    }

    [Fact]
    public void TheCloudSaveIsUploadedThenDownloadedOverTheLocalOne()
    {
        EnterAs360();
        model.ChangeItemNum(ItemId.Gold, 500);
        OpenArchive();
        Assert.Equal("500\n0\n0\n0", Text("txt_localInfoRight").Replace("\r", ""));
        Assert.Equal("0\n0\n0\n0", Text("txt_cloudInfoRight").Replace("\r", ""));
        Assert.NotNull(Find("ui_archivedManagementPanel/panel_instruction"));

        // with no cloud timestamp the panel refuses to close
        Run("click ui_archivedManagementPanel/btn_close");
        Assert.NotNull(Find("ui_alertPanel"));
        Run("click ui_alertPanel/btn_ok", "click btn_upload");
        Assert.True(WaitFor(() => Find("ui_tips(Clone)") != null));
        Assert.Equal("上传存档成功", Text("txt_tips"));
        Assert.True(WaitFor(() => Text("txt_cloudInfoRight").StartsWith("500")));
        Run("wait 1.1");
        Assert.Null(Find("ui_archivedManagementPanel"));
        Run("wait 1");
        Assert.Null(Find("txt_tips"));

        model.ChangeItemNum(ItemId.Gold, 100);
        OpenArchive();
        Assert.StartsWith("600", Text("txt_localInfoRight"));
        Run("click btn_download");
        Assert.True(WaitFor(() => model.Gold == 500));
        Assert.Contains("\"Gold\":500", GameData.GetString("Archived"));
        Assert.True(WaitFor(() => Application.loadedLevelName == "AreaSelect_my" && Find("ui_archivedManagementPanel") == null));
        Assert.Equal("下载存档成功", Text("txt_tips"));
        EnterStageSelect();
        Assert.Equal("500", Text("sp_gold/txt_gold"));
    }

    [Fact]
    public void ALoginOnADeviceThatNeverSyncedOffersTheCloudSaveAndItsDownloadEntersTheGame()
    {
        EnterAs360();
        model.ChangeItemNum(ItemId.Gold, 500);
        Net.Instance.UpLoadArchived();
        Assert.True(WaitFor(() => GameData.GetString("ArchivedServerTimeStamp") != ""));

        // the same 360 account on a second device
        Net.Instance.connected(null, false);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Directory.CreateDirectory(DataDir + "-2").FullName);
        Player.Boot();
        Run("click btn_login360");
        Assert.True(WaitFor(() => Find("ui_archivedManagementPanel") != null));
        Assert.Null(Find("ui_gameStartPanel/view_enterGame"));
        Run("click btn_download");
        Assert.True(WaitFor(() => Find("ui_gameStartPanel/view_enterGame") != null));
        Run("wait 8.2");
        EnterStageSelect();
        Assert.Equal("500", Text("sp_gold/txt_gold"));
    }

    [Fact]
    public void NotLoggedInTheArchiveSendsNothing()
    {
        StartServer();
        EnterAsTourist();
        EnterStageSelect();
        Run("click go_top/btn_setting", "click btn_archived", "wait 1");
        Assert.Null(Find("ui_archivedManagementPanel"));
        Assert.Equal("请先登录360账号", Text("txt_tips"));
    }
}
