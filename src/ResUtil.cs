using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 从Resources实例化界面、特效和英雄
/// </summary>
public static class ResUtil
{
	static Dictionary<string, GameObject> dic_prefab = new Dictionary<string, GameObject>();

	/// <summary>
	/// 实例化一个prefab；cache时记住prefab
	/// </summary>
	public static GameObject LoadGameObject(string path, bool cache = false)
	{
		GameObject prefab;
		if (!dic_prefab.TryGetValue(path, out prefab))
		{
			prefab = Resources.Load<GameObject>(path);
			if (cache)
			{
				dic_prefab[path] = prefab;
			}
		}
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.name = prefab.name;
		return go;
	}

	public static GameObject LoadSpine(string name)
	{
		return LoadGameObject("Spine/" + name);
	}

	/// <summary>
	/// 英雄或Boss的Spine身体（带SpinePlayer）
	/// </summary>
	public static GameObject LoadHeroSpine(string prefabName)
	{
		return LoadGameObject("Heros/" + prefabName);
	}

	public static GameObject LoadSceneParticle(string name)
	{
		return LoadGameObject("Particles/Scene/" + name);
	}

	public static GameObject LoadParticle(string name)
	{
		return LoadGameObject("Particles/" + name);
	}

	/// <summary>
	/// 英雄半身像
	/// </summary>
	public static Texture LoadHeroHalfTexture(int heroId)
	{
		return Resources.Load<Texture>("UI/Textures/HeroHalf/" + heroId);
	}

	/// <summary>
	/// 英雄在队伍里的头像
	/// </summary>
	public static Texture LoadHeroTeamTexture(int heroId)
	{
		return Resources.Load<Texture>("UI/Textures/HeroTeam/" + heroId);
	}
}
