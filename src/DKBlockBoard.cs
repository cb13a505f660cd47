using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using KaKaXiaoXiaoLe;
using UnityEngine;

/// <summary>
/// 棋盘：玩家连线、回合开始、积木下落和补充、棋盘的动作和界面
/// </summary>
public class DKBlockBoard : MonoBehaviour
{
    public const string ACTION_NAME_SHUFFLE = "shuffle";
    public const string ACTION_NAME_HINT = "hint";
    public const string ACTION_NAME_LOAD_LEVEL = "load level";
    public const string ACTION_NAME_CHECK_BOARD = "check block board";

    public static DKBlockBoard current;
    /// <summary>
    /// 攻击球轮流走两种路线
    /// </summary>
    public static int TempNum;

    public BattleSceneControl battleSceneControl;
    public DKFlowController flowController;
    /// <summary>
    /// 补充积木时按目标和难度选颜色
    /// </summary>
    public DKGenerateBlockGroup generateBlockGroup;
    /// <summary>
    /// 回合中挡住棋盘的遮罩
    /// </summary>
    public GameObject blockMaskPlane;
    public SpriteRenderer fingerRednerer;
    public SpriteRenderer tutorialUIRenderer;
    public SpriteRenderer blackMaskRenderer;
    public UILabel talkLabel;
    /// <summary>
    /// 积木每下落一格的秒数
    /// </summary>
    public float fallTimePerBlock = 0.08f;

    public bool isUserTouchDown;
    public bool canUserTouchDown;
    public bool isShuffle;
    public bool isBattleEnd;
    public bool isDead;
    public bool isFalling;
    public bool dkFlow;
    public bool pauseGrow;
    public bool everyExplosionAsAward;
    public bool isTutorialShow;
    public bool isForbidSelectOnFirstStart = true;
    public bool isPauseState;
    public bool hasDamageup;
    public bool hasClear;
    public BB_STATUS bbStatus;
    public float clearupStartTime;
    public float lastBossHitTime;
    public BLOCK_TYPE lastAtkBlockType = BLOCK_TYPE.NONE;
    public int lastBombGenTurn;
    /// <summary>
    /// 连线的档次 0-3，越长越高
    /// </summary>
    public int lastConnectLineCount;
    public int[] lastTypeAmount = new int[5];
    public HashSet<int> tempDirtyFlags = new HashSet<int>();
    public List<XY> talentPlaceHolder = new List<XY>();
    public DKGatherInfo gatherInfo;
    public DKDamageCaculate damageCaculate = new DKDamageCaculate();

    Dictionary<string, DKBBaseAction> actions = new Dictionary<string, DKBBaseAction>();
    Dictionary<TALENT_TYPE, DKBBaseAction> blockActions = new Dictionary<TALENT_TYPE, DKBBaseAction>();
    Dictionary<ATTACK_UI_TYPE, DKBaseUI> uiActions = new Dictionary<ATTACK_UI_TYPE, DKBaseUI>();
    DKEventController eventController = new DKEventController();
    List<DKSlot> selectSlots = new List<DKSlot>();
    BLOCK_TYPE selectType;
    int selectCount;
    int privateRound = 1;
    int destroyBlockCount;
    int fallingCount;
    bool needFixPosition;

    void Awake()
    {
        current = this;
        gatherInfo = ScriptableObject.CreateInstance<DKGatherInfo>();
        uiActions[ATTACK_UI_TYPE.ATTACK_QUALITY] = new DKAtkQualityUI();
        uiActions[ATTACK_UI_TYPE.ATTACK_STATUS] = new DKSkillUI();
        uiActions[ATTACK_UI_TYPE.PRE_DAMAGE] = new DKPreDamageUI();
        blockActions[TALENT_TYPE.NONE] = new DKBaseBlockAction();
        blockActions[TALENT_TYPE.FLAME] = new DKCheckFlameAction();
        blockActions[TALENT_TYPE.VBOMB] = new DKVBombAction();
        blockActions[TALENT_TYPE.BOMB] = new DKBombShapeAction();
        battleSceneControl.OnSceneInitComplete += OnBattleStart;
        battleSceneControl.OnBattleEnd += win => { isBattleEnd = true; };
        battleSceneControl.OnPauseStateChange += pause => { isPauseState = pause; };
    }

