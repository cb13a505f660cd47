using System;
using DK.Data;
using DK.Hero;
using UnityEngine;
using Xunit;

public class CheckInTests : NetworkTest
{
    GameModel model = GameModel.Instance;

    static DKUnitDay Day(int n)
    {
        foreach (var day in Find("unitArea").GetComponentsInChildren<DKUnitDay>()) if (day.GetDay() == n) return day;
        return null;
    }

    static bool Enabled(string path) { return Find(path).GetComponent<UIButton>().isEnabled; }

    /// <summary>A check-in button, then its answer and the marker's jump.</summary>
    void Sign(string button)
    {
        Request("click CheckInObject/" + button);
        Request("wait 3");
    }

    [Fact]
    public void TheCheckInButtonNeedsA360Login()
    {
        EnterAsTourist();
        EnterStageSelect();
        Run("click btn_checkIn");
        Assert.Null(Find("CheckInObject"));
        Assert.Equal("请先登录360账号", Text("txt_tips"));

        StartServer();
        SignIn("guest-token-111");
        Request("click btn_checkIn");
        Assert.NotNull(Find("CheckInObject/unitArea"));
    }

    [Fact]
    public void TheGridShowsTheDaysTheWeekHeroesAndFreeOrPaidCheckIn()
    {
        EnterAs360();
        Request("click btn_checkIn");
        Assert.Equal(28, Find("unitArea").GetComponentsInChildren<DKUnitDay>().Length);
        Assert.Equal(CheckInBtnType2.Box, Day(7).GetDayType());
        Assert.Equal(CheckInBtnType2.Hero, Day(14).GetDayType());
        Assert.Equal(HeroVO.GetVO(1011).PrefabName, Day(28).heroSprite.spriteName);
        Assert.True(Enabled("CheckInObject/CheckIn"));
        Assert.False(Enabled("CheckInObject/Expensive"));

        Sign("CheckIn");
        server.DateOffset = TimeSpan.FromDays(2);
        Run("click CheckInObject/btn_Close1");
        Request("click btn_checkIn");
        Sign("CheckIn");
        Assert.False(Enabled("CheckInObject/CheckIn"));
        Assert.True(Enabled("CheckInObject/Expensive"));
        Assert.Equal("1", Text("nofreeCheckinAmountLabel"));
        Assert.Equal("50", Text("moneyLabel"));
    }

    [Fact]
    public void CheckInJumpsToTheNextDayAndAddsItsAwardAndABoxDayOpensItsBox()
    {
        EnterAs360();
        Request("click btn_checkIn");
        var marker = Find("CheckInObject/unitIndex").transform;
        Request("click CheckInObject/CheckIn");
        GameObject award = null;
        Assert.True(WaitFor(() => (award = Find("unitIndex/cailiao2+(Clone)")) != null)); // after the marker's jump
        Assert.Equal(5, award.GetComponentInChildren<DKNumber>().tempInt);
        Request("wait 3");
        Assert.Null(Find("unitIndex/cailiao2+(Clone)"));
        Assert.Equal(5, model.Ultraman);
        Assert.Equal("day_3", Day(1).statusSprite.spriteName);
        Assert.Equal(Day(1).transform.position.x, marker.position.x, 3);
        Assert.False(Enabled("CheckInObject/CheckIn"));

        server.DateOffset = TimeSpan.FromDays(6);
        model.ChangeItemNum(ItemId.Gem, 5 * 50);
        Run("click CheckInObject/btn_Close1");
        Request("click btn_checkIn");
        Sign("CheckIn");
        for (int i = 0; i < 4; i++) Sign("Expensive");
        Assert.Equal(250 + 10 - 4 * 50 + 10, model.Gem);
        Assert.Equal("day_3", Day(6).statusSprite.spriteName);
        Sign("Expensive");
        Assert.Equal(70 - 50 + 100, model.Gem);
        Assert.Equal("open", Day(7).skeleton.state.GetCurrent(0).Animation.Name);
    }

    [Fact]
    public void AServerErrorStopsTheJumpAndCreditsNothing()
    {
        EnterAs360();
        Request("click btn_checkIn");
        Sign("CheckIn");
        var index = DKCheckInManager.current.unitIndex;
        index.isJumping = true;
        var req = DaySignRequest.instance();
        req.setType(1);
        Net.Instance.sendMsg(req, true);
        Assert.True(WaitFor(() => !index.isJumping));
        Assert.False(GameFunction.IsCallingServer);
        Assert.Equal(5, model.Ultraman);
    }

    [Fact]
    public void CloseShutsAHerosDetailFirstThenTheScreen()
    {
        EnterAs360();
        Request("click btn_checkIn");
        DKCheckInManager.current.ShowHeroDetail(1007, null);
        Assert.Equal(HeroVO.GetVO(1007).Name, Text("checkInBodyDetail/name"));
        Run("click CheckInObject/btn_Close1");
        Assert.Null(Find("checkInBodyDetail"));
        Assert.NotNull(Find("CheckInObject"));
        Run("click CheckInObject/btn_Close1");
        Assert.Null(Find("CheckInObject"));
    }
}
