using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 工具：日志、英雄升级的消耗、Spine动画、棋盘上的积木
/// </summary>
public static class DKUtils
{
    public const int MaxHeroLevel = 20;

    public static void DKPrint(string message, string color = null)
    {
        Logger.Log(color == null ? message : "<color=" + color + ">" + message + "</color>");
    }

    /// <summary>
    /// 运行，出错只记日志
    /// </summary>
    public static void SafeRunFunction(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Logger.LogException(e);
        }
    }

    static InventoryVO nextLevel(HeroVO hero)
    {
        return InventoryVO.GetVO(hero.Level + 1);
    }

    /// <summary>
    /// 升下一级要的怪兽
    /// </summary>
    public static int GetHeroLevelupNeedMonster2(int heroId)
    {
        HeroVO hero = HeroVO.GetVO(heroId);
        return nextLevel(hero).Monster[hero.Quality - 1];
    }

    /// <summary>
    /// 升下一级要的奥特曼
    /// </summary>
    public static int GetHeroLevelupNeedUltraman2(int heroId)
    {
        HeroVO hero = HeroVO.GetVO(heroId);
        return nextLevel(hero).Ultraman[hero.Quality - 1];
    }

    /// <summary>
    /// 升下一级还缺的怪兽
    /// </summary>
    public static int GetHeroLevelupNeedMonster(int heroId)
    {
        return Mathf.Max(0, GetHeroLevelupNeedMonster2(heroId) - GameModel.Instance.Monster);
    }

    /// <summary>
    /// 升下一级还缺的奥特曼
    /// </summary>
    public static int GetHeroLevelupNeedUltraman(int heroId)
    {
        return Mathf.Max(0, GetHeroLevelupNeedUltraman2(heroId) - GameModel.Instance.Ultraman);
    }

    /// <summary>
    /// 缺的材料用钻石补，一个一钻
    /// </summary>
    public static int GetHeroLevelUpNeedDamond(int heroId)
    {
        return GetHeroLevelupNeedMonster(heroId) + GetHeroLevelupNeedUltraman(heroId);
    }

    public static bool HasEnoughResToLevelupHero(int heroId)
    {
        return HeroVO.GetVO(heroId).Level < MaxHeroLevel && GetHeroLevelUpNeedDamond(heroId) == 0;
    }

    /// <summary>
    /// 材料够升级
    /// </summary>
    public static bool HeroLevelupIfEnough(int heroId)
    {
        return HasEnoughResToLevelupHero(heroId);
    }

    public static void TryToPlayAnimation(SkeletonAnimation skeleton, string animationName, bool loop = false)
    {
        if (skeleton != null)
        {
            skeleton.state.SetAnimation(0, animationName, loop);
        }
    }

    /// <summary>
    /// 换成另一个Spine资源并播放
    /// </summary>
    public static void ExchangeSkeletonAsset(SkeletonAnimation skeleton, string assetPath, string animationName, bool loop)
    {
        skeleton.skeletonDataAsset = Resources.Load<SkeletonDataAsset>(assetPath);
        skeleton.Reset();
        TryToPlayAnimation(skeleton, animationName, loop);
    }

    /// <summary>
    /// 签到奖励飞到它那种物品的地方（DKCheckInManager.gos），然后消失
    /// </summary>
    public static void CheckInUnityFly(Transform award, TweenCallback onDone)
    {
        int[] destIndex = { 1, 0, 3, 2 };
        Transform dest = DK.Hero.DKCheckInManager.current.gos[destIndex[DK.Data.DKCheckInData.current.GetItem()]].transform;
        award.DOMove(dest.position, DKBattlePool.current.commonData.checkInInfo.AwardFlyTime).OnComplete(() =>
        {
            UnityEngine.Object.Destroy(award.gameObject);
            onDone();
        });
    }

    /// <summary>
    /// 英雄界面里英雄身上这个星级的效果，以星级为名
    /// </summary>
    public static GameObject GetInventoryBodyEffect(int star)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load("HeroInventory/Prefabs/BodyEffect/" + star)) as GameObject;
        go.name = star.ToString();
        return go;
    }

    /// <summary>
    /// 英雄天赋图标的Spine
    /// </summary>
    public static SkeletonDataAsset GetTalentSkeletonDataAsset(int heroId)
    {
        return Resources.Load<SkeletonDataAsset>("HeroInventory/Prefabs/Talent/" + HeroVO.GetVO(heroId).Skill);
    }

    /// <summary>
    /// 积木的前后层次（本地z）：1 障碍条，3 地面
    /// </summary>
    public static float[] DisLvl = { 0, -0.5f, -1, 0.5f };

    static Camera _bbCamera, _uiCamera;

    /// <summary>
    /// 看棋盘（第9层）的相机
    /// </summary>
    public static Camera bbCamera { get { return _bbCamera != null ? _bbCamera : (_bbCamera = findCamera(9)); } }

    /// <summary>
    /// 看界面（第5层）的相机
    /// </summary>
    public static Camera uiCamera { get { return _uiCamera != null ? _uiCamera : (_uiCamera = findCamera(5)); } }

    static Camera findCamera(int layer)
    {
        foreach (Camera mCamera in Camera.allCameras)
        {
            if ((mCamera.cullingMask & (1 << layer)) != 0)
            {
                return mCamera;
            }
        }
        return null;
    }

    /// <summary>
    /// 棋盘上的位置在界面相机里的位置
    /// </summary>
    public static Vector3 getUIPosition(Vector3 v)
    {
        return uiCamera.ScreenToWorldPoint(bbCamera.WorldToScreenPoint(v));
    }

    /// <summary>
    /// 一个动作做完了，从等待列表里去掉
    /// </summary>
    public static void DoDone(int uid)
    {
        DKBlockManager.RemoveBlockActionInHandleList(uid);
    }

    public static GameObject GenBlockByName(string name)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load("Blocks/" + name)) as GameObject;
        go.name = name;
        DKBlock b = go.GetComponent<DKBlock>();
        int id;
        if (b != null && int.TryParse(name, out id) && BlocksVO.GetVO(id) != null)
        {
            b.data = BlocksVO.GetVO(id);
            b.selectInfo.hp = b.data.Hp;
            b.blockType = b.realBlockType = b.data.Type;
            b.talentSettings.talentType = b.data.Talent;
        }
        return go;
    }

    public static GameObject GenBlockByName(string name, Vector3 position, Quaternion rotation)
    {
        GameObject go = GenBlockByName(name);
        go.transform.position = position;
        go.transform.rotation = rotation;
        return go;
    }

    public static GameObject GenBlockByName(string name, Transform parent, Vector3 position, Quaternion rotation)
    {
        GameObject go = GenBlockByName(name, position, rotation);
        go.transform.parent = parent;
        return go;
    }

    public static GameObject GetRandTypeGrass(int x, int y)
    {
        return GenBlockByName("6", DKBlockManager.current.GetPositionWithXY(new Vector2(x, y)), Quaternion.identity);
    }

    public static GameObject GetRandTypeCityFloor(int x, int y)
    {
        return GenBlockByName("9", DKBlockManager.current.GetPositionWithXY(new Vector2(x, y)), Quaternion.identity);
    }

    public static GameObject GetRandTypeMarsFloor(int x, int y)
    {
        return GenBlockByName("16", DKBlockManager.current.GetPositionWithXY(new Vector2(x, y)), Quaternion.identity);
    }

    public static void ChangeLocalZ(Transform t, float z)
    {
        Vector3 p = t.localPosition;
        p.z = z;
        t.localPosition = p;
    }

    public static bool IsBlockOk(DKBlock b)
    {
        return b != null && b.data != null && !b.selectInfo.isDead;
    }

    /// <summary>
    /// 五种颜色的积木
    /// </summary>
    public static bool isNormalOrTalentBlock(DKBlock b)
    {
        return IsBlockOk(b) && (int)b.blockType < 5;
    }

    /// <summary>
    /// 消除了一个积木，对应颜色或宝石的目标减一
    /// </summary>
    public static void SubTargetNum(DKBlock b)
    {
        int type;
        if (DKBlockGenerateCore.exchangeBlockType.TryGetValue(b.blockType, out type))
        {
            int num = BattleModel.Instance.GetTargetNum((BattleTargetType)type);
            if (num > 0)
            {
                BattleModel.Instance.SetTargetNum((BattleTargetType)type, num - 1);
            }
        }
    }

    /// <summary>
    /// 随机一个可以消除的积木（不是 except），没有时 x 为 -1
    /// </summary>
    public static XY getRandCanClearBlock(XY except)
    {
        return getRandBlock(except, false);
    }

    /// <summary>
    /// 随机一个可以消除、上面没有覆盖物的积木，没有时 x 为 -1
    /// </summary>
    public static XY getRandCanClearCanCoverBlock(XY except)
    {
        return getRandBlock(except, true);
    }

    static XY getRandBlock(XY except, bool canCover)
    {
        List<XY> list = new List<XY>();
        for (int y = 0; y < DKLevel.current.rows; y++)
        {
            for (int x = 0; x < DKLevel.current.cols; x++)
            {
                DKBlock b = DKBlockManager.GetBlock(y, x);
                if (IsBlockOk(b) && b.data.Selectable && !b.isFly && (x != except.x || y != except.y) && !(canCover && b.parentSlot.hasTopCoverThing()))
                {
                    list.Add(new XY(x, y));
                }
            }
        }
        return list.Count > 0 ? list[UnityEngine.Random.Range(0, list.Count)] : new XY(-1, -1);
    }

    /// <summary>
    /// 炸一个格子：有覆盖物先炸覆盖物，否则炸积木
    /// </summary>
    public static void ExplosionBlock(int y, int x)
    {
        DKSlot slot;
        if (DKBlockManager.GetSlot(y, x, out slot))
        {
            DKBlock b = slot.hasTopCoverThing() ? slot.getTopCoverBlock() : slot.getData();
            DKBBaseAction action;
            if (b != null && DKBlockBoard.current.tryGetBlockAction(b.talentSettings.talentType, out action) && action.canExplosion(b))
            {
                b.bombDamageThisTurn = true;
                DKBlock.MarkTempDirty(b);
                b.Damage();
            }
        }
    }

    /// <summary>
    /// 炸格子四边的障碍条
    /// </summary>
    public static void ExplosionObstacle(int y, int x)
    {
        DKSlot slot;
        if (!DKBlockManager.GetSlot(y, x, out slot))
        {
            return;
        }
        DKBlock[,] h = DKBlockManager.current.obstaclesH, v = DKBlockManager.current.obstaclesV;
        DKBlock[] bars = { h[y, x], v[y, x], x > 0 ? h[y, x - 1] : null, y > 0 ? v[y - 1, x] : null };
        foreach (DKBlock bar in bars)
        {
            DKBBaseAction action;
            if (IsBlockOk(bar) && !bar.bombDamageThisTurn)
            {
                bar.bombDamageThisTurn = true;
                bar.Damage();
            }
        }
    }

    /// <summary>
    /// Boss放技能：播放技能动画，等 waitTime 后调 finish(uid)
    /// </summary>
    public static IEnumerator DoBossSkill(string id, Spine.AnimationState.CompleteDelegate complete, Action<int> finish, float waitTime)
    {
        int uid = DKID.id;
        DKBlockManager.AddBlockActionInHandleList(uid, "boss skill " + id);
        BattleHero enemy = DKBlockBoard.current.battleSceneControl.CurrentEnemy;
        if (enemy != null)
        {
            SkeletonAnimation ani = enemy.GetComponent<SkeletonAnimation>();
            ani.state.Complete += complete;
            TryToPlayAnimation(ani, id, false);
        }
        yield return new WaitForSeconds(waitTime);
        finish(uid);
    }

    /// <summary>
    /// 清掉上一回合的遮罩
    /// </summary>
    public static void InitBlockMask()
    {
        DKBlockBoard.current.SetBlockMask(false);
    }

    /// <summary>
    /// 去掉所有积木的护盾
    /// </summary>
    public static void ResetAllShield()
    {
        foreach (DKSlot s in DKBlockManager.Slots)
        {
            if (s != null && s.getData() != null)
            {
                s.getData().turnDamage = false;
            }
        }
    }

    /// <summary>
    /// 隐藏所有格子上的引导遮罩
    /// </summary>
    public static void DoHideAllTutorialMask()
    {
        foreach (DKSlot s in DKBlockManager.Slots)
        {
            if (s != null)
            {
                s.DoHideTutorialMask();
            }
        }
    }

    public static int GetXKType(MakeXKType type)
    {
        return (int)(type == MakeXKType.Monster ? ItemId.Monster : type == MakeXKType.Ultraman ? ItemId.Ultraman : ItemId.Gem);
    }

    /// <summary>
    /// 奖励按关卡的 BonusVO 掉怪兽、奥特曼或宝石，记到战斗奖励里
    /// </summary>
    public static void CaculateAward(DKBlock b)
    {
        BonusVO vo = BonusVO.GetVO(BattleModel.Instance.GateId);
        if (vo == null)
        {
            return;
        }
        float r = UnityEngine.Random.Range(0, 100f), sum = 0;
        int[] amounts = { vo.Monster, vo.Ultraman, vo.Gem };
        for (int i = 0; i < 3; i++)
        {
            sum += vo.Prob[i];
            if (r < sum)
            {
                BattleModel.Instance.AddReward(GetXKType((MakeXKType)i), amounts[i]);
                return;
            }
        }
    }

    /// <summary>
    /// 奖励像宝石一样跳起，飞到上方后消失
    /// </summary>
    public static void FlyLikeDiamond(Transform t)
    {
        t.DOJump(t.position + new Vector3(0, 3, 0), 1, 1, 0.8f).OnComplete(() => UnityEngine.Object.Destroy(t.gameObject));
    }
}
