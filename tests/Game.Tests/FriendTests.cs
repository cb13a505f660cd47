using UnityEngine;
using Xunit;

public class FriendTests : NetworkTest
{
    string myId, otherId, myToken;

    public FriendTests()
    {
        Qihoo.QihooSDK.Login(json => myToken = Newtonsoft.Json.Linq.JObject.Parse(json)["data"]["token"].ToString());
    }

    /// <summary>This player signs in through 360 and enters the stage select; another 360 account signs in (its token handed to Net,
    /// as the SDK does) and this one again.</summary>
    void EnterWithAnotherAccount()
    {
        EnterAs360();
        myId = GameData.PlayerData.uid.ToString();
        otherId = SignIn("guest-token-222");
        SignIn(myToken);
    }

    void AddTheOtherBySearch()
    {
        Request("click btn_friend");
        Run("click ui_friendPanel/btn_addFriend", "type search/txt_id " + otherId);
        Request("click search/btn_search");
        Request("click friendItem/btn_add");
    }

    [Fact]
    public void TheFriendButtonNeedsA360LoginThenShowsMyRank()
    {
        EnterAsTourist();
        EnterStageSelect();
        Run("click btn_friend");
        Assert.Null(Find("ui_friendPanel"));
        Assert.Equal("请先登录360账号", Text("txt_tips"));

        StartServer();
        SignIn("guest-token-111");
        Request("click btn_friend");
        Assert.Equal("好友", Text("ui_friendPanel/lang_friendTitle"));
        Assert.Equal("1", Text("title/txt_myRank"));
        Assert.Equal("0/20", Text("title/txt_myPower"));
    }

    [Fact]
    public void SearchFindsAnAccountByIdOrNoUserAndAddingPutsItInBothLists()
    {
        EnterWithAnotherAccount();
        Request("click btn_friend");
        Run("click ui_friendPanel/btn_addFriend", "type search/txt_id 999999");
        Request("click search/btn_search");
        Assert.NotNull(Find("go_search/noUser"));
        Assert.Null(Find("go_search/friendItem"));

        Run("type search/txt_id " + otherId);
        Request("click search/btn_search");
        Assert.Equal("游客222", Text("go_search/friendItem/txt_name"));

        Request("click search/btn_showNear");
        Assert.Equal("游客222", Text("near/grid/prefab_item(Clone)/txt_name"));
        Request("click near/grid/prefab_item(Clone)/btn_add");
        Assert.Equal("1/100", Text("panel_addFriend/txt_friendNum"));
        Request("click ui_friendPanel/btn_back");
        Assert.Equal(2, Find("panel_myFriend/grid").transform.childCount);

        Run("click ui_friendPanel/btn_back");
        SignIn("guest-token-222");
        Request("click btn_friend");
        Assert.Equal(myId, FriendModel.Instance.FriendList[0].Id);
    }

    [Fact]
    public void GivenPowerReachesTheFriendWhoTakesItUnlessPowerIsFull()
    {
        EnterWithAnotherAccount();
        AddTheOtherBySearch();
        Request("click ui_friendPanel/btn_back");
        Request("click btn_giveAll");
        Assert.False(Find("btn_giveAll").GetComponent<UIButton>().isEnabled);
        Run("click ui_friendPanel/btn_back");

        SignIn("guest-token-222");
        var model = GameModel.Instance;
        model.Power = model.MaxPower;
        Request("click btn_friend");
        Run("click btn_getAll");
        Assert.Equal("您体力已满，请消耗后再领取噢~", Text("ui_alertPanel/txt_message"));
        Run("click ui_alertPanel/btn_ok");
        model.Power = model.MaxPower - 5;
        Request("click btn_getAll");
        Assert.Equal(model.MaxPower - 4, model.Power);
        Assert.Equal("1/20", Text("title/txt_myPower"));
        Assert.False(Find("btn_getAll").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void DeletedFriendsLeaveBothLists()
    {
        EnterWithAnotherAccount();
        AddTheOtherBySearch();
        Request("click ui_friendPanel/btn_back");
        Run("click ui_friendPanel/btn_delFriend");
        Assert.Equal(1, Find("panel_delFriend/grid").transform.childCount);
        Run("click btn_selectTopTen");
        Request("click btn_del");
        Assert.Equal(0, Find("panel_delFriend/grid").transform.childCount);
        Run("click ui_friendPanel/btn_back", "click ui_friendPanel/btn_back");

        SignIn("guest-token-222");
        Request("click btn_friend");
        Assert.Empty(FriendModel.Instance.FriendList);
    }

    [Fact]
    public void NewMessagesShowABadgeUntilTheyAreRead()
    {
        EnterWithAnotherAccount();
        AddTheOtherBySearch();
        Request("click ui_friendPanel/btn_back");
        Request("click btn_giveAll");
        Run("click ui_friendPanel/btn_back");

        SignIn("guest-token-222");
        Request("click btn_friend");
        Assert.Equal("2", Text("ui_friendPanel/news/txt_newsCount"));
        Request("click ui_friendPanel/btn_addFriend");
        Assert.Equal(2, Find("friendMsg/grid").transform.childCount);
        Assert.EndsWith("送给你1点体力", Text("friendMsg/grid/prefab_item(Clone)/txt_msg"));
        Assert.NotNull(Find("friendMsg/grid/prefab_item(Clone)/sp_new"));
        Run("click ui_friendPanel/btn_back", "click ui_friendPanel/btn_back");
        Request("click btn_friend");
        Assert.Null(Find("ui_friendPanel/news"));
    }

    [Fact]
    public void BackReturnsToTheStageSelectAndADroppedConnectionClosesWithAnAlert()
    {
        EnterAs360();
        Request("click btn_friend");
        Run("click ui_friendPanel/btn_back");
        Assert.Null(Find("ui_friendPanel"));
        Assert.NotNull(Find("go_top/btn_friend"));

        Request("click btn_friend");
        server.Stop();
        Assert.True(WaitFor(() => Find("ui_alertPanel") != null));
        Assert.Equal("连接已断开", Text("ui_alertPanel/txt_message"));
        Run("click ui_alertPanel/btn_ok");
        Assert.Null(Find("ui_friendPanel"));
    }
}
