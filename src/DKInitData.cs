/*
 * Static helpers over GameData.Heros and GameData.PlayerData that look up a hero by id, filter
 * heroes by usable flag or type, and raise a hero's level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DKInitData
{
	public static List<HeroData> getHeros() {
		return GameData.Heros;
	}

	public static HeroData getHero(int id){
				
		// A missing list throws an exception, and an unknown id returns null, which levelupHero
		// treats as nothing to do.
		if(GameData.Heros == null)
			throw new UnityException("HeroData was null");

		foreach (var item in GameData.Heros)
		{
			if (item.Id == id)
				return item;
		}
		
		return null;
	}
	
	public static List<HeroData> getIsUsedHeros(){
		

		if(GameData.Heros == null)
			throw new UnityException("HeroData was null");

		var allheros = new List<HeroData>();

		foreach (var item in GameData.Heros)
		{
			if (item != null)
			{
				if (item.canUsed)
				{
					allheros.Add(item);
				}
			}
		}

		return allheros;
	}

	public static void levelupHero(int id){
		var hero = getHero(id);
		if (hero != null){
			hero.Level += 1;
			// Level is capped at 20: a hero at 20 goes to 21 and is set back to 20.
			if (hero.Level > 20){
				hero.Level = 20;
			}
		}
	}

	public static PlayerData getPlayerData(){
		var data = GameData.PlayerData;		
		return data;
	}
	
	public static List<HeroData> getHerosByType(int type){
		if(GameData.Heros != null){
			return new List<HeroData> ( from a in GameData.Heros where a.Type == type select a );
		}
			
		return null;
	}
}
