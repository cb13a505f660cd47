using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 棋盘的格子和积木的位置，等待中的积木动作，可连的积木
/// </summary>
public class DKBlockManager : MonoBehaviour
{
    public static DKBlockManager current;
    /// <summary>
    /// 格子 [行, 列]，第0行在最下面；没有格子的地方是 null
    /// </summary>
    public static DKSlot[,] Slots = new DKSlot[0, 0];
    static Dictionary<int, string> handleList = new Dictionary<int, string>();

    public DKCommonData commonData;
    /// <summary>
    /// 格子的边长
    /// </summary>
    public float blockSize = 0.7f;
    /// <summary>
    /// 有空格时强制补充积木
    /// </summary>
    public bool forceIn;
    public DKBlock[,] obstaclesH, obstaclesV;
    /// <summary>
    /// 统计：查找可连积木的次数和查过的格子数
    /// </summary>
    public int groupSearchCount, cellSearchCount;
    List<Vector2> hintBlocks = new List<Vector2>();

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// 按关卡的 mask 建格子（mask 小于0的地方没有格子）
    /// </summary>
    public void InitSlots()
    {
        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }
        int rows = DKLevel.current.rows, cols = DKLevel.current.cols;
        Slots = new DKSlot[rows, cols];
        obstaclesH = new DKBlock[rows, cols];
        obstaclesV = new DKBlock[rows, cols];
        for (int y = 0; y < rows; y++)
        {
            for (int x = 0; x < cols; x++)
            {
                if (DKLevel.current.levelMask[x, y] >= 0)
                {
                    GameObject go = Instantiate(Resources.Load("Battle/Scene/Slot")) as GameObject;
                    go.name = y + "_" + x;
                    go.transform.parent = transform;
                    go.transform.position = GetPositionWithXY(new Vector2(x, y));
                    Slots[y, x] = go.GetComponent<DKSlot>();
                }
            }
        }
        hintBlocks.Clear();
        ResetActionInHandleList();
    }

    public static bool GetSlot(int y, int x, out DKSlot slot)
    {
        slot = y >= 0 && x >= 0 && y < Slots.GetLength(0) && x < Slots.GetLength(1) ? Slots[y, x] : null;
        return slot != null;
    }

    public static DKBlock GetBlock(int y, int x)
    {
        DKSlot slot;
        return GetSlot(y, x, out slot) ? slot.getData() : null;
    }

    public static DKBlock getBlockByYX(int y, int x)
    {
        return GetBlock(y, x);
    }

    public static bool TryGetBlock(int y, int x, out DKBlock b)
    {
        b = GetBlock(y, x);
        return b != null;
    }

    public static void SetBlock(int y, int x, DKBlock b)
    {
        Slots[y, x].setData(b);
    }

    public static XY GetGridPosBySlot(DKSlot slot)
    {
        for (int y = 0; y < Slots.GetLength(0); y++)
        {
            for (int x = 0; x < Slots.GetLength(1); x++)
            {
                if (Slots[y, x] == slot)
                {
                    return new XY(x, y);
                }
            }
        }
        return new XY(-1, -1);
    }

    public XY getGridXYBySlot(DKSlot slot)
    {
        return GetGridPosBySlot(slot);
    }

    public Vector2 GetGridXYByBlock(DKBlock b)
    {
        XY xy = b.getXY();
        return new Vector2(xy.x, xy.y);
    }

    public static int getBlockX(DKBlock b)
    {
        return b.getXY().x;
    }

    public static int getBlockY(DKBlock b)
    {
        return b.getXY().y;
    }

    public Vector3 GetPositionWithXY(Vector2 xy)
    {
        return transform.position + new Vector3((xy.x - (DKLevel.current.cols - 1) / 2f) * blockSize, (xy.y - (DKLevel.current.rows - 1) / 2f) * blockSize, 0);
    }

    /// <summary>
    /// 竖着的障碍条：格子和右边格子之间
    /// </summary>
    public Vector3 GetObstacleVPositionWithXY(Vector2 xy)
    {
        return GetPositionWithXY(xy) + new Vector3(blockSize / 2, 0, 0);
    }

    /// <summary>
    /// 横着的障碍条：格子和上面格子之间
    /// </summary>
    public Vector3 GetObstacleHPositionWithXY(Vector2 xy)
    {
        return GetPositionWithXY(xy) + new Vector3(0, blockSize / 2, 0);
    }

    /// <summary>
    /// 两个相邻格子之间有没有障碍条
    /// </summary>
    public bool hasObstacleBetween(int y1, int x1, int y2, int x2)
    {
        int y = Mathf.Min(y1, y2), x = Mathf.Min(x1, x2);
        DKBlock bar = y1 == y2 ? obstaclesH[y, x] : obstaclesV[y, x];
        return DKUtils.IsBlockOk(bar);
    }

    public static bool AddBlockActionInHandleList(int uid, string info)
    {
        if (handleList.ContainsKey(uid))
        {
            return false;
        }
        handleList[uid] = info;
        return true;
    }

    public static void RemoveBlockActionInHandleList(int uid)
    {
        handleList.Remove(uid);
    }

    public static int GetBlockActionInHandleListCount()
    {
        return handleList.Count;
    }

    public static void ResetActionInHandleList()
    {
        handleList.Clear();
    }

    public bool hasNullBlock()
    {
        foreach (DKSlot s in Slots)
        {
            if (s != null && s.getData() == null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 能连成一条线的积木（最近一次找到的3个以上的一组）
    /// </summary>
    public List<Vector2> getHintBlocks()
    {
        return hintBlocks;
    }

    /// <summary>
    /// 这种颜色最大的一组相连积木的个数；提示为空时记下这一组
    /// </summary>
    public int MaxConnectCountAndHint(BLOCK_TYPE type)
    {
        List<Vector2> best = biggestGroup(type);
        if (hintBlocks.Count == 0 && best.Count >= 3)
        {
            hintBlocks.AddRange(best);
        }
        return best.Count;
    }

    public int MaxConnectCount(int type)
    {
        return biggestGroup((BLOCK_TYPE)type).Count;
    }

    List<Vector2> biggestGroup(BLOCK_TYPE type)
    {
        groupSearchCount++;
        List<Vector2> best = new List<Vector2>();
        bool[,] seen = new bool[Slots.GetLength(0), Slots.GetLength(1)];
        for (int y = 0; y < Slots.GetLength(0); y++)
        {
            for (int x = 0; x < Slots.GetLength(1); x++)
            {
                if (seen[y, x] || !canConnect(GetBlock(y, x), type))
                {
                    continue;
                }
                List<Vector2> group = new List<Vector2> { new Vector2(x, y) };
                seen[y, x] = true;
                for (int i = 0; i < group.Count; i++)
                {
                    cellSearchCount++;
                    int gx = (int)group[i].x, gy = (int)group[i].y;
                    foreach (XY n in new[] { new XY(gx + 1, gy), new XY(gx - 1, gy), new XY(gx, gy + 1), new XY(gx, gy - 1) })
                    {
                        if (GetBlock(n.y, n.x) != null && !seen[n.y, n.x] && canConnect(GetBlock(n.y, n.x), type) && !hasObstacleBetween(gy, gx, n.y, n.x))
                        {
                            seen[n.y, n.x] = true;
                            group.Add(new Vector2(n.x, n.y));
                        }
                    }
                }
                if (group.Count > best.Count)
                {
                    best = group;
                }
            }
        }
        return best;
    }

    /// <summary>
    /// 可以被选进这个颜色的连线（炸弹可以连进任何颜色）
    /// </summary>
    public static bool canConnect(DKBlock b, BLOCK_TYPE type)
    {
        return DKUtils.IsBlockOk(b) && b.data.Selectable && (b.blockType == type || b.blockType == BLOCK_TYPE.BOMB) && !b.parentSlot.hasTopCoverThing();
    }

    /// <summary>
    /// 没有可连的积木时重排
    /// </summary>
    public void NeedShuffle()
    {
        DKBBaseAction action;
        if (DKBlockBoard.current.tryGetAction(DKBlockBoard.ACTION_NAME_SHUFFLE, out action))
        {
            action.DoExecute();
        }
    }

    /// <summary>
    /// 一回合结束：告诉战斗这一轮珠子结束了
    /// </summary>
    public void DoBlockBoardDoneCall()
    {
        DKBlockBoard.current.battleSceneControl.BeadRoundOver();
    }
}
