/// <summary>
/// 请求商城列表
/// </summary>
public class ShopListRequest : NetPacketReqBase
{
	public ShopListRequest() {
		cmd = 30;
	}

	public static ShopListRequest instance() {
		return new ShopListRequest();
	}
}