    void Start()
    {
        actions[C.ACTION_NAME_CLEAR_UP] = new DKClearupAction(ResetHintTime);
        actions[ACTION_NAME_SHUFFLE] = new DKShuffleAction(ResetHintTime);
        actions[ACTION_NAME_HINT] = new DKHintAction();
        actions[ACTION_NAME_LOAD_LEVEL] = new DKLoadLevelAction();
        actions[ACTION_NAME_CHECK_BOARD] = new DKCheckBlockBoardAction();
        SetBlockMask(false);

        LoadLevelData(BattleModel.Instance.GateId.ToString());
        DKBlockManager.current.InitSlots();
        generateBlockGroup.DoInit();
        generateBlockGroup.RefreshRandTarget2();
        actions[ACTION_NAME_LOAD_LEVEL].DoExecute();
        DKBlockManager.current.NeedShuffle();
        if (canUserTouchDown)
        {
            StartTutorial();
        }
    }

    /// <summary>
    /// 目标界面关闭后，玩家可以开始连线，新手引导开始（棋盘还没建好时等建好）
    /// </summary>
    void OnBattleStart()
    {
        canUserTouchDown = true;
        if (actions.ContainsKey(ACTION_NAME_LOAD_LEVEL))
        {
            StartTutorial();
        }
    }

    void StartTutorial()
    {
        DKTutorialCtl.current.LoadEvents(BattleModel.Instance.GateId);
        DKTutorialCtl.current.OnTurnDone(0);
    }

    /// <summary>
    /// 引导时只有手指经过的积木能连
    /// </summary>
    bool isTutorialMasked(DKBlock b)
    {
        return isTutorialShow && DKTutorialCtl.current.isMaskBlock(b);
    }

    void Update()
    {
        if (needFixPosition)
        {
            needFixPosition = false;
            MakeNewBlockDown();
        }
        if (isBattleEnd)
        {
            return;
        }
        actions[ACTION_NAME_HINT].OnUpdate();
        actions[ACTION_NAME_CHECK_BOARD].DoExecute();
        if (DKBlockManager.current.forceIn && !dkFlow)
        {
            DKBlockManager.current.forceIn = false;
            fillEmptySlots(true);
            MakeNewBlockDown();
        }
    }

    void ResetHintTime()
    {
        actions[ACTION_NAME_HINT].ResetTimeCount();
    }

    public void DoStartCoroutine(IEnumerator routine)
    {
        StartCoroutine(routine);
    }

    public bool tryGetAction(string name, out DKBBaseAction action)
    {
        return actions.TryGetValue(name, out action);
    }

    /// <summary>
    /// 积木天赋对应的动作，没有天赋的积木用基础动作
    /// </summary>
    public bool tryGetBlockAction(TALENT_TYPE type, out DKBBaseAction action)
    {
        return blockActions.TryGetValue(type, out action) || blockActions.TryGetValue(TALENT_TYPE.NONE, out action);
    }

    public bool tryToGetUIAction(ATTACK_UI_TYPE type, out DKBaseUI ui)
    {
        return uiActions.TryGetValue(type, out ui);
    }

    public DKEventController getEventController()
    {
        return eventController;
    }

    public int GetPrivateRound()
    {
        return privateRound;
    }

    public void NextPrivateRound()
    {
        privateRound++;
    }

    /// <summary>
    /// 读关卡的 mask 和数据
    /// </summary>
    public void LoadLevelData(string levelName)
    {
        DKLevel.current.DoLoadLevel(levelName);
    }

    #region 连线

    bool canSelect()
    {
        return canUserTouchDown && !dkFlow && !isBattleEnd && !isPauseState && !isShuffle && !isFalling;
    }

    public void OnBlockTouchDown(DKBlock b)
    {
        if (!canSelect())
        {
            return;
        }
        DKTutorialCtl.current.OnUserTouch();
        if (b.parentSlot == null || !DKUtils.isNormalOrTalentBlock(b) || !DKBlockManager.canConnect(b, b.blockType) || isTutorialMasked(b))
        {
            return;
        }
        isUserTouchDown = true;
        ResetHintTime();
        selectType = b.blockType;
        addSelect(b.parentSlot);
    }

