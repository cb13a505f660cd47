using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 棋盘上的一个积木：颜色块、地面、障碍、覆盖物、站立物
/// </summary>
public class DKBlock : MonoBehaviour
{
    [Serializable]
    public class SelectInfo
    {
        public int hp = 1;
        public bool isDead;
    }

    [Serializable]
    public class TalentSettings
    {
        public TALENT_TYPE talentType = TALENT_TYPE.NONE;
    }

    [Serializable]
    public class JokerSettings
    {
        public bool isMove;
        public bool isExchange;
    }

    [Serializable]
    public class BombSettings
    {
        public int destroyAmount = 1;
        public bool isExplosion;
    }

    public int UID;
    public BlocksVO data;
    public BLOCK_TYPE blockType = BLOCK_TYPE.NONE;
    /// <summary>
    /// 攻击时算作的颜色
    /// </summary>
    public BLOCK_TYPE realBlockType = BLOCK_TYPE.NONE;
    public SelectInfo selectInfo = new SelectInfo();
    public TalentSettings talentSettings = new TalentSettings();
    public JokerSettings jokerSettings = new JokerSettings();
    public BombSettings bomb = new BombSettings();
    public List<string> damageAnimationNames;
    public SkeletonAnimation skeleAnimation;
    public DKSlot parentSlot;
    public DKSlot floorSlot;
    public bool bombDamageThisTurn;
    public bool clearDamageThisTurn;
    public bool turnDamage;
    public bool isFly;
    public bool isFall;
    public bool isGrow;
    public bool isBornFromOtherBlock;
    public bool willBeKill;
    public int liveturn;
    public float s1;
    int startAt = -1;
    bool removed;

    void Awake()
    {
        GenerateNewUID();
        if (skeleAnimation == null)
        {
            skeleAnimation = GetComponent<SkeletonAnimation>();
        }
    }

    public void GenerateNewUID()
    {
        UID = DKID.id;
    }

    /// <summary>
    /// 积木受一次伤害，血没了调 onDead，否则调 onDamaged
    /// </summary>
    public static void DamageBlock(DKBlock b, Action<DKBlock> onDead, Action<DKBlock> onDamaged)
    {
        b.selectInfo.hp--;
        if (b.selectInfo.hp <= 0)
        {
            onDead(b);
        }
        else
        {
            onDamaged(b);
        }
    }

    /// <summary>
    /// 积木所在的列要重新下落
    /// </summary>
    public static void MarkTempDirty(DKBlock b)
    {
        if (b.parentSlot != null)
        {
            DKBlockBoard.current.tempDirtyFlags.Add(b.getXY().x);
        }
    }

    public XY getXY()
    {
        return DKBlockManager.current.getGridXYBySlot(parentSlot);
    }

    public int getStartAt()
    {
        return startAt;
    }

    /// <summary>
    /// 第一次经历回合结束，记下当时的步数
    /// </summary>
    public void OnFirstTurn(int move)
    {
        startAt = move;
    }

    public void OnTurn()
    {
        liveturn++;
    }

    /// <summary>
    /// 被选中连线
    /// </summary>
    public void DoSelect(bool select)
    {
        transform.localScale = select ? Vector3.one * 1.15f : Vector3.one;
    }

    public void DoDisableSelectAnim()
    {
        DoSelect(false);
    }

    public void DoShake4()
    {
        transform.DOShakePosition(0.4f, 0.05f);
    }

    /// <summary>
    /// 提示时抖动，玩家正在连线时不抖
    /// </summary>
    public void DoShake4CheckTouch()
    {
        if (!DKBlockBoard.current.isUserTouchDown)
        {
            DoShake4();
        }
    }

    /// <summary>
    /// 连线消除：天赋动作先处理，再按积木规则消除，格子上的站立物受一次伤害
    /// </summary>
    public void DoClearup()
    {
        DKBBaseAction action;
        if (DKBlockBoard.current.tryGetBlockAction(talentSettings.talentType, out action))
        {
            action.DoClearup(this);
        }
        DKFuncHQ.current.Register(new DKClearupUnit(this) { ID = UID });
        if (parentSlot.hasStandBlock())
        {
            parentSlot.getStandBlock().Damage();
        }
    }

