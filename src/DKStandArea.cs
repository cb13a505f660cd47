/*
 * Drives the hero showcase: five element columns laid out side by side, each with a top and a
 * bottom row, and a camera that slides between them. Each column is a pooled StandTypeInfo object
 * placed at an XPOS offset. Navigation calls go through Go or GoImmediate, which move the camera,
 * highlight the bottom tab, cross-fade the background and refresh the arrow buttons. Shared state
 * is currIdx and currUpDown (column and row), plus isMoveing and isClickBeBroke, which DKStandInfo
 * reads through the static current. Awake must run before Start, because Start builds the columns
 * and then sets up the buttons. The class also runs the level-up payment flow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;

public class DKStandArea : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and read by DKStandInfo and by the direction methods below.
    /// </summary>
    public static DKStandArea current;
    public Camera _camera;
    /// <summary>
    /// Indexed by column 0..4, the same order as blockOrder; entries stay null until
    /// generateStandTypeInfo fills them.
    /// </summary>
    DKStandTypeInfo[] standTypeInfos = new DKStandTypeInfo[5];
    /// <summary>
    /// Column x offsets are 860 apart; only YPOS[0] is used when placing a column.
    /// </summary>
    int[] XPOS = new int[] { 0, 860, 1720, 2580, 3440 };
    int[] YPOS = new int[] { 0, 1280 };
    int currIdx = 0;
    int currUpDown = 0;
    /// <summary>
    /// blockOrder maps column to element and blocksOrder maps element back to column; the three
    /// sprite name lists below follow the same column order.
    /// </summary>
    BLOCK_TYPE[] blockOrder = new BLOCK_TYPE[] { BLOCK_TYPE.DARK, BLOCK_TYPE.WOOD, BLOCK_TYPE.LIGHT, BLOCK_TYPE.ICE, BLOCK_TYPE.FIRE };
    Dictionary<BLOCK_TYPE, int> blocksOrder = new Dictionary<BLOCK_TYPE, int> { { BLOCK_TYPE.DARK, 0 }, { BLOCK_TYPE.WOOD, 1 }, { BLOCK_TYPE.LIGHT, 2 }, { BLOCK_TYPE.ICE, 3 }, { BLOCK_TYPE.FIRE, 4 } };
    List<string> highlightName = new List<string> { "dark", "wood", "light", "water", "fire" };
    List<string> lowlightName = new List<string> { "dark02", "wood02", "light02", "water02", "fire02" };
    List<string> bkName = new List<string> { "BG_dark", "BG_wood", "BG_light", "BG_water", "BG_fire" };

    public GameObject backgroundGO;
    UISprite[] backgroundSprites;
    public List<UISprite> spriteList;

    public List<GameObject> leftrightBtn;

    public List<UISprite> blockNums;

    public DKDetailInfo detailInfo;
    public bool isDetailShow;
    public bool isNeedDiamondShow;
    public GameObject detailPanelGO;
    public GameObject needDiamondPanelGO;
    public DKInventoryLevelupDirector levelupDirector;

    public int tempCount = 0;

    public bool isLeveluped = false;

    /// <summary>
    /// Set to true when a camera move starts and cleared by OnMoveComplete or
    /// OnImmediateMoveComplete.
    /// </summary>
    bool isMoveing;
    bool isShowHeroDetailInfo;

    public UILabel heroDetailLabel;

    public bool isTouchMoving = false;
    /// <summary>
    /// True while a navigation move is in flight; DKStandInfo.OnHeroTouchEvent ignores taps while
    /// it is set.
    /// </summary>
    public bool isClickBeBroke = false;

    public GameObject topbarGO;

    public Transform levelupTextPanelTransform;
    
    /// <summary>
    /// Shared by every camera tween: a single pass with OutQuad easing.
    /// </summary>
    TweenParams tParms = new TweenParams().SetLoops(1).SetEase(Ease.OutQuad);

    void Start()
    {
        DoInitStandTypeInfo();
        UpdateLeftRightDirBtn();
    }
    /// <summary>
    /// The distance the camera drops below a column's y to reach its bottom row.
    /// </summary>
    int getHeight()
    {
        return 1272;
    }

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// 重置 CharacterBar
    /// </summary>
    void DoResetStandTypeInfo()
    {
        for (int i = 0; i < 5; i++)
        {
            if (standTypeInfos[i] != null)
            {
                if (standTypeInfos[i].gameObject != null)
                {
                    GameObject.Destroy(standTypeInfos[i].gameObject);
                }
                standTypeInfos[i] = null;
            }
        }
    }

    /// <summary>
    /// 被调用来显示制定ID的英雄详细信息
    /// </summary>
    public void DoShowHeroDetail(int id)
    {
        // Only moves the camera to the hero's column in the top row; it does not open the detail
        // panel.
        int idx = getHeroInWhichArea(id);
        if (idx >= 0 && idx < 5)
        {
            Go(idx, 0);
        }
    }

    /// <summary>
    /// 根据当前队伍状态更新展示界面
    /// </summary>
    void DoInitStandTypeInfo()
    {
        // Clears any earlier columns first so that running init again does not stack duplicates.
        DoResetStandTypeInfo();

        if (!checkIfHasSetHeroID())//如果玩家没有选择英雄直接进来，默认显示【光】栏
        {
            standTypeInfos[2] = generateStandTypeInfo(blockOrder[2]);
            standTypeInfos[2].DoInit(blockOrder[2]);
            // Only the visible column is built in this frame; the coroutine builds the other four
            // one frame later.
            StartCoroutine(_DoInitStandTypeInfo1to4());
            Go2Immidate();//直接定位到相应英雄的目标上
        }
        else//选择某个具体英雄进来
        {
            // Example: a hero whose Attr maps to ICE gives column 3, and GoImmediate(3, 0) snaps
            // the camera to (2580, 0).
            int idx = getHeroInWhichArea(DKInventory.current.incomingHeroID);
            if (idx >= 0 && idx < 5)
            {
                standTypeInfos[idx] = generateStandTypeInfo(blockOrder[idx]);
                standTypeInfos[idx].DoInit(blockOrder[idx]);
                StartCoroutine(_DoInitStandTypeInfo1to4());
                GoImmediate(idx, currUpDown);//直接定位到相应英雄的目标上
                spriteList[idx].spriteName = highlightName[idx];
            }
        }
    }
    IEnumerator _DoInitStandTypeInfo1to4()
    {
        yield return null;
        for (int idx = 0; idx < 5; idx++)
        {
            // Skips the column that was already built by DoInitStandTypeInfo.
            if (standTypeInfos[idx] != null) continue;
            standTypeInfos[idx] = generateStandTypeInfo(blockOrder[idx]);
            standTypeInfos[idx].DoInit(blockOrder[idx]);
        }
    }

    bool checkIfHasSetHeroID()
    {
        if (DKInventory.current.incomingHeroID > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Maps the hero's Attr to a block type and then to a column; an unknown id falls back to
    /// column 2.
    /// </summary>
    int getHeroInWhichArea(int id)
    {
        HeroVO hvo = HeroVO.GetVO(id);
        if (hvo != null)
        {
            BLOCK_TYPE type = DKBlockGenerateCore.exchangeXKType2BlockType[hvo.Attr];
            return blocksOrder[type];
        }
        return 2;
    }


    DKStandTypeInfo generateStandTypeInfo(BLOCK_TYPE bt)
    {
        // Returns null if the pool gives nothing; the GameObject is named after the block type's
        // integer value.
        Transform t = PoolManager.Pools[C.INVENTORY_POOL_NAME].Spawn("StandTypeInfo");
        if (t != null)
        {
            t.parent = this.transform;
            t.localScale = new Vector3(1, 1, 1);
            t.localPosition = new Vector3(XPOS[blocksOrder[bt]], YPOS[0], 0);
            t.gameObject.name = ((int)bt).ToString();
            return t.GetComponent<DKStandTypeInfo>();
        }
        return null;
    }

    public bool hasMoveing()
    {
        return isMoveing;
    }

    void SetAllDark()
    {
        if (null == spriteList ||
            spriteList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < spriteList.Count; i++)
        {
            spriteList[i].spriteName = lowlightName[i];
        }
    }
    public void UpdateLeftRightDirBtn()
    {
        // Button 0 is hidden at column 0 and button 1 is hidden at column 4; both show in between.
        if (0 == currIdx)
        {
            leftrightBtn[0].SetActive(false);
            leftrightBtn[1].SetActive(true);
        }
        else if (4 == currIdx)
        {
            leftrightBtn[1].SetActive(false);
            leftrightBtn[0].SetActive(true);
        }
        else
        {
            leftrightBtn[0].SetActive(true);
            leftrightBtn[1].SetActive(true);
        }

        // Button 3 shows in the top row and button 2 shows in the bottom row.
        if (0 == currUpDown)
        {
            leftrightBtn[3].SetActive(true);
            leftrightBtn[2].SetActive(false);
        }
        else
        {
            leftrightBtn[3].SetActive(false);
            leftrightBtn[2].SetActive(true);
        }
    }
    void UpdateBottomState()
    {
        SetAllDark();
        spriteList[currIdx].spriteName = highlightName[currIdx];
    }

    /// <summary>
    /// Changes the selected column and the tabs without moving the camera.
    /// </summary>
    public void DoUpdateUI(int i)
    {
        currIdx = i;
        UpdateBottomState();
        UpdateLeftRightDirBtn();
    }
    void OnImmediateMoveComplete()
    {
        isClickBeBroke = false;
        isMoveing = false;
    }

    public void Go(int i, int j)
    {
        // Navigation only happens when both panels exist and neither is open; otherwise the press
        // closes the open panel, the diamond panel first if both are open.
        if (detailPanelGO != null && needDiamondPanelGO != null &&
            !detailPanelGO.activeSelf && !needDiamondPanelGO.activeSelf // 用户没有详细信息窗口有弹出且用户没有金钱不足信息窗口弹出
            )
        {
            isClickBeBroke = true;//当用户点击方向按钮之后就设定为真
            if (currIdx != i)
            {

                isMoveing = true;
                SetAllDark();
                ChangeBackgroundFromTo(currIdx, i);
                currIdx = i;
                spriteList[i].spriteName = highlightName[i];

                Vector3 targetPos = standTypeInfos[i].transform.localPosition;

                // Example: column 1 with j = 1 gives target (860, -1272); with j = 0 the target y
                // is reset to 0.
                if (1 == j)
                {
                    targetPos.y -= getHeight();
                }
                else if (0 == j) targetPos.y = 0;

                // A 0.5 s tween; OnMoveComplete clears isMoveing and isClickBeBroke when it ends.
                _camera.transform.DOLocalMove(targetPos, 0.5f, false).SetAs(tParms).OnComplete(OnMoveComplete);
            }
            else
            {
                // Same column, different row: only the vertical move is made, and currUpDown is
                // updated.
                if (currUpDown != j)
                {
                    isMoveing = true;
                    currUpDown = j;
                    Vector3 targetPos = standTypeInfos[i].transform.localPosition;
                    if (1 == j)
                    {
                        targetPos.y -= getHeight();
                    }
                    else if (0 == j) targetPos.y = 0;

                    _camera.transform.DOLocalMove(targetPos, 0.5f, false).SetAs(tParms).OnComplete(OnMoveComplete);
                }
            }
            UpdateLeftRightDirBtn();
        }
		else if (detailPanelGO != null && detailPanelGO.activeSelf && !needDiamondPanelGO.activeSelf)//用户详细信息窗口弹出，而且没有金钱不足窗口弹出
		{
			detailInfo.OnCloseTouch();
		}
        else if (detailPanelGO != null && detailPanelGO.activeSelf && needDiamondPanelGO.activeSelf)//用户详细信息窗口弹出，金钱不足窗口弹出
		{
			needDiamondPanelGO.GetComponent<DKNeedDiamond>().DoClose();
		}
    }

    /// <summary>
    /// Same logic as Go, but the camera snaps into place; the move flags are cleared 0.8 s later by
    /// Invoke, and the call does nothing while a panel is open.
    /// </summary>
    public void GoImmediate(int i, int j)
    {
        if (detailPanelGO != null && needDiamondPanelGO != null && !detailPanelGO.activeSelf && !needDiamondPanelGO.activeSelf)
        {
            isClickBeBroke = false;
            if (currIdx != i)
            {
                isMoveing = true;
                SetAllDark();
                ChangeBackgroundFromTo(currIdx, i);
                currIdx = i;
                spriteList[i].spriteName = highlightName[i];
                Vector3 targetPos = standTypeInfos[i].transform.localPosition;
                if (1 == j)
                {
                    targetPos.y -= getHeight();
                }
                else if (0 == j) targetPos.y = 0;
                _camera.transform.localPosition = targetPos;
                Invoke("OnImmediateMoveComplete", 0.8f);
            }
            else
            {
                if (currUpDown != j)
                {
                    isMoveing = true;
                    currUpDown = j;
                    Vector3 targetPos = standTypeInfos[i].transform.localPosition;
                    if (1 == j)
                    {
                        targetPos.y -= getHeight();
                    }
                    else if (0 == j) targetPos.y = 0;
                    _camera.transform.localPosition = targetPos;
                    Invoke("OnImmediateMoveComplete", 0.8f);
                }
            }
            UpdateLeftRightDirBtn();
        }

    }

    // 背景图按各英雄属性切换，切换的时候用这个
    void ChangeBackgroundFromTo(int from, int to)
    {
        if (backgroundGO != null)
        {
            // Cached on first use; sprite 0 is the background shown now and sprite 1 is the
            // incoming one.
            if (backgroundSprites == null)
            {
                backgroundSprites = backgroundGO.GetComponents<UISprite>();
            }
            backgroundSprites[1].spriteName = bkName[to];
            // Restarting the coroutine by name keeps only one fade running, even when the user
            // switches columns quickly.
            StopCoroutine("ChangeBackgroundAnimation");
            StartCoroutine("ChangeBackgroundAnimation");
        }
    }
    /// <summary>
    /// Each frame, sprite 0 loses Time.deltaTime of alpha and sprite 1 gains the same, so a full
    /// fade takes about one second. At the end, sprite 0 takes the new name and is made fully
    /// opaque again, ready for the next switch.
    /// </summary>
    IEnumerator ChangeBackgroundAnimation()
    {
        while(true)
        {
            yield return new WaitForEndOfFrame();
            backgroundSprites[0].alpha -= Time.deltaTime;
            backgroundSprites[1].alpha = 1 - backgroundSprites[0].alpha;
            if(backgroundSprites[0].alpha <= 0)
            {
                backgroundSprites[0].spriteName = backgroundSprites[1].spriteName;
                backgroundSprites[0].alpha = 1;
                backgroundSprites[1].alpha = 0;
                break;
            }
        }
    }
    
    void OnMoveComplete()
    {
        DKUtils.DKPrint("=========================MoveCOmplete==============================");
        isMoveing = false;
        isClickBeBroke = false;
        // Kills any tween still on the camera so that a later move starts clean.
        _camera.transform.DOKill(false);
    }

    /// <summary>
    /// Level thresholds: below 5 gives 0 stars, 5 to 9 gives 1, 10 to 19 gives 2, and 20 or more
    /// gives 3; for example, level 12 gives 2.
    /// </summary>
    public int getStarNumByLevel(int level)
    {
        if (level < 5) return 0;
        if (level < 10) return 1;
		if (level < 20) return 2;
		if (level >= 20)  return 3;
        return 0;
    }

    /// <summary>
    /// Keeps the current row; an index outside 0..4 is ignored.
    /// </summary>
    public void Go(int idx)
    {
        if (detailPanelGO != null && needDiamondPanelGO != null && !detailPanelGO.activeSelf && !needDiamondPanelGO.activeSelf)
        {
            switch (idx)
            {
                case 0:
                    Go(0, currUpDown);
                    break;
                case 1:
                    Go(1, currUpDown);
                    break;
                case 2:
                    Go(2, currUpDown);
                    break;
                case 3:
                    Go(3, currUpDown);
                    break;
                case 4:
                    Go(4, currUpDown);
                    break;
                default: break;
            }
        }
    }
    public void Go0()
    {
        Go(0, currUpDown);
    }
    public void Go1()
    {
        Go(1, currUpDown);
    }
    public void Go2()
    {
        Go(2, currUpDown);
    }
    public void Go2Immidate()
    {
        GoImmediate(2, currUpDown);
    }
    public void Go3()
    {
        Go(3, currUpDown);
    }
    public void Go4()
    {
        Go(4, currUpDown);
    }
    /// <summary>
    /// GoLeft moves to the next higher column and GoRight to the next lower one; both stop at the
    /// edges and while a detail view is shown.
    /// </summary>
    public void GoLeft()
    {
        if (currIdx >= 4) return;
        if (null == current || current.isDetailShow) return;
        Go(currIdx + 1, currUpDown);
    }
    public void GoRight()
    {
        if (currIdx <= 0) return;
        if (null == current || current.isDetailShow) return;
        Go(currIdx - 1, currUpDown);
    }
    /// <summary>
    /// Row 0 is the top and row 1 the bottom; GoUp and GoDown refuse to go past either.
    /// </summary>
    public void GoUp()
    {
        if (currUpDown <= 0) return;
        if (null == current || current.isDetailShow) return;
        Go(currIdx, currUpDown - 1);
    }
    public void GoDown()
    {
        if (currUpDown >= 1) return;
        if (null == current || current.isDetailShow) return;
        Go(currIdx, currUpDown + 1);
    }

    /// <summary>
    /// A count of 0 or less hides the badge and 1 to 8 shows "No_" plus the count; 9 or more leaves
    /// the badge as it is.
    /// </summary>
    public void SetTypeNum(BLOCK_TYPE bt, int num)
    {
        if (null == blockNums)
        {
            return;
        }
        if (num <= 0)
        {
            blockNums[blocksOrder[bt]].gameObject.SetActive(false);
        }
        else if (num < 9)
        {
            blockNums[blocksOrder[bt]].gameObject.SetActive(true);
            blockNums[blocksOrder[bt]].spriteName = "No_" + num;
        }
    }


    /// <summary>
    /// Raises the level by one, capped at DKUtils.MaxHeroLevel; it returns false when the cap was
    /// hit.
    /// </summary>
    bool Levelup(int id)
    {
        bool result = true;

        int curLevel = DKInitData.getHero(id).Level + 1;
        if (curLevel > DKUtils.MaxHeroLevel)
        {
            curLevel = DKUtils.MaxHeroLevel;
            result = false;
        }

        DKInitData.getHero(id).Level = curLevel;

        return result;
    }
    /// <summary>
    /// Deducts both Monster and Ultraman costs only when HeroLevelupIfEnough reports success.
    /// </summary>
    bool checkC1C2IsEnoughAndPay(int id)
    {
       bool result = DKUtils.HeroLevelupIfEnough(id);
       if (result)
       {
           GameModel.Instance.Monster -= DKUtils.GetHeroLevelupNeedMonster2(id);
           GameModel.Instance.Ultraman -= DKUtils.GetHeroLevelupNeedUltraman2(id);
       }
       return result;
    }
    /// <summary>
    /// 检查钱是不是足够，如果不够的话显示充钱的界面
    /// </summary>
    bool checkDiamondIsEnoughAndShow(int id)
    {
        // Always shows the diamond panel for the hero and returns true.
        bool result = true;
        if (result)
        {
            detailInfo.ShowDiamondUIToHideList();
            detailInfo.needDiamond.DoShow(id, detailInfo);
        }
        return true;
    }
    bool checkDiamondAndPay()
    {
        bool result = false;
        return result;
    }

    public void DoLevelUp(HeroData h)
    {
        if(null != h)
        {
            // The level before and after levelupHero are both read so that detailInfo can animate
            // the change from one to the other.
            isLeveluped = true;
            int curLevel = DKInitData.getHero(h.Id).Level;
            DKInitData.levelupHero(h.Id);
            int newLevel = DKInitData.getHero(h.Id).Level;
            detailInfo.DoTotalLevelFlow(curLevel, newLevel);
        }
    }

    /// <summary>
    /// Levels up with normal resources when they are enough; otherwise it shows the diamond panel.
    /// </summary>
    public void DoPrePayCheck(int id)
    {
        if (checkC1C2IsEnoughAndPay(id))
        {
            current.DoLevelUp(DKInitData.getHero(id));
        }
        else
        {
            checkDiamondIsEnoughAndShow(id);
        }
    }
}
