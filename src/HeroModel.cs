using System.Collections.Generic;

/// <summary>
/// 英雄：出战队伍，每种属性一个英雄，存在GameData.PlayerData.Team（属性 → 英雄Id）
/// </summary>
public class HeroModel : BaseModel
{
	public static readonly HeroModel Instance = new HeroModel();

	HeroModel()
	{
	}

	/// <summary>
	/// 拥有的英雄
	/// </summary>
	public List<HeroData> HeroList
	{
		get { return GameData.Heros.FindAll(h => h.canUsed); }
	}

	/// <summary>
	/// 这种属性的出战英雄，没有为null
	/// </summary>
	public HeroVO GetTeamHero(int attr)
	{
		int heroId;
		return GameData.PlayerData.Team.TryGetValue(attr, out heroId) ? HeroVO.GetVO(heroId) : null;
	}

	public void SetTeamHero(int attr, int heroId)
	{
		GameData.PlayerData.Team[attr] = heroId;
		SendUpdate();
	}

	public bool IsInTeam(int heroId)
	{
		return GameData.PlayerData.Team.ContainsValue(heroId);
	}

	/// <summary>
	/// 拥有的这种属性的英雄
	/// </summary>
	public List<HeroVO> GetHeroListByAttr(int attr)
	{
		return HeroVO.Where(vo => vo.Attr == attr && vo.HeroData.canUsed);
	}

	public List<HeroVO> GetTeamHeros()
	{
		List<HeroVO> list = new List<HeroVO>();
		foreach (int heroId in GameData.PlayerData.Team.Values)
		{
			list.Add(HeroVO.GetVO(heroId));
		}
		return list;
	}
}
