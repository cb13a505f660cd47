using BehaviorDesigner.Runtime;
using UnityEngine;

/// <summary>
/// 旧英雄界面的英雄详情：名字、等级、攻击、星级、升级进度和升下一级要的材料。
/// 升级后按行为树（HeroInventory/BD/ 下的设置）显示变化；升星（5、10、20级）先由进化导演演出。
/// </summary>
public class DKDetailInfo : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel atkLabel;
    /// <summary>
    /// 升级时弹出的文字
    /// </summary>
    public UILabel levelupSprite;
    public UILabel atkupSprite;
    public UILabel monsterLabel;
    public UILabel ultramanLabel;
    public UISprite progressSprite;
    public UISprite[] starSprites;
    /// <summary>
    /// 升级文字的容器
    /// </summary>
    public GameObject textPanel;
    /// <summary>
    /// 升级按钮
    /// </summary>
    public GameObject levelUpGO;
    public SkeletonAnimation talentSkeletonAnimation;
    public DKNeedDiamond needDiamond;
    public BehaviorTree behaviorTree;
    int heroId;

    public void DoShowHeroById(int id, DKStandInfo info)
    {
        heroId = id;
        DKSfx.OpenUI();
        DKStandArea.current.detailPanelGO.SetActive(true);
        DKStandArea.current.isDetailShow = true;
        HeroVO hero = HeroVO.GetVO(id);
        nameLabel.text = hero.Name;
        RefreshInfo();
        progressValueUPdate(false);
        SetStart(false);
        DKUtils.ExchangeSkeletonAsset(talentSkeletonAnimation, "HeroInventory/Prefabs/Talent/" + hero.Skill, "1", true);
        BDChangeByName("Idle");
    }

    void RefreshInfo()
    {
        HeroVO hero = HeroVO.GetVO(heroId);
        levelLabel.text = hero.Level.ToString();
        atkLabel.text = hero.Attack.ToString();
        monsterLabel.text = hero.Level < DKUtils.MaxHeroLevel ? DKUtils.GetHeroLevelupNeedMonster2(heroId).ToString() : string.Empty;
        ultramanLabel.text = hero.Level < DKUtils.MaxHeroLevel ? DKUtils.GetHeroLevelupNeedUltraman2(heroId).ToString() : string.Empty;
        levelUpGO.SetActive(hero.Level < DKUtils.MaxHeroLevel);
    }

    /// <summary>
    /// 升级按钮：材料够就升级，不够打开宝石补足
    /// </summary>
    public void DoLevelUp()
    {
        DKStandArea.current.DoPrePayCheck(heroId);
    }

    /// <summary>
    /// 从 curLevel 升到 newLevel：升星时先由进化导演演出，然后显示变化
    /// </summary>
    public void DoTotalLevelFlow(int curLevel, int newLevel)
    {
        RefreshInfo();
        int stars = DKStandArea.current.getStarNumByLevel(newLevel);
        if (stars != DKStandArea.current.getStarNumByLevel(curLevel))
        {
            HeroVO hero = HeroVO.GetVO(heroId);
            DKStandArea.current.levelupDirector.gameObject.SetActive(true);
            DKStandArea.current.levelupDirector.DoStart(heroId, hero.Attr, stars, this);
        }
        else
        {
            BDChangeByName("LevelUp");
        }
    }

    public void OnDirectorDone()
    {
        DKStandArea.current.levelupDirector.gameObject.SetActive(false);
        BDChangeByName("LevelUp");
    }

    /// <summary>
    /// 换一棵行为树来跑
    /// </summary>
    public void BDChangeByName(string name)
    {
        behaviorTree.ExternalBehavior = Resources.Load<ExternalBehavior>("HeroInventory/BD/" + name);
    }

    void progressValueUPdate(bool animate)
    {
        progressSprite.fillAmount = DKBattlePool.current.commonData.inventoryCommon.progressLenghtByEvery[HeroVO.GetVO(heroId).Level];
    }

    void SetStart(bool animate)
    {
        int stars = DKStandArea.current.getStarNumByLevel(HeroVO.GetVO(heroId).Level);
        for (int i = 0; i < starSprites.Length; i++)
        {
            starSprites[i].spriteName = i < stars ? "star huode" : "star weihuode";
        }
    }

    public void ShowDiamondUIToHideList()
    {
        levelUpGO.SetActive(false);
    }

    public void CloseDiamondUIToShowList()
    {
        RefreshInfo();
    }

    /// <summary>
    /// 点了详情外面：关上详情
    /// </summary>
    public void OnCloseTouch()
    {
        DKSfx.CloseUI();
        DKStandArea.current.detailPanelGO.SetActive(false);
        DKStandArea.current.isDetailShow = false;
    }
}
