using System.Collections.Generic;

/// <summary>
/// 关卡事件（Boss技能）：每回合结束时和生成积木时检查
/// </summary>
public class DKEventController
{
    /// <summary>
    /// 回合结束
    /// </summary>
    public void OnTurnDone(int turn, int bossIndex)
    {
    }

    /// <summary>
    /// 开局生成积木前，去掉关卡禁止的积木
    /// </summary>
    public void OnInitGenrateBlockForbidCheck(int[,] levelMask)
    {
    }

    /// <summary>
    /// 补充积木前，去掉关卡禁止的积木
    /// </summary>
    public void OnForbidCheck(List<BLOCK_TYPE> list)
    {
    }

    /// <summary>
    /// 补充积木前，加入Boss生成的积木
    /// </summary>
    public void OnBlockGenCheck(List<BLOCK_TYPE> list, int round, int bossIndex)
    {
    }
}
