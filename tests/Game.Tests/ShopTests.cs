using Xunit;

public class ShopTests : NetworkTest
{
    [Fact]
    public void GoldOrGemOpensTheShopOfThatItemWhenLoggedIn()
    {
        EnterAs360();
        Run("click sp_gem");
        Assert.Null(Find("ui_shopPanel/go_gold"));
        Assert.NotNull(Find("ui_shopPanel/go_gem"));
        Run("click ui_shopPanel/btn_close", "click sp_gold");
        Assert.NotNull(Find("ui_shopPanel/go_gold"));
        Assert.Null(Find("ui_shopPanel/bg_gem"));
    }
}
