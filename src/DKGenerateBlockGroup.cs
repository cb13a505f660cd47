/*
 * Builds the list of block types to spawn into a match board on each refill and biases it toward
 * one chosen target block type using difficulty settings. RefreshRandTarget or RefreshRandTarget2
 * picks the current target, which is either a block type or boss-kill mode. RefreshTargetInfo then
 * sets isGreater and constGenerateAmount from the moves left and the per-type values in temp1.
 * After that, DoFillList2 fills targetList, may turn some entries into diamonds, and writes them
 * into grid cells that hold values of 100 or more. The floatProb and diamond roll chances are
 * changed on every roll, so each result depends on earlier calls. The file also holds serializable
 * tuning types, a looping scale tween and a locked id counter.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;
using DG.Tweening;

public class DKGenerateBlockGroup:ScriptableObject
{
	/// <summary>
	/// Remaining count of the chosen target, copied from that target's num; RefreshTargetInfo
	/// divides it by move to judge the pace.
	/// </summary>
	public int currRandBlockNum = 0;
	/// <summary>
	/// The block type the fill favors; DoFillList seeds every slot with it, and it is NONE while in
	/// boss mode until RefreshTargetInfo sets it from killBossInfo.
	/// </summary>
	public BLOCK_TYPE currRandBlock = BLOCK_TYPE.NONE;
	/// <summary>
	/// Moves value compared against the gem target in getGemState and used as the divisor in
	/// RefreshTargetInfo, which returns early when it is zero or less.
	/// </summary>
	public ObscuredInt move = 0;
	/// <summary>
	/// Chooses between the greater and the less tuning groups in getRandBlock, which are set by
	/// RefreshTargetInfo.
	/// </summary>
	public bool isGreater = false;
	public List<BLOCK_TYPE> genList = new List<BLOCK_TYPE>();
	public List<BLOCK_TYPE> targetList = new List<BLOCK_TYPE>();
	/// <summary>
	/// How many slots of a fill keep currRandBlock without a reroll; RefreshTargetInfo resets it to
	/// 0 before deciding it again.
	/// </summary>
	public int constGenerateAmount = 0;

	/// <summary>
	/// Result of DKGlobal.getMaxDamage: [0] is a type index from 0 to 4, or -1 when none was found,
	/// and [1] is that type's temp1 value times its damage.
	/// </summary>
	private int[] killBossInfo;
	public bool isKillBoss{get{return _isKillBoss;}}

	bool _isKillBoss = false;
	bool _isGetGem = false;


	/// <summary>
	/// Only empties targetList; the chosen target, isGreater and every probability stay as they
	/// were.
	/// </summary>
	public void DoInit()
	{
		if(targetList!=null)
		{
			targetList.Clear ();
		}
	}


	//随机生成一组随机数
	public int[] GenerateRandInt(int n)
	{        
		// Starts from the identity 0..n-1 and then makes 100 swaps of two distinct random
		// positions, so the result is always a permutation. For n of 0 or 1 no swap runs.
		int[] list=new int[n]; 
		for (int i = 0; i < n; ++i) 
		{
			list[i]=i;
		}
		//人工打乱
		for (int j = 0; j < 100 && n > 1; j++) 
		{
			int i1 = UnityEngine.Random.Range(0,n);
			int i2 = -1;
			// The guard n > 1 in the outer loop is what lets this loop end, because with one
			// element no index other than i1 exists.
			while(i2==i1||i2<0)
			{
				i2 = UnityEngine.Random.Range(0,n);
			}
			int tp = list[i1];
			list[i1] = list[i2];
			list[i2] = tp;
		}

		return list;
	}

	public void DoFillList2(int[,] grid,int amount)
	{
		// Returns without firing the forbid and generation events and without clearing targetList,
		// unlike DoFillList, which clears it first.
		if(amount<=0)
			return;
		DoFillList(amount);

		// Diamonds overwrite entries of the freshly built targetList, so the grid mapping below
		// already sees them.
		if(isDiamondTargetExists())
		{
			FillDiamond();
		}

		if(targetList!=null && targetList.Count>0)
		{
			int count = targetList.Count;

			// Walks from the bottom row up, left to right. A cell holding 100+t takes
			// targetList[t], so 102 takes entry 2. Cells whose t is past the list end keep their
			// placeholder value.
			for(int r = DKLevel.current.rows-1;r>=0;--r)
			{
				for(int c = 0;c<DKLevel.current.cols;++c)
				{
					if(grid[r,c]>=100)
					{
						int t = grid[r,c] - 100;

						if(t>=count)
						{
							continue;
						}
						grid[r,c]=(int)targetList[t];
						// If the new type's maximum connection count exceeds the difficulty limit,
						// the cell gets the type with the fewest connections instead. Boss mode
						// reads the limit from currDiffInfo2, and a limit of 0 or less turns the
						// check off.
						int limited = DKBlockManager.current.MaxConnectCount(grid[r,c]);

						if(_isKillBoss)
						{
							if(DKLevel.current.currDiffInfo2.limited>0 && limited > DKLevel.current.currDiffInfo2.limited)
							{
								grid[r,c] = (int)getOtherBlock((int)targetList[t]);
							}
						}
						else
						{
							if(DKLevel.current.currDiffInfo.limited>0 && limited > DKLevel.current.currDiffInfo.limited)
							{
								grid[r,c] = (int)getOtherBlock((int)targetList[t]);
							}
						}
					}
				}
			}
		}
		// Runs even when targetList is empty, so listeners always get the list after a fill.
		AfterFillList2();
	}

	private void AfterFillList2()
	{
		// The generation check needs the round and the boss index, so it only fires when a battle
		// scene controller is present.
		DKBlockBoard.current.getEventController().OnForbidCheck(targetList);
		if(DKBlockBoard.current.battleSceneControl != null)
		{
			DKBlockBoard.current.getEventController().OnBlockGenCheck(targetList,DKBlockBoard.current.GetPrivateRound(),DKBlockBoard.current.battleSceneControl.CurrentBossIndex);
		}
	}

	public void DoFillList(int amount)
	{

		if(targetList==null)
		{
			targetList = new List<BLOCK_TYPE>();
		}
		// Cleared before the amount check, so a call with zero or negative amount leaves an empty
		// list behind.
		targetList.Clear();
		if(amount<=0)
			return;
		for(int i=0;i<amount;i++)
		{
			targetList.Add(currRandBlock);
		}
		// The first amount-constGenerateAmount indices of a shuffled order are rerolled. For
		// example, amount 6 with const 2 rerolls 4 random slots, and 2 keep currRandBlock unless a
		// reroll also picks it. When const is at least amount, every slot keeps currRandBlock.
		int[] randomInts = GenerateRandInt(amount);

		if(constGenerateAmount<amount)
		{
			for(int i=0;i<amount-constGenerateAmount;i++)
			{
				targetList[randomInts[i]] = getRandBlock();
			}
		}
		CheckFillList();


	}

	/// <summary>
	/// Returns n distinct indices drawn from 0..amount-1 by taking the head of a permutation. When
	/// n exceeds amount it returns an empty list, so no diamond is placed.
	/// </summary>
	private List<int> getRandomFromAmount(int amount,int n)
	{
		if(n> amount)
			return new List<int>();
		int[] randomArray = GenerateRandInt(amount);
		List<int> res = new List<int>();
		for(int i = 0;i<n;i++)
		{
			res.Add(randomArray[i]);
		}
		return res;
	}

	private void FillDiamond()
	{
		//获取局内砖石的数量
		//获取判断公式。步数大于现在的砖石/步数小于现在砖石/步数等于砖石

		DKUtils.DKPrint("---- diamond check -----");
		DKUtils.DKPrint("当前难度:"+DKLevel.current.currDiff);
		// Each of the three pace states has its own roll chance, increment and drop count. btdp,
		// btpi and btda apply when moves exceed the gem target, edp, epi and eda when they are
		// equal, and ltdp, ltpi and ltda when they are fewer.
		int gemState = getGemState();
		DKLevel.DiamondProbData diamondProbData = DKLevel.current.diamondProbData;
		bool isInDiamondExists = getCurrentGemInBoard()>0;

		// Writing stops once the number written reaches this gem target. The check comes after
		// each write, so at least one diamond is written whenever an index was drawn.
		int neeAmount = getGemAmount();

		int complete = 0;


		if(gemState>0)
		{
			DKUtils.DKPrint(" 步数大于当前砖石  "+move+" "+getGemState());
			if(UnityEngine.Random.Range(0f,1f)<=diamondProbData.btdp)
			{
				DKUtils.DKPrint(" roll 中:"+diamondProbData.btdp);
				// A hit resets the chance to the increment value, and a miss adds the increment,
				// capped at 1. For example, btdp 0.2 with btpi 0.1 goes to 0.3, then 0.4 on
				// misses, then back to 0.1 on a hit.
				diamondProbData.btdp = diamondProbData.btpi;
				// Diamonds are dropped only when the board has none, or when isDrop allows adding
				// more alongside them.
				if(!isInDiamondExists || (isInDiamondExists && diamondProbData.isDrop))
				{
					List<int> indexArray = getRandomFromAmount(targetList.Count,diamondProbData.btda);
					foreach(int i in indexArray)
					{
						targetList[i] = BLOCK_TYPE.DIAMOND;
						complete++;
						if(complete>=neeAmount)
							break;
					}
				}
			}
			else
			{
				DKUtils.DKPrint(" 未roll中:"+diamondProbData.btdp);
				diamondProbData.btdp+=diamondProbData.btpi;
				if(diamondProbData.btdp>1f)
				{
					diamondProbData.btdp = 1f;
				}
			}
		}
		else if(gemState==0)
		{
			DKUtils.DKPrint(" 步数等于当前砖石");
			if(UnityEngine.Random.Range(0f,1f)<=diamondProbData.edp)
			{
				DKUtils.DKPrint(" roll 中:"+diamondProbData.edp);
				diamondProbData.edp = diamondProbData.epi;
				if(!isInDiamondExists || (isInDiamondExists && diamondProbData.isDrop))
				{

					List<int> indexArray = getRandomFromAmount(targetList.Count,diamondProbData.eda);

					foreach(int i in indexArray)
					{
						targetList[i] = BLOCK_TYPE.DIAMOND;
						complete++;
						if(complete>=neeAmount)
							break;
					}
				}
			}
			else
			{
				DKUtils.DKPrint(" 未roll中:"+diamondProbData.edp);
				diamondProbData.edp += diamondProbData.epi;
				if(diamondProbData.edp>1f)
				{
					diamondProbData.edp = 1f;
				}
			}
		}
		else if(gemState<0)
		{
			DKUtils.DKPrint(" 步数小于当前砖石");
			if(UnityEngine.Random.Range(0f,1f)<=diamondProbData.ltdp)
			{
				DKUtils.DKPrint(" roll 中:"+diamondProbData.ltdp);
				diamondProbData.ltdp = diamondProbData.ltpi;
				if(!isInDiamondExists || (isInDiamondExists && diamondProbData.isDrop))
				{
					List<int> indexArray = getRandomFromAmount(targetList.Count,diamondProbData.ltda);
					DKUtils.DKPrint("["+diamondProbData.ltda+"]要写入几个？"+indexArray.Count+" "+indexArray.ToString());
					foreach(int i in indexArray)
					{
						targetList[i] = BLOCK_TYPE.DIAMOND;
						complete++;

						if(complete>=neeAmount)
							break;
					}
				}


			}
			else
			{
				DKUtils.DKPrint(" 未roll中:"+diamondProbData.ltdp);
				diamondProbData.ltdp +=  diamondProbData.ltpi;
				if(diamondProbData.ltdp>1f)
				{
					diamondProbData.ltdp = 1f;
				}
			}
		}
	}

	



	public void CheckFillList()
	{
	}

	public int getNeedGemCount()
	{
		return 0;
	}

	private BLOCK_TYPE getOtherBlock(int bt)
	{
		// Among types 0 to 4 other than bt, picks the one with the fewest possible connections,
		// and the first wins on a tie. For example, bt 2 with counts {3,5,_,1,1} gives type 3.
		// Only when every other count is 999 or more does it fall back to a random other type.
		BLOCK_TYPE minBT=BLOCK_TYPE.NONE;
		int minConn = 999;
		for(int i=0;i<5;i++)
		{
			if(i==bt)
				continue;
			if(minConn>DKBlockManager.current.MaxConnectCount(i))
			{
				minConn = DKBlockManager.current.MaxConnectCount(i);
				minBT = (BLOCK_TYPE)i;
			}
		}

		if(minBT == BLOCK_TYPE.NONE)
		{
			int offset = UnityEngine.Random.Range(0,5);

			while(offset == bt)
			{
				offset = UnityEngine.Random.Range(0,5);
			}
			minBT = (BLOCK_TYPE)offset;
		}
		return minBT;
	}

	/// <summary>
	/// Gets the state of the gem.
	/// </summary>
	/// <returns>大于返回1 等于返回0 小于返回-1</returns>
	private int getGemState()
	{
		// Compares move with the num of the gem target; if several gem targets exist, the last one
		// wins. Returns 1, 0 or -1, and returns 0 when Slots is null.
		if(DKBlockManager.Slots!=null)
		{
			int state = move;
			int gemAmount = 0;
			foreach(BattleTargetVO i in BattleModel.Instance.GetCurrentTargets())
			{
				if(i.type == BattleTargetType.gem)
				{
					gemAmount = i.num;
				}
			}

			if(state>gemAmount)
			{
				return 1;
			}
			else if(state==gemAmount)
			{
				return 0;
			}
			else if(state<gemAmount)
			{
				return -1;
			}

		}
		return 0;
	}

	/// <summary>
	/// 获取当前过关所需的砖石
	/// </summary>
	/// <returns>The gem amount.</returns>
	private int getGemAmount()
	{
		// Returns the num of the last gem target, or 0 when there is none or Slots is null.
		if(DKBlockManager.Slots!=null)
		{
			int gemAmount = 0;
			foreach(BattleTargetVO i in BattleModel.Instance.GetCurrentTargets())
			{
				if(i.type == BattleTargetType.gem)
				{
					gemAmount = i.num;
				}
			}
			return gemAmount;
			
		}
		return 0;
	}


	/// <summary>
	/// 获取当前局内砖石的数量
	/// </summary>
	/// <returns>The current gem in board.</returns>
	private int getCurrentGemInBoard()
	{
		if(DKBlockManager.Slots!=null)
		{
			// Counts the diamond blocks now on the board, cell by cell, skipping empty cells.
			int amount = 0;
			for(int r=0;r<DKLevel.current.rows;r++)
			{
				for(int c = 0;c<DKLevel.current.cols;c++)
				{
					if(DKBlockManager.GetBlock(r,c)!=null && DKBlockManager.GetBlock(r,c).blockType == BLOCK_TYPE.DIAMOND)
					{
						amount++;
					} 
				}
			}
			return amount;
		}
		return 0;
	}

	/// <summary>
	/// 校验当前局内砖石的数量与随机生成砖石的趋势
	/// </summary>
	/// <returns>局内缺少的数量</returns>
	private int getLackGemCount()
	{
		if(DKBlockManager.Slots!=null)
		{
			int amount = 0;
			for(int r=0;r<DKLevel.current.rows;r++)
			{
				for(int c = 0;c<DKLevel.current.cols;c++)
				{
					if(DKBlockManager.GetBlock(r,c)!=null && DKBlockManager.GetBlock(r,c).blockType == BLOCK_TYPE.DIAMOND)
					{
						amount++;
					} 
				}
			}
			int gemAmount = 0;
			foreach(BattleTargetVO i in BattleModel.Instance.GetCurrentTargets())
			{
				if(i.type == BattleTargetType.gem)
				{
					gemAmount = i.num;
				}
			}
			// Target minus the diamonds on the board, floored at 0. For example, target 5 with 2
			// on board gives 3, and target 2 with 4 on board gives 0.
			return gemAmount>amount?gemAmount-amount:0;
		}
		return 0;
	}

	//是否生成当前随机块
	public BLOCK_TYPE getRandBlock()
	{

		// Generate Random
		float[] probs = new float[5];
		// Builds cumulative weights from each group's spawnChance and picks the first group whose
		// running total exceeds a draw in [0, total). For example, weights 0.2, 0.5 and 0.3 give
		// totals 0.2, 0.7 and 1.0, and a draw of 0.65 picks the second group. It returns NONE when
		// there are no groups or the total is 0.
		List<DKBlockGroup.GroupInfo> currentGen;

		currentGen = DKLevel.current.tempBlockGroup.groupsInfo;
		float prob = 0f;
		float currProb = 0f;
		// In boss mode the boost goes to the group at index killBossInfo[0], matched by list
		// position rather than by blockType, and every weight is clamped to [0,1].
		if(isKillBoss)
		{
			for(int i=0;i<currentGen.Count;i++)
			{
				prob = currentGen[i].spawnChance;
				if(killBossInfo!=null && killBossInfo.Length>0 )
				{
					if(killBossInfo[0] == i)
					{
						float r1 = UnityEngine.Random.Range(0f,1f);
						if(isGreater)
						{
							if(r1<(DKLevel.current.currDiffInfo2.greaterRand.fixProb+DKLevel.current.currDiffInfo2.greaterRand.floatProb))
							{
								prob+=DKLevel.current.currDiffInfo2.greaterRand.prob;
							}
						}
						else
						{
							if(r1<(DKLevel.current.currDiffInfo2.lessRand.fixProb+DKLevel.current.currDiffInfo2.lessRand.floatProb))
							{
								prob+=DKLevel.current.currDiffInfo2.lessRand.prob;
							}
						}
					}
				}


				if(prob<0f)
				{
					prob = 0f;
				}

				if(prob>1f)
				{
					prob = 1f;
				}

				currProb+=prob;
				probs[i] = currProb;
			}

			// Picking currRandBlock lowers floatProb by 0.05, and picking anything else raises it
			// by 0.1, so the boost roll grows likelier after misses. floatProb itself is never
			// clamped; only its sum with fixProb is compared to a [0,1] roll.
			float so = UnityEngine.Random.Range(0f,currProb);
			for(int i=0;i<currentGen.Count;i++)
			{
				if(so<probs[i])
				{
					if(currentGen[i].blockType == currRandBlock)
					{
						if(isGreater)
						{
							DKLevel.current.currDiffInfo2.greaterRand.floatProb += -0.05f;
						}
						else
						{
							DKLevel.current.currDiffInfo2.lessRand.floatProb += -0.05f;
						}
					}
					else
					{
						if(isGreater)
						{
							DKLevel.current.currDiffInfo2.greaterRand.floatProb += 0.1f;
						}
						else
						{
							DKLevel.current.currDiffInfo2.lessRand.floatProb += 0.1f;
						}

					}
					return currentGen[i].blockType;
				}
			}

		}
		else
		{
			// In normal mode only the group whose blockType equals currRandBlock can get the
			// boost, and only that group's weight is clamped.
			if(isGreater)
			{

				for(int i=0;i<currentGen.Count;i++)
				{
					if(currentGen[i].blockType == currRandBlock)
					{
						prob = currentGen[i].spawnChance;
						if(UnityEngine.Random.Range(0f,1f)<(DKLevel.current.currDiffInfo.greaterRand.fixProb+DKLevel.current.currDiffInfo.greaterRand.floatProb))
						{
							prob+=DKLevel.current.currDiffInfo.greaterRand.prob;
						}
						if(prob<0f)
						{
							prob = 0f;
						}

						if(prob>1f)
						{
							prob = 1f;
						}
					}
					else
					{
						prob = currentGen[i].spawnChance;
					}
					currProb+=prob;
					probs[i] = currProb;
				}

				float s = UnityEngine.Random.Range(0f,currProb);
				for(int i=0;i<currentGen.Count;i++)
				{
					if(s<probs[i])
					{
						if(currentGen[i].blockType == currRandBlock)
						{
							DKLevel.current.currDiffInfo.greaterRand.floatProb += -0.05f;
						}
						else
						{
							DKLevel.current.currDiffInfo.greaterRand.floatProb += 0.1f;
						}

						return currentGen[i].blockType;
					}
				}

			}
			else
			{

				for(int i=0;i<currentGen.Count;i++)
				{
					if(currentGen[i].blockType == currRandBlock)
					{
						prob = currentGen[i].spawnChance;
						if(UnityEngine.Random.Range(0f,1f)<(DKLevel.current.currDiffInfo.lessRand.fixProb+DKLevel.current.currDiffInfo.lessRand.floatProb))
						{
							prob+=DKLevel.current.currDiffInfo.lessRand.prob;
						}
						if(prob<0f)
						{
							prob = 0f;
						}
						
						if(prob>1f)
						{
							prob = 1f;
						}
					}
					else
					{
						prob = currentGen[i].spawnChance;
					}
					currProb+=prob;
					probs[i] = currProb;
				}
				float so = UnityEngine.Random.Range(0f,currProb);
				for(int i = 0;i < currentGen.Count;i++)
				{
					if(so<probs[i])
					{
						if(currentGen[i].blockType == currRandBlock)
						{
							DKLevel.current.currDiffInfo.lessRand.floatProb += -0.05f;
						}
						else
						{
							DKLevel.current.currDiffInfo.lessRand.floatProb += 0.1f;
						}

						return currentGen[i].blockType;
					}
				}

			}
		}

		return BLOCK_TYPE.NONE;
	}

	private void DoPrintTargetList()
	{
	}


	/// <summary>
	/// Refreshs the rand target2.  按照难度的平均刷新项.
	/// </summary>
	public void NeedRefreshTargetType()
	{
		// Boss mode re-picks a target once any KillBoss target reaches 0 or less. Normal mode
		// re-picks when the target mapped from currRandBlock through exchangeBlockType is done.
		// With currRandBlock NONE in normal mode nothing triggers.
		if(isKillBoss)
		{
			if(BattleModel.Instance.GetCurrentTargets()!=null && BattleModel.Instance.GetCurrentTargets().Count>0)
			{
				for(int i = 0; i<BattleModel.Instance.GetCurrentTargets().Count;i++)
				{
					if(BattleModel.Instance.GetCurrentTargets()[i].type == BattleTargetType.KillBoss && BattleModel.Instance.GetCurrentTargets()[i].num<=0)
					{
						RefreshRandTarget2();
						return ;
					}
				}
			}

		}
		else
		{
			if(BattleModel.Instance.GetCurrentTargets()!=null && BattleModel.Instance.GetCurrentTargets().Count>0)
			{
				for(int i = 0;i<BattleModel.Instance.GetCurrentTargets().Count;i++)
				{
					if(currRandBlock == BLOCK_TYPE.NONE)
					{
						if(BattleModel.Instance.GetCurrentTargets()[i].type == BattleTargetType.gem)
						{
							continue;
						}
					}
					
					if(currRandBlock !=  BLOCK_TYPE.NONE)
					{
						if((int)BattleModel.Instance.GetCurrentTargets()[i].type == DKBlockGenerateCore.exchangeBlockType[currRandBlock] && BattleModel.Instance.GetCurrentTargets()[i].num<=0)
						{
							RefreshRandTarget2();
							return ;
						}
					}
				}
			}
		}
	}

	private bool isDiamondTargetExists()
	{
		return BattleModel.Instance.GetTargetNum(BattleTargetType.gem) >0;
	}


	private bool HasTargetTypeExists()
	{
		// Reports whether any bead_1 to bead_5 target still has a count above 0;
		// RefreshRandTarget2 uses it to hold off boss mode until those targets are finished.
		if(BattleModel.Instance.GetCurrentTargets()!=null && BattleModel.Instance.GetCurrentTargets().Count>0)
		{
			bool isHasTypeFinish = false;
			for(int i = 0; i<BattleModel.Instance.GetCurrentTargets().Count;i++)
			{
				isHasTypeFinish = BattleModel.Instance.GetCurrentTargets()[i].type == BattleTargetType.bead_1;
				isHasTypeFinish |= BattleModel.Instance.GetCurrentTargets()[i].type == BattleTargetType.bead_2;
				isHasTypeFinish |= BattleModel.Instance.GetCurrentTargets()[i].type == BattleTargetType.bead_3;
				isHasTypeFinish |= BattleModel.Instance.GetCurrentTargets()[i].type == BattleTargetType.bead_4;
				isHasTypeFinish |= BattleModel.Instance.GetCurrentTargets()[i].type == BattleTargetType.bead_5;
				if(isHasTypeFinish)
				{
					if(BattleModel.Instance.GetCurrentTargets()[i].num>0)
						return true;
				}
			}
		}
		return false;
	}


	/// <summary>
	/// Refreshs the rand target2.  按照层的概率刷新项.
	/// </summary>
	public void RefreshRandTarget2()
	{
		DoPrintTargetList();

		if(BattleModel.Instance.GetCurrentTargets()!=null)
		{
			int count = BattleModel.Instance.GetCurrentTargets().Count;
			if(count>0)
			{
				// Tries up to 50 random targets, skipping gem targets and finished ones. A target
				// type that maps to a block sets normal mode, and KillBoss is chosen only when no
				// bead target remains. If every try fails, the previous target stays.
				int c = 0;
				int randOffset = -1;
				while(c++<50)
				{
					randOffset = UnityEngine.Random.Range(0,count);
					//首先校验砖石类型忽略
					if(BattleModel.Instance.GetCurrentTargets()[randOffset].type == BattleTargetType.gem)
					{
						continue;
					}

					//排除已经完成的
					if(BattleModel.Instance.GetCurrentTargets()[randOffset].num>0)
					{
						//才注册新目标
						//不是杀死Boss则完成
						if(BattleModel.Instance.GetCurrentTargets()[randOffset].type!=BattleTargetType.KillBoss)
						{
							if(DKBlockGenerateCore.exchangeXKType2BlockType.ContainsKey((int)BattleModel.Instance.GetCurrentTargets()[randOffset].type))
							{
								_isKillBoss = false;
								_isGetGem = false;
								currRandBlock = DKBlockGenerateCore.exchangeXKType2BlockType[(int)BattleModel.Instance.GetCurrentTargets()[randOffset].type];
								currRandBlockNum = BattleModel.Instance.GetCurrentTargets()[randOffset].num;
								break;
							}
						}
						else
						{
							//如果是杀死boss 可能需要层的判断
							if(!HasTargetTypeExists())
							{
								_isKillBoss = true;
								_isGetGem = false;
								currRandBlock = BLOCK_TYPE.NONE;
								currRandBlockNum = BattleModel.Instance.GetCurrentTargets()[randOffset].num;
								return;
							}
						}
					}
				}
			}
			
		}
		
	}

	//随机目标项
	public void RefreshRandTarget()
	{
		// One random pick that maps to a block sets normal mode directly, without checking its
		// num. Otherwise a lone non-boss target changes nothing, and a lone KillBoss target sets
		// boss mode with its num. With more targets it retries up to 50 times, and boss mode
		// reached this way sets the count to 0.
		int randOffset = BattleModel.Instance.GetCurrentTargets ().Count;
		randOffset = UnityEngine.Random.Range(0, randOffset);

		DoPrintTargetList();
		//目标类型序列化1  达到目标类型之名

		if(!DKBlockGenerateCore.exchangeXKType2BlockType.ContainsKey((int)BattleModel.Instance.GetCurrentTargets()[randOffset].type))
		{
			if(BattleModel.Instance.GetCurrentTargets().Count==1 && BattleModel.Instance.GetCurrentTargets()[randOffset].type!=BattleTargetType.KillBoss)
			{
				return;
			}
			else if(BattleModel.Instance.GetCurrentTargets().Count==1 && BattleModel.Instance.GetCurrentTargets()[randOffset].type==BattleTargetType.KillBoss)
			{
				currRandBlock = BLOCK_TYPE.NONE;
				currRandBlockNum = BattleModel.Instance.GetCurrentTargets()[randOffset].num;
				_isKillBoss = true;
				
				return;
				//目标只有杀死boss的情况
			}
			else if(BattleModel.Instance.GetCurrentTargets().Count > 1)
			{
				int q = 0;
				while(q++<50)
				{
					randOffset = BattleModel.Instance.GetCurrentTargets().Count;
					randOffset = UnityEngine.Random.Range(0, randOffset);
					
					if(DKBlockGenerateCore.exchangeXKType2BlockType.ContainsKey((int)BattleModel.Instance.GetCurrentTargets()[randOffset].type))
					{
						currRandBlock = DKBlockGenerateCore.exchangeXKType2BlockType[(int)BattleModel.Instance.GetCurrentTargets()[randOffset].type];
						currRandBlockNum = BattleModel.Instance.GetCurrentTargets()[randOffset].num;
						_isKillBoss = false;
						return ;
					}
					
					if(BattleModel.Instance.GetCurrentTargets()[randOffset].type == BattleTargetType.KillBoss)
					{
						currRandBlock = BLOCK_TYPE.NONE;
						currRandBlockNum = 0;
						_isKillBoss = true;
						return ;
					}
				}
			}
		}
		else
		{
			_isKillBoss = false;
			currRandBlock = DKBlockGenerateCore.exchangeXKType2BlockType[(int)BattleModel.Instance.GetCurrentTargets()[randOffset].type];
			currRandBlockNum = BattleModel.Instance.GetCurrentTargets()[randOffset].num;
			
		}
	}
	
	public void RefreshTargetInfo()
	{
		//值为空就发生错误
		if(BattleModel.Instance != null && BattleModel.Instance.GetCurrentTargets()!=null && BattleModel.Instance.GetCurrentTargets().Count >0 )
		{
			// Reset first, so every early return below leaves a fill with no guaranteed slots.
			constGenerateAmount = 0;

			if(isKillBoss)
			{

				int t_hp = DKBlockBoard.current.getTotalHP();

				if(t_hp > 0 && move>0)
				{
					// Integer HP needed per move; for example, total HP 1000 with 10 moves gives
					// 100.
					int tcount = t_hp/move;

					int[] temps = new int[5];

					for(int i = 0; i<5;i++)
					{
						temps[i] = DKBlockBoard.current.getHeroTypeMaxDamage((BLOCK_TYPE)i);
						if(temps[i]<=0)
						{
							// Types with no hero damage fall back to the level default, so
							// getMaxDamage can still rank them.
							temps[i] = DKLevel.current.getDefaultHeroDamage();
							
						}
					}

					killBossInfo = DKLevel.current.globalInfo.getMaxDamage(temps);

					constGenerateAmount = 0;

					if(killBossInfo[0]>=0 && killBossInfo[0]<5)
					{
						currRandBlock = (BLOCK_TYPE)killBossInfo[0];

						// isGreater becomes true when the best type's temp1 value times its damage
						// is at least the HP per move. For example, 120 against 100 is true.
						if(killBossInfo[1]<tcount)
						{

							isGreater = false;
						}
						else
						{
							isGreater = true;
						}
					}
					return ;
				}
			}
			else if(currRandBlock != BLOCK_TYPE.NONE && !isKillBoss)
			{
				if(!DKLevel.current.globalInfo.temp1.ContainsKey(currRandBlock))
				{
					return;
				}
				int conn = DKLevel.current.globalInfo.temp1[currRandBlock];
				int amounxt = currRandBlockNum;

				if(move<=0)
				{
					return;
				}

				// amounxt/move is integer division. For example, 25 remaining with 10 moves gives
				// 2, and conn 3 is greater, so the greater branch runs.
				if(conn*1f>amounxt/move)
				{
					isGreater = true;
					// Only the greater branch clamps its roll chance to [0,1]. A hit lowers
					// floatProb by 0.1 and a miss raises it by 0.05, while the less branch uses
					// -0.05 and +0.1.
					float refix = DKLevel.current.currDiffInfo.greaterConst.fixProb+DKLevel.current.currDiffInfo.greaterConst.floatProb;
					if(refix<0f)
					{
						refix = 0f;
					}

					if(refix>1f)
					{
						refix = 1f;
					}

					if(UnityEngine.Random.Range(0f,1f) < refix)
					{
						DKLevel.current.currDiffInfo.greaterConst.floatProb += -0.1f;
						// UnityEngine.Random.Range with int arguments excludes max, so min 2 with
						// max 5 yields 2, 3 or 4, and equal bounds return min.
						constGenerateAmount = UnityEngine.Random.Range(DKLevel.current.currDiffInfo.greaterConst.min,DKLevel.current.currDiffInfo.greaterConst.max);

					}
					else
					{
						DKLevel.current.currDiffInfo.greaterConst.floatProb += 0.05f;
					}
				}
				else 
				{
					isGreater = false;
					if(UnityEngine.Random.Range(0f,1f) < DKLevel.current.currDiffInfo.lessConst.fixProb+DKLevel.current.currDiffInfo.lessConst.floatProb)
					{
						DKLevel.current.currDiffInfo.lessConst.floatProb += -0.05f;
						constGenerateAmount = UnityEngine.Random.Range(DKLevel.current.currDiffInfo.lessConst.min,DKLevel.current.currDiffInfo.lessConst.max);
					}
					else
					{
						DKLevel.current.currDiffInfo.lessConst.floatProb += 0.1f;
					}
				}
			}

		}
	}

	public void Update()
	{ 
	}
}

//描述生成块信息
[SerializeField]
public class DKGenerateInfo : ScriptableObject
{
	/// <summary>
	/// Block groups and a label kept together as one asset.
	/// </summary>
	public List<DKBlockGroup> generateGroups;
	public string Info =  "Info1"; 
}

[System.Serializable]
public class DKLevelData2
{
	public  int id;
	public int value  = 0;
	public int lastValue  = 0;
	public int step;
	public bool useInitValue = true;
}

public class DKGlobal:ScriptableObject
{
	public float upFloat = 0.1f;
	public float downFloat =0.1f;
	public float upCeiling =1f;
	public float fillPercent = 0.7f;
	public float minProb  =0.05f;
	public int levelDifficult;//难度调节
	[System.Serializable]
	public class BlocksProbility
	{
		public BLOCK_TYPE blockType;
		[Range(0f,1f)] 
		public float baseProb;//基础概率
		[Range(0f,1f)] 
		public float FixProb;//长期修正概率
		public int currentAmount = 0;
		public int maxAmount = -1;
	}

	public List<BlocksProbility> blocksRandom;
	public float downFloor;

	public float GreaterConstRangeUpFloat = 0.05f;
	public float GreaterConstRangeDownFloat = -0.1f;
	public float LessConstRangeUpFloat = 0.1f;
	public float LessConstRangeDownFloat = -0.05f;
	
	public float GreaterFixRangeUpFloat = 0.1f;
	public float GreaterFixRangeDownFloat = -0.05f;
	public float LessFixRangeUpFloat = 0.1f;
	public float LessFixRnageDownFloat = -0.05f;

	public int currentDifficultValue=0;//当前玩家的难度值
	public int currentDifficultLevel
	{
		get
		{
			// Maps the raw difficulty value to a level from 0 to 7 in steps of 100. For example,
			// 250 gives 2, 950 gives 7, and -50 gives 0.
			int level= currentDifficultValue/100;
			if(level>7)
			{
				level=7;
			}
			if(level<=0)
			{
				level = 0;
			}
			return level;
		}
	}
	
	public List<DifficultInfo> difficultLevel = null;
	public List<DifficultInfo2> difficultLevel2 = null;
	
	[System.Serializable]
	public class BallRange
	{
		public int min;
		public int max;
		public float fixProb;
		public float floatProb;
	}
	[System.Serializable]
	public class FixRange
	{
		public float prob;//修正区间 prob即是上下浮动数据  随机填充更多哪(greater more 反义词 less) fixrange指的是大于和小于区间概率 区间平均值
		public float fixProb;//固定
		public float floatProb;//浮动
	}
	[System.Serializable]
	public class DifficultInfo
	{
		public int lvl;
		public string name;

		//允许有0概率
		public BallRange greaterConst;
		public BallRange lessConst;

		//允许有0概率
		public FixRange greaterRand;
		public FixRange lessRand;

		public int limited;
	}

	[System.Serializable]
	public class DifficultInfo2
	{
		public int lvl;
		public string name;

		//允许有0概率
		public FixRange greaterRand;
		public FixRange lessRand;
		public int limited;
	}
	/// <summary>
	/// 根据总共能出血值计算出为禁止项
	/// </summary>
	public Dictionary<BLOCK_TYPE,int> temp1 = new Dictionary<BLOCK_TYPE, int>();

	public List<DKLevelData2> levelsData = new List<DKLevelData2>();

	public float getCurrentLevelFixProb()
	{
		if(difficultLevel==null)
		{
			return 0f;
		}
		for(int i = 0;i< difficultLevel.Count;i++)
		{
			if(difficultLevel[i].lvl == currentDifficultLevel)
			{

			}
		}
		return 0f;
	}

	public int getCurrDiffLevelLimited()
	{
		// Indexes by list position rather than by the lvl field, and returns -1 when the list is
		// missing or too short.
		if(difficultLevel!=null && difficultLevel.Count > currentDifficultLevel)
		{
			return difficultLevel[currentDifficultLevel].limited;
		}
		return -1;;
	}

	public int getCurrDiffLevel2Limited()
	{
		if(difficultLevel2!=null && difficultLevel2.Count > currentDifficultLevel)
		{
			return difficultLevel2[currentDifficultLevel].limited;
		}
		return -1;;
	}

	public int getMaxTemp1()
	{
		// Returns the largest temp1 value, or 0 when temp1 is null, empty or has no value above 0.
		int count = 0;
		if(temp1!=null)
		{
			foreach(BLOCK_TYPE bt in temp1.Keys)
			{
				if(count<=temp1[bt])
				{
					count = temp1[bt];
				}

			}
		}
		return count;
	}

	public int getConnByType(BLOCK_TYPE bt)
	{
		// Types missing from temp1 count as 0.
		int t = 0;
		if(temp1 !=null && temp1.ContainsKey(bt))
		{
			t = temp1[bt];

		}

		return t;
	}

	/// <summary>
	/// Gets the max damage.
	/// </summary>
	/// <returns>The max damage.</returns>
	/// <param name="damages">Damages.</param>
	public int[] getMaxDamage(int[] damages)
	{
		// For types 0 to 4 found in temp1, ranks temp1 times damages[i], so damages needs at least
		// 5 entries. A strict compare keeps the first type on ties. For example, {0:2, 1:3} with
		// damages {40, 30} gives 80 and 90, so the result is [1, 90]. When nothing is above 0 it
		// returns [-1, 0].
		int max =0;
		int t =-1;
		for(int i=0;i<5;i++)
		{
			if(temp1 != null && temp1.ContainsKey((BLOCK_TYPE)i))
			{
				if(max < temp1[(BLOCK_TYPE)i]*damages[i])
				{
					t = i;
					max = temp1[(BLOCK_TYPE)i]*damages[i];
				}
			}
			
		}

		int[] s = new int[2];

		s[0] = t;
		s[1] = max;
		return s;
	}

	public bool levelsDataNeedReset=false;
}

public class DKHeartAnimation : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		DoHeartBit();
	}

	public void DoHeartBit()
	{
		// Scales up to the configured maximum and back to 1, then calls itself again from
		// OnComplete, so the pulse repeats for as long as the sequence keeps completing.
		DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence();
		
		seq.Append(transform.DOScale(DKBattlePool.current.commonData.battleCommon.AtkLabelMaxScale , DKBattlePool.current.commonData.battleCommon.AtkLabelToMaxScaleTime));
		
		seq.Append(transform.DOScale(new Vector3(1,1,1),DKBattlePool.current.commonData.battleCommon.AtkLabelScaleBackTime ));
		seq.OnComplete(DoHeartBit);
	}


	// Update is called once per frame
	void Update ()
	{
	
	}
}

public class DKID
{
	static int _id = 0;
	static object locker = new object ();

	public static int id
	{
		get
		{
			// The increment happens inside the lock, so concurrent readers get distinct values.
			// The first read returns 1, and every read uses up a number.
			lock(locker)
			{
				return ++_id;
			}
		}

	}
}
