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
			list_vo = ExcelFieldReader.ReadTable("lottery", binReader => {
				LotteryVO vo = new LotteryVO();
				vo.GateId = ExcelFieldReader.ReadInt(binReader);
				vo.MustGetHero = ExcelFieldReader.ReadInt(binReader);
				vo.HeroPecAdd = ExcelFieldReader.ReadInt(binReader);
				vo.RandHeros = parseInts(ExcelFieldReader.ReadString(binReader));
				vo.ItemOdds = new List<KeyValuePair<ItemId, int>>();
				foreach (KeyValuePair<ItemId, List<int>> pair in parseItems(ExcelFieldReader.ReadString(binReader)))
				{
					vo.ItemOdds.Add(new KeyValuePair<ItemId, int>(pair.Key, pair.Value[0]));
				}
				vo.itemTotalNum = new Dictionary<ItemId, int>();
				foreach (KeyValuePair<ItemId, List<int>> pair in parseItems(ExcelFieldReader.ReadString(binReader)))
				{
					vo.itemTotalNum[pair.Key] = pair.Value[0];
				}
				vo.itemNums = new Dictionary<ItemId, List<int>>(parseItems(ExcelFieldReader.ReadString(binReader)));
				vo.BuyKeyCost = ExcelFieldReader.ReadInt(binReader);
				return vo;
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

	/// <summary>
	/// "物品:数,数|物品:数"
	/// </summary>
	static Dictionary<ItemId, List<int>> parseItems(string text)
	{
		Dictionary<ItemId, List<int>> items = new Dictionary<ItemId, List<int>>();
		foreach (string item in text.Split('|'))
		{
			string[] pair = item.Split(':');
			items[(ItemId)System.Enum.Parse(typeof(ItemId), pair[0])] = parseInts(pair[1]);
		}
		return items;
	}
}
