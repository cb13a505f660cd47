using Newtonsoft.Json;
using Qihoo;

/// <summary>
/// 360 SDK：登录、支付、统计
/// </summary>
public static class SDKLogic
{
	public static void SetOpenLog(bool open)
	{
		QihooSDK.SetLogEnabled(open);
	}

	/// <summary>
	/// 360登录，成功后登录游戏服务器
	/// </summary>
	public static void DoLogin()
	{
		QihooSDK.Login(json => {
			QihooLoginResult result = JsonConvert.DeserializeObject<QihooLoginResult>(json);
			if (result.status != "ok")
			{
				Logger.LogWarning("360登录失败", json);
				return;
			}
			GameData.PlayerData.sdkUserInfo = result.userInfo;
			Net.Instance.login(LOGIN_TYPE.LOGIN_TYPE_QIHOO, result.userInfo.token);
		});
	}

	/// <summary>
	/// 用360账号登录了游戏服务器；没有时可以提示
	/// </summary>
	public static bool HasLogin(bool showTips = false)
	{
		if (!Net.Instance.IsLogin && showTips)
		{
			TipsManager.ShowTips("请先登录360账号");
		}
		return Net.Instance.IsLogin;
	}

	/// <summary>
	/// 统计：用游戏币买了东西
	/// </summary>
	public static void buy(string itemName, int itemNum, ItemId moneyType, int price)
	{
		QihooSDK.Stat("buy", itemName, itemNum, moneyType, price);
	}

	/// <summary>
	/// 统计：开始、通过、失败一关
	/// </summary>
	public static void startLevel(string level)
	{
		QihooSDK.Stat("startLevel", level);
	}

	public static void finishLevel(string level)
	{
		QihooSDK.Stat("finishLevel", level);
	}

	public static void failLevel(string level)
	{
		QihooSDK.Stat("failLevel", level);
	}

	public static void DoShare()
	{
		QihooSDK.Share("KaKa XiaoXiaoLe");
	}

	static ShopListResponse.ShopListResponseItem payingItem;

	/// <summary>
	/// 付费购买商品：先向服务器要订单（ShopModel收到后PayOrder），到账由服务器通知
	/// </summary>
	public static void DoPay(ShopListResponse.ShopListResponseItem item)
	{
		payingItem = item;
		PayRequestInfoRequest req = PayRequestInfoRequest.instance();
		req.setGoodsID(item.getGoodsID());
		Net.Instance.sendMsg(req, true);
	}

	/// <summary>
	/// 用服务器的订单去360支付；没付成功就告诉玩家
	/// </summary>
	public static void PayOrder(PayRequestInfoResponse order)
	{
		QihooSDK.Pay(order.getOrderId().ToString(), payingItem.getDesc(), payingItem.getFinalPrice(), paid => {
			Logger.Log("DoPay", payingItem.getGoodsID(), paid);
			if (!paid)
			{
				TipsManager.ShowTips("支付未完成");
			}
		});
	}
}
