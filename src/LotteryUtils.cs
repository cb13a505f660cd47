/*
 * Works out the result of one lottery draw from the current gate's lottery table and updates the
 * player's lottery counters. UpdateCurrentLotteryVO must run first to set the static
 * CurrentLotteryVO, which DoLottery reads. DoLottery checks, in order: guaranteed heroes, the
 * accumulated hero percentage, then a weighted material roll with critical bonuses, and finally
 * falls back to Monster items. The returned LotteryResultVO is applied separately by its Receive
 * and AddToProduction methods. SimulationLotteryAll drives this same path over every gate in play
 * mode and logs the counters.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class LotteryUtils{
    /// <summary>
    /// Set by UpdateCurrentLotteryVO or SimulationLotteryAll; DoLottery dereferences it without a
    /// check, so it must be set before any draw.
    /// </summary>
    public static LotteryVO CurrentLotteryVO;

   

    public static void UpdateCurrentLotteryVO()
    { //当前正在通关的关卡，用户通关的进度所在的关卡
        if (BattleModel.Instance.IsInBattle)
            CurrentLotteryVO = LotteryVO.GetVO(BattleModel.Instance.GateId);
        else
        {
            // Outside battle the table of the gate before MaxOpenGate is used, not MaxOpenGate
            // itself.
            var gateId = GateModel.Instance.MaxOpenGate.Prev.Id;
            CurrentLotteryVO = LotteryVO.GetVO(gateId);
        }
    }

    /// <summary>
    /// 开始抽奖
    /// </summary>
    public static LotteryResultVO DoLottery(bool isBuyKey,bool canGetHero=true)
    {
        // Shared LotteryData; every counter change below (HeroPec, Crit, BuyKeyCrit) carries over
        // to later draws through it.
        LotteryData data = GameModel.Instance.LotteryData;
        LotteryVO vo = CurrentLotteryVO;


        LotteryResultVO ret = new LotteryResultVO() { IsBuyKey = isBuyKey };


        //第几次没出英雄，这个概率加总和归0
        if (canGetHero)
        {
            // HeroPec grows on every hero-eligible draw, even when a guaranteed hero is returned
            // just below.
            data.HeroPec += vo.HeroPecAdd;
            List<int> ssGetHeroIds = new List<int>();
            var lotteryVOList = LotteryVO.GetVOList();
            for(int i = 0; i < lotteryVOList.Count; i++)
            {
                LotteryVO lotteryVo = lotteryVOList[i];
                // Any table entry up to the current gate with an unowned MustGetHero qualifies;
                // the first in list order wins before the random hero check, and Crit is not
                // touched.
                if (lotteryVo.GateId <= vo.GateId && lotteryVo.MustGetHero != 0 && !HeroVO.IsOwnHero(lotteryVo.MustGetHero))
                {
                    ssGetHeroIds.Add(lotteryVo.MustGetHero);
                }
            }
            if (ssGetHeroIds.Count > 0)
            {
                ret.IsHero = true;
                ret.HeroId = ssGetHeroIds[0];
                return ret;
            }
        }
        // Counts draws that reach the material stage; the bought-key branch below takes this
        // increment back.
        data.Crit++;

        // At 100 or more the first unowned hero in RandHeros is awarded and HeroPec resets to 0;
        // if all are owned, HeroPec stays high and the draw falls through to materials.
        if (canGetHero && data.HeroPec >= 100)
        {
            for(var i = 0; i < vo.RandHeros.Count; i++)
            {
                var randHeroId = vo.RandHeros[i];
                if (!HeroVO.IsOwnHero(randHeroId))
                {
                    ret.IsHero = true;
                    ret.HeroId = randHeroId;
                    data.HeroPec = 0;
                    return ret;//这里永远只会有一个英雄出来
                }
            }
        }

        ret.IsHero = false;

        //掉落材料的机率
        var items = vo.ItemOdds;
        int sum = 0;
        List<ItemId> tempItems = new List<ItemId>();
        List<int> tempRs = new List<int>();
        // Builds a cumulative weight table: free draws only include items still under the gate's
        // total, bought-key draws include all. Example: A=30, B=70 gives tempRs [30,100] and sum
        // 100.
        foreach (var pair in items)
        {
            if (isBuyKey || data.GetProductionNum(pair.Key) < vo.GetItemTotalNum(pair.Key))
            {
                sum += pair.Value;
                tempRs.Add(sum);
                tempItems.Add(pair.Key);
            }
        }
        int materialNumIndex = 0;

        // The int overload excludes the max, so with the example 0–29 picks A and 30–99 picks B;
        // with sum 0 nothing matches and the Monster fallback runs.
        var randomNum = UnityEngine.Random.Range(0, sum);
        for (int i = 0; i < tempRs.Count; i++)
        {
            //产出的这个材料
            if (randomNum < tempRs[i])
            {
                //掉落了这个物品
                ret.ItemId = tempItems[i];
                //物品志随机的件数
                //可以随机产出的件数
                var nums = vo.GetItemNums(ret.ItemId);
                var numCount = nums[0];
                if (isBuyKey) 
                {
                    materialNumIndex = UnityEngine.Random.Range(0, nums.Count);
                    numCount = nums[materialNumIndex];

                    // Bought draws move one count from Crit to BuyKeyCrit, and every tenth bought
                    // hero-eligible draw becomes a crit.
                    if (canGetHero)
                    {
                        data.BuyKeyCrit++;
                        data.Crit--;

                        if (data.BuyKeyCrit >= 10)
                        {
                            data.BuyKeyCrit = 0;
                            ret.IsCrit = true;
                        }
                    }
                }
                //未购买的进行暴击判断
                else{
                    // A free draw crits after ten counted draws, or when production plus the first
                    // count still stays under the gate total; otherwise a random count is picked.
                    // MaterialNumIndex stays 0 for crits.
                    if (canGetHero && (data.Crit >= 10 || data.GetProductionNum(tempItems[i]) + numCount < vo.GetItemTotalNum(tempItems[i])))
                    {
                        data.Crit = 0;
                        ret.IsCrit = true;
                    }
                    else
                    {
                        materialNumIndex = UnityEngine.Random.Range(0, nums.Count);
                        numCount = nums[materialNumIndex];
                    }
                }
                //如果是暴击模式
                if (ret.IsCrit) { 
                    // Crit amount is 1.5 times the last count, rounded to the nearest ten: last
                    // entry 25 gives 37, then 3.7, then 4, so 40.
                    numCount = (int)(1.5f * nums.Last((sss) => { return true; }));// 取最大值暴击
                    float num = numCount * 0.1f;
                    numCount = Mathf.RoundToInt(num) * 10;
                }
                ret.MaterialNum = numCount;
                ret.MaterialNumIndex = materialNumIndex;
                return ret;
            }
        }
        //表里都不掉落的话每次默认掉魔石
        ret.ItemId = ItemId.Monster;
        // Reached only when no weighted item was picked; the count is chosen uniformly from
        // Monster's list.
        var numCounts = vo.GetItemNums(ret.ItemId);
        ret.MaterialNumIndex = UnityEngine.Random.Range(0, numCounts.Count);
        ret.MaterialNum = numCounts[ret.MaterialNumIndex];
        return ret;
    }

    /// <summary>
    /// 模拟抽奖（所有关卡各抽3次后的抽奖数据）
    /// </summary>
    public static void SimulationLotteryAll()
    {
        if (!Application.isPlaying){
            Logger.LogError("运行时才能模拟");
            return;
        }

        var gateList = GateVO.GetVOList();
        for (int i = 0; i < gateList.Count; i++)
        {
            Logger.Log("开始抽奖");
            for (int i2 = 0; i2 < 3; i2++)
            {
                // Each simulated draw is free and hero-eligible and is applied and recorded like a
                // real one, so counters accumulate from gate to gate.
                CurrentLotteryVO = LotteryVO.GetVO(gateList[i].Id);
                var lotteryResultVO = LotteryUtils.DoLottery(false, true);
                lotteryResultVO.Receive();
                lotteryResultVO.AddToProduction();
            }
            Logger.Log(gateList[i].Id, "抽奖后数据", GameModel.Instance.LotteryData.ToJsonString());
        }
    }
}
