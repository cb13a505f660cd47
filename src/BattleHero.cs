using UnityEngine;

/// <summary>
/// 战斗里的英雄或Boss：血量和动画
/// </summary>
public class BattleHero : MonoBehaviour
{
	public HeroVO heroInfo;
	/// <summary>
	/// 是Boss时关卡里它的信息
	/// </summary>
	public GateEnemyInfo gateBossInfo;

	int hp;
	public int HP
	{
		get { return hp; }
		set { hp = Mathf.Max(0, value); }
	}

	public int MaxHP;

	public bool IsDead
	{
		get { return hp <= 0; }
	}

	public SpinePlayer spinePlayer
	{
		get { return GetComponent<SpinePlayer>(); }
	}

	/// <summary>
	/// 先加载战斗里英雄的攻击特效
	/// </summary>
	public static void initEffects()
	{
		foreach (HeroVO hero in BattleModel.Instance.Heros)
		{
			Resources.Load<GameObject>("Particles/" + hero.SkillPrefabName);
		}
	}

	public void Idle()
	{
		spinePlayer.Play("daiji", true);
	}

	/// <summary>
	/// 准备攻击：这种珠子连了hitCount个
	/// </summary>
	public void ReadyAttack(int beadType, int hitCount)
	{
		spinePlayer.Play("beizhan", true);
	}

	public void Attack()
	{
		playOnce("gj1");
	}

	public void BeHit()
	{
		playOnce("shouchuang");
	}

	public void Win()
	{
		spinePlayer.Play("shengli", true);
	}

	void playOnce(string animationName)
	{
		spinePlayer.Play(animationName);
		spinePlayer.OnPlayCompleteOnce += player => Idle();
	}
}