    /// <summary>
    /// 手指移到积木上：回到上一个积木时退回，相邻同色（引导时在手指经过的路上）时连上，否则这条线断了
    /// </summary>
    public void OnBlockTouchEnter(DKBlock b)
    {
        if (!isUserTouchDown || selectSlots.Count == 0 || b.parentSlot == null)
        {
            return;
        }
        DKSlot last = selectSlots[selectSlots.Count - 1];
        if (selectSlots.Count > 1 && selectSlots[selectSlots.Count - 2] == b.parentSlot)
        {
            last.RemoveLineEffect();
            last.getData().DoSelect(false);
            selectSlots.RemoveAt(selectSlots.Count - 1);
            selectChanged();
            return;
        }
        if (selectSlots.Contains(b.parentSlot))
        {
            return;
        }
        XY a = b.getXY(), l = last.getData().getXY();
        if (DKBlockManager.canConnect(b, selectType) && !isTutorialMasked(b) && Mathf.Abs(a.x - l.x) + Mathf.Abs(a.y - l.y) == 1 && !DKBlockManager.current.hasObstacleBetween(a.y, a.x, l.y, l.x))
        {
            addSelect(b.parentSlot);
        }
        else
        {
            ResetSelectList2();
            selectChanged();
        }
    }

    /// <summary>
    /// 松开：3个以上（引导时是手指经过的全部积木）开始这一回合，否则什么也不发生
    /// </summary>
    public void OnBlockTouchUp()
    {
        if (!isUserTouchDown)
        {
            return;
        }
        isUserTouchDown = false;
        DKBaseUI ui;
        if (tryToGetUIAction(ATTACK_UI_TYPE.PRE_DAMAGE, out ui))
        {
            ui.DoHide();
        }
        if (selectSlots.Count >= Mathf.Max(3, isTutorialShow ? DKTutorialCtl.current.minSelectAmount : 0))
        {
            DKTutorialCtl.current.OnClearup();
            selectCount = selectSlots.Count;
            hasDamageup = damageCaculate.getDamageupBlockRaise() > 0;
            flowController.DoTurn();
        }
        else
        {
            ResetSelectList2();
            selectChanged();
        }
    }

    void addSelect(DKSlot slot)
    {
        selectSlots.Add(slot);
        slot.getData().DoSelect(true);
        slot.ShowLineEffect(true);
        DKSfx.ConnectLineSfx(selectSlots.Count);
        selectChanged();
    }

    /// <summary>
    /// 选中的积木变了：够3个时预览伤害，否则取消
    /// </summary>
    void selectChanged()
    {
        lastConnectLineCount = Mathf.Clamp((selectSlots.Count - 3) / 2, 0, 3);
        if (selectSlots.Count > 0)
        {
            DKTalentBar.current.ShowValue(selectType, selectSlots.Count);
        }
        else
        {
            DKTalentBar.current.backValueNotShow(selectType);
        }
        if (selectSlots.Count >= 3)
        {
            int attr = DKBlockGenerateCore.exchangeBlockType[selectType];
            battleSceneControl.SetAttackState(attr, selectSlots.Count, getDamage(selectType, selectSlots.Count), isImmune(attr));
            DKBaseUI ui;
            if (tryToGetUIAction(ATTACK_UI_TYPE.PRE_DAMAGE, out ui))
            {
                ui.DoShow();
            }
        }
        else
        {
            battleSceneControl.CancelAttack();
        }
    }

    public List<DKSlot> getSelectedSlots()
    {
        return new List<DKSlot>(selectSlots);
    }

    public void ResetSelectList2()
    {
        foreach (DKSlot s in selectSlots)
        {
            s.RemoveLineEffect();
            if (s.getData() != null)
            {
                s.getData().DoSelect(false);
            }
        }
        selectSlots.Clear();
    }

    #endregion

    #region 攻击

