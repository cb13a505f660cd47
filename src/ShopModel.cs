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

	/// <summary>
	/// 买到的是这种物品的商品
	/// </summary>
	public List<ShopListResponse.ShopListResponseItem> GetShopList(ItemId type)
	{
		return list_item.FindAll(item => item.getItemID() == (int)type);
	}
}
