/*
 * Declares a DKBBaseAction subclass whose DoExecute override and coordinate overload have empty
 * bodies, so calling either changes nothing.
 */
using UnityEngine;

/// <summary>
/// 60001/2废弃，用DBombV DBombH代替 2016-12-08
/// </summary>
public class DKHBombAction : DKBBaseAction
{
    private int hLength = 5;

    public DKHBombAction()
    {
    }

    public override void DoExecute()
    {
    }

    public void DoExecute(int y, int x, int length=5)
    {
    }
}
