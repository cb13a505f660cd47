    /*
     * Base class for block talent actions. Most hooks are empty virtuals for subclasses to
     * override. A few shared helpers decide whether a block may be cleared, exploded or damaged,
     * and route damage and death through DKBlock.DamageBlock to DoOnDamaged and DoOnDead.
     * Explosions run one frame later as coroutines started on DKBlockBoard.current, and the
     * columns they hit collect in intList until RefeshIntListToDirtyList copies the in-range ones
     * into the board's tempDirtyFlags. Asynchronous work finishes by calling DoDone, either
     * directly from FlyToComplete2 or after the flameAmount count for a uid drops to zero in
     * FlyToComplete.
     */
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    #region DKBBaseAction //2014年3月7日
    /// <summary>积木天赋 DKBBaseAction</summary>
    public class DKBBaseAction
    {
        public Action OnComplete;
        /// <summary>
        /// Column indices (x) of slots hit by explosions, added by the explosion coroutines and by
        /// subclasses such as DKCheckFlameAction, and drained by RefeshIntListToDirtyList.
        /// </summary>
        public List<int> intList = new List<int>();
        /// <summary>
        /// Pending callback count per uid: FlyToComplete decrements it and starts AllComplete at
        /// zero. Nothing in this class fills it, so a subclass must set the count before callbacks
        /// arrive, and uids absent from it are ignored.
        /// </summary>
        protected Dictionary<int, int> flameAmount = new Dictionary<int, int>();

        /// <summary>处理Action</summary>
        public virtual void DoExecute()
        {

        }
        /// <summary>处理积木的Action</summary>
        public virtual void DoExecute(DKBlock b)
        {

        }

        /// <summary>处理动作</summary>
        public virtual void DoExecute(Transform trans)
        { 
            
        }

        /// <summary>
        /// 处理积木的天赋回合结束执行的方法
        /// </summary>
        /// <param name="b"></param>
        public virtual void DoTalentTurn(DKBlock b)
        { 
        
        }

        /// <summary>处理Action</summary>
        public virtual void DoExecute(BLOCK_TYPE bt)
        {

        }

        /// <summary>循环判断</summary>
        public virtual void OnUpdate()
        {

        }
        /// <summary>重置跟时间相关的信息</summary>
        public virtual void ResetTimeCount()
        { 
        
        }

        /// <summary>制造烟雾</summary>
        void MakeSmoke()
        {
        }

        /// <summary>点击时调用</summary>
        public virtual void DoClearup(DKBlock b)
        {
        }

        /// <summary>点击命中</summary>
        public virtual void OnTouch(DKBlock b)
        {

        }
        /// <summary>靠近有DamageMe的积木 DamageMe Script </summary>
        public virtual void OnDamageByNearBlock(DKBlock b)
        {

        }

        /// <summary>短按事件</summary>
        public virtual void OnRelease(DKBlock b)
        { 
        
        }

        /// <summary>执行Action</summary>
        public virtual void OnPress(DKBlock b)
        { 
        
        }

        /// <summary>当创建完成</summary>
        public virtual void OnCreateDone(DKBlock b)
        {
        
        }

        /// <summary>Destroy</summary>
        public virtual void DoDestroy()
        {

        }

        /// <summary>处理死亡时的效果</summary>
        public virtual void OnDead(DKBlock b,bool isDmageAround)
        {
        
        }

        #region 2015年11月7日 添加 统一做某些动作
        /// <summary>
        /// 积木执行完毕 结束Action
        /// </summary>
        public virtual void DoDone(int uid)
        {
            // FlyToComplete2, WaitTimeFlyToComplete2, AllComplete and ExceptionDoDone all end
            // here, so this single call hands every finished action's uid to DKUtils.DoDone.
            DKUtils.DoDone(uid);
        }

        /// <summary>
        /// 允许被直接摧毁
        /// </summary>
        public bool canDamageByNear(DKBlock b)
        {
            // True only if the block has not been hit by a bomb or a clear this turn, is not dead,
            // and its data allows it to be killed by a neighbouring selection.
            return !b.bombDamageThisTurn && !b.clearDamageThisTurn && !b.selectInfo.isDead && b.data.NearSelectKill;
        }

        /// <summary>
        /// 允许被点击
        /// </summary>
        public bool canClearup(DKBlock b)
        {
            // Uses the same turn and death guards as canDamageByNear, but is keyed on
            // data.Selectable instead of NearSelectKill.
            return b.data.Selectable && !b.bombDamageThisTurn && !b.clearDamageThisTurn && !b.selectInfo.isDead;
        }

        /// <summary>
        /// 允许被邻近识别
        /// </summary>
        public bool canNearDamage(DKBlock b)
        {
            // Has no data flag, so any live block not yet hit this turn qualifies.
            return !b.bombDamageThisTurn && !b.clearDamageThisTurn && !b.selectInfo.isDead;
        }

        /// <summary>
        /// 允许爆炸
        /// </summary>
        public bool canExplosion(DKBlock b)
        {
            // Unlike the other checks, a block already cleared this turn (clearDamageThisTurn) can
            // still explode; only an earlier bomb hit, death or a false ExplosionKill stops it.
            return b.data.ExplosionKill && !b.bombDamageThisTurn && !b.selectInfo.isDead;
        }

        /// <summary>
        /// 积木受到伤害 会被调用
        /// </summary>
        public virtual void DoOnDamaged(DKBlock b)
        {
            // Remaining hp indexes damageAnimationNames. For example, with three names and hp 1
            // the second name plays without looping; an hp at or above the count plays nothing.
            if (b.damageAnimationNames != null && b.selectInfo.hp < b.damageAnimationNames.Count)
            {
                DKUtils.TryToPlayAnimation(b.skeleAnimation, b.damageAnimationNames[b.selectInfo.hp], false); 
            }
        }

        /// <summary>
        /// 积木临死状态或死亡状态会被调用
        /// </summary>
        public virtual void DoOnDead(DKBlock b,bool isDamageAround)
        {
            // The target count is reduced before the subclass OnDead hook runs.
            OnChangeTargetValue(b);
            this.OnDead(b,isDamageAround);
        }
        /// <summary>
        /// 积木死亡时 改变 目标的数量
        /// </summary>
        public virtual void SubTargetValue(DKBlock b)
        {
            // Gives the same count update as DoOnDead, but without calling OnDead.
            OnChangeTargetValue(b);
        }

        /// <summary>
        /// 摧毁某个积木
        /// </summary>
        public virtual void DoDamageIt(DKBlock b, bool damageAround)
        {
            // DamageBlock receives two callbacks: the first marks the block dead and runs
            // DoOnDead, and the second runs DoOnDamaged. Both act on the outer b, not on the
            // lambda argument.
            DKBlock.DamageBlock(b, (_b) =>
            {           
                _b.selectInfo.isDead = true; 
                this.DoOnDead(b,damageAround);
            }, (_b) =>
            {
                DoOnDamaged(b);
            });
        }
        #endregion

        /// <summary>刷新UI</summary>
        public virtual void DoRefreshUI()
        {

        }
        #region

        /// <summary>
        /// 当积木执行完毕时功能
        /// </summary>
        /// <param name="b"></param>
        public virtual void OnTurnDone(DKBlock b)
        {
            // A null block is ignored.
            if (b != null)
            {
                // A negative getStartAt selects OnFirstTurn with BattleModel's current move count;
                // otherwise OnTurn runs.
                if (b.getStartAt() < 0)
                {
                    b.OnFirstTurn(BattleModel.Instance.Move);
                }
                else
                {
                    b.OnTurn();
                }
            }
        }

        #region 非常重要的核心方法，添加积木爆炸的处理 以及积木数量统计
        /// <summary>爆炸效果</summary>
        public virtual void OnExplosion(DKBlock b)
        {
        }

        /// <summary>处理死亡时的效果</summary>
        public virtual void OnExplosionDead(DKBlock b)
        {
            // By default the death explosion reuses OnExplosion, so overriding OnExplosion changes
            // both paths unless OnExplosionDead is overridden too.
            OnExplosion(b);
        }

        /// <summary>
        /// 爆炸积木
        /// </summary> 
        public virtual void ExplosionBlock(int y, int x)
        {
            // DKBBaseAction is not a MonoBehaviour and cannot start coroutines itself, so the
            // board hosts the coroutine.
            DKBlockBoard.current.StartCoroutine(_ExplosionBlock(y, x));
        }
        /// <summary>
        /// 爆炸积木
        /// </summary>
        /// <param name="y"></param>
        /// <param name="x"></param>
        /// <returns></returns>
        public IEnumerator _ExplosionBlock(int y, int x)
        {
            // Waiting one frame moves the explosion out of the current call and into the next
            // frame.
            yield return null;
            DKSlot mSlot;
            // If GetSlot finds no slot, nothing happens and no column is recorded.
            if (DKBlockManager.GetSlot(y, x, out mSlot))
            {
                // The slot's own explosion handling runs before any block action reacts, in both
                // branches below.
                mSlot.DoExplosion(true);//爆炸 处理连锁反应

                // A covered slot lets only the cover's action react; the block beneath, intList
                // and obstacle handling are all skipped.
                if (mSlot.hasTopCoverThing())
                {
                    //最上层有被包装物，只引爆包装层
                    DKBBaseAction tempAction;
                    // The action is found by the cover block's talent type, so OnExplosion runs on
                    // that block's registered action, not necessarily on this instance.
                    if (mSlot.getTopCoverBlock() != null && DKBlockBoard.current.tryGetBlockAction(mSlot.getTopCoverBlock().talentSettings.talentType, out tempAction))
                    {
                        tempAction.OnExplosion(mSlot.getTopCoverBlock());
                    }
                }
                else
                { 
                    // The column is recorded even when the block is not ExplosionKill or the slot
                    // is empty, so the column is still marked dirty later.
                    intList.Add(x);

                    DKBBaseAction tempAction;
                    // Only blocks whose data has ExplosionKill reach their talent action's
                    // OnExplosion.
                    if (mSlot.getData() != null && 
                        mSlot.getData().data != null &&
                        mSlot.getData().data.ExplosionKill &&
                        DKBlockBoard.current.tryGetBlockAction(mSlot.getData().talentSettings.talentType, out tempAction))
                    {
                        tempAction.OnExplosion(mSlot.getData());
                    }
                    // Neighbouring obstacles are exploded for every uncovered slot, whether or not
                    // a block sat there.
                    ExplosionObstacle(y, x);
                }
            }
        }

        /// <summary>
        /// 爆炸积木且死亡时
        /// </summary>
        public virtual void ExplosionBlockDead(int y, int x)
        {
            // Hosted on the board for the same reason as ExplosionBlock.
            DKBlockBoard.current.StartCoroutine(_ExplosionBlockDead(y, x));
        }
        /// <summary>
        /// 爆炸积木
        /// </summary>
        /// <param name="y"></param>
        /// <param name="x"></param>
        /// <returns></returns>
        public IEnumerator _ExplosionBlockDead(int y, int x)
        {
            yield return null;
            // Unlike _ExplosionBlock, the body is wrapped in DKUtils.SafeRunFunction, and the
            // block actions receive OnExplosionDead instead of OnExplosion.
            DKUtils.SafeRunFunction(() =>
            {
                DKSlot mSlot;
                if (DKBlockManager.GetSlot(y, x, out mSlot))
                {
                    mSlot.DoExplosion(true);//爆炸 处理连锁反应

                    if (mSlot.hasTopCoverThing())
                    {
                        DKBBaseAction tempAction;
                        if (mSlot.getTopCoverBlock() != null && DKBlockBoard.current.tryGetBlockAction(mSlot.getTopCoverBlock().talentSettings.talentType, out tempAction))
                        {
                            tempAction.OnExplosionDead(mSlot.getTopCoverBlock());
                        }
                    }
                    else
                    {
                        intList.Add(x);
                        DKBBaseAction tempAction;
                        if (mSlot.getData() != null && mSlot.getData().data != null && mSlot.getData().data.ExplosionKill && DKBlockBoard.current.tryGetBlockAction(mSlot.getData().talentSettings.talentType, out tempAction))
                        {
                            tempAction.OnExplosionDead(mSlot.getData());
                            // When the board's everyExplosionAsAward flag is set, each exploded
                            // ExplosionKill block also has its award computed.
                            if (DKBlockBoard.current.everyExplosionAsAward)
                            {
                                DKUtils.CaculateAward(mSlot.getData());
                            }
                        }

                        ExplosionObstacle(y, x);
                    }
                }
            });
        }

        /// <summary>统计数量</summary>
        public virtual void OnChangeTargetValue(DKBlock b)
        {
            // DoOnDead and SubTargetValue both reach the target count only through this override
            // point.
            DKUtils.SubTargetNum(b);
        }

        /// <summary>
        /// 某个积木被点击 消除时 执行 当前积木
        /// </summary>
        public virtual void OnNearSelectable(DKBlock b)
        {
            // Only blocks flagged NearSelectKill react, and the reaction is DoClearup, which is
            // empty unless overridden.
            if (b.data.NearSelectKill)
            {
                DoClearup(b);
            }
        }

        /// <summary>
        /// 爆炸时 影响到我了!
        /// </summary>
        /// <param name="b"></param>
        public virtual void OnExplosionNearMe(DKBlock b)
        {
        }


        /// <summary>
        /// 刷新棋盘 用于执行各自技能后的操作
        /// </summary>
        public void RefeshIntListToDirtyList()
        {
            // Indices outside 0 to cols-1 of the current level are dropped. For example, x-1
            // recorded at the left edge becomes -1 and is skipped.
            for (int i = 0; i < intList.Count; i++)
            {
                if (intList[i] >= 0 && intList[i] < DKLevel.current.cols)
                {
                    DKBlockBoard.current.tempDirtyFlags.Add(intList[i]);
                }
            }
            // The list is emptied so the next flush does not mark the same columns again.
            intList.Clear();
        }

        /// <summary>
        /// 顶层积木产生时
        /// </summary>
        /// <param name="b"></param>
        public virtual void OnTopCoverCreate(DKBlock b)
        {

        }

        /// <summary>
        /// 顶层积木销毁时
        /// </summary>
        /// <param name="b"></param>
        public virtual void OnTopConverDestroy(DKBlock b)
        {

        }

        /// <summary>
        /// 当输入积木时 正在布阵一般是走在那一个细节上
        /// </summary>
        public virtual void OnDashSelect(DKBlock b)
        {
            
        }

        /// <summary>
        /// 积木点击时 作为NearSelect方某个积木执行任务
        /// </summary>
        /// <param name="b"></param>
        public virtual void OnNearSelect(DKBlock b)
        {
        }



        /// <summary>
        /// 积木已经输入 结束 走路某个积木时 取消我的处理的方案 
        /// </summary>
        public virtual void OnDashUnSelect(DKBlock b)
        {
        }

        /// <summary>
        /// 在新的一个回合开始时会调用
        /// </summary>
        public virtual void OnTurnStart(int n)
        {

        }
        /// <summary>
        /// 在上一个回合结束时会调用
        /// </summary>
        public virtual void OnTurnEnd(int n)
        {

        }
        #endregion

        #region 新需求 旧的爆炸的方式
        /// <summary>
        /// 顶层积木无效时
        /// </summary>
        public virtual void OnNearExplosion(DKBlock b)
        {
        }
        /// <summary>爆炸障碍物 旧的方式</summary>
        public virtual void ExplosionObstacle(int y, int x)
        {
            // Both explosion coroutines call this for every uncovered slot; the work is delegated
            // to DKUtils.
            DKUtils.ExplosionObstacle(y, x);
        }
        #endregion


        /// <summary>
        /// 如果已经有积木被选中，就不要让另外的积木选中了
        /// </summary>
        /// <param name="b"></param>
        public virtual void SomeFirstBlockSelectedWeCanDo(BLOCK_TYPE bt, DKBlock b)
        {
        
        }

        /// <summary>
        /// 功能 等待时间之后 播放动画
        /// </summary>
        /// <param name="b"></param>
        public IEnumerator WaitTimeToPlayAnimation(DKBlock b, SkeletonAnimation sks, string name, bool l, Action<DKBlock> complete)
        {
            // The delay comes from the shared battle settings (damageNearEffectWaitTime), not from
            // a parameter.
            yield return new WaitForSeconds(DKBlockManager.current.commonData.battleCommon.damageNearEffectWaitTime);

            // 动画处理
            DKUtils.TryToPlayAnimation(sks, name, l); 

            // complete receives the same block passed in, right after the animation is started,
            // not after it ends.
            if (complete != null)
            {
                complete(b);
            }
        }


        /// <summary>
        /// 处理额外生产的积木 例如锋芒绝不能生产到当前的积木数量
        /// </summary>
        public virtual IEnumerator DoDivedeBlock2(XY oldXY, Vector3 oldP, string divType, int uid)
        {
            // Yields one frame before choosing a target cell.
            yield return null;
            DKUtils.DKPrint(">>>>>>>>>>> DoDivedeBlock2", "red");
            // An x below zero means no clearable target was found; that case spawns nothing and
            // reports completion at once with the given uid.
            XY xy = DKUtils.getRandCanClearBlock(oldXY);
            if (xy.x >= 0)
            {
                // The spawned block starts one unit lower in z than the source position.
                Vector3 oldPos = oldP - new Vector3(0, 0, 1);
                var mGo = DKUtils.GenBlockByName(divType, DKBlockBoard.current.transform, oldPos, Quaternion.identity);
                var mV = mGo.GetComponent<DKBlock>();

                mV.isFly = true;
                
                //产生一个新的ID
                mV.GenerateNewUID();


                mV.isBornFromOtherBlock = true;

                DKUtils.DKPrint("产生:" + oldXY.x + ":" + oldXY.y + "  -> " + xy.x + ":" + xy.y);
                // The spawned block's fresh UID is registered and later passed to FlyToComplete2,
                // so DoDone runs for the new UID, not for the uid parameter.
                if (mV != null && xy.x >= 0 && DKBlockManager.AddBlockActionInHandleList(mV.UID, "DoDivedeBlock2 " + mV+"|"+mV.UID))
                {
                    mV.transform.position = oldPos;
                    // GetBlock takes y before x, and the flight targets the block currently in the
                    // chosen cell; FlyToComplete2 runs when the flight finishes.
                    mV.DoFlyToTargetAsync(DKBlockManager.GetBlock(xy.y, xy.x), FlyToComplete2, mV.UID);
                }
            }
            else
            {
                DKUtils.DKPrint("无效的火焰生成！ 下列ID无效");
                FlyToComplete2(uid);
            }
        }

        /// <summary>
        /// 处理额外生产的积木 例如锋芒绝不能生产到当前的积木数量
        /// </summary>
        public virtual IEnumerator DoDivedeBlock2(DKBlock b)
        {
            // In this overload, position, uid and spawn type (data.DivType) all come from the live
            // block.
            yield return null;
            XY oldXY = b.getXY();

            int uid = b.UID;
            XY xy = DKUtils.getRandCanClearBlock(oldXY);
            if (xy.x >= 0)
            {
                Vector3 oldPos = b.transform.position- new Vector3(0, 0, 1);
                var mGo = DKUtils.GenBlockByName(b.data.DivType.ToString(), DKBlockBoard.current.transform, oldPos, Quaternion.identity);
                var mV = mGo.GetComponent<DKBlock>();

                mV.isFly = true;

                //产生一个新的ID
                mV.GenerateNewUID();


                mV.isBornFromOtherBlock = true;

                DKUtils.DKPrint("产生:" + oldXY.x + ":" + oldXY.y + "  -> " + xy.x + ":" + xy.y);
                if (mV != null && xy.x >= 0 && DKBlockManager.AddBlockActionInHandleList(mV.UID, "DoDivedeBlock2 " + mV + "|" + mV.UID))
                {
                    mV.transform.position = oldPos;
                    mV.DoFlyToTargetAsync(DKBlockManager.GetBlock(xy.y, xy.x), FlyToComplete2, mV.UID);
                }
            }
            else
            {
                DKUtils.DKPrint("无效的火焰生成！ 下列ID无效");
                // This overload reports completion with -1 when no target cell exists.
                FlyToComplete2(-1);
            }
        }



        /// <summary>
        /// 所有动作执行完毕
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public virtual IEnumerator AllComplete(int uid)
        {
            // The half-second delay runs before dirty columns are flushed and before DoDone fires.
            yield return new WaitForSeconds(0.5f);

            // Columns are marked dirty on the board before the action is reported done.
            RefeshIntListToDirtyList();

            DKUtils.DKPrint("-----------ALLCOMPLETE---------------");
            DoDone(uid);
        }

        /// <summary>
        /// 激活后飞行返回时 的回调方法
        /// </summary>
        /// <param name="uid"></param>
        public virtual void FlyToComplete2(int uid)
        {
            DKUtils.DKPrint("XXXXXXXXXXXXXX 飞行完成 xxxxxxxxxxxxxxxxxx|" + uid);
            DoDone(uid);
        }

        /// <summary>
        /// 等待时间之后 进行飞行完成通知
        /// </summary>
        /// <param name="uid"></param>
        /// <param name="f"></param>
        /// <returns></returns>
        public virtual IEnumerator WaitTimeFlyToComplete2(int uid, float f)
        {
            yield return new WaitForSeconds(f);
            DoDone(uid);
        }

        /// <summary>
        /// 执行回调 统计返回数量 计算动作是否已经执行完毕
        /// </summary>
        /// <param name="uid"></param>
        public virtual void FlyToComplete(int uid)
        {
            // For example, with a count of 3 the third callback starts AllComplete; a fourth would
            // start it again, because -1 is still at or below zero.
            if (flameAmount.ContainsKey(uid))
            {
                flameAmount[uid]--;
                if (flameAmount[uid] <= 0)
                {
                    // AllComplete waits 0.5 s, flushes intList, then calls DoDone with this uid.
                    DKBlockBoard.current.DoStartCoroutine(AllComplete(uid));
                }
            }
        }



        /// <summary>积木死亡时调用</summary>
        public virtual void OnDestroy(DKBlock b)
        {
            // Nothing happens once the board's isDead flag is set.
            if (DKBlockBoard.current.isDead) return;
            if (b != null &&
                b.data != null &&
                b.data.IsAward)
            {
                // An award is made only when the block's data has IsAward and the current gate id
                // has a non-null AwardVO; the VO itself is only checked, not passed on.
                int iMapId = BattleModel.Instance.GateId;
                if (AwardVO.HasVO(iMapId))
                {
                    AwardVO vo = AwardVO.GetVO(iMapId);
                    if (vo != null)
                    {
                        b.DoMakeAward();
                    }
                }
            }
        }
        /// <summary>
        /// 意外状况下会结束动作
        /// </summary>
        /// <param name="b"></param>
        public virtual void ExceptionDoDone(DKBlock b)
        {
            if (b != null)
            {
                int uid = b.UID;
                if (b.parentSlot != null)
                {
                    // The parent slot explodes before the block's OnDead, and DoDone uses the UID
                    // read before either call.
                    b.parentSlot.DoExplosion(true);
                }
                b.OnDead();
                b = null;
                DoDone(uid);
            }
        }
        #endregion
    }
    #endregion
