using System.IO;
using Qihoo;
using Xunit;

public class ShopTests : NetworkTest
{
    GameModel model = GameModel.Instance;

    [Fact]
    public void GoldOrGemOpensTheShopOfThatItemWithTheServersGoods()
    {
        EnterAs360();
        model.ChangeItemNum(ItemId.Gem, 7);
        Request("click sp_gem");
        Assert.Null(Find("ui_shopPanel/go_gold"));
        Assert.Equal("7", Text("ui_shopPanel/go_gem/txt_num"));
        Assert.Equal("60", Text("item_0/txt_num"));
        Assert.Equal("6", Text("item_0/cost/txt_cost"));
        Assert.Equal("3280", Text("item_4/txt_num"));
        Run("click ui_shopPanel/btn_blank");
        Request("click sp_gold");
        Assert.NotNull(Find("ui_shopPanel/go_gold"));
        Assert.Null(Find("ui_shopPanel/bg_gem"));
        Assert.Equal("1000", Text("item_0/txt_num"));
        Run("click ui_shopPanel/btn_close");
        Assert.Null(Find("ui_shopPanel"));
        model.ChangeItemNum(ItemId.Gold, 1); // a closed shop hears no more
    }

    [Fact]
    public void TooLittleGoldOpensTheShopWhenLoggedInAndADroppedConnectionClosesIt()
    {
        EnterAs360();
        Request("key Minus");
        Request("click sp_vitality");
        Request("click btn_addPower");
        Assert.NotNull(Find("ui_shopPanel/go_gold"));

        server.Stop();
        Assert.True(WaitFor(() => Find("ui_alertPanel") != null));
        Assert.Equal("连接已断开", Text("ui_alertPanel/txt_message"));
        Assert.Null(Find("ui_shopPanel"));
    }

    [Fact]
    public void AnUnpaidOrderCreditsNothingAndAPaidOneIsCreditedOnceTheServerIsTold()
    {
        EnterAs360();
        Request("click sp_gem");
        Request("click item_1/btn_buy");
        Assert.Equal("支付未完成", Text("txt_tips"));
        Assert.Equal(0, model.Gem);

        QihooSDK.PayAnswer = true;
        Request("click item_1/btn_buy");
        var order = long.Parse(QihooSDK.Paid[QihooSDK.Paid.Count - 1]);
        Assert.Equal(0, model.Gem);
        server.NotifyPaid(order);
        Assert.True(WaitFor(() => server.IsSure(order)));
        Assert.Equal(300, model.Gem);
        Assert.Equal("300", Text("ui_shopPanel/go_gem/txt_num"));
    }

    [Fact]
    public void UseMoneySpendsWhatThereIsAndReportsThePurchase()
    {
        EnterAsTourist();
        model.ChangeItemNum(ItemId.Gem, 10);
        var log = new StringWriter();
        var console = System.Console.Out;
        System.Console.SetOut(log);
        try
        {
            Assert.True(GameFunction.UseMoney("抽奖钥匙", 3, ItemId.Gem, 10));
            Assert.False(GameFunction.UseMoney("抽奖钥匙", 3, ItemId.Gem, 10));
        }
        finally { System.Console.SetOut(console); }
        Assert.Equal(0, model.Gem);
        Assert.Single(log.ToString().Split('\n'), line => line.StartsWith("[360 stat] buy 抽奖钥匙,3,Gem,10"));
    }
}
