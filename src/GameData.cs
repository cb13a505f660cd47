using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 存档：以JSON存在ObscuredPrefs的"Archived"里，上传云存档也用同样的JSON
/// </summary>
public static class GameData
{
	const string ArchivedKey = "Archived";

	public static PlayerData PlayerData;
	public static SettingData SettingData;
	public static GateData GateData;
	public static List<HeroData> Heros;
	public static LotteryData LotteryData;

	static GameData()
	{
		Load(ObscuredPrefs.GetString(ArchivedKey));
	}

	/// <summary>
	/// 从JSON读出存档，没有的部分用默认值
	/// </summary>
	public static void Load(string json)
	{
		JObject archived = string.IsNullOrEmpty(json) ? new JObject() : JObject.Parse(json);
		PlayerData = read<PlayerData>(archived, "PlayerData");
		SettingData = read<SettingData>(archived, "SettingData");
		GateData = read<GateData>(archived, "GateData");
		Heros = read<List<HeroData>>(archived, "Heros");
		LotteryData = read<LotteryData>(archived, "LotteryData");
	}

	static T read<T>(JObject archived, string key) where T : new()
	{
		JToken token = archived[key];
		return token == null ? new T() : token.ToObject<T>();
	}

	public static string ToJson()
	{
		Dictionary<string, object> archived = new Dictionary<string, object>();
		archived["PlayerData"] = PlayerData;
		archived["SettingData"] = SettingData;
		archived["GateData"] = GateData;
		archived["Heros"] = Heros;
		archived["LotteryData"] = LotteryData;
		return JsonConvert.SerializeObject(archived);
	}

	public static string GetString(string key)
	{
		return ObscuredPrefs.GetString(key);
	}

	public static void SetString(string key, string value)
	{
		ObscuredPrefs.SetString(key, value);
	}

	/// <summary>
	/// 保存存档；flush时立刻写盘
	/// </summary>
	public static void Save(bool flush = true)
	{
		ObscuredPrefs.SetString(ArchivedKey, ToJson());
		if (flush)
		{
			ObscuredPrefs.Save();
		}
	}
}
