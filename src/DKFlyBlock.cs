/*
 * Animates one block flying from the board, either straight to a target with a boss-hit effect or
 * in two chained jumps, and then removes the block. Start reads timing and ease settings from
 * DKBattlePool's shared common data and launches Fly1. Fly1 picks an ease by block type and builds
 * the DOTween motion, whose completion calls DestorySelf. Update counts down a timeout that also
 * calls DestorySelf, so whichever comes first ends the flight. Boss hits share a cooldown
 * timestamp on DKBlockBoard, and consecutive jumping blocks alternate their first hop through a
 * static counter on DKBlockBoard.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class DKFlyBlock : MonoBehaviour
{
    public BLOCK_TYPE blockType = BLOCK_TYPE.NONE;

    /// <summary>
    /// The straight move uses this as a local position and the jump path uses it as a world
    /// position, so it must be set in the space that matches isShowEffect.
    /// </summary>
    public Vector3 targetPosition = Vector3.zero;

    /// <summary>
    /// When true, the block moves straight at the target and may play the boss-hit effect on
    /// arrival; when false, it jumps twice and then just disappears.
    /// </summary>
    public bool isShowEffect;

    /// <summary>
    /// Ease presets indexed by getWhichPos: 0 for most blocks, 1 for wood and ice, 2 for rock and
    /// fire.
    /// </summary>
    TweenParams[] tweenParamsArray = new TweenParams[3];
    private TweenParams tParms1;
    private TweenParams tParms2;

    // 飞行所用时间
    float flyTime = 0.4f;

    //item hit boss的时候，超时多少秒消失
    float timeOut = 0.5f;
    // Use this for initialization
    void Start() {

        // Replaces the default timeout with the configured value before any Update runs the
        // countdown.
        timeOut = DKBattlePool.current.commonData.blockCommon.ballAttackFlyOutTime;

        tParms1 = new TweenParams().SetLoops(1).SetEase(DKBattlePool.current.commonData.blockCommon.ballAttackFlyEase);
        tweenParamsArray[0] = new TweenParams().SetLoops(1).SetEase(DKBattlePool.current.commonData.blockCommon.ballAttackFlyEase);
        tweenParamsArray[1] = new TweenParams().SetLoops(1).SetEase(DKBattlePool.current.commonData.blockCommon.ballAttackFlyEase_1);
        tweenParamsArray[2] = new TweenParams().SetLoops(1).SetEase(DKBattlePool.current.commonData.blockCommon.ballAttackFlyEase_2);

        Fly1();
    }

    /// <summary>
    /// Example: a FIRE block returns 2, so its second jump uses ballAttackFlyEase_2, while an
    /// unlisted type returns 0 and uses ballAttackFlyEase.
    /// </summary>
    int getWhichPos() {
        if (blockType == BLOCK_TYPE.ROCK || blockType == BLOCK_TYPE.FIRE) {
            return 2;
        }

        if (blockType == BLOCK_TYPE.WOOD || blockType == BLOCK_TYPE.ICE) {
            return 1;
        }
        return 0;
    }

    void Fly1() {
        tweenParamsArray[0] = new TweenParams().SetLoops(1).SetEase(DKBattlePool.current.commonData.blockCommon.ballAttackFlyEase);
        tweenParamsArray[1] = new TweenParams().SetLoops(1).SetEase(DKBattlePool.current.commonData.blockCommon.ballAttackFlyEase_1);
        tweenParamsArray[2] = new TweenParams().SetLoops(1).SetEase(DKBattlePool.current.commonData.blockCommon.ballAttackFlyEase_2);

        tParms1 = tweenParamsArray[getWhichPos()];
        // The straight move uses its own HitBoss ease whatever the block type.
        tParms2 = new TweenParams().SetLoops(1).SetEase(DKBattlePool.current.commonData.blockCommon.HitBossEase);

        
        if (isShowEffect) {
            transform.DOLocalMove(targetPosition, DKBattlePool.current.commonData.blockCommon.ballAttackFlyTime).SetAs(tParms2).OnComplete(DestorySelf);
        } else {
            // The shared counter is post-incremented, so successive blocks alternate: with TempNum
            // at 4 this block takes JumpFirstPoint1, and the next, at 5, takes JumpFirstPoint2.
            if (DKBlockBoard.TempNum++ % 2 == 0) {
                Sequence s = DOTween.Sequence();
                Vector3 temp = transform.position;
                temp +=DKBattlePool.current.commonData.blockCommon.JumpFirstPoint1;
                // The first hop goes, with one bounce, to an offset from the current world
                // position; the appended second hop then lands on targetPosition with the
                // type-specific ease.
                s.Append(transform.DOJump(temp, DKBattlePool.current.commonData.blockCommon.FirstJumpPower, 1, DKBattlePool.current.commonData.blockCommon.FirstJumpTime));

                s.Append(transform.DOJump(targetPosition, DKBattlePool.current.commonData.blockCommon.SecondJumpPower, 1,DKBattlePool.current.commonData.blockCommon.SecondJumpTime).SetAs(tParms1));
                s.OnComplete(DestorySelf);
            } else {
                Sequence s = DOTween.Sequence();
                Vector3 temp = transform.position;
                temp +=DKBattlePool.current.commonData.blockCommon.JumpFirstPoint2;
                s.Append(transform.DOJump(temp, DKBattlePool.current.commonData.blockCommon.FirstJumpPower, 1, DKBattlePool.current.commonData.blockCommon.FirstJumpTime));

                s.Append(transform.DOJump(targetPosition, DKBattlePool.current.commonData.blockCommon.SecondJumpPower, 1, DKBattlePool.current.commonData.blockCommon.SecondJumpTime).SetAs(tParms1));
                s.OnComplete(DestorySelf);
            }
        }
    }

    void DestorySelf() {
        // Deactivating the object first stops its Update, so the timeout cannot call this method
        // again while the effect below is still playing.
        gameObject.SetActive(false);
        if (isShowEffect) {
            // Real time since startup is compared with the board's last hit time, so a hit within
            // hitBossEffectInterval seconds of the previous one skips the sound, effect and shake
            // and is simply destroyed.
            if (DKBattlePool.current.commonData.battleCommon.hitBossEffectInterval < Time.realtimeSinceStartup - DKBlockBoard.current.lastBossHitTime ) {
                DKUtils.DKPrint("Bom!");
                DKSfx.HitBoss();
                DKBlockBoard.current.lastBossHitTime = Time.realtimeSinceStartup;

                // The effect comes from the battle pool and is placed under the same parent and at
                // the same local position as this block.
                GameObject obj = PoolManager.Pools[C.BATTLE_POOL_NAME].Spawn("wu").gameObject;
                obj.transform.parent = transform.parent;
                obj.transform.localPosition = transform.localPosition;

                // Destruction of this block waits until the spawned effect's animation completes;
                // the null checks cover the case where the object is already gone by then.
                obj.GetComponent<SkeletonAnimation>().state.Complete +=
                    (Spine.AnimationState d, int e, int f) => DKUtils.SafeRunFunction(() => {
                        if(gameObject!=null)
                        {
                            Destroy(gameObject);
                            if (this != null)
                        {
                                Destroy(this);
                            }
                        }
                    });
                DKUtils.TryToPlayAnimation(obj.GetComponent<SkeletonAnimation>(), "2", false);

                
                // The current enemy plays "shouchuang" once, State_Complete switches it to the
                // looping "daiji", and the screen shakes.
                if (DKBlockBoard.current.battleSceneControl.CurrentEnemy != null) {
                        SkeletonAnimation ani = DKBlockBoard.current.battleSceneControl.CurrentEnemy.GetComponent<SkeletonAnimation>();
                        if (ani != null) {
                            ani.state.Complete += State_Complete;
                            DKUtils.TryToPlayAnimation(ani, "shouchuang", false);

                            BattleSceneControl.Current.ShakeScreen();
                        }
                }

            } else {
                Destroy(gameObject);
            }
        }else {
            if (gameObject != null) {
                Destroy(gameObject);
                if (this != null) {
                    Destroy(this);
                }
            }
        }
    }

    private void State_Complete(Spine.AnimationState state, int trackIndex, int loopCount) {
        if (state != null) {
            DKUtils.SafeRunFunction(() => {
                // Only a completion while track 0 holds "shouchuang" switches to "daiji"; the
                // handler then unsubscribes, so each subscription acts once.
                if ("shouchuang".Equals(state.GetCurrent(0).Animation.Name)) {
                    state.SetAnimation(0, "daiji", true);
                    state.Complete -= State_Complete;
                }
            });
        }
    }



    // Update is called once per frame
    void Update() {
        timeOut -= Time.deltaTime;
        // This fallback runs if the tween has not finished within timeOut seconds of scaled game
        // time.
        if (timeOut <= 0) {
            DestorySelf();
        }
    }

}
