/*
 * Checks whether any of the five block types can still form a group of more than two, and shuffles
 * the board when none can. DoExecute runs the check as a coroutine on the board. A needed shuffle
 * swaps random pairs of shuffleable, uncovered blocks, retrying until a move exists or attempts
 * run out. Success animates blocks and a banner, then calls onComplete after a delay; failure ends
 * the battle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

public class DKShuffleAction : DKBBaseAction {
	GameObject textGo;
	Action      onComplete;

	/// <summary>
	/// The banner is created at zero scale, so it stays hidden until DoShowShuffleText grows it.
	/// </summary>
	public DKShuffleAction(Action act) {
		onComplete = act;
		textGo     = UnityEngine.Object.Instantiate(Resources.Load("Battle/Scene/chongxin")) as GameObject;
		textGo.transform.localPosition = new Vector3(0, -2.21f, -2f);
		textGo.transform.parent        = DKBlockBoard.current.transform;
		textGo.transform.localScale    = Vector3.zero;
	}

	/// <summary>
	/// Waits one frame before checking, then stores each type's count in lastTypeAmount and temp1,
	/// and either shuffles or calls onComplete straight away.
	/// </summary>
	IEnumerator _isNeedShuffle() {
		yield return null;
		var isNeedShuffle = true;
		var amount        = 0;
		DKBlockManager.current.getHintBlocks().Clear();
		var time = Time.unscaledTime;
		DKBlockManager.current.groupSearchCount = 0;
		DKBlockManager.current.cellSearchCount = 0;
		for (var i = 0; i < 5; i++) {
			// The hint list is kept for the next type only when it holds at least three entries;
			// otherwise it is cleared before the next search.
			if (DKBlockManager.current.getHintBlocks().Count < 3) DKBlockManager.current.getHintBlocks().Clear();
			amount = 0;
			amount = DKBlockManager.current.MaxConnectCountAndHint((BLOCK_TYPE) i);
			DKBlockBoard.current.lastTypeAmount[i] = amount;

			// A shuffle is needed only if every type scores two or less: counts 2,1,3,0,2 mean no
			// shuffle because one type reaches 3.
			if (amount > 2) {
				isNeedShuffle &= false;
			} else {
				isNeedShuffle &= true;
			}

			DKLevel.current.globalInfo.temp1[(BLOCK_TYPE) i] = amount;
		}

		if (isNeedShuffle) DoShuffle();else onComplete();

		DKUtils.DKPrint("---------------SHUFFLE CHECK--------------");
	}

	/// <summary>
	/// Runs the same check as _isNeedShuffle, without the frame delay or lastTypeAmount, so
	/// DoShuffle can test each attempt.
	/// </summary>
	private bool isNeedShuffle() {
		var isNeedShuffle = true;
		var amount        = 0;
		DKBlockManager.current.getHintBlocks().Clear();
		var time = Time.unscaledTime;
		DKBlockManager.current.groupSearchCount = 0;
		DKBlockManager.current.cellSearchCount = 0;
		for (var i = 0; i < 5; i++) {
			if (DKBlockManager.current.getHintBlocks().Count < 3) DKBlockManager.current.getHintBlocks().Clear();
			amount = 0;
			amount = DKBlockManager.current.MaxConnectCountAndHint((BLOCK_TYPE) i);

			if (amount > 2) {
				isNeedShuffle &= false;
			} else {
				isNeedShuffle &= true;
			}

			DKLevel.current.globalInfo.temp1[(BLOCK_TYPE) i] = amount;
		}

		return isNeedShuffle;
	}

	private void InitShuffleText() {
		textGo = UnityEngine.Object.Instantiate(Resources.Load("Battle/Scene/chongxin")) as GameObject;
		textGo.transform.localPosition = new Vector3(0, -2.21f, -2f);
		textGo.transform.parent        = DKBlockBoard.current.transform;
		textGo.transform.localScale    = Vector3.zero;
	}

	/// <summary>
	/// Rebuilds the banner if it was destroyed, then resets it to full opacity and its start
	/// position before animating.
	/// </summary>
	private void DoShowShuffleText() {
		if (textGo == null) {
			InitShuffleText();
		}
		var c = textGo.GetComponent<SpriteRenderer>().color;
		c.a = 1.0f;
		textGo.GetComponent<SpriteRenderer>().color    = c;
		textGo.transform.localPosition                 = new Vector3(0, -2.21f, -2f);
		textGo.transform.DOLocalMoveY(DKBattlePool.current.commonData.battleCommon.RerangeMoveDistance, DKBattlePool.current.commonData.battleCommon.RerangeMoveTime, false);
		// The rise and the grow start together; once the grow ends, the move, fade and shrink run
		// together.
		textGo.transform.DOScale(DKBattlePool.current.commonData.battleCommon.RerangeMaxScale, DKBattlePool.current.commonData.battleCommon.RerangeScaleMaxTime).OnComplete(() => {
			textGo.transform.DOLocalMoveY(DKBattlePool.current.commonData.battleCommon.RerangeMinMoveToValue, DKBattlePool.current.commonData.battleCommon.RerangeMinMoveTime, false);
			textGo.GetComponent<SpriteRenderer>().DOFade(0, DKBattlePool.current.commonData.battleCommon.RerangeScaleMinTime);
			textGo.transform.DOScale(DKBattlePool.current.commonData.battleCommon.RerangeMinScale, DKBattlePool.current.commonData.battleCommon.RerangeScaleMinTime).OnComplete(() => { });
		});
	}

	void DoShuffle() {
		// The isShuffle flag stops a second shuffle from starting while one is running.
		if (!DKBlockBoard.current.isShuffle) {
			DKBlockBoard.current.isShuffle = true;
			var num = 200;
			DKBlockBoard.current.bbStatus = BB_STATUS.SHUFFLE;
			// Gives up to 200 attempts: a success on the last try leaves num at 0, while 200
			// failures leave it at -1, which picks the fail branch.
			while (num-- > 0) {
				var shuffleGridPosList = new List<Vector2>();
				DKBlock b = null;
				for (var i = 0; i < DKLevel.current.rows; i++) {
					for (var j = 0; j < DKLevel.current.cols; j++) {
						b = DKBlockManager.GetBlock(i, j);
						if (b != null &&
						    b.data.Shuffle) {
							if (b.parentSlot != null && b.parentSlot.hasTopCoverThing()) continue;
							// Stored as (column, row); the swaps below read y as the row and x as
							// the column.
							shuffleGridPosList.Add(new Vector2(j, i));
						}
					}
				}

				var _temp = new Dictionary<Vector2, Vector2>();

				// Each pass takes two distinct random cells and swaps their blocks; with an odd
				// count one block stays put, and with fewer than two none move.
				while (shuffleGridPosList.Count > 1) {
					var v   = shuffleGridPosList[Random.Range(0, shuffleGridPosList.Count)];
					var gv1 = v;

					shuffleGridPosList.Remove(v);

					var v2  = shuffleGridPosList[Random.Range(0, shuffleGridPosList.Count)];
					var gv2 = v2;

					shuffleGridPosList.Remove(v2);
					var block = DKBlockManager.GetBlock((int) gv1.y, (int) gv1.x);
					DKBlockManager.SetBlock((int) gv1.y, (int) gv1.x, DKBlockManager.GetBlock((int) gv2.y, (int) gv2.x));
					DKBlockManager.SetBlock((int) gv2.y, (int) gv2.x, block);
				}

				if (!isNeedShuffle()) break;
			}

			DKUtils.DKPrint("---------------SHUFFLE COMPLET--------------");

			if (num >= 0) {
				DoShowShuffleText();
				DoShuffleAfterMove();

				DKBlockBoard.current.isShuffle = false;
				// The 0.8 second delay lets the 0.5 second block moves finish before onComplete
				// runs.
				MonoBehaviourAPIBridge.Invoke(arg => onComplete(), timeDelta: 0.8f);
			} else {
				DKBlockBoard.current.isBattleEnd = true;
				DKBlockBoard.current.battleSceneControl.Fail();
			}
		}
	}

	public void ForceShuffle() {
		DoShuffle();
	}

	/// <summary>
	/// Uses the same filter as the candidate scan, so only blocks that could have moved get tweened
	/// to their new cell's world position.
	/// </summary>
	private void DoShuffleAfterMove() {
		DKBlock b = null;
		for (var i = 0; i < DKLevel.current.rows; i++) {
			for (var j = 0; j < DKLevel.current.cols; j++) {
				b = DKBlockManager.GetBlock(i, j);
				if (b != null && b.data.Shuffle) {
					if (b.parentSlot != null && b.parentSlot.hasTopCoverThing()) continue;
					var pos = DKBlockManager.current.GetPositionWithXY(new Vector2(j, i));
					b.transform.DOMove(pos, 0.5f);
				}
			}
		}
	}
	public override void DoExecute() {
		DKBlockBoard.current.DoStartCoroutine(_isNeedShuffle());
    }
}
