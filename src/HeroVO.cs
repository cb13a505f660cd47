using System;
using System.Collections.Generic;

/// <summary>
/// 英雄表 Data/excel/hero；等级等玩家数据在 HeroData
/// </summary>
public class HeroVO
{
	public int Id;
	public string Name;
	/// <summary>
	/// 属性 1..5
	/// </summary>
	public int Attr;
	/// <summary>
	/// 品质 1..3，决定升级消耗
	/// </summary>
	public int Quality;
	/// <summary>
	/// 天赋
	/// </summary>
	public int Skill;
	public string PrefabName;
	public string Detail;
	public bool CanCollect;
	/// <summary>
	/// 攻击特效、它在敌人身上的位置、攻击音效（0为没有）
	/// </summary>
	public string SkillPrefabName;
	public UnityEngine.Vector3 SkillPosition;
	public int SkillSoundId;
	int baseAttack;
	int attackAdd;

	/// <summary>
	/// 玩家的这个英雄，没有时建一个
	/// </summary>
	public HeroData HeroData
	{
		get
		{
			HeroData data = GameData.Heros.Find(h => h.Id == Id);
			if (data == null)
			{
				data = new HeroData { Id = Id };
				GameData.Heros.Add(data);
			}
			return data;
		}
	}

	/// <summary>
	/// 已经拥有
	/// </summary>
	public bool IsOwn
	{
		get { return HeroData.canUsed; }
		set { HeroData.canUsed = value; }
	}

	public static bool IsOwnHero(int heroId)
	{
		return GetVO(heroId).IsOwn;
	}

	public AudioVO SkillSoundIdToAudioVO
	{
		get { return AudioVO.GetVO(SkillSoundId); }
	}

	public int Level
	{
		get { return HeroData.Level; }
	}

	/// <summary>
	/// 5、10、20级各升一星
	/// </summary>
	public int Star
	{
		get { return 1 + (Level >= 5 ? 1 : 0) + (Level >= 10 ? 1 : 0) + (Level >= 20 ? 1 : 0); }
	}

	public int Attack
	{
		get { return baseAttack + (Level - 1) * attackAdd; }
	}

	static List<HeroVO> list_vo;

	public static List<HeroVO> GetVOList()
	{
		if (list_vo == null)
		{
			Fill(UnityEngine.Resources.Load<UnityEngine.TextAsset>("Data/excel/hero").bytes);
		}
		return list_vo;
	}

	/// <summary>
	/// 从英雄表的数据读出所有英雄
	/// </summary>
	public static void Fill(byte[] bytes)
	{
		list_vo = ExcelFieldReader.ReadTable(bytes, binReader => new HeroVO {
			Id = ExcelFieldReader.ReadInt(binReader),
			Name = ExcelFieldReader.ReadString(binReader),
			Attr = ExcelFieldReader.ReadInt(binReader),
			Quality = ExcelFieldReader.ReadInt(binReader),
			Skill = ExcelFieldReader.ReadInt(binReader),
			PrefabName = ExcelFieldReader.ReadString(binReader),
			Detail = ExcelFieldReader.ReadString(binReader),
			CanCollect = ExcelFieldReader.ReadBool(binReader),
			baseAttack = ExcelFieldReader.ReadInt(binReader),
			attackAdd = ExcelFieldReader.ReadInt(binReader),
			SkillPrefabName = ExcelFieldReader.ReadString(binReader),
			SkillPosition = ExcelFieldReader.ReadVector3(binReader),
			SkillSoundId = ExcelFieldReader.ReadInt(binReader),
		});
	}

	public static HeroVO GetVO(int id)
	{
		return GetVOList().Find(vo => vo.Id == id);
	}

	public static List<HeroVO> Where(Predicate<HeroVO> match)
	{
		return GetVOList().FindAll(match);
	}
}