    /// <summary>
    /// 这种颜色的英雄每个积木的伤害，没有英雄时用默认伤害
    /// </summary>
    public int getHeroTypeMaxDamage(BLOCK_TYPE type)
    {
        int attr = DKBlockGenerateCore.exchangeBlockType[type];
        BattleHero hero = battleSceneControl.GetHeroList().Find(h => h.heroInfo.Attr == attr);
        return hero != null ? hero.heroInfo.Attack : DKLevel.current.getDefaultHeroDamage();
    }

    int getDamage(BLOCK_TYPE type, int count)
    {
        if (isImmune(DKBlockGenerateCore.exchangeBlockType[type]))
        {
            return 0;
        }
        return Mathf.RoundToInt(getHeroTypeMaxDamage(type) * count * (1 + 0.2f * lastConnectLineCount) * (1 + damageCaculate.getDamageupBlockRaise() / 100f));
    }

    bool isImmune(int attr)
    {
        BattleHero enemy = battleSceneControl.CurrentEnemy;
        return enemy != null && enemy.gateBossInfo != null && enemy.gateBossInfo.immuneList.Contains(attr);
    }

    public int getTotalHP()
    {
        int hp = 0;
        foreach (BattleHero enemy in battleSceneControl.GetEnemyList())
        {
            hp += enemy.HP;
        }
        return hp;
    }

    /// <summary>
    /// 这种颜色的英雄用这一回合消除的积木攻击Boss
    /// </summary>
    public void XK_DoAttack(BLOCK_TYPE type)
    {
        int attr = DKBlockGenerateCore.exchangeBlockType[type], damage = getDamage(type, selectCount);
        bool immune = isImmune(attr);
        battleSceneControl.SetAttackState(attr, selectCount, damage, immune);
        battleSceneControl.Attack(attr, selectCount, damage, immune);
    }

    #endregion

    #region 回合

    public void SetBlockMask(bool show)
    {
        blockMaskPlane.SetActive(show);
    }

    public bool isBlockMaskPlaneShow()
    {
        return blockMaskPlane.activeSelf;
    }

    public bool isTutorialUIShow()
    {
        return tutorialUIRenderer.gameObject.activeSelf;
    }

    public void SetDestroyBlockCount(int n)
    {
        destroyBlockCount = n;
    }

    public void SubDestoryBlockCount()
    {
        destroyBlockCount--;
    }

    /// <summary>
    /// 消除后掉落天赋，有掉落时返回 true
    /// </summary>
    public bool OnClearupDone2()
    {
        hasDamageup = false;
        hasClear = false;
        return DKTalentBar.current.AddValue(selectType, selectCount);
    }

    public void ChangeBlockStateByTurnDone(DKBlock b)
    {
        DKBBaseAction action;
        if (tryGetBlockAction(b.talentSettings.talentType, out action))
        {
            action.OnTurnDone(b);
            action.DoExecute(b);
        }
    }

    public void ChangeObstacleBarStateByTurnDone(int y, int x)
    {
        foreach (DKBlock bar in new[] { DKBlockManager.current.obstaclesH[y, x], DKBlockManager.current.obstaclesV[y, x] })
        {
            if (DKUtils.IsBlockOk(bar))
            {
                ChangeBlockStateByTurnDone(bar);
            }
        }
    }

    public GameObject GenerateBlock2(string prefab, Transform trans, int x, int y)
    {
        GameObject go = DKUtils.GenBlockByName(prefab, DKBlockManager.current.GetPositionWithXY(new Vector2(x, y)), Quaternion.identity);
        go.transform.parent = trans;
        DKBlockManager.Slots[y, x].setData(go.GetComponent<DKBlock>());
        return go;
    }

    #endregion

    #region 下落和补充

    /// <summary>
    /// 积木都移到自己的格子上
    /// </summary>
    public void SetNeedFixPosition(bool b)
    {
        needFixPosition = b;
    }

