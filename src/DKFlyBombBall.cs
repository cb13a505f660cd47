/*
 * Flies a projectile to a target and then kills the DKBlock it was given, optionally granting a
 * random reward that is shown as a flying icon. FlyToTarget is the entry point: it may spend a
 * move, tweens the projectile, and triggers the slot explosion and any talent action.
 * BombTargetBlock then grants the award, kills the block and destroys the projectile, and after
 * that OnComplete fires. OnDestroy repeats the kill and award only while the block reference is
 * still set, so they happen once whether the flight finishes or the object is destroyed early.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System;
using System.Collections.Generic;
using PathologicalGames;

public class DKFlyBombBall : MonoBehaviour
{
    
    public AnimationCurve moveCurve;
    DKBlock b;
    bool award = false;
    private Camera _uiCamera;
    private Camera _bbCamera;
    public System.Action OnComplete;

    public List<string> awardSpriteNames = new List<string> { "cailiao1+", "cailiao2+", "zuanshi+", "yaoshi" };

    /// <summary>
    /// Caches the first camera whose culling mask includes layer 5 (mask bit 32). While no camera
    /// matches, it searches again on every call and returns null.
    /// </summary>
    private Camera uiCamera {
        get {
            if (_uiCamera == null) {
                foreach (Camera _c in Camera.allCameras) {
                    if ((_c.cullingMask & Mathf.RoundToInt(Mathf.Pow(2, 5))) != 0) {
                        _uiCamera = _c;
                        break;
                    }

                }
            }
            return _uiCamera;
        }
    }

    /// <summary>
    /// Same lookup as uiCamera, but for layer 9 (mask bit 512).
    /// </summary>
    private Camera bbCamera {
        get {
            if (_bbCamera == null) {
                foreach (Camera _c in Camera.allCameras) {
                    if ((_c.cullingMask & Mathf.RoundToInt(Mathf.Pow(2, 9))) != 0) {
                        _bbCamera = _c;
                        break;
                    }

                }
            }
            return _bbCamera;
        }
    }


    /// <summary>
    /// Projects the point through bbCamera to screen coordinates, then unprojects it with uiCamera
    /// at the same screen depth, so an object seen by uiCamera appears over the same spot.
    /// </summary>
    private Vector3 getUIPosition(Vector3 v) {
        Vector3 _pos_ui_screen = bbCamera.WorldToScreenPoint(v);
        Vector3 _pos_ui_world = uiCamera.ScreenToWorldPoint(_pos_ui_screen);
        return _pos_ui_world;
    }



    private void NewFlyComplete() {
        OnFlyToPos();
    }


    /// <summary>
    /// Progress grows each frame by the curve value at the elapsed time divided by 20, so it
    /// depends on frame count: with a curve that is constantly 1, the target is reached after 20
    /// frames.
    /// </summary>
    IEnumerator DKMoveTo(Vector3 from, Vector3 to) {
        float timeWeight = 0.0f;
        float distanceWeigth = 0.0f;
        while (true) {
            yield return new WaitForEndOfFrame();
            timeWeight += Time.deltaTime;
            distanceWeigth += moveCurve.Evaluate(timeWeight) / 20;

            transform.position = Vector3.Lerp(from, to, distanceWeigth);
            if (distanceWeigth >= 1) {
                OnFlyToPos();
                break;
            }
        }

    }


    // goon解体导弹发射出去
    public void FlyToTarget(Vector3 v, int step, float flyTime, DKBlock _b, bool _award = false, bool subMove = true) {
        this.b = _b;
        this.award = _award;
        // Spends one move from BattleModel unless subMove is false.
        if(subMove) {
            BattleModel.Instance.Move--;
        }
        // BombTargetBlock has to come after the explosion and talent steps, because it clears b
        // and destroys the projectile.
        transform.DOMove(v, flyTime).OnComplete(() => {
            DKUtils.SafeRunFunction(() => {
                if (this.b != null && this.b.parentSlot != null)
                    this.b.parentSlot.DoExplosion(true);

                DKBBaseAction action = null;
                if (DKBlockBoard.current.tryGetBlockAction(this.b.talentSettings.talentType, out action)) {
                    action.OnExplosionDead(this.b);
                }
            });
            BombTargetBlock();
            if (OnComplete != null) OnComplete();
        });
    }

    public void OnAward(int which, int amount) {
        GameObject go = PoolManager.Pools[C.BATTLE_POOL_NAME].Spawn(awardSpriteNames[which]).gameObject;
        go.transform.parent = b.transform.parent;
        go.transform.position = getUIPosition(b.transform.position);
        Transform c = go.transform.GetChild(0);
        SpriteRenderer spr = c.GetComponentInChildren<SpriteRenderer>();
        // The amount is clamped to 0–9 because it is shown by a single digit sprite loaded by name
        // from Battle/Image.
        if (amount > 9) amount = 9;
        if (amount < 0) amount = 0;
        spr.sprite = Resources.Load<Sprite>("Battle/Image/" + amount);
        spr.transform.localPosition = new Vector3(DKBattlePool.current.commonData.awardCommon.AwardNumberDifX, DKBattlePool.current.commonData.awardCommon.AwardNumberDifY, 0);

        // The icon starts at zero scale and grows to 0.15 over half a second.
        go.transform.localScale = Vector3.zero;
        go.transform.DOScale(0.15f, 0.5f);
        DKUtils.FlyLikeDiamond(go.transform);
    }

    void CaculateAward() {
        BonusVO vo = BonusVO.GetVO(BattleModel.Instance.GateId);
        float para = 0.0f;
        float basePara = 0.0f;
        float r = UnityEngine.Random.Range(0.0f, 1.0f);

        int awardIndex = 0;
        // Probabilities are cumulative percentages: with Prob 50, 30 and 20 the thresholds are
        // 0.5, 0.8 and 1.0, so r = 0.6 picks index 1. If r is below no threshold, index 0 is kept.
        for (int i = 0; i < 3; i++) {
            para = vo.Prob[i] / 100.0f + basePara;
            if (para > 1.0f) para = 1.0f;
            basePara = para;
            if (r < para) {
                awardIndex = i;
                break;
            }
        }

        // Each case shows the icon, adds the amount to GameModel's total and records it as a
        // battle reward.
        switch (awardIndex) {
            case 0:
                OnAward(awardIndex, vo.Monster);
                GameModel.Instance.Monster += vo.Monster;
                BattleModel.Instance.AddReward(DKUtils.GetXKType(MakeXKType.Monster), vo.Monster);
                break;
            case 1:
                OnAward(awardIndex, vo.Ultraman);
                GameModel.Instance.Ultraman += vo.Ultraman;
                BattleModel.Instance.AddReward(DKUtils.GetXKType(MakeXKType.Ultraman), vo.Ultraman);
                break;
            case 2:
                OnAward(awardIndex, vo.Gem);
                GameModel.Instance.Gem += vo.Gem;
                BattleModel.Instance.AddReward(DKUtils.GetXKType(MakeXKType.Gem), vo.Gem);
                break;
        }

    }


    void OnFlyToPos() {
        DKSfx.Explosion();
        BombTargetBlock();
        if (OnComplete != null) OnComplete();
    }

    void BombTargetBlock() {
        if (award && b != null) {
            CaculateAward();
        }

        if (b != null) {
            b.parentSlot.ShowExplosionSmoke();
            b.OnDead();
            // Clearing b before Destroy makes OnDestroy skip its repeat of this work.
            b = null;
        }
        Destroy(this.gameObject);
        Destroy(this);

        
    }

    /// <summary>
    /// Does the kill and award only when the projectile is destroyed before BombTargetBlock has
    /// cleared b.
    /// </summary>
    void OnDestroy() {
        if (award && b != null) {
            CaculateAward();
        }

        if (b != null) {
            b.parentSlot.ShowExplosionSmoke();
            b.OnDead();
            b = null;
        }

    }


}
