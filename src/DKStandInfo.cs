/*
 * Shows a single hero slot: name labels, level number, star sprites, base floor art, the Spine
 * body frozen on its first "daiji" frame, a star halo, a star effect and a level-up indicator.
 * DoInit either clears the slot (ids below 1000) or loads the hero and calls DoRefresh, which runs
 * each Refresh step in a set order. All hero values are read fresh from DKInitData on each
 * refresh. Tapping the slot opens the detail panel through DKStandArea.current, but only when that
 * area is idle.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;



public class DKStandInfo : MonoBehaviour
{
    GameObject body;
    int starLevel = 0;
    string bodyname;
    bool isEnable = false;
	public UILabel frontNameLabel;
    public UILabel backNameLabel;
    public UILabel numLabel;
    public UISprite[] starSprite;
    public SkeletonAnimation dengjiSkeleAnimation;
    public UISprite dengji0Sprite;
    public SkeletonAnimation canLevelup;

    /// <summary>
    /// Index 1 is used for filled stars and index 0 for empty ones, as in SetStart.
    /// </summary>
    List<string> starSpriteNames = new List<string>{ "star weihuode", "star huode" };
    List<string> baseFloorNames = new List<string>{ "xinxidi2", "xinxidi" };

    /// <summary>
    /// Null until DoInit receives an id of 1000 or more, or until SetBodyData runs; the level
    /// getters rely on it.
    /// </summary>
    HeroData currHeroData;

    public UISprite baseFloor;//英雄信息底图

    public bool canUsed;

    public SkeletonAnimation bodySkeleAnimation;
    public UISprite currentUseSprite;//在队伍中可以使用图标


    public GameObject effectGo;

    SkeletonDataAsset GetSkeletonDataAsset(HeroData h)
    {
        if (null != h)
        {
            string bodyName = HeroVO.GetVO(h.Id).PrefabName;

            // The hero's prefab is spawned only to read its skeleton data, then sent straight back
            // to the pool.
            GameObject go = PoolManager.Pools[C.INVENTORY_POOL_NAME].Spawn(bodyName).gameObject;
            go.transform.parent = this.transform;
            go.SetActive(false);

            if (go != null)
            {
                SkeletonDataAsset asset = go.GetComponent<SkeletonAnimation>().skeletonDataAsset;
                PoolManager.Pools[C.INVENTORY_POOL_NAME].Despawn(go.transform);
                return asset;
            }
        }
        return null;
    }

    public int getBodyID()
    {
        // Returns 0 for an empty slot.
        if (null == currHeroData)
        {
            return 0;
        }
        return currHeroData.Id;
    }

    void SetBodyData(HeroData h)
    {
        currHeroData = h;
        DoRefresh(h.Id);
    }

    /// <summary>
    /// Unusable heroes are tinted black and have their level-up indicator hidden; usable heroes
    /// have the tint removed.
    /// </summary>
    void setSelectable(bool v)
    {
        canUsed = v;
        if (v)
        {
            if (null != bodySkeleAnimation)
            {
                bodySkeleAnimation.transform.GetComponent<SkeletonRenderer>().SetMixedColor(false);
            }
        }
        else
        {
            if (null != bodySkeleAnimation)
            {
                bodySkeleAnimation.transform.GetComponent<SkeletonRenderer>().SetMixedColor(true, Color.black);
                if (null != canLevelup)
                {
                    canLevelup.gameObject.SetActive(false);
                }
            }
        }
    }

    public void OnHeroTouchEvent()
    {
        // Opens the detail panel only for a usable hero, and only when no navigation, detail panel
        // or diamond panel is active.
        if (null != DKStandArea.current.detailInfo && 
            null != currHeroData &&
            !DKStandArea.current.isClickBeBroke && 
            !DKStandArea.current.isDetailShow &&
            !DKStandArea.current.isNeedDiamondShow && 
            DKInitData.getHero(currHeroData.Id).canUsed)
        {
            DKStandArea.current.detailInfo.DoShowHeroById(currHeroData.Id, this);
        }
    }


    SkeletonDataAsset GetStarEffectSkeletonDataAsset()
    {
        // Example: level 12 gives 2 stars, so the prefab "HeroInventory/Prefabs/dengji2" is
        // loaded; at 0 stars nothing is loaded and null is returned.
        starLevel = DKStandArea.current.getStarNumByLevel( getCurrHeroLevel());
        if (starLevel > 0)
        {
            GameObject go = Resources.Load("HeroInventory/Prefabs/dengji" + starLevel) as GameObject;
            if (go != null)
            {
                return go.GetComponent<SkeletonAnimation>().skeletonDataAsset;
            }
        }
        return null;
    }
    /// <summary>
    /// 更新英雄光环
    /// </summary>
    void RefreshBodyHalo()
    {
        // With a halo asset, its animation "1" loops and dengji0Sprite is hidden; with no asset,
        // the sprite is hidden only for a usable hero.
        if (null != dengjiSkeleAnimation)
        {
            SkeletonDataAsset ass = GetStarEffectSkeletonDataAsset();
            if (ass != null)
            {
                dengjiSkeleAnimation.skeletonDataAsset = ass;
                dengjiSkeleAnimation.Reset();
                dengjiSkeleAnimation.state.SetAnimation(0, "1", true);
                dengji0Sprite.gameObject.SetActive(false);
            }
            else if (null != currHeroData && DKInitData.getHero(currHeroData.Id).canUsed)
            {
                dengji0Sprite.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 更新英雄形象
    /// </summary>
    void RefreshBody()
    {
        if (null == currHeroData)
        {
            return;
        }

        SkeletonDataAsset ass = GetSkeletonDataAsset(currHeroData);
        if (bodySkeleAnimation != null)
        {
            bodySkeleAnimation.skeletonDataAsset = ass;
            bodySkeleAnimation.Reset();

            if (null != bodySkeleAnimation.state)
            {
                // TimeScale 0 holds the body on its first "daiji" frame.
                bodySkeleAnimation.state.SetAnimation(0, "daiji", false);
                bodySkeleAnimation.state.TimeScale = 0;
                setSelectable(DKInitData.getHero(currHeroData.Id).canUsed);
            }
        }
    }

    void RefreshStar(int id)
    {
        SetStart(DKStandArea.current.getStarNumByLevel(DKInitData.getHero(id).Level));
    }
    void RefreshName()
    {
        // A level of 0 leaves both name labels blank.
        if (getCurrHeroLevel() > 0)
        {
            frontNameLabel.text = currHeroData.getDataVO().Name;
            backNameLabel.text = currHeroData.getDataVO().Name;
        }
        else
        {
            frontNameLabel.text = string.Empty;
            backNameLabel.text = string.Empty;
        }
    }
    /// <summary>
    /// Reads DKInitData on every call and needs currHeroData to be set.
    /// </summary>
    int getCurrHeroLevel()
    {
        return DKInitData.getHero(currHeroData.Id).Level;
    }
    void RefreshLevelNum()
    {
        if (getCurrHeroLevel() > 0)
        {
            numLabel.text = getCurrHeroLevel().ToString();
        }
        else
        {
            numLabel.text = string.Empty;
        }
    }
    void RefreshNumNameBar()
    {
        if (getCurrHeroLevel() > 0)
        {
            baseFloor.spriteName = "xinxidi";
        }
        else
        {
            baseFloor.spriteName = "xinxidi2";
        }
    }
    void RefreshLevelupObject(int id)
    {
        HeroData data = DKInitData.getHero(id);
        if (null != data)
        {
            // The indicator shows only for a usable hero below the max level who has enough
            // resources to level up.
            if (data.Level >= DKUtils.MaxHeroLevel || !data.canUsed)
            {
                if (null != canLevelup && canLevelup.gameObject != null)
                {
                    canLevelup.gameObject.SetActive(false);
                }

            }
            else
            {
                if (null != canLevelup && canLevelup.gameObject != null)
                {
                    if (DKUtils.HasEnoughResToLevelupHero(id))
                    {
                        canLevelup.gameObject.SetActive(true);
                    }
                    else
                    {
                        canLevelup.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void DoRefresh(int id)
    {
        // RefreshBaseFloor runs after RefreshNumNameBar, so its baseFloor sprite is the one that
        // remains. RefreshLevelupObject runs after RefreshBody, so it makes the final choice on
        // canLevelup.
        RefreshName();
        RefreshNumNameBar();
        RefreshLevelNum();

        RefreshBaseFloor(id);
        RefreshStar(id);

        RefreshEffect(id);

        RefreshBody();
        RefreshBodyHalo();
        RefreshLevelupObject(id);
    }

    void RefreshEffect(int id)
    {
        HeroData data = DKInitData.getHero(id);
        // The effect child is named after the star count; it is rebuilt only when that name
        // differs, and a star count of 0 leaves any existing effect in place.
        if (data.Star > 0)
        {
            if (effectGo.transform.childCount >= 1)
            {
                Transform t = effectGo.transform.GetChild(0);
                if (t != null && null != t.gameObject)
                {
                    if (!data.Star.ToString().Equals(t.gameObject.name))
                    {
                        GameObject.Destroy(t.gameObject);
                        GameObject inventoryBody = DKUtils.GetInventoryBodyEffect(data.Star);
                        inventoryBody.transform.parent = effectGo.transform;
                    }
                }
            }
            else
            {
                GameObject inventoryBody = DKUtils.GetInventoryBodyEffect(data.Star);
                inventoryBody.transform.parent = effectGo.transform;
            }
        }
    }
    /// <summary>
    /// 需要在用户刷新或者英雄形象刷新的时候调用
    /// </summary>
    void RefreshBaseFloor(int id)
    {
        HeroData data = DKInitData.getHero(id);
        // Example: level 7 gives "Character level2" and level 11 gives "Character level3"; level 1
        // or less gives "level0" only for an unusable hero.
        if (data.Level <= 1 && !data.canUsed)
        {
            baseFloor.spriteName = "Character level0";
        }
        else if (data.Level > 10)
        {
            baseFloor.spriteName = "Character level3";
        }
        else if (data.Level > 5)
        {
            baseFloor.spriteName = "Character level2";
        }
        else
        {
            baseFloor.spriteName = "Character level1";
        }
    }

    /// <summary>
    /// 点开之后需要做的
    /// </summary>
    /// <param name="bodyid"></param>
    public void DoInit(int bodyid)
    {
        // Ids below 1000 reset the slot to empty; other ids load the hero, set the in-team marker
        // and refresh.
        if (bodyid < 1000)
        {
            frontNameLabel.text = "";
            backNameLabel.text = "";

            numLabel.text = "";

            SetStart(0);

            bodySkeleAnimation.skeletonDataAsset = null;
            bodySkeleAnimation.Reset();

            currentUseSprite.gameObject.SetActive(false);

            if (null != baseFloor)
            {
                baseFloor.spriteName = baseFloorNames[0];
            }
        }
        else
        {
            currHeroData = DKInitData.getHero(bodyid);

            if (HeroModel.Instance.IsInTeam(currHeroData.Id))
            {
                currentUseSprite.gameObject.SetActive(true);
            }
            else
            {
                currentUseSprite.gameObject.SetActive(false);
            }

            DoRefresh(bodyid);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Freezes the body on its first "daiji" frame if a skeleton state already exists.
        if (null != bodySkeleAnimation && null != bodySkeleAnimation.state)
        {
            bodySkeleAnimation.state.SetAnimation(0, "daiji", false);
            bodySkeleAnimation.state.TimeScale = 0;
        }
    }

    void SetStart(int num)
    {
        // Example: num 2 fills stars 0 and 1 and sizes them to 60x60, while star 2 stays empty.
        for (int i = 0; i < 3; i++)
        {
            if (i < num)
            {
                starSprite[i].spriteName = starSpriteNames[1];
                starSprite[i].SetDimensions(60, 60);
            }
            else
            {
                starSprite[i].spriteName = starSpriteNames[0];
            }
        }
    }
}
