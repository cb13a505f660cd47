using Qihoo;

/// <summary>
/// 360 SDK：登录、支付、统计
/// </summary>
public static class SDKLogic
{
	static bool hasLogin;

	public static void SetOpenLog(bool open)
	{
		QihooSDK.SetLogEnabled(open);
	}

	public static bool HasLogin()
	{
		return hasLogin;
	}

	/// <summary>
	/// 统计：用游戏币买了东西
	/// </summary>
	public static void buy(string itemName, int itemNum, ItemId moneyType, int price)
	{
		QihooSDK.Stat("buy", itemName, itemNum, moneyType, price);
	}

	/// <summary>
	/// 付费购买商品
	/// </summary>
	public static void DoPay(ShopListResponse.ShopListResponseItem item)
	{
		QihooSDK.Pay(item.getGoodsID().ToString(), item.getDesc(), item.getFinalPrice(), paid => {
			Logger.Log("DoPay", item.getGoodsID(), paid);
		});
	}
}