    /// <summary>
    /// 伤害上下左右会被旁边消除伤害的积木
    /// </summary>
    public void DamageAround()
    {
        XY xy = getXY();
        int[,] around = { { 0, 1 }, { 0, -1 }, { 1, 0 }, { -1, 0 } };
        for (int i = 0; i < 4; i++)
        {
            DKSlot slot;
            if (DKBlockManager.GetSlot(xy.y + around[i, 1], xy.x + around[i, 0], out slot))
            {
                DKBlock b = slot.hasTopCoverThing() ? slot.getTopCoverBlock() : slot.getData();
                DKBBaseAction action;
                if (DKUtils.IsBlockOk(b) && DKBlockBoard.current.tryGetBlockAction(b.talentSettings.talentType, out action) && action.canDamageByNear(b))
                {
                    b.clearDamageThisTurn = true;
                    b.Damage();
                }
            }
        }
    }

    /// <summary>
    /// 受一次伤害（天赋动作处理），血没了就死
    /// </summary>
    public void Damage()
    {
        DKBBaseAction action;
        if (DKBlockBoard.current.tryGetBlockAction(talentSettings.talentType, out action))
        {
            action.DoDamageIt(this, false);
        }
        if (selectInfo.isDead)
        {
            DoDeadAfterSecond(0.2f);
        }
    }

    public void DoDeadAfterSecond(float t)
    {
        DKBlockManager.AddBlockActionInHandleList(UID, "dead after second");
        StartCoroutine(deadAfterSecond(t));
    }

    IEnumerator deadAfterSecond(float t)
    {
        yield return new WaitForSeconds(t);
        OnDead();
        DKUtils.DoDone(UID);
    }

    /// <summary>
    /// 积木死亡：通知天赋动作（奖励积木掉奖励，会分裂的积木分出一个飞到别的积木上），离开格子，销毁
    /// </summary>
    public void OnDead()
    {
        if (removed)
        {
            return;
        }
        removed = true;
        selectInfo.isDead = true;
        DKBBaseAction action;
        if (DKBlockBoard.current.tryGetBlockAction(talentSettings.talentType, out action))
        {
            action.OnDestroy(this);
            if (data != null && data.DivType != 0)
            {
                DKBlockBoard.current.DoStartCoroutine(action.DoDivedeBlock2(this));
            }
        }
        if (parentSlot != null)
        {
            parentSlot.RemoveBlock(this);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// 被连锁引爆：像被消除一样发动天赋，再炸自己的格子
    /// </summary>
    public void OnExplosionBlock3()
    {
        DKBBaseAction action;
        if (DKBlockBoard.current.tryGetBlockAction(talentSettings.talentType, out action))
        {
            XY xy = getXY();
            action.DoClearup(this);
            action.ExplosionBlock(xy.y, xy.x);
        }
    }

    public void DoMakeAward()
    {
        DKUtils.CaculateAward(this);
    }

    /// <summary>
    /// 飞到 target 上并取代它，到达后调 complete(uid)
    /// </summary>
    public void DoFlyToTargetAsync(DKBlock target, Action<int> complete, int uid)
    {
        transform.DOMove(target.transform.position, 0.4f).OnComplete(() =>
        {
            DKSlot slot = target.parentSlot;
            target.OnDead();
            slot.setData(this);
            isFly = false;
            complete(uid);
        });
    }

    void OnMouseDown()
    {
        DKBlockBoard.current.OnBlockTouchDown(this);
    }

    void OnMouseEnter()
    {
        DKBlockBoard.current.OnBlockTouchEnter(this);
    }

    void OnMouseUp()
    {
        DKBlockBoard.current.OnBlockTouchUp();
    }
}
