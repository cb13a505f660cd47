using System.Collections.Generic;

/// <summary>
/// 商城：服务器发来的商品列表
/// </summary>
public class ShopModel : BaseModel
{
	public static readonly ShopModel Instance = new ShopModel();

	List<ShopListResponse.ShopListResponseItem> list_item = new List<ShopListResponse.ShopListResponseItem>();

	ShopModel()
	{
	}

	public void RequestShopList()
	{
		Net.Instance.sendMsg(ShopListRequest.instance(), true);
	}

	[ResponseAttibute(30)]
	public void OnShopList(NetPacketResBase res)
	{
		list_item = ((ShopListResponse)res).getShopListResponseItem();
		SendUpdate();
	}

	[ResponseAttibute(25)]
	public void OnPayRequestInfo(NetPacketResBase res)
	{
		SDKLogic.PayOrder((PayRequestInfoResponse)res);
	}

	/// <summary>
	/// 服务器说订单付了钱：加上买到的物品，再告诉服务器收到了
	/// </summary>
	[ResponseAttibute(26)]
	public void OnPayNotify(NetPacketResBase res)
	{
		PayNotifyResponse r = (PayNotifyResponse)res;
		foreach (var item in r.getPayNotifyResponseItem())
		{
			GameModel.Instance.ChangeItemNum((ItemId)item.getItemID(), item.getItemNum());
		}
		GameData.Save();
		PayNotifySureRequest req = PayNotifySureRequest.instance();
		req.setOrderId(r.getOrderId());
		Net.Instance.sendMsg(req, false);
	}

	/// <summary>
	/// 买到的是这种物品的商品
	/// </summary>
	public List<ShopListResponse.ShopListResponseItem> GetShopList(ItemId type)
	{
		return list_item.FindAll(item => item.getItemID() == (int)type);
	}
}
