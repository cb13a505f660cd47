/*
 * Runs one board turn as a fixed chain of stages and then closes the turn out.
 * DKFlowController.DoTurn starts the clear-up stage. Each stage unit records its FLOW_TYPE on the
 * controller and does its board work in a coroutine hosted by the controller. The controller wires
 * the onComplete callbacks so clear-up leads to talent, talent to live block, live block to boss
 * skill and boss skill to AllDone. Stages poll DKBlockManager's block-action handle count until it
 * drops to zero, and a watchdog coroutine forces AllDone if a turn runs past the configured
 * timeout. The trigger classes mostly start DKUtils.DoBossSkill effects and pass a UID to
 * DKUtils.DoDone when they finish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Last stage of the chain. It reports the end of the turn to the tutorial and to the board's event
/// controller, waits for block actions to drain, drops new blocks and then completes.
/// </summary>
public class DKBossSkillFlow : DKBaseFlowUnit
{
    public DKBossSkillFlow(DKFlowController control)
    {
        ctl = control;
    }

    public override void DoTurn(int idx)
    {
        base.DoTurn(idx);
        ctl.flowIdx = FLOW_TYPE.BOSSSKILL;
        DKUtils.DKPrint("[+]DKBossSkillFlow start","yellow");
        // The work runs as a coroutine on the controller, so DoTurn returns at once and the next
        // stage starts only when onComplete fires.
        ctl.StartCoroutine(_DoTurn(idx));
    }

    IEnumerator _DoTurn(int idx)
    {
        yield return new WaitForSeconds(0.1f);
        DKUtils.SafeRunFunction(delegate ()
        {
            DKTutorialCtl.current.OnTurnDone(idx);
        });
        DKUtils.SafeRunFunction(delegate ()
        {
            // Besides the turn index, the event controller receives the battle scene's
            // CurrentBossIndex.
            DKBlockBoard.current.getEventController().OnTurnDone(idx, DKBlockBoard.current.battleSceneControl.CurrentBossIndex);
        });
        // Polls every 0.1 s and drops new blocks only once the handle count is zero or below. The
        // loop has no time limit of its own, but the controller's Check coroutine can still close
        // the turn by timeout.
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (DKBlockManager.GetBlockActionInHandleListCount() <= 0)
            {
                DKBlockBoard.current.MakeNewBlockDown();
                break;
            }
        }
        DKUtils.DKPrint("DKBossSkillFlow done", "yellow");
        onComplete();
    }
        
};

/// <summary>
/// First stage. It runs the board action registered under C.ACTION_NAME_CLEAR_UP, if there is one,
/// and waits for block actions to drain. It then starts DoCheckFallDone on the controller instead
/// of calling onComplete here.
/// </summary>
public class DKClearupFlow : DKBaseFlowUnit
{
    public DKClearupFlow(DKFlowController control)
    {
        ctl = control;
    }

    public override void DoTurn(int idx)
    {
        base.DoTurn(idx);
        ctl.flowIdx = FLOW_TYPE.CLEARUP;
        ctl.StartCoroutine(_DoTurn(idx));
    }

    IEnumerator _DoTurn(int idx)
    {
        yield return new WaitForSeconds(0.1f);
        DKBBaseAction act;
        // If no action is registered under that name, the stage goes straight to waiting.
        if (DKBlockBoard.current.tryGetAction(C.ACTION_NAME_CLEAR_UP, out act))
        {
            act.DoExecute();
        }
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (DKBlockManager.GetBlockActionInHandleListCount() <= 0)
            {
                // Control continues in DoCheckFallDone, and this coroutine ends with the break.
                ctl.StartCoroutine(DoCheckFallDone());
                break;
            }
        }
    }
}
/// <summary>
/// Owns the four stage units, the turn counter and the per-round start and end times. It is also
/// the MonoBehaviour on which every stage coroutine runs.
/// </summary>
public class DKFlowController : MonoBehaviour
{
    int turn;
    /// <summary>
    /// Position matters here: the chain built in the constructor refers to the units by index 0 to
    /// 3.
    /// </summary>
    List<DKBaseFlowUnit> units = new List<DKBaseFlowUnit>();
    float startTime, endTime;
    float timeout = 5.0f;
    /// <summary>
    /// The stage currently running. It is written both by SetFlowStatus and by each unit's own
    /// DoTurn.
    /// </summary>
    public FLOW_TYPE flowIdx;
    /// <summary>
    /// Only units[0].onComplete is assigned up front. Each later unit's onComplete is assigned
    /// inside the previous unit's callback, just before that unit starts, so the chain is rebuilt
    /// in the same order on every turn.
    /// </summary>
    public DKFlowController()
    {
        units.Add(new DKClearupFlow(this)); //0
        units.Add(new DKTalentFlow(this));  //1
        units.Add(new DKLiveBlockFlow(this));   //2
        units.Add(new DKBossSkillFlow(this));   //3

        units[0].onComplete = delegate () {
            DKUtils.DKPrint("---------------------------------0", "yellow");
            // The board mask is lifted as soon as clear-up has finished, before any later stage
            // runs.
            DKBlockBoard.current.SetBlockMask(false);
            units[1].onComplete = delegate () {     //TALENT
                DKUtils.DKPrint("---------------------------------1", "yellow");
                units[2].onComplete = delegate () {  //LIVE BLOCK CHANGE
                    DKUtils.DKPrint("---------------------------------2", "yellow");
                    units[3].onComplete = AllDone; //BOSS 技能 释放
                    SetFlowStatus(FLOW_TYPE.BOSSSKILL);
                    units[3].DoTurn(turn);
                };
                SetFlowStatus(FLOW_TYPE.LIVEBLOCK);
                units[2].DoTurn(turn);
            };
            SetFlowStatus(FLOW_TYPE.TALENT);
            // The later stages read turn after DoTurn's post-increment. On the first turn, for
            // example, clear-up receives 0 while talent, live block and boss skill receive 1.
            units[1].DoTurn(turn);          //开始天赋掉落
        };
    }

    /// <summary>
    /// Waits until the board stops falling, then closes the round. Once ender holds an entry for
    /// currTurn, a later AllDone (from the boss-skill completion or from the Check timeout) skips
    /// the close-out.
    /// </summary>
    IEnumerator _AllDone()
    {
        while (DKBlockBoard.current.isFalling)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (!ender.ContainsKey(currTurn))
        {
            DKUtils.DKPrint("--------ALLL  DONE------" + (Time.realtimeSinceStartup - startTime), "yellow");
            StopCoroutine("Check");
            DKBlockManager.ResetActionInHandleList();
            endTime = Time.realtimeSinceStartup;
            ResetAllBlock();
            DKBlockManager.current.NeedShuffle();
            DKBlockBoard.current.MakeNewBlockDown();
            DKBlockBoard.current.dkFlow = false;
            DKBlockManager.current.DoBlockBoardDoneCall();
            // The end time is keyed by the private round before NextPrivateRound advances it.
            // Check and the guard above look that key up through currTurn.
            ender[DKBlockBoard.current.GetPrivateRound()] = endTime;
            DKBlockBoard.current.NextPrivateRound();
            ChangeIt();
            SetFlowStatus(FLOW_TYPE.ALLDONE);
            DKBlockBoard.current.battleSceneControl.ForgetCurHero();
        }
    }

    void SetFlowStatus(FLOW_TYPE ft)
    {
        flowIdx = ft;
    } 

    public void AllDone()
    {
        StartCoroutine(_AllDone());
    }

    /// <summary>
    /// Reloads level data for the battle's gate when the private round equals 2. Because it is
    /// called right after NextPrivateRound, this happens when the round has just advanced to 2.
    /// </summary>
    void ChangeIt()
    {
        if (DKBlockBoard.current.GetPrivateRound() == 2)
        {
            DKBlockBoard.current.LoadLevelData(BattleModel.Instance.GateId.ToString());
        }
    }

    void ResetTime()
    {
        startTime = 0;
        endTime = 0;
    }

    /// <summary>
    /// Clears the per-turn flags on three layers of each slot: the main block (only when
    /// DKUtils.IsBlockOk accepts it), the top cover and the stand block. Each gets its damage and
    /// fly flags cleared and liveturn raised by one. The joker move and exchange flags are reset
    /// only on the main and stand blocks.
    /// </summary>
    void ResetAllBlock()
    {
        DKBlockBoard.current.pauseGrow = false;
        var ss = DKBlockManager.Slots;
        // GetLength(0) and GetLength(1) cover the whole array, so index 0 is visited here, unlike
        // in the live-block stage.
        var x = ss.GetLength(0); var y = ss.GetLength(1);
        for (int i = 0; i < x; i++)
        {
            for (int j = 0; j < y; j++)
            {
                var s = ss[i, j];
                if (s != null && DKUtils.IsBlockOk(s.getData()))
                {
                    var v = s.getData();
                    v.clearDamageThisTurn = false;
                    v.bombDamageThisTurn = false;
                    v.turnDamage = false;
                    v.liveturn++;
                    v.isFly = false;
                    v.jokerSettings.isMove = false;
                    v.jokerSettings.isExchange = false;
                }
                if (s != null && s.hasTopCoverThing())
                {
                    var v = s.getTopCoverBlock();
                    if (v != null)
                    {
                        v.clearDamageThisTurn = false;
                        v.bombDamageThisTurn = false;
                        v.turnDamage = false;
                        v.liveturn++;
                        v.isFly = false;
                    }
                }
                if (s != null && s.hasStandBlock())
                {
                    var v = s.getStandBlock();
                    if (v != null)
                    {
                        v.clearDamageThisTurn = false;
                        v.bombDamageThisTurn = false;
                        v.turnDamage = false;
                        v.liveturn++;
                        v.isFly = false;
                        v.jokerSettings.isMove = false;
                        v.jokerSettings.isExchange = false;
                    }
                }
            }
        }
    }

    public int getTurn()
    {
        // Equals the number of times DoTurn has been called.
        return turn;
    }
    /// <summary>
    /// Realtime start and end stamps per private round. ender also records which rounds have
    /// already been closed out.
    /// </summary>
    private Dictionary<int, float> starter = new Dictionary<int, float>();
    private Dictionary<int, float> ender = new Dictionary<int, float>();
    /// <summary>
    /// The round captured when DoTurn runs. Check and _AllDone test ender against it.
    /// </summary>
    private int currTurn;
    /// <summary>
    /// Marks the board as in flow, stamps the start time that Check measures its timeout from,
    /// starts the watchdog and runs clear-up, the head of the stage chain.
    /// </summary>
    public void DoTurn()
    {

        currTurn = DKBlockBoard.current.GetPrivateRound();
        DKBlockBoard.current.dkFlow = true;
        startTime = Time.realtimeSinceStartup;
        starter[currTurn] = startTime;
        // Started by name because Unity's StopCoroutine(string), used in _AllDone, only stops
        // coroutines that were started by name.
        StartCoroutine("Check");
        SetFlowStatus(FLOW_TYPE.CLEARUP);
        units[0].DoTurn(turn++);
        
    }

    /// <summary>
    /// Every 0.3 s it stops once ender holds currTurn. Otherwise, once more than turnTimeout
    /// seconds of real time have passed since startTime, it calls AllDone itself. With a timeout of
    /// 10 and a start at 100.0 s, the checks fall near 100.3, 100.6 and so on, and the first one
    /// past the limit is about 110.2 s. The elapsed time is unscaled, but the wait between checks
    /// follows Time.timeScale.
    /// </summary>
    IEnumerator Check()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.3f);
            if(ender.ContainsKey(currTurn))
            {
                break;
            }
            if(Time.realtimeSinceStartup - startTime > DKBattlePool.current.commonData.battleCommon.turnTimeout && !ender.ContainsKey(currTurn))
            {
                DKUtils.DKPrint("#2 to AllDone");
                AllDone();
                break;
            }
        }
    }


};
/// <summary>
/// Third stage. It applies the board's turn-done state change to each block layer and obstacle bar
/// in the grid, then waits for block actions to drain, drops new blocks and completes.
/// </summary>
public class DKLiveBlockFlow : DKBaseFlowUnit
{
    public DKLiveBlockFlow(DKFlowController control)
    {
        ctl = control;
    }

    public override void DoTurn(int idx)
    {
        base.DoTurn(idx);
        ctl.flowIdx = FLOW_TYPE.LIVEBLOCK;
        ctl.StartCoroutine(_DoTurn(idx));
    }

    IEnumerator _DoTurn(int idx)
    {
        yield return new WaitForSeconds(0.1f);
        // Row j runs from 1 to rows - 1 and column i from 1 to cols - 1, so index 0 is never
        // visited in either direction. With 10 rows, for example, j takes the values 1 to 9.
        for (int j = 1; j < DKLevel.current.rows; ++j)
        {
            for (int i = 1; i < DKLevel.current.cols; ++i)
            {
                DKUtils.SafeRunFunction(delegate () {
                    DKSlot s;
                    bool success = DKBlockManager.GetSlot(j, i, out s);
                    // When a main block is present, the main block, its top cover and its stand
                    // block each receive ChangeBlockStateByTurnDone, and hasDropHere is cleared
                    // for this slot.
                    if (success && s.getData() != null)
                    {
                        DKBlockBoard.current.ChangeBlockStateByTurnDone(s.getData());
                        s.hasDropHere = false;
                        if (s.getTopCoverBlock() != null)
                        {
                            DKBlockBoard.current.ChangeBlockStateByTurnDone(s.getTopCoverBlock());
                        }
                        if (s.hasStandBlock())
                        {
                            DKBlockBoard.current.ChangeBlockStateByTurnDone(s.getStandBlock());
                        }
                        // getData is read again after the state changes, so isGrow is cleared only
                        // if a main block is still there.
                        if (s.getData() != null)
                        {
                            s.getData().isGrow = false;
                        }
                    }
                    else if (s != null && s.getData() == null)
                    {
                        // Slots without a main block still update their top cover and stand block,
                        // but their hasDropHere flag is left unchanged.
                        if (s.getTopCoverBlock() != null)
                        {
                            DKBlockBoard.current.ChangeBlockStateByTurnDone(s.getTopCoverBlock());
                        }
                        if (s.hasStandBlock())
                        {
                            DKBlockBoard.current.ChangeBlockStateByTurnDone(s.getStandBlock());
                        }
                    }
                    // Obstacle bars are updated for every visited position, whether or not GetSlot
                    // found a slot there.
                    DKBlockBoard.current.ChangeObstacleBarStateByTurnDone(j, i);
                });
            }
        }
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (DKBlockManager.GetBlockActionInHandleListCount() <= 0)
            {
                DKBlockBoard.current.MakeNewBlockDown();
                break;
            }
        }
        DKUtils.DKPrint("DKLiveBlockFlow done","yellow");
        onComplete();
    }

};
/// <summary>
/// Second stage. When the board's OnClearupDone2 returns true, it waits 0.4 s plus the block-action
/// drain and drops new blocks. When it returns false, it completes at once without dropping
/// anything.
/// </summary>
public class DKTalentFlow : DKBaseFlowUnit
{
    public DKTalentFlow(DKFlowController control)
    {
        ctl = control;
    }

    public override void DoTurn(int idx)
    {
        base.DoTurn(idx);
        ctl.flowIdx = FLOW_TYPE.TALENT;
        ctl.StartCoroutine(_DoTurn(idx));
    }

    IEnumerator _DoTurn(int idx)
    {
        yield return new WaitForSeconds(0.1f);
        bool ret = DKBlockBoard.current.OnClearupDone2();
        if (ret)
        {
            DKUtils.DKPrint("---TALENT-DROP--","yellow");
            yield return new WaitForSeconds(0.4f);
            while (true)
            {
                yield return new WaitForSeconds(0.1f);
                if (DKBlockManager.GetBlockActionInHandleListCount() <= 0)
                {
                    DKBlockBoard.current.MakeNewBlockDown();
                    break;
                }
            }

            DKUtils.DKPrint("DKTalentFlow done", "yellow");
            onComplete();
        }
        else
        {
            DKUtils.DKPrint("DKTalentFlow done", "yellow");
            onComplete();
        }
    }

};
/// <summary>
/// Base for the triggers. Both DoExecute overloads do nothing and OnTurnTwoStage returns true, so a
/// subclass overrides only the overload it is invoked through.
/// </summary>
public class DKBaseTriggle
{
    public DKBaseTriggle()
    {
    }

    public virtual void DoExecute(System.Collections.ObjectModel.ReadOnlyCollection<int> list = null)
    {

    }

    public virtual void DoExecute(GateeventVO eventdata, List<BLOCK_TYPE> list, int round, int bossPos)
    {

    }

    public virtual bool OnTurnTwoStage(int idx)
    {
        return true;
    }

};

/// <summary>
/// Plays boss skill "24" through DKUtils.DoBossSkill, passing the animation-complete handler and
/// DoFinish as callbacks.
/// </summary>
public class DKBigFootTriggle : DKBaseTriggle
{
    public DKBigFootTriggle()
    {
    }

    /// <summary>
    /// The handler unsubscribes itself first, so it reacts to one Complete event only, and then
    /// sets "daiji" looping on track 0.
    /// </summary>
    void onPlayCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        state.Complete -= onPlayCompleteHandler;
        state.SetAnimation(0, "daiji", true);
    }

    public void DoFinish(int uid)
    {
        DKBlockBoard.current.StartCoroutine(_DoFinish(uid));
    }

    /// <summary>
    /// Passes uid to DKUtils.DoDone only after battleCommon.BossSkillFinishWaitTime seconds have
    /// passed.
    /// </summary>
    IEnumerator _DoFinish(int uid)
    {
        yield return new WaitForSeconds(DKBattlePool.current.commonData.battleCommon.BossSkillFinishWaitTime);
        DKUtils.DoDone(uid);
    }

    public override void DoExecute(System.Collections.ObjectModel.ReadOnlyCollection<int> list = null)
    {
        DKBlockBoard.current.DoStartCoroutine(DKUtils.DoBossSkill("24", onPlayCompleteHandler, DoFinish, 0.8f));
    }

};
/// <summary>
/// Spawns block "25" and registers its UID in the handle list. It flies the block from a fixed
/// position onto a random block that can be cleared and covered, then sets it as that slot's top
/// cover. Each branch that does not land the block destroys it and calls DoFinish.
/// </summary>
public class DKCoverBallTriggle : DKBaseTriggle
{
    public DKCoverBallTriggle()
    {
    }

    /// <summary>
    /// Calls DoDone at once, with no wait.
    /// </summary>
    public void DoFinish(int uid)
    {
        DKUtils.DoDone(uid);
    }
    void onPlayCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        state.Complete -= onPlayCompleteHandler;
        state.SetAnimation(0, "daiji", true);
    }

    public override void DoExecute(System.Collections.ObjectModel.ReadOnlyCollection<int> list = null)
    {
        Vector3 targetPos = new Vector3(-0.115f,2.066f,0);

        GameObject coverGo = DKUtils.GenBlockByName("25");
        
        DKBlock covBlock = coverGo.GetComponent<DKBlock>();
        // uid is read before GenerateNewUID runs below, so DoFinish passes the UID that was added
        // to the handle list, not the new one.
        int uid = covBlock.UID;
        if (covBlock != null && DKBlockManager.AddBlockActionInHandleList(covBlock.UID,"cover ball doexecute"))
        {
            BattleHero enemy = DKBlockBoard.current.battleSceneControl.CurrentEnemy;
            if (enemy == null)
            {
                if (coverGo != null)
                {
                    GameObject.Destroy(coverGo);
                    covBlock = null;
                    DoFinish(uid);
                }
                return;
            }

            SkeletonAnimation skeleEnemyGo = enemy.GetComponent<SkeletonAnimation>();
            skeleEnemyGo.state.Complete += onPlayCompleteHandler;
            DKUtils.TryToPlayAnimation(skeleEnemyGo, "tianfu1",false);
            if (enemy != null && skeleEnemyGo != null)
            {
                // The fixed point is projected through the board camera to screen space and then
                // back through the UI camera. The block therefore appears at that spot while on
                // layer 5, Unity's built-in UI layer.
                targetPos = DKUtils.bbCamera.WorldToScreenPoint(targetPos);
                targetPos = DKUtils.uiCamera.ScreenToWorldPoint(targetPos);
                targetPos.z = 0;
                coverGo.layer = 5;
                coverGo.transform.position = targetPos;
                coverGo.GetComponent<DKBlock>().GenerateNewUID();
                coverGo.transform.localScale = new Vector3(DKBlockManager.current.commonData.bossBlockCommon.flyStartScale, DKBlockManager.current.commonData.bossBlockCommon.flyStartScale, DKBlockManager.current.commonData.bossBlockCommon.flyStartScale);

                // XY(-1, -1) is passed to the picker, and a negative x in the result is treated as
                // meaning there is no target.
                XY itemPos = DKUtils.getRandCanClearCanCoverBlock(new XY(-1, -1));
                DKBlock block = DKBlockManager.GetBlock(itemPos.y, itemPos.x);
                if (block != null && itemPos.x >= 0)
                {
                    Vector3 destPos = DKUtils.getUIPosition(block.transform.position);
                    
                    // The two scale tweens play one after the other. Join runs the move alongside
                    // the last appended tween, the scale from maxScale to endScale.
                    Sequence seq = DOTween.Sequence();
                    destPos.z = 0;
                    seq.Append(coverGo.transform.DOScale(DKBlockManager.current.commonData.bossBlockCommon.maxScale, DKBlockManager.current.commonData.bossBlockCommon.startToMaxScaleTime))
                        .Append(coverGo.transform.DOScale(DKBlockManager.current.commonData.bossBlockCommon.endScale, DKBlockManager.current.commonData.bossBlockCommon.maxScaleToEndTime));
                    seq.Join(coverGo.transform.DOMove(destPos, DKBlockManager.current.commonData.bossBlockCommon.moveTime).OnComplete(delegate () {
                        // On arrival the block is reparented to the board, because destPos was in
                        // UI space. It is placed at the target's grid position in board space,
                        // offset by -0.1 on z.
                        destPos = DKBlockManager.current.GetPositionWithXY(new Vector2(itemPos.x, itemPos.y));
                        DKBlock tmpBlock = coverGo.GetComponent<DKBlock>();
                        coverGo.transform.parent = DKBlockBoard.current.transform;
                        coverGo.transform.position = destPos - new Vector3(0, 0, 0.1f);
                        coverGo.layer = 9;
                        coverGo.transform.localScale = new Vector3(0.78f, 0.78f, 1f);
                        // The spawned block becomes the top cover of the target's slot, the layer
                        // that ResetAllBlock and the live-block stage later update.
                        block.parentSlot.setTopCover(tmpBlock);
                        
                        
                        DKUtils.DKPrint("------------COVER DOWN---------------");
                        DoFinish(uid);
                    }));
                    coverGo.transform.localScale = new Vector3(0.13f, 0.13f, 1f);
                }
                else
                {
                    GameObject.Destroy(coverGo);
                    DoFinish(uid);
                }
            }
            else
            {
                GameObject.Destroy(coverGo);
                DoFinish(uid);
            }
        }
        else
        {
            GameObject.Destroy(coverGo);
            DoFinish(uid);
        }
    }
};


/// <summary>
/// Plays skill "39" once for each entry of list whose value minus one equals the board's
/// lastAtkBlockType. Entry 3, for example, matches when lastAtkBlockType has the numeric value 2. A
/// null list or no match plays nothing, and duplicate matching entries play it again.
/// </summary>
public class DKDamageBallTriggle : DKBaseTriggle
{
    public DKDamageBallTriggle()
    {
    }
    void onPlayCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        state.Complete -= onPlayCompleteHandler;
        state.SetAnimation(0, "daiji", true);
    }

    public void DoFinish(int uid)
    {
        DKBlockBoard.current.StartCoroutine(_DoFinish(uid));
    }

    IEnumerator _DoFinish(int uid)
    {
        yield return new WaitForSeconds(DKBattlePool.current.commonData.battleCommon.BossSkillFinishWaitTime);
        DKUtils.DoDone(uid);
    }

    public override void DoExecute(System.Collections.ObjectModel.ReadOnlyCollection<int> list = null)
    {
        if (list != null)
        {
            foreach (var i in list)
            {
                if (i - 1 == (int)DKBlockBoard.current.lastAtkBlockType)
                {
                    DKBlockBoard.current.DoStartCoroutine(DKUtils.DoBossSkill("39", onPlayCompleteHandler, DoFinish, 0.8f));   
                }
            }
        }
    }

};
/// <summary>
/// Rewrites the block-type list from its end: the i-th target code replaces list[list.Count - 1 -
/// i]. Codes 17 to 22 map to the types in the switch, and any other code leaves its position
/// unchanged but still uses it up. With five entries and targets 17, 99, 20, index 4 becomes
/// G_FULLBOMB, index 3 is untouched and index 2 becomes G_3STEP. Targets beyond the list length are
/// ignored.
/// </summary>
public class DKGenBombTriggle : DKBaseTriggle
{
    public DKGenBombTriggle()
    {
    }

    public override void DoExecute(GateeventVO eventdata, List<BLOCK_TYPE> list, int round, int bossPos)
    {
        DKUtils.DKPrint("炸弹掉落");

        if (eventdata != null && eventdata.Target != null && eventdata.Target.Count > 0)
        {
            // lastBombGenTurn is recorded only when the event has at least one target.
            DKBlockBoard.current.lastBombGenTurn = round;
            int i = 0;
            foreach (var v in eventdata.Target)
            {
                var tarPos = list.Count - 1 - i;
                if (tarPos < 0)
                {
                    break;
                }
                switch (v)
                {
                    case 17:
                        list[tarPos] = BLOCK_TYPE.G_FULLBOMB;
                        break;
                    case 18:
                        list[tarPos] = BLOCK_TYPE.G_HBOMB;
                        break;
                    case 19:
                        list[tarPos] = BLOCK_TYPE.G_VBOMB;
                        break;
                    case 20:
                        list[tarPos] = BLOCK_TYPE.G_3STEP;
                        break;
                    case 21:
                        list[tarPos] = BLOCK_TYPE.G_4STEP;
                        break;
                    case 22:
                        list[tarPos] = BLOCK_TYPE.G_5STEP;
                        break;
                    default:
                        break;
                }
                i++;
            }

        }
    }

};
/// <summary>
/// Follows the same delayed-DoDone pattern as the big-foot trigger, playing skill "27".
/// </summary>
public class DKLightBallTriggle : DKBaseTriggle
{
    public DKLightBallTriggle()
    {
    }

    void onPlayCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        state.Complete -= onPlayCompleteHandler;
        state.SetAnimation(0, "daiji", true);
    }

    public void DoFinish(int uid)
    {
        DKBlockBoard.current.StartCoroutine(_DoFinish(uid));
    }

    IEnumerator _DoFinish(int uid)
    {
        yield return new WaitForSeconds(DKBattlePool.current.commonData.battleCommon.BossSkillFinishWaitTime);
        DKUtils.DoDone(uid);
    }

    public override void DoExecute(System.Collections.ObjectModel.ReadOnlyCollection<int> list = null)
    {

        DKBlockBoard.current.DoStartCoroutine(DKUtils.DoBossSkill("27", onPlayCompleteHandler, DoFinish, 0.8f));
    }
};

/// <summary>
/// Both overloads do nothing, so executing this trigger has no effect.
/// </summary>
public class DKNotGenTriggle : DKBaseTriggle
{
    public DKNotGenTriggle()
    {
    }

    public override void DoExecute(System.Collections.ObjectModel.ReadOnlyCollection<int> list = null)
    {
    }
};

/// <summary>
/// Plays skill "32". Its DoFinish waits a fixed 0.2 s rather than BossSkillFinishWaitTime.
/// </summary>
public class DKPlierTriggle : DKBaseTriggle
{
    public DKPlierTriggle()
    {
    }

    void onPlayCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        state.Complete -= onPlayCompleteHandler;
        state.SetAnimation(0, "daiji", true);
    }

    public void DoFinish(int uid)
    {
        DKBlockBoard.current.StartCoroutine(_DoFinish(uid));
    }

    IEnumerator _DoFinish(int uid)
    {
        yield return new WaitForSeconds(0.2f);
        DKUtils.DoDone(uid);
    }

    public override void DoExecute(System.Collections.ObjectModel.ReadOnlyCollection<int> list = null)
    {
        DKBlockBoard.current.DoStartCoroutine(DKUtils.DoBossSkill("32", onPlayCompleteHandler, DoFinish, 0.8f));
    }
};
/// <summary>
/// Plays skill "26" and delays DoDone by BossSkillFinishWaitTime.
/// </summary>
public class DKStoneTriggle : DKBaseTriggle
{
    public DKStoneTriggle()
    {
    }

    void onPlayCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        state.Complete -= onPlayCompleteHandler;
        state.SetAnimation(0, "daiji", true);
    }

    public void DoFinish(int uid)
    {
        DKBlockBoard.current.StartCoroutine(_DoFinish(uid));
    }

    IEnumerator _DoFinish(int uid)
    {
        yield return new WaitForSeconds(DKBattlePool.current.commonData.battleCommon.BossSkillFinishWaitTime);
        DKUtils.DoDone(uid);
    }

    public override void DoExecute(System.Collections.ObjectModel.ReadOnlyCollection<int> list = null)
    {
        DKBlockBoard.current.DoStartCoroutine(DKUtils.DoBossSkill("26", onPlayCompleteHandler, DoFinish, 0.8f));

    }
};
/// <summary>
/// Takes one UID from DKID.id when constructed and uses it to keep a handle-list entry open across
/// three launches of skill "28".
/// </summary>
public class DKWaterBallTriggle : DKBaseTriggle
{
    private int uid;
    public DKWaterBallTriggle()
    {
        uid = DKID.id;
    }

    void onPlayCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        state.Complete -= onPlayCompleteHandler;
        state.SetAnimation(0, "daiji", true);
    }

    public void DoFinish(int uid)
    {
        DKBlockBoard.current.StartCoroutine(_DoFinish(uid));
    }

    IEnumerator _DoFinish(int uid)
    {
        yield return new WaitForSeconds(DKBattlePool.current.commonData.battleCommon.BossSkillFinishWaitTime);
        DKUtils.DoDone(uid);
    }

    public override void DoExecute(System.Collections.ObjectModel.ReadOnlyCollection<int> list = null)
    {
        DKUtils.DKPrint("@@@@BOSS SKILL: Water Ball", "yellow");
        DKBlockBoard.current.StartCoroutine(DoGenerateAysn());
    }

    IEnumerator DoGenerateAysn()
    {
        // Runs only if the UID is accepted into the handle list; otherwise the coroutine ends
        // without playing anything. The launches are 0.2 s apart, and DoFinish(uid) then passes
        // the UID to DoDone after BossSkillFinishWaitTime.
        if (DKBlockManager.AddBlockActionInHandleList(uid,"DKWaterBallTriggle DoGenerateAysn"))
        {
            DKUtils.SafeRunFunction(delegate ()
            {
                DKBlockBoard.current.DoStartCoroutine(DKUtils.DoBossSkill("28", onPlayCompleteHandler, DoFinish, 0.8f));
            });
            yield return new WaitForSeconds(0.2f);
            DKUtils.SafeRunFunction(delegate ()
            {
                DKBlockBoard.current.DoStartCoroutine(DKUtils.DoBossSkill("28", onPlayCompleteHandler, DoFinish, 0.8f));
            });
            yield return new WaitForSeconds(0.2f);
            DKUtils.SafeRunFunction(delegate ()
            {
                DKBlockBoard.current.DoStartCoroutine(DKUtils.DoBossSkill("28", onPlayCompleteHandler, DoFinish, 0.8f));
            });
            DoFinish(uid);
        }
    }

};
/// <summary>
/// Plays skill "24" like the big-foot trigger, but its DoFinish calls DoDone at once instead of
/// after a delay.
/// </summary>
public class DKWebBallTriggle : DKBaseTriggle
{
    public DKWebBallTriggle()
    {
    }

    void onPlayCompleteHandler(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        state.Complete -= onPlayCompleteHandler;
        state.SetAnimation(0, "daiji", true);
    }

    public void DoFinish(int uid)
    {
        DKUtils.DoDone(uid);
    }

    public override void DoExecute(System.Collections.ObjectModel.ReadOnlyCollection<int> list = null)
    {
        DKBlockBoard.current.DoStartCoroutine(DKUtils.DoBossSkill("24", onPlayCompleteHandler, DoFinish, 0.8f));
    }
    IEnumerator DropBigWeb()
    {
        yield return null;
    }
};
