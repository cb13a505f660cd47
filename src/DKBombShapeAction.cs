using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boss的炸弹（G_ 开头的积木）：死时从自己的格子一步一步炸开它的形状，
/// 十字线或 DKBattlePool 的一圈一圈（3/4/5 圈，全爆是所有圈）
/// </summary>
public class DKBombShapeAction : DKBBaseAction
{
    public override void OnDead(DKBlock b, bool isDamageAround)
    {
        XY xy = b.getXY();
        DKBlockBoard.current.DoStartCoroutine(Explode(b.blockType, xy.y, xy.x));
    }

    IEnumerator Explode(BLOCK_TYPE type, int y, int x)
    {
        int uid = DKID.id;
        DKBlockManager.AddBlockActionInHandleList(uid, "bomb " + type);
        for (int step = 1; step <= 6; step++)
        {
            yield return new WaitForSeconds(0.2f);
            foreach (XY d in getShape(type, step))
            {
                DKUtils.ExplosionBlock(y + d.y, x + d.x);
                DKUtils.ExplosionObstacle(y + d.y, x + d.x);
            }
        }
        DoDone(uid);
    }

    List<XY> getShape(BLOCK_TYPE type, int step)
    {
        switch (type)
        {
            case BLOCK_TYPE.G_HBOMB:
                return new List<XY> { new XY(step, 0), new XY(-step, 0) };
            case BLOCK_TYPE.G_VBOMB:
                return new List<XY> { new XY(0, step), new XY(0, -step) };
            default:
                int rings = type == BLOCK_TYPE.G_3STEP ? 3 : type == BLOCK_TYPE.G_4STEP ? 4 : type == BLOCK_TYPE.G_5STEP ? 5 : 6;
                return step <= rings ? DKBattlePool.current.bombCircle[step] : new List<XY>();
        }
    }
}