    /// <summary>
    /// 积木落进下面的空格，再从上面补充新积木
    /// </summary>
    public void MakeNewBlockDown()
    {
        int rows = DKBlockManager.Slots.GetLength(0), cols = DKBlockManager.Slots.GetLength(1);
        for (int x = 0; x < cols; x++)
        {
            for (int y = 0; y < rows; y++)
            {
                DKSlot slot = DKBlockManager.Slots[y, x];
                if (slot == null || slot.getData() != null)
                {
                    continue;
                }
                for (int y2 = y + 1; y2 < rows; y2++)
                {
                    DKSlot above = DKBlockManager.Slots[y2, x];
                    if (above == null)
                    {
                        continue;
                    }
                    if (DKBlockManager.current.hasObstacleBetween(y2 - 1, x, y2, x))
                    {
                        break;
                    }
                    DKBlock b = above.getData();
                    if (b != null)
                    {
                        if (b.data.CanFall && !b.isFly && !above.hasTopCoverThing())
                        {
                            above.RemoveBlock(b);
                            slot.setData(b);
                            slot.hasDropHere = true;
                        }
                        break;
                    }
                }
            }
        }
        fillEmptySlots(false);
        tempDirtyFlags.Clear();
        foreach (DKSlot s in DKBlockManager.Slots)
        {
            if (s != null && s.getData() != null && !s.getData().isFly)
            {
                fallTo(s.getData(), s.transform.position);
            }
        }
    }

    /// <summary>
    /// 上面能落进来的空格子补充新积木（force 时所有空格子都补）
    /// </summary>
    void fillEmptySlots(bool force)
    {
        int rows = DKBlockManager.Slots.GetLength(0), cols = DKBlockManager.Slots.GetLength(1);
        int[,] grid = new int[rows, cols];
        int amount = 0;
        for (int x = 0; x < cols; x++)
        {
            bool open = true;
            for (int y = rows - 1; y >= 0; y--)
            {
                DKSlot slot = DKBlockManager.Slots[y, x];
                grid[y, x] = -1;
                if (slot == null)
                {
                    continue;
                }
                if (slot.getData() == null && (open || force))
                {
                    grid[y, x] = 100 + amount++;
                }
                if (slot.getData() != null || (y > 0 && DKBlockManager.current.hasObstacleBetween(y - 1, x, y, x)))
                {
                    open = false;
                }
            }
        }
        if (amount == 0)
        {
            return;
        }
        generateBlockGroup.move = BattleModel.Instance.Move;
        generateBlockGroup.NeedRefreshTargetType();
        generateBlockGroup.RefreshTargetInfo();
        int[,] order = (int[,])grid.Clone();
        generateBlockGroup.DoFillList2(grid, amount);
        for (int x = 0; x < cols; x++)
        {
            int top = rows;
            for (int y = 0; y < rows; y++)
            {
                if (grid[y, x] >= 0 && grid[y, x] < 100)
                {
                    // 关卡事件最后检查过的积木（Boss的炸弹、换掉的禁止颜色）优先
                    BLOCK_TYPE type = (BLOCK_TYPE)grid[y, x], checkedType = generateBlockGroup.targetList[order[y, x] - 100];
                    if (checkedType > BLOCK_TYPE.FIRE || (type <= BLOCK_TYPE.FIRE && eventController.isForbid(DKBlockGenerateCore.exchangeBlockType[type])))
                    {
                        type = checkedType;
                    }
                    string prefab = BlocksVO.GetVOByType(type).Id.ToString();
                    GameObject go = GenerateBlock2(prefab, transform, x, y);
                    go.transform.position = DKBlockManager.current.GetPositionWithXY(new Vector2(x, top++));
                    DKUtils.ChangeLocalZ(go.transform, 2f);
                }
            }
        }
    }

    void fallTo(DKBlock b, Vector3 slotPosition)
    {
        Vector3 to = new Vector3(slotPosition.x, slotPosition.y, b.transform.position.z);
        float distance = Vector3.Distance(b.transform.position, to);
        if (distance < 0.01f)
        {
            return;
        }
        b.transform.DOKill();
        if (!b.isFall)
        {
            b.isFall = true;
            fallingCount++;
        }
        isFalling = true;
        b.transform.DOMove(to, fallTimePerBlock * distance / DKBlockManager.current.blockSize).SetEase(Ease.InQuad).OnComplete(() =>
        {
            b.isFall = false;
            if (--fallingCount <= 0)
            {
                isFalling = false;
            }
        });
    }

    #endregion
}
