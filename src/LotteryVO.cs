using System.Collections.Generic;

/// <summary>
/// 抽奖表 Data/excel/lottery，每关一行：必出英雄、出英雄概率的增量、随机英雄、
/// 物品权重 "物品:权重|..."、物品总量 "物品:总量|..."、物品件数 "物品:件数,件数|..."、买三把钥匙的钻石
/// </summary>
public class LotteryVO
{
	public int GateId;
	public int MustGetHero;
	public int HeroPecAdd;
	public List<int> RandHeros;
	public List<KeyValuePair<ItemId, int>> ItemOdds;
	Dictionary<ItemId, int> itemTotalNum;
	Dictionary<ItemId, List<int>> itemNums;
	public int BuyKeyCost;

	public int GetItemTotalNum(ItemId type)
	{
		return itemTotalNum[type];
	}

	public List<int> GetItemNums(ItemId type)
	{
		return itemNums[type];
	}

	static List<LotteryVO> list_vo;

	public static List<LotteryVO> GetVOList()
	{
		if (list_vo == null)
		{
			list_vo = ExcelFieldReader.ReadTable("lottery", binReader => new LotteryVO {
				GateId = ExcelFieldReader.ReadInt(binReader),
				MustGetHero = ExcelFieldReader.ReadInt(binReader),
				HeroPecAdd = ExcelFieldReader.ReadInt(binReader),
				RandHeros = parseInts(ExcelFieldReader.ReadString(binReader)),
				ItemOdds = new List<KeyValuePair<ItemId, int>>(parseItems(ExcelFieldReader.ReadString(binReader), parseInts).ConvertAll(pair => new KeyValuePair<ItemId, int>(pair.Key, pair.Value[0]))),
				itemTotalNum = toDictionary(parseItems(ExcelFieldReader.ReadString(binReader), parseInts), nums => nums[0]),
				itemNums = toDictionary(parseItems(ExcelFieldReader.ReadString(binReader), parseInts), nums => nums),
				BuyKeyCost = ExcelFieldReader.ReadInt(binReader),
			});
		}
		return list_vo;
	}

	public static LotteryVO GetVO(int gateId)
	{
		return GetVOList().Find(vo => vo.GateId == gateId);
	}

	static List<int> parseInts(string text)
	{
		return new List<int>(System.Array.ConvertAll(text.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries), int.Parse));
	}

	static List<KeyValuePair<ItemId, List<int>>> parseItems(string text, System.Func<string, List<int>> parseValue)
	{
		List<KeyValuePair<ItemId, List<int>>> list = new List<KeyValuePair<ItemId, List<int>>>();
		foreach (string item in text.Split('|'))
		{
			string[] pair = item.Split(':');
			list.Add(new KeyValuePair<ItemId, List<int>>((ItemId)System.Enum.Parse(typeof(ItemId), pair[0]), parseValue(pair[1])));
		}
		return list;
	}

	static Dictionary<ItemId, T> toDictionary<T>(List<KeyValuePair<ItemId, List<int>>> items, System.Func<List<int>, T> value)
	{
		Dictionary<ItemId, T> dic = new Dictionary<ItemId, T>();
		foreach (KeyValuePair<ItemId, List<int>> pair in items)
		{
			dic[pair.Key] = value(pair.Value);
		}
		return dic;
	}
}
