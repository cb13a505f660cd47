/*
 * Runs per-block units through a registry keyed by unit ID. DKFuncHQ.Register stores a unit whose
 * ID is not yet present and calls its Start. Start executes the unit with End as the completion
 * callback, and End unregisters it again. DKClearupUnit runs a block's clear-up steps, with
 * delays, before completing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class DKBaseUnit
{
    protected DKBlock block;
    System.Action callBackComplete;
    public int ID = -1;

    public virtual void Start()
    {
        CoreExecute(End);
    }

    protected void CoreExecute(System.Action complete)
    {
        Execute(complete);
    }

    public virtual void Execute(System.Action complete)
    {
        if(complete != null)
        {
            complete();
        }
    }

    /// <summary>
    /// Exe1 to Exe4 each wait one frame and then start the next on DKBattlePool, so complete runs
    /// about four frames after Exe1 starts.
    /// </summary>
    public virtual IEnumerator Exe1(System.Action complete)
    {
        yield return null;
        DKBattlePool.current.StartCoroutine(Exe2(complete));
    }
    public virtual IEnumerator Exe2(System.Action complete)
    {
        yield return null;
        DKBattlePool.current.StartCoroutine(Exe3(complete));
    }
    public virtual IEnumerator Exe3(System.Action complete)
    {
        yield return null;
        DKBattlePool.current.StartCoroutine(Exe4(complete));
    }
    public virtual IEnumerator Exe4(System.Action complete)
    {
        yield return null;
        if (complete != null)
        {
            complete();
        }
    }

    public virtual void End()
    {
        DKFuncHQ.current.UnRegister(this);
    }

    public int GetID()
    {
        return ID;
    }
};

public class DKClearupUnit : DKBaseUnit
{
    public DKClearupUnit(DKBlock b)
    {
        block = b;
    }

    public override void End()
    {
        base.End();
    }

    /// <summary>
    /// After 0.2 s it applies the slot and board effects, then calls base.Execute, which invokes
    /// complete straight away.
    /// </summary>
    IEnumerator _DoClearup(DKBlock b, System.Action complete)
    {
        yield return new WaitForSeconds(0.2f);
        DKUtils.SafeRunFunction(delegate ()
        {
            b.parentSlot.DoShengcheng(b.blockType);
            b.DamageAround();
            DKBlock.MarkTempDirty(b);
            DKBlockBoard.current.SubDestoryBlockCount();
            b.DoDeadAfterSecond(0.4f);
        });
        base.Execute(complete);
    }

    public override void Execute(System.Action complete)
    {
        if (block.data.SelectKill)
        {
            block.clearDamageThisTurn = true;

            if (block.data.NearSelectKill)
            {
                block.DamageAround();
            }
            if (block.damageAnimationNames != null && block.damageAnimationNames.Count > 0)
            {
                DKUtils.TryToPlayAnimation(block.skeleAnimation, block.damageAnimationNames[0],false);
            }
            DKUtils.SubTargetNum(block);

            DKBlockBoard.current.StartCoroutine(_DoClearup(block, complete));
        }
    }
};

public class DKFuncHQ : MonoBehaviour
{
    /// <summary>
    /// Set in the constructor, so it refers to the most recently created instance.
    /// </summary>
    public static DKFuncHQ current;
    Dictionary<int, DKBaseUnit> units = new Dictionary<int, DKBaseUnit>();
    public DKFuncHQ()
    {
        current = this;
    }

    void Update()
    {
    }

    /// <summary>
    /// Duplicate IDs are ignored. Start can finish synchronously, as the base Execute does, and in
    /// that case End has already unregistered the unit before Register returns.
    /// </summary>
    public void Register(DKBaseUnit unit)
    {
        if(!units.ContainsKey(unit.GetID()))
        {
            units[unit.GetID()] = unit;
            unit.Start();
        }
    }

    public void UnRegister(DKBaseUnit unit)
    {
        units.Remove(unit.GetID());
    }

    void DoExecute()
    {
    }
};
