/*
 * Clearing this bomb block starts a coroutine that explodes the bomb's own cell, then the cells
 * above and below it, moving one step further out each round up to the bomb's destroyAmount. Each
 * explosion also hits obstacles and records its column in intList, which is handed on once the
 * sequence ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 垂直炸弹
/// </summary>
public class DKVBombAction : DKBBaseAction {

	public DKVBombAction() {
	}

    public override void DoClearup(DKBlock b) {
        base.DoClearup(b);
        DoBomb(b);
    }

    /// <summary>
    /// 爆掉障碍
    /// </summary>
    private void ExplosionObstacle(int y, int x) {
        DKUtils.ExplosionObstacle(y, x);
    }

    /// <summary>
    /// 爆掉方块 & 其上的覆盖物
    /// </summary>
    private void ExplosionBlock(int y, int x) {
		intList.Add(x);

        DKUtils.ExplosionBlock(y,x);
        ExplosionObstacle(y, x);

    }

	/// <summary>
	/// Timing: 0.3 seconds, bomb cell, then 0.2 seconds per ring, then 0.5 seconds. With
	/// destroyAmount 2 at row 5, rows 5, then 4 and 6, then 3 and 7 explode.
	/// </summary>
	private IEnumerator DoBombVLine(int y, int x) {
		intList.Clear();
		var b = DKBlockManager.getBlockByYX(y, x);
		if (b != null) {
			intList.Add(DKBlockManager.getBlockX(b));
			yield return new WaitForSeconds(0.3f);
			ExplosionBlock(y, x);
			yield return new WaitForSeconds(0.2f);

				for (var i = 1; i <= b.bomb.destroyAmount; i++) {
					ExplosionBlock(y - i, x);
					ExplosionBlock(y + i, x);
					yield return new WaitForSeconds(0.2f);
				}
				yield return new WaitForSeconds(0.5f);
				RefeshIntListToDirtyList();
			
		}
	}

	private void DoBomb(DKBlock b) {
		if (b != null) {
			// Marked as exploding before the coroutine starts, because the explosions happen later
			// over several frames.
			b.bomb.isExplosion = true;

			var gridPos = DKBlockManager.current.GetGridXYByBlock(b);

			var y = (int) gridPos.y;
			var x = (int) gridPos.x;

			DKBlockBoard.current.DoStartCoroutine(DoBombVLine(y, x));
		}
	}
}
