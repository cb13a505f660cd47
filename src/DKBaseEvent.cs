using System.Collections.Generic;

/// <summary>
/// 新手引导的一个事件，按回合和顺序执行
/// </summary>
public class DKBaseEvent
{
    public List<DKBaseEvent> container;

    public virtual void OnTurnStart2(int turn, int order)
    {
    }

    public virtual void OnTurnDone2(int turn, int order)
    {
    }

    public virtual void OnOrderStart(int turn, int order)
    {
    }

    public virtual void OnOrderDone(int turn, int order)
    {
    }

    public virtual void OnClose()
    {
    }

    public virtual void OnClearup()
    {
    }
}
