/*
 * Runs a pop-up hero detail panel that shows one hero's level, name, attack, stars, progress bar,
 * next-level costs and talent, and plays a level-up sequence. DoShowDetailUI loads the hero
 * through OpenHeroDetail, whose RefreshInfo fills every widget from the HeroVO kept in data, and
 * ScaleOut tweens the panel in; DoCloseDetailUI tweens it out and clears data. DoLevelup either
 * calls ConsumeOK, which spends resources, raises the level and starts the timed DoLevelUpEffect
 * coroutine, or opens the manager's needDiamond panel. Levels 5, 10 and 20 first run a
 * zoom-and-fade sequence that ends in the same coroutine. The flags isShowUI, isLeveluping and
 * doNotClose are shared by these paths to block reopening, closing or a repeat level-up while an
 * animation runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class DKBodyDetail : MonoBehaviour
{
    public UISprite blackSprite;

    public UILabel lvlLabel;

    public UILabel nameLabel;

    public UISprite lvlNameSprite;

    public UISprite atkSprite;

    public UILabel atkLabel;

    public UISprite openDetailSprite;

    public UISprite closeDetailSprite;

    public UILabel monsterLabel;

    public UILabel ultramanLabel;

    /// <summary>
    /// Needs at least four entries: RefreshProgress always sets slot 0 to the base sprite and sets
    /// slots 1 to 3 from the star count.
    /// </summary>
    public UISprite[] progressSprite;

    public UISprite progressBarSprite;

    /// <summary>
    /// RefreshStars reads three entries, and StarsLevelupEffect pulses slot 0, 1 or 2 at levels 5,
    /// 10 and 20.
    /// </summary>
    public UISprite[] starsSprite;

    public UISprite detailTextBlackSprite;

    public UILabel detailTextLabel;

    public SkeletonAnimation bodySkeleton;

    /// <summary>
    /// Serves as the level-up button; EnableYesBtn and DisableYesBtn only toggle its GameObject.
    /// </summary>
    public SkeletonAnimation yesSkeleton;

    public GameObject detailGo;

    public SkeletonAnimation talentSkeleton;

    public UILabel talentSkillLabel;

    /// <summary>
    /// Hero shown now; OpenHeroDetail sets it and DoCloseDetailUI sets it to null, so every Refresh
    /// method except RefreshBackground expects it to be loaded.
    /// </summary>
    private HeroVO data;

    private List<float> progressValue = new List<float>
    {
        0f,
        0.1f,
        0.12f,
        0.15f,
        0.18f,
        0.3f,
        0.36f,
        0.39f,
        0.43f,
        0.45f,
        0.55f,
        0.59f,
        0.63f,
        0.67f,
        0.71f,
        0.75f,
        0.79f,
        0.83f,
        0.87f,
        0.92f,
        1f
    };

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awoken instance.
    /// </summary>
    public static DKBodyDetail current;

    /// <summary>
    /// True from DoShowDetailUI until DoCloseDetailUI; it blocks a second open and gates each
    /// visual step of DoLevelUpEffect.
    /// </summary>
    private bool isShowUI;

    /// <summary>
    /// While true, ConsumeOK and DoCloseDetailUI do nothing; DoLevelUpEffect clears it at its end.
    /// </summary>
    private bool isLeveluping;

    // this value to ense when DO Levelup effect. do not close ui.
    private bool doNotClose;

    /// <summary>
    /// nameLabels, atkLabels, progressBaseNames, progressBarNames, blackNames and bkColors each
    /// have five entries in the same order and are indexed by indexByType, so the position of an
    /// entry must match across all of them.
    /// </summary>
    private string[] nameLabels = new string[]
    {
        "darkdi",
        "wooddi",
        "lightdi",
        "waterdi",
        "firedi"
    };

    private string[] atkLabels = new string[]
    {
        "gongjili5",
        "gongjili2",
        "gongjili1",
        "gongjili3",
        "gongjili4"
    };

    // dark_50, dark_100, dark_200
    private string[] progressBaseNames = new string[]
    {
        "dark_",
        "wood_",
        "light_",
        "water_",
        "fire_"
    };

    /// <summary>
    /// Element 0 of this array and of progressHighNames is never read, because RefreshProgress
    /// loops from 1; a slot takes its high suffix once Star reaches its index and its low suffix
    /// before that.
    /// </summary>
    private string[] progressLowNames = new string[]
    {
        string.Empty,
        "50",
        "100",
        "200"
    };

    private string[] progressHighNames = new string[]
    {
        string.Empty,
        "01",
        "01",
        "01"
    };

    private string[] progressBarNames = new string[]
    {
        "dark7",
        "wood7",
        "light7",
        "water7",
        "fire7"
    };

    private string[] blackNames = new string[]
    {
        "dark_bg",
        "wood_bg",
        "light_bg",
        "water_bg",
        "fire_bg"
    };

    /// <summary>
    /// RefreshStars uses [1] for stars the hero has reached (Star &gt; i) and [0] for the rest.
    /// </summary>
    private string[] starNames = new string[]
    {
        "star weihuode",
        "star huode"
    };

    /// <summary>
    /// Used by DoCloseDetailUI to shrink the panel with InBack; openParma below is used by ScaleOut
    /// to grow it with OutBack.
    /// </summary>
    private TweenParams closeParam = new TweenParams().SetLoops(1).SetEase(Ease.InBack);

    private TweenParams openParma = new TweenParams().SetLoops(1).SetEase(Ease.OutBack);

    /// <summary>
    /// RefreshEffect treats these as three slots: only effects[Star - 1] is active when Star is 1
    /// to 3, and the others are turned off.
    /// </summary>
    public GameObject[] effects;

    public Transform textEffectTransform;

    /// <summary>
    /// Hidden while the detail text is open (OpenDetail) and shown again by CloseDetail; null
    /// entries are skipped.
    /// </summary>
    public GameObject[] detailTextShowNeedCloseUIs;

    public UISprite speicialLevelupBlackground;

    public UITexture whiteSprite;

    /// <summary>
    /// Tint for detailBlackground, chosen by RefreshBackground with the same five-way index as the
    /// sprite name arrays.
    /// </summary>
    private Color[] bkColors = new Color[]
    {
        new Color(0.73725f, 0.48627f, 0.80784f),
        new Color(0.7255f, 0.898f, 0.4392f),
        new Color(0.93333f, 0.898f, 0.4392f),
        new Color(0.4392f, 0.898f, 0.898f),
        new Color(0.8862f, 0.4431f, 0.4431f)
    };

    /// <summary>
    /// Unit that opened the panel; DoCloseDetailUI calls its RefreshData, so it must be set before
    /// a close.
    /// </summary>
    public DKBodyUnit currUnit;

    public UISprite detailBlackground;

    public GameObject closeGo;

    /// <summary>
    /// Local position of the body's parent before the special level-up zoom, so
    /// FadeOutSpecialBGAsyn can move it back.
    /// </summary>
    private Vector3 oldp;

    /// <summary>
    /// Destroys the panel's child widgets at once, drops the references, clears the static instance
    /// and then asks Unity to unload assets that are no longer referenced.
    /// </summary>
    private void OnDestroy()
    {
        DKUtils.DKPrint("DESTROY DESTROY DESTROY BodyDetail", "red");
        if (detailBlackground != null)
        {
            DestroyImmediate(detailBlackground.gameObject);
        }
        detailBlackground = null;
        if (bodySkeleton != null)
        {
            DestroyImmediate(bodySkeleton.gameObject);
        }
        bodySkeleton = null;
        if (yesSkeleton != null)
        {
            DestroyImmediate(yesSkeleton.gameObject);
        }
        yesSkeleton = null;
        if (blackSprite != null)
        {
            DestroyImmediate(blackSprite.gameObject);
        }
        blackSprite = null;
        if (nameLabel != null)
        {
            DestroyImmediate(nameLabel.gameObject);
        }
        nameLabel = null;

        if (lvlNameSprite != null)
        {
            DestroyImmediate(lvlNameSprite.gameObject);
        }
        lvlNameSprite = null;

        DestroyImmediate(atkSprite.gameObject);
        atkSprite = null;

        if (atkLabel != null)
        {
            DestroyImmediate(atkLabel.gameObject);
        }
        atkLabel = null;

        if (openDetailSprite != null)
        {
            DestroyImmediate(openDetailSprite.gameObject);
        }
        openDetailSprite = null;

        if (closeDetailSprite != null)
        {
            DestroyImmediate(closeDetailSprite.gameObject);
        }
        closeDetailSprite = null;

        if (monsterLabel != null)
        {
            DestroyImmediate(monsterLabel.gameObject);
        }
        monsterLabel = null;

        if (ultramanLabel != null)
        {
            DestroyImmediate(ultramanLabel.gameObject);
        }
        ultramanLabel = null;

        if (progressBarSprite != null)
        {
            DestroyImmediate(progressBarSprite.gameObject);
        }
        progressBarSprite = null;

        if (detailTextBlackSprite != null)
        {
            DestroyImmediate(detailTextBlackSprite.gameObject);
        }
        detailTextBlackSprite = null;

        if (detailTextLabel != null)
        {
            DestroyImmediate(detailTextLabel.gameObject);
        }
        detailTextLabel = null;

        if (talentSkeleton != null)
        {
            DestroyImmediate(talentSkeleton.gameObject);
        }
        talentSkeleton = null;

        // The array slots are only set to null here; the objects they point to are not destroyed
        // by this method.
        for (var i = 0; i < progressSprite.Length; i++)
        {
            progressSprite[i] = null;
        }

        for (var i = 0; i < starsSprite.Length; i++)
        {
            starsSprite[i] = null;
        }

        for (var i = 0; i < effects.Length; i++)
        {
            effects[i] = null;
        }
        for (var i = 0; i < detailTextShowNeedCloseUIs.Length; i++)
        {
            detailTextShowNeedCloseUIs[i] = null;
        }

        if (speicialLevelupBlackground != null)
        {
            DestroyImmediate(speicialLevelupBlackground.gameObject);
        }
        speicialLevelupBlackground = null;

        if (whiteSprite != null)
        {
            DestroyImmediate(whiteSprite.gameObject);
        }
        whiteSprite = null;

        currUnit = null;
        if (detailBlackground != null)
        {
            DestroyImmediate(detailBlackground.gameObject);
        }
        detailBlackground = null;
        current = null;
        // Runs after every reference above is dropped so that the released assets can count as
        // unused.
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    // Use this for initialization
    private void Awake()
    {
        // Publishes this instance for static access through current.
        current = this;
    }

    /// <summary>
    /// If GetVO gives null, data becomes null and nothing is refreshed, so the widgets keep the
    /// previous hero's values.
    /// </summary>
    public void OpenHeroDetail(int id)
    {
        data = HeroVO.GetVO(id);
        if (data != null)
        {
            RefreshInfo();
        }
    }

    /// <summary>
    /// Maps the hero attribute to a BLOCK_TYPE and then to that type's position in the manager's
    /// order; the result indexes the five-entry arrays, so it must lie in 0 to 4. RefreshBackground
    /// checks ContainsKey first, while the refreshers that call this rely on the key being present.
    /// </summary>
    private int indexByType(int attr)
    {
        BLOCK_TYPE key = DKBlockGenerateCore.exchangeXKType2BlockType[attr];
        return DKBodyManager.current.order2Index[key];
    }

    private void RefreshLevelName()
    {
        lvlLabel.text = data.Level.ToString();
        nameLabel.text = data.Name;
        int index = indexByType(data.Attr);
        lvlNameSprite.spriteName = nameLabels[index];
    }

    private void RefreshAtk()
    {
        atkLabel.text = data.Attack.ToString();
        int index = indexByType(data.Attr);
        atkSprite.spriteName = atkLabels[index];
    }

    private void CloseTalent()
    {
    }

    public bool isBodyDetailShow()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// The talent skeleton is swapped and reset only when an asset is found; otherwise it keeps
    /// whatever it showed before.
    /// </summary>
    private void ShowTalent()
    {
        SkeletonDataAsset s = DKUtils.GetTalentSkeletonDataAsset(data.Id);
        if (s != null)
        {
            talentSkeleton.skeletonDataAsset = s;
            talentSkeleton.Reset();
        }
    }

    /// <summary>
    /// Collapses the detail text and restores the widgets that OpenDetail hid.
    /// </summary>
    public void CloseDetail()
    {
        openDetailSprite.gameObject.SetActive(true);
        closeDetailSprite.gameObject.SetActive(false);
        detailGo.gameObject.SetActive(false);
        foreach (GameObject u in detailTextShowNeedCloseUIs)
        {
            if (u != null)
            {
                u.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Expands the detail text for the loaded hero and hides the widgets listed in
    /// detailTextShowNeedCloseUIs.
    /// </summary>
    public void OpenDetail()
    {
        openDetailSprite.gameObject.SetActive(false);
        closeDetailSprite.gameObject.SetActive(true);
        detailGo.gameObject.SetActive(true);
        detailTextLabel.text = data.Detail;
        foreach (GameObject u in detailTextShowNeedCloseUIs)
        {
            if (u != null)
            {
                u.SetActive(false);
            }

        }
    }

    /// <summary>
    /// The bar fill comes from a per-level table indexed by data.Level, so that table needs an
    /// entry for every reachable level. Example: attribute index 0 and Star 2 give slots "dark_01",
    /// "dark_01", "dark_01", "dark_200".
    /// </summary>
    private void RefreshProgress()
    {
        progressBarSprite.fillAmount = DKBattlePool.current.commonData.inventoryCommon.progressLenghtByEvery[data.Level];

        int index = indexByType(data.Attr);
        progressSprite[0].spriteName = progressBaseNames[index] + "01";
        for (var i = 1; i < 4; ++i)
        {
            string tempName;
            if (data.Star >= i)
            {
                tempName = progressBaseNames[index] + progressHighNames[i];
            }
            else
            {
                tempName = progressBaseNames[index] + progressLowNames[i];
            }
            progressSprite[i].spriteName = tempName;
        }
        progressBarSprite.spriteName = progressBarNames[index];
    }

    /// <summary>
    /// Shows the Monster and Ultraman cost of the next level for this hero's quality; Quality is
    /// 1-based. Example: Level 3, Quality 2 reads InventoryVO.GetVO(4).Monster[1]. At the maximum
    /// level both labels are blank.
    /// </summary>
    private void RefreshValues()
    {
        if (data.Level + 1 <= DKUtils.MaxHeroLevel)
        {
            monsterLabel.text = InventoryVO.GetVO(data.Level + 1).Monster[data.Quality - 1].ToString();
            ultramanLabel.text = InventoryVO.GetVO(data.Level + 1).Ultraman[data.Quality - 1].ToString();
        }
        else
        {
            monsterLabel.text = string.Empty;
            ultramanLabel.text = string.Empty;
        }

    }

    /// <summary>
    /// Loads the body skeleton from the hero's prefab path and then loops the "daiji" animation.
    /// </summary>
    private void RefreshBody()
    {
        DKUtils.ExchangeSkeletonAsset(bodySkeleton, "HeroInventory/Prefabs/Body/" + data.PrefabName, "daiji1", false);
        DKUtils.TryToPlayAnimation(bodySkeleton, "daiji", true);
    }

    /// <summary>
    /// Example: Star 2 lights stars 0 and 1 and leaves star 2 unlit; Star 0 leaves all three unlit.
    /// </summary>
    private void RefreshStars()
    {
        for (int i = 0; i < 3; i++)
        {
            if (data.Star > i)
            {
                starsSprite[i].spriteName = starNames[1];
            }
            else
            {
                starsSprite[i].spriteName = starNames[0];
            }
        }
    }

    /// <summary>
    /// Index i stands for a star count, and effects[i - 1] is its effect. Example: Star 2 turns on
    /// effects[1] and turns off effects[0] and effects[2]; Star 0 turns all three off. Pass i = 0
    /// changes nothing.
    /// </summary>
    private void RefreshEffect()
    {
        int quality = data.Star;
        for (int i = 0; i < 4; i++)
        {
            if (quality == i && quality > 0)
            {
                effects[i - 1].SetActive(true);
            }
            else
            {
                if (i - 1 >= 0 && effects[i - 1] != null)
                {
                    effects[i - 1].SetActive(false);
                }

            }
        }
    }

    /// <summary>
    /// Tints the background by attribute, and leaves it unchanged when data is null or the
    /// attribute has no mapping.
    /// </summary>
    private void RefreshBackground()
    {
        if (data != null)
        {
            if (DKBlockGenerateCore.exchangeXKType2BlockType.ContainsKey(data.Attr))
            {
                BLOCK_TYPE blockType = DKBlockGenerateCore.exchangeXKType2BlockType[data.Attr];
                detailBlackground.color = bkColors[DKBodyManager.current.order2Index[blockType]];
            }
        }
    }

    /// <summary>
    /// Only disables the button at the maximum level; DoShowDetailUI and DoLevelUpEffect are where
    /// it gets enabled.
    /// </summary>
    private void RefreshBtn()
    {
        if (data.Level >= DKUtils.MaxHeroLevel)
        {
            DisableYesBtn();
        }
    }

    /// <summary>
    /// Shows Star + 1, so a hero with Star 0 shows "1".
    /// </summary>
    private void RefreshTalentLevel()
    {
        int starTemp = data.Star + 1;
        talentSkillLabel.text = starTemp.ToString();
    }

    /// <summary>
    /// Passing false skips the talent number; the special level-up path does this so that
    /// TalentLevelupEffect updates it together with its scale pulse.
    /// </summary>
    public void RefreshInfo(bool isRefreshTalentLevel = true)
    {
        RefreshLevelName();
        RefreshAtk();
        RefreshStars();
        ShowTalent();
        // Every refresh collapses the detail text, so a newly loaded hero starts with it closed.
        CloseDetail();
        RefreshProgress();
        RefreshValues();
        RefreshBody();
        RefreshEffect();
        if (isRefreshTalentLevel)
        {
            RefreshTalentLevel();
        }
        RefreshBackground();
        RefreshBtn();
    }

    public bool IsDetailUIShow()
    {
        return isShowUI;
    }

    /// <summary>
    /// Grows the panel from zero scale at the local origin to full size over 0.5 seconds.
    /// </summary>
    public void ScaleOut()
    {
        gameObject.SetActive(true);
        gameObject.transform.localScale = Vector3.zero;
        gameObject.transform.localPosition = Vector3.zero;
        gameObject.transform.DOScale(1.0f, 0.5f).SetAs(openParma).OnComplete(() =>
        {
            // The close collider is enabled only after the grow finishes, so a tap during the
            // tween cannot start a close.
            closeGo.collider.enabled = true;
            DOTween.Kill(gameObject.transform);
        });
    }

    /// <summary>
    /// Does nothing while the panel is already shown.
    /// </summary>
    public void DoShowDetailUI(int id, DKBodyUnit u)
    {
        if (!isShowUI)
        {
            DKSfx.OpenUI();
            DKBodyManager.current.OpenUpBottomBtn();
            // This local shadows the data field; it only decides the button state, and
            // OpenHeroDetail below is what loads the field.
            HeroVO data = HeroVO.GetVO(id);
            DKBodyManager.current.needDiamond.gameObject.SetActive(false);
            currUnit = u;
            isShowUI = true;
            isLeveluping = false;
            gameObject.SetActive(true);
            if (data.Level < DKUtils.MaxHeroLevel)
            {
                EnableYesBtn();
            }
            else
            {
                DisableYesBtn();
            }
            // Runs after the button is set, and RefreshInfo's RefreshBtn can disable it again at
            // the maximum level.
            OpenHeroDetail(id);
            
            ScaleOut();
        }

    }

    /// <summary>
    /// Refused while a level-up sequence holds doNotClose, while the needDiamond panel is open, or
    /// while isLeveluping is true.
    /// </summary>
    public void DoCloseDetailUI()
    {
        if (doNotClose)
        {
            return;
        }
        if (gameObject.activeSelf && !DKBodyManager.current.needDiamond.gameObject.activeSelf && !isLeveluping)
        {
            DKSfx.CloseUI();
            DKBodyManager.current.needDiamond.gameObject.SetActive(false);
            DKBodyManager.current.refreshAllTypeCanLevelupInfo();
            // Turning the collider off at once stops repeated close taps during the 0.3 second
            // shrink.
            closeGo.collider.enabled = false;
            currUnit.RefreshData();
            isShowUI = false;
            isLeveluping = false;
            gameObject.transform.DOScale(0f, 0.3f).SetAs(closeParam).OnComplete(() =>
            {
                DKBodyManager.current.CloseUpBottomBtn();
                DOTween.Kill(gameObject.transform);
                gameObject.SetActive(false);
            });
            // Cleared right away, before the shrink tween completes, so any refresh after a close
            // needs OpenHeroDetail first.
            data = null;
        }
    }

    public bool IsLeveluping()
    {
        return isLeveluping;
    }

    /// <summary>
    /// Asks every existing unit to recompute its level-up state; null entries are skipped.
    /// </summary>
    private void RefreshAllDetailUnitResState()
    {
        foreach (DKBodyUnit i in DKBodyGenerate.current.units)
        {
            if (i != null)
            {
                i.RefreshLevelup();
            }
        }
    }

    /// <summary>
    /// Spends the gem, Monster and Ultraman costs, raises the hero level by one and starts the
    /// matching animation; repeat calls are ignored while a level-up is running.
    /// </summary>
    public void ConsumeOK()
    {
        if (!isLeveluping)
        {
            // Stays true until DoLevelUpEffect ends, and in the special path that coroutine starts
            // only after the fade sequence, so the panel cannot close at any point in between.
            doNotClose = true;
            DKSfx.Levelup();
            int needGem = DKUtils.GetHeroLevelUpNeedDamond(data.Id);
            GameModel.Instance.Gem -= needGem;
            GameModel.Instance.Monster -= DKUtils.GetHeroLevelupNeedMonster2(data.Id);
            GameModel.Instance.Ultraman -= DKUtils.GetHeroLevelupNeedUltraman2(data.Id);
            // Monster and Ultraman are clamped at zero after the subtraction.
            if (GameModel.Instance.Monster < 0)
            {
                GameModel.Instance.Monster = 0;
            }
            if (GameModel.Instance.Ultraman < 0)
            {
                GameModel.Instance.Ultraman = 0;
            }
            // Runs after the spend so that units show their state with the reduced resources.
            RefreshAllDetailUnitResState();
            data.HeroData.Level++;
            // Levels 5, 10 and 20 take the special path, which sets isLeveluping itself and later
            // calls RefreshInfo(false) and DoLevelUpEffect.
            if (data.HeroData.Level == 5)
            {
                DoShowSpecialLevelUpEffect();
            }
            else if (data.HeroData.Level == 10)
            {
                DoShowSpecialLevelUpEffect();
            }
            else if (data.HeroData.Level == 20)
            {
                // At level 20 the cost labels are blanked before the special sequence starts.
                ultramanLabel.text = string.Empty;
                monsterLabel.text = string.Empty;
                DoShowSpecialLevelUpEffect();
            }
            else
            {
                // The widgets are refreshed first, so the level label already shows the new value
                // when LabelLevelupEffect pulses it.
                RefreshInfo();
                isLeveluping = true;
                StartCoroutine(DoLevelUpEffect());
            }
        }
    }

    public void DoShowBody()
    {
        bodySkeleton.gameObject.SetActive(true);
    }

    public void DoHideBody()
    {
        bodySkeleton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Marks a level-up as running and hides the button before the coroutine starts.
    /// </summary>
    private void DoShowSpecialLevelUpEffect()
    {
        isLeveluping = true;
        DisableYesBtn();

        StartCoroutine(_DoShowSpecialLevelUpEffectAsyn());
    }

    /// <summary>
    /// After one frame it fades in the special background, zooms and moves the body's parent to
    /// configured values, plays the special animation and sound, and after
    /// SpecialBGFadeOutStartWaitTime hands over to FadeOutSpecialBG.
    /// </summary>
    private IEnumerator _DoShowSpecialLevelUpEffectAsyn()
    {
        yield return null;
        FadeInSpecialBG();
        bodySkeleton.transform.parent.DOScale(DKBattlePool.current.commonData.inventoryCommon.bodyMaxScale,
                                              DKBattlePool.current.commonData.inventoryCommon.bodyScaleBigTime);
        // Read after the scale tween starts but before the move tween starts, so it records the
        // position before the move.
        oldp = bodySkeleton.transform.parent.localPosition;
        bodySkeleton.transform.parent.DOLocalMove(DKBattlePool.current.commonData.inventoryCommon.bodyMaxScaleMoveToPoint,
                                                  DKBattlePool.current.commonData.inventoryCommon.bodyMoveToCenterTime);
        DKUtils.TryToPlayAnimation(bodySkeleton, DKBattlePool.current.commonData.inventoryCommon.SpecialLevelUpAnimation, false);
        DKSfx.Starup();
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.SpecialBGFadeOutStartWaitTime);
        FadeOutSpecialBG();
    }

    /// <summary>
    /// Ignored while the needDiamond panel is open; otherwise HeroLevelupIfEnough chooses between
    /// levelling up now and opening that panel for this hero.
    /// </summary>
    public void DoLevelup()
    {
        if (!DKBodyManager.current.needDiamond.gameObject.activeSelf)
        {
            if (DKUtils.HeroLevelupIfEnough(data.Id))
            {
                DoEnoughResLevelUp();
            }
            else
            {
                DoNotEnoughResLevelUp();
            }
        }
    }

    private void DoEnoughResLevelUp()
    {
        ConsumeOK();
    }

    private void DoNotEnoughResLevelUp()
    {
        DKBodyManager.current.needDiamond.DoOpenNeedDiamondUI(data.Id);
    }

    /// <summary>
    /// Refreshes the level text and then pulses the label to 1.5 times its size and back, 0.3
    /// seconds each way.
    /// </summary>
    private void LabelLevelupEffect()
    {
        DKUtils.DKPrint("<color=yellow>LabelLevelupEffect</color>");
        Sequence seq = DOTween.Sequence();
        RefreshLevelName();
        seq.Append(lvlLabel.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f));
        seq.Append(lvlLabel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f));
        seq.Play();
    }

    private void AtkLevelupEffect()
    {
        DKUtils.DKPrint("<color=yellow>AtkLevelupEffect</color>");
        Sequence seq = DOTween.Sequence();
        RefreshAtk();
        seq.Append(atkLabel.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f));
        seq.Append(atkLabel.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f));
        seq.Play();
    }


    private void FadeInWhiteBG()
    {
        StartCoroutine(FadeInWhiteBGAsyn());
    }

    /// <summary>
    /// Raises alpha by WhiteBGFadeInSpeed per second, checked once per frame, and snaps it to 1 at
    /// 0.98; example: a speed of 2 reaches 0.98 after about 0.49 seconds. It then waits and starts
    /// the fade-out.
    /// </summary>
    private IEnumerator FadeInWhiteBGAsyn()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            whiteSprite.alpha += Time.deltaTime * DKBattlePool.current.commonData.inventoryCommon.WhiteBGFadeInSpeed;
            if (whiteSprite.alpha >= 0.98f)
            {
                whiteSprite.alpha = 1f;
                break;
            }
        }
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.WhiteBGFadeInToFadeOutTime);
        FadeOutWhiteBG();
    }

    private void FadeOutWhiteBG()
    {
        StartCoroutine(FadeOutWhiteBGAsyn());
    }

    /// <summary>
    /// Lowers alpha at WhiteBGFadeOutSpeed and snaps it to 0 at 0.05, then plays the sound and
    /// starts the special background fade-out.
    /// </summary>
    private IEnumerator FadeOutWhiteBGAsyn()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            whiteSprite.alpha -= Time.deltaTime * DKBattlePool.current.commonData.inventoryCommon.WhiteBGFadeOutSpeed;
            if (whiteSprite.alpha <= 0.05f)
            {
                whiteSprite.alpha = 0f;
                break;
            }
        }
        DKSfx.Starup();
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.SpecialBGFadeOutStartWaitTime);
        FadeOutSpecialBG();
    }

    private void FadeInSpecialBG()
    {
        StartCoroutine(FadeInSpecialBGAsyn());
    }

    /// <summary>
    /// Adds Time.deltaTime each frame, so a fade from 0 takes about one second before alpha snaps
    /// to 1.
    /// </summary>
    private IEnumerator FadeInSpecialBGAsyn()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            speicialLevelupBlackground.alpha += Time.deltaTime;
            if (speicialLevelupBlackground.alpha >= 0.98f)
            {
                speicialLevelupBlackground.alpha = 1f;
                break;
            }
        }
    }

    private void FadeOutSpecialBG()
    {
        StartCoroutine(FadeOutSpecialBGAsyn());
    }

    /// <summary>
    /// After 0.5 seconds it moves the body back to oldp, scales it to 1 and fades the background to
    /// 0 in parallel, then refreshes the widgets, starts DoLevelUpEffect and, after
    /// HeroHoleShowWaitTime, refreshes the star effects again.
    /// </summary>
    private IEnumerator FadeOutSpecialBGAsyn()
    {
        yield return new WaitForSeconds(0.5f);
        Sequence seq = DOTween.Sequence();
        seq.Append(
            bodySkeleton.transform.parent.DOLocalMove(oldp,
                                                      DKBattlePool.current.commonData.inventoryCommon.bodyMoveToBackTime));
        seq.Join(
            bodySkeleton.transform.parent.DOScale(1.0f,
                                                  DKBattlePool.current.commonData.inventoryCommon.bodyScaleToSmallTime));
        seq.Join(DOTween.To(a => speicialLevelupBlackground.alpha = a, 1f, 0f,
                            DKBattlePool.current.commonData.inventoryCommon.bodyMoveToBackTime));
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.LevelUpTextEffectWaitTime);
        RefreshInfo(false);
        StartCoroutine(DoLevelUpEffect());
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.HeroHoleShowWaitTime);
        RefreshEffect();
    }

    /// <summary>
    /// Acts only at levels 5, 10 and 20: it refreshes attack and the talent number, then scales the
    /// talent skeleton to talentIconMaxScale and back to talentIconNormal.
    /// </summary>
    private void TalentLevelupEffect()
    {
        if (data.Level == 5 || data.Level == 10 || data.Level == 20)
        {
            DKUtils.DKPrint("<color=yellow>AtkLevelupEffect</color>");
            Sequence seq = DOTween.Sequence();
            RefreshAtk();
            RefreshTalentLevel();
            seq.Append(talentSkeleton.transform.DOScale(new Vector3(DKBattlePool.current.commonData.inventoryCommon.talentIconMaxScale,
                                                        DKBattlePool.current.commonData.inventoryCommon.talentIconMaxScale,
                                                        DKBattlePool.current.commonData.inventoryCommon.talentIconMaxScale), DKBattlePool.current.commonData.inventoryCommon.talentIconToMaxScaleTime));
            seq.Append(talentSkeleton.transform.DOScale(new Vector3(DKBattlePool.current.commonData.inventoryCommon.talentIconNormal,
                                                        DKBattlePool.current.commonData.inventoryCommon.talentIconNormal,
                                                         DKBattlePool.current.commonData.inventoryCommon.talentIconNormal), DKBattlePool.current.commonData.inventoryCommon.talentIconBackToNormalTime));
            seq.Play();
        }

    }

    private void ProgressLevelupEffect()
    {
        RefreshProgress();
    }

    /// <summary>
    /// Level 5 pulses star 0, level 10 pulses star 1 and level 20 pulses star 2; other levels pulse
    /// none.
    /// </summary>
    private void StarsLevelupEffect()
    {
        if (data.Level == 5)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(starsSprite[0].transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f));
            seq.Append(starsSprite[0].transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f));
            seq.Play();
        }
        else if (data.Level == 10)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(starsSprite[1].transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f));
            seq.Append(starsSprite[1].transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f));
            seq.Play();
        }
        else if (data.Level == 20)
        {
            Sequence seq = DOTween.Sequence();
            seq.Append(starsSprite[2].transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f));
            seq.Append(starsSprite[2].transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f));
            seq.Play();
        }
    }



    /// <summary>
    /// Spawns the text prefab under textEffectTransform and puts it on layer 23.
    /// </summary>
    private void DoShowLevelUpText()
    {
        var t = Instantiate(Resources.Load("HeroInventory/Prefabs/New/levelup")) as GameObject;
        t.transform.parent = textEffectTransform;
        t.layer = 23;
    }

    private void DoShowAtkUpText()
    {
        var t = Instantiate(Resources.Load("HeroInventory/Prefabs/New/atkup")) as GameObject;
        t.transform.parent = textEffectTransform;
        t.layer = 23;
    }

    /// <summary>
    /// The Complete handler is added on each call and removes itself once "shengli" has finished on
    /// track 0.
    /// </summary>
    private void DoLevelupAnimation()
    {
        DKUtils.TryToPlayAnimation(bodySkeleton, "shengli", false);
        bodySkeleton.state.Complete += State_Complete;
    }

    /// <summary>
    /// Completions of other animations are ignored, so the handler stays attached until "shengli"
    /// completes and then returns the body to looping "daiji".
    /// </summary>
    private void State_Complete(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        if ("shengli".Equals(state.GetCurrent(0).Animation.name))
        {
            bodySkeleton.state.Complete -= State_Complete;
            DKUtils.TryToPlayAnimation(bodySkeleton, "daiji", true);
        }

    }

    /// <summary>
    /// Plays the level-up steps in a fixed order, separated by configured waits: level pulse, level
    /// text, attack pulse, attack text, star pulse, talent pulse and progress refresh. Each visual
    /// step runs only while isShowUI is true.
    /// </summary>
    public IEnumerator DoLevelUpEffect()
    {
        DisableYesBtn();
        DoLevelupAnimation();
        yield return null;
        if (isShowUI)
        {
            LabelLevelupEffect();
        }
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.LevelUpTextEffectWaitTime);
        if (isShowUI)
        {
            DoShowLevelUpText();
        }
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.AtkLevelUpWaitTime);
        if (isShowUI)
        {
            AtkLevelupEffect();
        }
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.AtkLevelUpTextWaitTime);
        if (isShowUI)
        {
            DoShowAtkUpText();
        }
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.StarLevelUpWaitTime);
        if (isShowUI)
        {
            StarsLevelupEffect();
        }
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.TalentLevelUpWaitTime);
        if (isShowUI)
        {
            TalentLevelupEffect();
        }
        yield return new WaitForSeconds(DKBattlePool.current.commonData.inventoryCommon.ProgressLevelUpWaitTime);
        if (isShowUI)
        {
            ProgressLevelupEffect();
        }
        // Both flags are cleared only here, so closing and another level-up are allowed again only
        // after the whole sequence.
        isLeveluping = false;
        doNotClose = false;
        // Below the maximum level the button comes back; at the maximum the cost labels are
        // blanked instead.
        if (data.Level < DKUtils.MaxHeroLevel)
        {
            EnableYesBtn();
        }
        else
        {
            monsterLabel.text = string.Empty;
            ultramanLabel.text = string.Empty;
        }
    }

    public void DisableYesBtn()
    {
        yesSkeleton.gameObject.SetActive(false);
    }

    public void EnableYesBtn()
    {
        yesSkeleton.gameObject.SetActive(true);
    }
}
