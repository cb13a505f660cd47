/*
 * Swaps a random clearable board block for a newly generated block of a random type from 1 to 5,
 * using DOTween. DoExecute moves the given transform onto the new block and fades it out. It then
 * tweens the old block away and destroys it while the new block settles into place.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;

public class DKExchangeAction : DKBBaseAction
{
    private float _mvf = 0.3f;
    private float _msf = 0.5f;

    public DKExchangeAction()
    {
    }

    // tween方式刷出随机天赋
    private void DoTalent_FlyIn(Transform trans)
    {
        float ox = trans.localPosition.x;

        // Moves left by _mvf (0.3) over _msf (0.5 s), then back while moving to z 1 and shrinking
        // to 0.4, and is destroyed on return.
        trans.DOLocalMoveX(ox - _mvf, _msf).OnComplete(() =>
        {
            trans.DOLocalMoveX(ox, _msf).OnComplete(() =>
            {
                UnityEngine.Object.Destroy(trans.gameObject);
            });
            trans.DOLocalMoveZ(1, _msf);
            trans.DOScale(0.4f, _msf);
        });
    }

    private void DoTalent_FlyOut(Transform trans)
    {
        float ox = trans.localPosition.x;

        trans.localScale = new Vector3(0.8f, 0.8f, 1);
        trans.localPosition += new Vector3(0, 0, 0.5f);

        trans.DOLocalMoveX(ox + _mvf, _msf).OnComplete(() =>
        {
            trans.DOLocalMoveX(ox, _msf);
            trans.DOLocalMoveZ(0, 0.5f);
        });
    }

    /// <summary>
    /// Do Execute
    /// </summary>
    public override void DoExecute(Transform trans)
    {
        XY xy = DKUtils.getRandCanClearBlock(new XY(-1, -1));
        // The coordinates are swapped: xy.y becomes x and xy.x becomes y before GetBlock and
        // GenerateBlock2.
        int x = xy.y;
        int y = xy.x;
        DKBlock block = DKBlockManager.GetBlock(x, y);
        var _go = DKBlockBoard.current.GenerateBlock2(UnityEngine.Random.Range(1, 6).ToString(), DKBlockBoard.current.transform, y, x);

        trans.DOMove(_go.transform.position, 0.4f).OnComplete(()=>
        {
            trans.GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(() =>
            {
                DoTalent_FlyIn(block.transform);
                DoTalent_FlyOut(_go.transform);

                UnityEngine.Object.Destroy(trans.gameObject);
            });
        });
    }
}
