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
		get { return GameData.Heros; }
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
