using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡事件（GateeventVO）：回合结束时放Boss技能，生成积木时换掉禁止的颜色、加入Boss的炸弹
/// </summary>
public class DKEventController
{
    Dictionary<string, DKBaseTriggle> triggles = new Dictionary<string, DKBaseTriggle>
    {
        { "BigFoot", new DKBigFootTriggle() },
        { "CoverBall", new DKCoverBallTriggle() },
        { "DamageBall", new DKDamageBallTriggle() },
        { "GenBomb", new DKGenBombTriggle() },
        { "LightBall", new DKLightBallTriggle() },
        { "NotGen", new DKNotGenTriggle() },
        { "Plier", new DKPlierTriggle() },
        { "Stone", new DKStoneTriggle() },
        { "WaterBall", new DKWaterBallTriggle() },
        { "WebBall", new DKWebBallTriggle() },
    };

    List<GateeventVO> getEvents(int bossIndex)
    {
        return GateeventVO.GetGateEvents(BattleModel.Instance.GateId, bossIndex);
    }

    /// <summary>
    /// 回合结束：到回合数的Boss技能
    /// </summary>
    public void OnTurnDone(int turn, int bossIndex)
    {
        foreach (GateeventVO e in getEvents(bossIndex))
        {
            if (triggles.ContainsKey(e.Type) && e.Type != "GenBomb" && turn % e.Turn == 0)
            {
                triggles[e.Type].DoExecute(e.Target.AsReadOnly());
            }
        }
    }

    /// <summary>
    /// 颜色（属性id）是不是被关卡禁止了
    /// </summary>
    public bool isForbid(int attr)
    {
        return getEvents(0).Exists(e => e.Type == "Forbid" && e.Target.Contains(attr));
    }

    /// <summary>
    /// 换成一个没有禁止的颜色（属性id）
    /// </summary>
    int getAllowedAttr()
    {
        List<int> allowed = new List<int>();
        for (int attr = 1; attr <= 5; attr++)
        {
            if (!isForbid(attr))
            {
                allowed.Add(attr);
            }
        }
        return allowed[Random.Range(0, allowed.Count)];
    }

    /// <summary>
    /// 开局生成积木前，换掉关卡禁止的颜色
    /// </summary>
    public void OnInitGenrateBlockForbidCheck(int[,] levelMask)
    {
        for (int x = 0; x < levelMask.GetLength(0); x++)
        {
            for (int y = 0; y < levelMask.GetLength(1); y++)
            {
                if (levelMask[x, y] >= 1 && levelMask[x, y] <= 5 && isForbid(levelMask[x, y]))
                {
                    levelMask[x, y] = getAllowedAttr();
                }
            }
        }
    }

    /// <summary>
    /// 补充积木前，换掉关卡禁止的颜色
    /// </summary>
    public void OnForbidCheck(List<BLOCK_TYPE> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            int attr;
            if (DKBlockGenerateCore.exchangeBlockType.TryGetValue(list[i], out attr) && isForbid(attr))
            {
                list[i] = DKBlockGenerateCore.exchangeXKType2BlockType[getAllowedAttr()];
            }
        }
    }

    /// <summary>
    /// 补充积木前，到回合数的Boss把炸弹加进要掉落的积木，每回合一次
    /// </summary>
    public void OnBlockGenCheck(List<BLOCK_TYPE> list, int round, int bossIndex)
    {
        foreach (GateeventVO e in getEvents(bossIndex))
        {
            if (e.Type == "GenBomb" && round % e.Turn == 0 && DKBlockBoard.current.lastBombGenTurn != round)
            {
                triggles[e.Type].DoExecute(e, list, round, bossIndex);
            }
        }
    }
}
