using System;
using UnityEngine;

/// <summary>
/// 工具：日志、英雄升级的消耗、Spine动画
/// </summary>
public static class DKUtils
{
    public const int MaxHeroLevel = 20;

    public static void DKPrint(string message, string color = null)
    {
        Logger.Log(color == null ? message : "<color=" + color + ">" + message + "</color>");
    }

    /// <summary>
    /// 运行，出错只记日志
    /// </summary>
    public static void SafeRunFunction(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }
    }

    static InventoryVO nextLevel(HeroVO hero)
    {
        return InventoryVO.GetVO(hero.Level + 1);
    }

    /// <summary>
    /// 升下一级要的怪兽
    /// </summary>
    public static int GetHeroLevelupNeedMonster2(int heroId)
    {
        HeroVO hero = HeroVO.GetVO(heroId);
        return nextLevel(hero).Monster[hero.Quality - 1];
    }

    /// <summary>
    /// 升下一级要的奥特曼
    /// </summary>
    public static int GetHeroLevelupNeedUltraman2(int heroId)
    {
        HeroVO hero = HeroVO.GetVO(heroId);
        return nextLevel(hero).Ultraman[hero.Quality - 1];
    }

    /// <summary>
    /// 升下一级还缺的怪兽
    /// </summary>
    public static int GetHeroLevelupNeedMonster(int heroId)
    {
        return Mathf.Max(0, GetHeroLevelupNeedMonster2(heroId) - GameModel.Instance.Monster);
    }

    /// <summary>
    /// 升下一级还缺的奥特曼
    /// </summary>
    public static int GetHeroLevelupNeedUltraman(int heroId)
    {
        return Mathf.Max(0, GetHeroLevelupNeedUltraman2(heroId) - GameModel.Instance.Ultraman);
    }

    /// <summary>
    /// 缺的材料用钻石补，一个一钻
    /// </summary>
    public static int GetHeroLevelUpNeedDamond(int heroId)
    {
        return GetHeroLevelupNeedMonster(heroId) + GetHeroLevelupNeedUltraman(heroId);
    }

    public static bool HasEnoughResToLevelupHero(int heroId)
    {
        return HeroVO.GetVO(heroId).Level < MaxHeroLevel && GetHeroLevelUpNeedDamond(heroId) == 0;
    }

    /// <summary>
    /// 材料够升级
    /// </summary>
    public static bool HeroLevelupIfEnough(int heroId)
    {
        return HasEnoughResToLevelupHero(heroId);
    }

    public static void TryToPlayAnimation(SkeletonAnimation skeleton, string animationName, bool loop)
    {
        if (skeleton != null)
        {
            skeleton.state.SetAnimation(0, animationName, loop);
        }
    }

    /// <summary>
    /// 换成另一个Spine资源并播放
    /// </summary>
    public static void ExchangeSkeletonAsset(SkeletonAnimation skeleton, string assetPath, string animationName, bool loop)
    {
        skeleton.skeletonDataAsset = Resources.Load<SkeletonDataAsset>(assetPath);
        skeleton.Reset();
        TryToPlayAnimation(skeleton, animationName, loop);
    }

    /// <summary>
    /// 英雄天赋图标的Spine
    /// </summary>
    public static SkeletonDataAsset GetTalentSkeletonDataAsset(int heroId)
    {
        return Resources.Load<SkeletonDataAsset>("HeroInventory/Prefabs/Talent/" + HeroVO.GetVO(heroId).Skill);
    }
}
