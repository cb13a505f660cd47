using PathologicalGames;
using UnityEngine;

/// <summary>
/// 棋盘的一个格子：放一个积木，还可以有上层覆盖物、下层覆盖物和站立物
/// </summary>
public class DKSlot : MonoBehaviour
{
    public DKBlock standBlock;
    /// <summary>
    /// 这一回合有积木落到这里
    /// </summary>
    public bool hasDropHere;
    DKBlock data, topCover, bottomCover;

    public DKBlock getData()
    {
        return data;
    }

    /// <summary>
    /// 放入积木，积木按格子改名（格子名_积木名）
    /// </summary>
    public void setData(DKBlock b)
    {
        data = b;
        if (b != null)
        {
            b.parentSlot = this;
            b.name = name + "_" + (b.data != null ? b.data.Name : b.blockType.ToString());
        }
    }

    public DKBlock getTopCoverBlock()
    {
        return topCover;
    }

    public void setTopCover(DKBlock b)
    {
        topCover = b;
        if (b != null)
        {
            b.parentSlot = this;
        }
    }

    public bool hasTopCoverThing()
    {
        return topCover != null;
    }

    public void setBottomCover(DKBlock b)
    {
        bottomCover = b;
    }

    public bool hasStandBlock()
    {
        return standBlock != null;
    }

    public DKBlock getStandBlock()
    {
        return standBlock;
    }

    /// <summary>
    /// 积木死了，离开格子
    /// </summary>
    public void RemoveBlock(DKBlock b)
    {
        if (data == b)
        {
            data = null;
        }
        if (topCover == b)
        {
            topCover = null;
        }
        if (standBlock == b)
        {
            standBlock = null;
        }
    }

    /// <summary>
    /// 爆炸的烟雾和音效
    /// </summary>
    public void DoExplosion(bool sfx)
    {
        ShowExplosionSmoke();
        if (sfx)
        {
            DKSfx.Explosion();
        }
    }

    public void ShowExplosionSmoke()
    {
        Transform smoke = PoolManager.Pools[C.BATTLE_POOL_NAME].Spawn("wu");
        smoke.position = transform.position;
        DKUtils.TryToPlayAnimation(smoke.GetComponent<SkeletonAnimation>(), "2", false);
        MonoBehaviourAPIBridge.Invoke(arg => { if (smoke != null) PoolManager.Pools[C.BATTLE_POOL_NAME].Despawn(smoke); }, null, 1);
    }

    /// <summary>
    /// 消除的积木化成攻击球飞向Boss
    /// </summary>
    public void DoShengcheng(BLOCK_TYPE type)
    {
        BattleHero enemy = DKBlockBoard.current.battleSceneControl.CurrentEnemy;
        if (enemy == null)
        {
            return;
        }
        GameObject go = Instantiate(Resources.Load("Battle/Scene/FlyBlock")) as GameObject;
        go.transform.position = transform.position;
        DKFlyBlock fly = go.GetComponent<DKFlyBlock>();
        fly.blockType = type;
        fly.isShowEffect = true;
        Camera sceneCamera = GameObject.Find("Camera_Scene").GetComponent<Camera>();
        fly.targetPosition = DKUtils.bbCamera.ScreenToWorldPoint(sceneCamera.WorldToScreenPoint(enemy.transform.position));
    }

    /// <summary>
    /// 连线经过这里
    /// </summary>
    public void ShowLineEffect(bool show)
    {
        transform.Find("line").gameObject.SetActive(show);
    }

    public void RemoveLineEffect()
    {
        ShowLineEffect(false);
    }

    public void DoShowTutorialMask()
    {
        transform.Find("mask").gameObject.SetActive(true);
    }

    public void DoHideTutorialMask()
    {
        transform.Find("mask").gameObject.SetActive(false);
    }
}
