using UnityEngine;

/// <summary>
/// 英雄界面里的一个英雄：身体、等级，能升级时的提示，点了打开详情
/// </summary>
public class DKBodyUnit : MonoBehaviour
{
    public GameObject bodyImage;
    public SkeletonAnimation bodySkeleton;
    public UILabel levelLabel;
    public GameObject levelupTip;

    int heroId;

    public HeroVO getData()
    {
        return HeroVO.GetVO(heroId);
    }

    public void loadHero(int id)
    {
        heroId = id;
        name = "BodyUnit_" + id;
        DKUtils.ExchangeSkeletonAsset(bodySkeleton, "HeroInventory/Prefabs/Body/" + getData().PrefabName, "daiji", true);
        RefreshData();
        BLOCK_TYPE bt = DKBlockGenerateCore.exchangeXKType2BlockType[getData().Attr];
        DKBodyManager.current.bodyLoadCount[DKBodyManager.current.order2Index[bt]]++;
    }

    public void RefreshData()
    {
        levelLabel.text = getData().Level.ToString();
        RefreshLevelup();
    }

    public void RefreshLevelup()
    {
        levelupTip.SetActive(getData().HeroData.canUsed && DKUtils.HasEnoughResToLevelupHero(heroId));
    }

    public void PlayerClick()
    {
        DKBodyManager.current.bodyDetail.DoShowDetailUI(heroId, this);
    }
}
