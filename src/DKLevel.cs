/*
 * Holds one battle level's layout grids and settings, and serves as the scene-wide level instance
 * through the static current, which Awake sets. DoLoadLevel fetches the level's text assets from
 * Resources by name and parses each comma-separated grid into an integer or string mask. It then
 * resets runtime data and copies the battle's block targets into levelData. Start fills block
 * spawn settings from tempBlockGroup and rebuilds the global per-level list when globalInfo asks
 * for it. Difficulty lookups read globalInfo, and the target helpers map battle target kinds to
 * block types through DKBlockGenerateCore tables.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class DKLevel : MonoBehaviour
{ // 每个关卡固定的数据，例如mask，怪物属性等。
    public class LevelOptions
    {
        public LevelOptions(){}
    }

    public class ForbidInfo
    {
        public int round;
        public bool isForbid = false;
    }

    /// <summary>
    /// The last DKLevel whose Awake ran; other components reach the level through it.
    /// </summary>
    static public DKLevel current;
    public List<DKBlockGroup> generateGroups;
    /// <summary>
    /// Raw grid files filled by the DoLoad methods. Each stays null when no resource exists at that
    /// path for the level name, and its parse step then does nothing.
    /// </summary>
    public TextAsset levelMaskText, standText, levelTopCoverText, levelBottomCoverText, levelObstacleText, levelInfoText;
    /// <summary>
    /// GetXYFromBlock reads this as [row, column].
    /// </summary>
    public DKBlock[,] blocks;
    /// <summary>
    /// Parsed grids indexed [column, row]. Row 0 holds the file's last line, so the first text line
    /// becomes the highest row.
    /// </summary>
    public int[,] levelMask, topCoverMask, bottomCoverMask, standMask;
    /// <summary>
    /// The obstacle grids use the opposite order, [row, column], with the same row flip.
    /// </summary>
    public int[,] levelObstacleMask;
    public string[,] levelObstacleMask2;
    public DKLevelData levelData;
    public DKGlobal globalInfo;
    public DKTempDamageList tempDamageList;
    public DKBlockGroup tempBlockGroup;
    public DKMoveLine moveLine;
    public int currLevel;
    /// <summary>
    /// These are defaults until a mask is parsed. Each mask parse overwrites both with its own line
    /// count and first-line width.
    /// </summary>
    public int cols = 5;
    public int rows = 5;
    public int normalStep = 5;
    public int floatStep = 5;


    /// <summary>
    /// Both properties are evaluated on every read. Each is null when globalInfo is missing or the
    /// level index is out of range.
    /// </summary>
    public DKGlobal.DifficultInfo currDiffInfo { get { return getCurrentDiffInfo(); } }
    public DKGlobal.DifficultInfo2 currDiffInfo2 { get { return getCurrentDiffInfo2(); } }
    /// <summary>
    /// Buckets the difficulty value by hundreds and clamps the result to 0 to 7. For example, 250
    /// gives 2 and 850 gives 8, clamped to 7. Integer division truncates toward zero, so -50 gives
    /// 0 and -150 gives -1, clamped to 0.
    /// </summary>
    public int currDiff
    {
        get
        {
            int d = globalInfo.currentDifficultValue / 100;
            if (d >= 8)
                d = 7;
            if (d < 0)
                d = 0;
            return d;
        }
    }

    public class DiamondProbData
    {
        public float btdp = 0;
        public float btpi = 0;
        public int btda = 1;

        public float edp = 0;
        public float epi = 0;
        public int eda = 1;

        public float ltdp = 0;
        public float ltpi = 0;
        public int ltda = 1;

        public bool isDrop = true;

        /// <summary>
        /// Each float goes back to 0 and each int back to 1. isDrop keeps its current value.
        /// </summary>
        public void Reset()
        {
            btdp = 0;
            btpi = 0;
            btda = 1;

            edp = 0;
            epi = 0;
            eda = 1;

            ltdp = 0;
            ltpi = 0;
            ltda = 1;
        }
    }


    public DiamondProbData diamondProbData = new DiamondProbData();
    public ForbidInfo forbidinfo = new ForbidInfo();
    

    /// <summary>
    /// Start follows Awake, so DKLocalInfo.current, which is set in its own Awake, is normally
    /// available to DoInit when both objects exist at scene load.
    /// </summary>
    void Start ()
    {
        DoInit ();
    }

    /// <summary>
    /// Every text asset is fetched before any parsing, and parsing finishes before DoResetAllData
    /// runs.
    /// </summary>
    public void DoLoadLevel (string levelname)
    {
        DoLoadStand (levelname);
        DoLoadTopCover (levelname);
        DoLoadBottomCover (levelname);
        DoLoadLevelMask (levelname);
        DoLoadObstacleMask (levelname);
        DoLoadLevelInfo (levelname);
        // Each parse rewrites rows and cols, and they run in the order level, top, bottom, stand.
        // The stand mask therefore sets the final size when it exists; otherwise the last present
        // one in that order does.
        DoInitLevelMask ();
        DoInitTopCoverMask ();
        DoInitBottomCoverMask ();
        DoInitStandMask ();
        // Obstacle cells are stored as trimmed text, not parsed to integers.
        DoInitLevelObstacleMask2 ();
        DoLoadLevelMissionData ();
        DoResetAllData ();
        DoDone ();
    }

    void DoDone ()
    {
        
    }

    /// <summary>
    /// Each loader maps the level name to its own fixed Resources folder. Resources.Load returns
    /// null for a missing asset.
    /// </summary>
    void DoLoadStand (string levelname)
    {
        standText = Resources.Load ("Data/Battle/Level/mask/l1/" + levelname) as TextAsset;
    }

    void DoLoadTopCover (string levelname)
    {
        levelTopCoverText = Resources.Load ("Data/Battle/Level/mask/cover/top/" + levelname) as TextAsset;
    }

    void DoLoadBottomCover (string levelname)
    {
        levelBottomCoverText = Resources.Load ("Data/Battle/Level/mask/cover/bottom/" + levelname) as TextAsset;
    }

    /// <summary>
    /// Clears levelData's runtime counters and reloads block targets from the battle model. It then
    /// zeroes every float chance so a new level starts without float spawns carried over from the
    /// last one.
    /// </summary>
    void DoResetAllData ()
    {
        if (levelData != null)
        {
            levelData.ResetAllRTData ();
            List<BattleTargetVO> targets = BattleModel.Instance.GetCurrentTargets ();
            if (targets != null && targets.Count > 0)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    int ktype = (int)targets [i].type;
                    // Only target kinds 1 to 5 are looked up in the conversion table; other kinds
                    // are skipped.
                    if (ktype > 5 || ktype < 1)
                        continue;
                    BLOCK_TYPE bt = DKBlockGenerateCore.exchangeXKType2BlockType [ktype];
                    int num = targets [i].num;
                    // If two targets map to the same block type, the later one's count wins.
                    if (!levelData.currLevelTarget.ContainsKey (bt))
                    {
                        levelData.currLevelTarget.Add (bt, num);
                    }
                    else
                    {
                        levelData.currLevelTarget [bt] = num;
                    }
                }
            }
        }
        if (tempBlockGroup != null && tempBlockGroup.groupsInfo != null)
        {
            for (int i = 0; i < tempBlockGroup.groupsInfo.Count; i++)
            {
                tempBlockGroup.groupsInfo[i].floatChance = 0;
            }
        }
        // globalInfo must be set here, since it is not checked. All four float probabilities of
        // every difficulty entry are zeroed.
        for (int i = 0; i < globalInfo.difficultLevel.Count; i++)
        {
            globalInfo.difficultLevel [i].greaterConst.floatProb = 0;
            globalInfo.difficultLevel [i].lessConst.floatProb = 0;
            globalInfo.difficultLevel [i].greaterRand.floatProb = 0;
            globalInfo.difficultLevel [i].lessRand.floatProb = 0;
        }
    }

    void DoLoadLevelMissionData ()
    {
    }

    void DoLoadLevelMask (string levelname)
    {
        levelMaskText = Resources.Load ("Data/Battle/Level/mask/level/" + levelname) as TextAsset;
    }

    void DoLoadObstacleMask (string levelname)
    {
        levelObstacleText = Resources.Load ("Data/Battle/Level/mask/obstacle/" + levelname) as TextAsset;
    }

    void DoLoadLevelInfo (string levelname)
    {
        levelInfoText = Resources.Load ("Data/Battle/Level/mask/info/" + levelname) as TextAsset;
    }

    /// <summary>
    /// Seeds DKLocalInfo's random block settings from tempBlockGroup, then rebuilds
    /// globalInfo.levelsData from the GateVO list if it is flagged for reset.
    /// </summary>
    void DoInit ()
    {//默认值
        if (tempBlockGroup != null && DKLocalInfo.current != null)
        {
            // Index i pairs the i-th local random entry with the i-th group. Entries past the
            // group count keep their previous values.
            for (int i = 0; i < DKLocalInfo.current.info.blocksRandom.Count; i++)
            {
                if (i >= tempBlockGroup.groupsInfo.Count)
                {//GALAXY-ANDROID bug：没有第一个blockgroup
                    break;
                }
                DKLocalInfo.current.info.blocksRandom [i].baseProb = tempBlockGroup.groupsInfo [i].spawnChance;
                DKLocalInfo.current.info.blocksRandom [i].maxAmount = tempBlockGroup.groupsInfo [i].maxCount;
                DKLocalInfo.current.info.blocksRandom [i].currentAmount = 0;
            }
        }

        // 初始化数据
        if (globalInfo != null && globalInfo.levelsDataNeedReset)
        {
            // The flag is cleared first, so later Start calls skip the rebuild until something
            // sets it again.
            globalInfo.levelsDataNeedReset = false;
            if (globalInfo.levelsData == null)
            {
                globalInfo.levelsData = new List<DKLevelData2>();
            }
            // The list is cleared even when freshly created, so afterwards it mirrors the GateVO
            // list in order.
            globalInfo.levelsData.Clear ();
            var vos = GateVO.GetVOList();
            foreach (var vo in vos) {
                DKLevelData2 ld = new DKLevelData2();
                ld.id = vo.Id;
                ld.value = vo.Value;
                ld.step = vo.Move;
                globalInfo.levelsData.Add(ld);
            }
        }
    }

    /// <summary>
    /// Converts the block type to a target kind through exchangeBlockType and returns the count of
    /// the first target of that kind. It returns 0 when the type has no mapping or no target
    /// matches.
    /// </summary>
    public int GetCurrentAmountBlockByType (BLOCK_TYPE type)
    {
        if (DKBlockGenerateCore.exchangeBlockType.ContainsKey (type))
        {
            int kType = DKBlockGenerateCore.exchangeBlockType [type];
            for (int i = 0; i < BattleModel.Instance.GetCurrentTargets ().Count; i++)
            {
                if ((int)BattleModel.Instance.GetCurrentTargets () [i].type == kType)
                {
                    return BattleModel.Instance.GetCurrentTargets () [i].num;
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Runs before any Start, so current is available early. levelData must already be assigned,
    /// because it is dereferenced without a check.
    /// </summary>
    void Awake ()
    {
        current = this;
        levelData.ResetAllRTData ();
    }

    /// <summary>
    /// Every cell is preset to -1, so cells missing from a short line stay -1. Example: the text
    /// "1,2\n3,4" gives cols 2 and rows 2, with levelMask[0,1]=1 and levelMask[0,0]=3.
    /// </summary>
    void DoInitLevelMask ()
    {
        if (levelMaskText != null)
        {
            string[] strs = levelMaskText.text.Split ('\n');
            rows = strs.Length;
            // Width is taken from the first line.
            cols = strs [0].Split (',').Length;
            levelMask = new int[cols, rows];
            for (int j = 0; j < cols; j++)
            {
                for (int k = 0; k < rows; k++)
                {
                    levelMask [j, k] = -1;
                }
            }
            for (int i = 0; i < strs.Length; i++)
            {
                string[] strss = strs [i].Split (',');
                for (int j = 0; j < strss.Length; j++)
                {
                    if (strss [j] != null)
                    {
                        DKUtils.SafeRunFunction(()=>{
                        	// Lines are split on '\n' only, and Trim removes any leftover
                        	// whitespace around each cell before parsing.
                        	levelMask [j, strs.Length - 1 - i] = int.Parse(strss [j].Trim ());
                    	});
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the same layout and row flip as the level mask, but cells are not preset, so missing
    /// cells stay 0.
    /// </summary>
    void DoInitStandMask ()
    {
        if (standText != null)
        {
            string[] strs = standText.text.Split ('\n');
            rows = strs.Length;
            cols = strs [0].Split (',').Length;
            standMask = new int[cols, rows];
            for (int i = 0; i < strs.Length; i++)
            {
                string[] strss = strs [i].Split (',');
                for (int j = 0; j < strss.Length; j++)
                {
                    if (strss [j] != null)
                    {
                        DKUtils.SafeRunFunction(()=>{
                            standMask [j, strs.Length - 1 - i] = int.Parse (strss [j].Trim ());
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unset cells stay 0. A non-numeric cell is logged with its text, line index and column index,
    /// and is then left 0.
    /// </summary>
    void DoInitTopCoverMask ()
    {
        if (levelTopCoverText != null)
        {
            string[] strs = levelTopCoverText.text.Split ('\n');
            rows = strs.Length;
            cols = strs [0].Split (',').Length;
            topCoverMask = new int[cols, rows];
            for (int i = 0; i < strs.Length; i++)
            {
                string[] strss = strs [i].Split (',');
                for (int j = 0; j < strss.Length; j++)
                {
                    if (strss [j] != null)
                    {
                        try
                        {
                            topCoverMask [j, strs.Length - 1 - i] = int.Parse (strss [j].Trim ());
                        }
                        catch (System.FormatException e)
                        {
                            DKUtils.DKPrint ("[" + strss [j] + "]" + i + ":" + j);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A non-numeric cell is silently left 0.
    /// </summary>
    void DoInitBottomCoverMask ()
    {
        if (levelBottomCoverText != null)
        {
            string[] strs = levelBottomCoverText.text.Split ('\n');
            rows = strs.Length;
            cols = strs [0].Split (',').Length;
            bottomCoverMask = new int[cols, rows];
            for (int i = 0; i < strs.Length; i++)
            {
                string[] strss = strs [i].Split (',');
                for (int j = 0; j < strss.Length; j++)
                {
                    if (strss [j] != null)
                    {
                        try
                        {
                            bottomCoverMask [j, strs.Length - 1 - i] = int.Parse (strss [j].Trim ());
                        }
                        catch (System.FormatException e)
                        {
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds an integer obstacle grid indexed [row, column], flipped so the file's last line is
    /// row 0. Bad cells stay 0.
    /// </summary>
    void DoInitLevelObstacleMask ()
    {
        if (levelObstacleText != null)
        {
            string[] strs = levelObstacleText.text.Split ('\n');
            int r = strs.Length;
            int c = strs [0].Split (',').Length;
            levelObstacleMask = new int[r, c];
            for (int i = 0; i < strs.Length; i++)
            {
                string[] strss = strs [i].Split (',');
                for (int j = 0; j < strss.Length; j++)
                {
                    if (strss [j] != null)
                    {
                        try
                        {
                            levelObstacleMask [strs.Length - 1 - i, j] = int.Parse (strss [j].Trim ());
                        }
                        catch (System.FormatException e)
                        {
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps each obstacle cell as trimmed text in a [row, column] grid, flipped like the other
    /// masks.
    /// </summary>
    void DoInitLevelObstacleMask2 ()
    {
        if (levelObstacleText != null)
        {
            string[] strs = levelObstacleText.text.Split ('\n');
            int r = strs.Length;
            int c = strs [0].Split (',').Length;
            levelObstacleMask2 = new string[r, c];
            for (int i = 0; i < strs.Length; i++)
            {
                string[] strss = strs [i].Split (',');
                for (int j = 0; j < strss.Length; j++)
                {
                    if (strss [j] != null)
                    {
                        try
                        {
                            levelObstacleMask2 [strs.Length - 1 - i, j] = strss [j].Trim ();
                        }
                        catch (System.FormatException e)
                        {
                        }
                    }
                }
            }
        }
    }

    void Update ()
    {
        
    }

    public void DoWin ()
    {
       
    }

    public void DoFail ()
    {
       
    }

    /// <summary>
    /// Rejects an index outside the list, then looks for the entry whose lvl equals it. If none
    /// matches, it falls back to the entry at that position. Errors are logged and return null.
    /// </summary>
    DKGlobal.DifficultInfo getCurrentDiffInfo ()
    {
        if (globalInfo != null)
        {
            if (globalInfo.currentDifficultLevel < 0 || globalInfo.currentDifficultLevel >= globalInfo.difficultLevel.Count)
            {
                DKUtils.DKPrint ("CurrentDifficultLevel wrong");
                return null;
            }
            for (int i = 0; i < globalInfo.difficultLevel.Count; i++)
            {
                // A matching lvl wins even when it sits at another index.
                if (globalInfo.difficultLevel [i].lvl == globalInfo.currentDifficultLevel)
                {
                    return globalInfo.difficultLevel [i];
                }
            }
            return globalInfo.difficultLevel [globalInfo.currentDifficultLevel];
        }
        DKUtils.DKPrint ("CurrentDifficultLevel wrong");
        return null;
    }

    /// <summary>
    /// Indexes difficultLevel2 directly by position, with no lvl matching.
    /// </summary>
    DKGlobal.DifficultInfo2 getCurrentDiffInfo2 ()
    {
        if (globalInfo != null)
        {
            if (globalInfo.currentDifficultLevel < 0 || globalInfo.currentDifficultLevel >= globalInfo.difficultLevel2.Count)
            {
                DKUtils.DKPrint ("CurrentDifficultLevel wrong");
                return null;
            }
            return globalInfo.difficultLevel2 [globalInfo.currentDifficultLevel];
        }
        DKUtils.DKPrint ("CurrentDifficultLevel wrong");
        return null;
    }

    /// <summary>
    /// Scans rows and then columns for the same block instance and returns it as (column, row). It
    /// returns (-1, -1) when the block is absent.
    /// </summary>
    public Vector2 GetXYFromBlock (DKBlock block)
    {
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < cols; j++)
            {
                if (blocks [i, j] == block)
                {
                    return new Vector2 (j, i);
                }
            }
        }
        return new Vector2 (-1, -1);
    }

    /// <summary>
    /// Does the same target copy as DoResetAllData but without clearing first, so block types no
    /// longer targeted keep their old counts.
    /// </summary>
    public void RefreshLevelTargetData ()
    {
        List<BattleTargetVO> targets = BattleModel.Instance.GetCurrentTargets ();
        if (targets != null && targets.Count > 0)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                int ktype = (int)targets [i].type;
                if (ktype > 5 || ktype < 1)
                    continue;
                BLOCK_TYPE bt = DKBlockGenerateCore.exchangeXKType2BlockType [ktype];
                int num = targets [i].num;
                if (!levelData.currLevelTarget.ContainsKey (bt))
                {
                    levelData.currLevelTarget.Add (bt, num);
                }
                else
                {
                    levelData.currLevelTarget [bt] = num;
                }
            }
        }
    }

    /// <summary>
    /// Picks a target block type with equal odds in dictionary key order. Example: with 3 keys and
    /// ran 0.5, 0.5 / (1/3) = 1.5, which floors to 1 and selects the second key. It returns NONE
    /// when there are no targets.
    /// </summary>
    BLOCK_TYPE GetRandTargetType ()
    {
        RefreshLevelTargetData ();
        if (levelData.currLevelTarget != null && levelData.currLevelTarget.Count > 0)
        {
            float ran = Random.Range (0f, 1f);
            int middle = Mathf.FloorToInt (ran / (1f / levelData.currLevelTarget.Count));
            // With a single key the index is forced to 0, so a roll of exactly 1 still returns
            // that key.
            if (levelData.currLevelTarget.Count == 1)
                middle = 0;
            int j = 0;
            foreach (BLOCK_TYPE bt in   levelData.currLevelTarget.Keys)
            {
                if (middle == j)
                {
                    return bt;
                }
                j++;
            }
        }
        return BLOCK_TYPE.NONE;
    }

    /// <summary>
    /// Returns 0 for NONE, for example when GetRandTargetType found no targets, and for a block
    /// type that is not a current target.
    /// </summary>
    int GetTargetTypeAmount (BLOCK_TYPE bt)
    {
        if (levelData.currLevelTarget != null && bt != BLOCK_TYPE.NONE)
        {
            if (levelData.currLevelTarget.ContainsKey (bt))
            {
                return levelData.currLevelTarget [bt];
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns a fixed 50, regardless of level state.
    /// </summary>
    public int getDefaultHeroDamage(){
        return 50;
    }
}
