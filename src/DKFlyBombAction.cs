/*
 * Plays a flying-creature effect across the board, then destroys up to four random blocks with
 * bomb visuals. DoExecute places the lazily created fly object, tweens it, and starts DoIt on the
 * board. DoIt picks blocks that cannot fall, attaches a growing bomb to each, and later destroys
 * each chosen block's GameObject in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;

/// <summary>
/// 白蜘蛛 能力使用的类 2016-10-11
/// </summary>
public class DKFlyBombAction : DKBBaseAction
{
    private GameObject flyPrefab;
    private GameObject bombPrefab;
    private GameObject _flyGo;

    public DKFlyBombAction()
    {
        flyPrefab = Resources.Load("Battle/Temp/fly") as GameObject;
        bombPrefab = Resources.Load("Battle/Temp/bomb2") as GameObject;
    }

    public GameObject flyGo
    {
        get
        {
            // The fly is instantiated on first access, and again if the previous instance was
            // destroyed, because a destroyed Unity object compares equal to null.
            if (_flyGo == null && flyPrefab != null)
            {
                _flyGo = Object.Instantiate(flyPrefab) as GameObject;
            }
            return _flyGo;
        }
    }

    public override void DoExecute()
    {
        flyGo.transform.localPosition = new Vector3(5.58f, -2.35f, -5);
        flyGo.transform.DOLocalMoveX(-6.12f, 1.8f);

        DKBlockBoard.current.DoStartCoroutine(DoIt());
    }

    private IEnumerator DoIt()
    {
        yield return null;
        yield return new WaitForSeconds(1.0f);

        int n = UnityEngine.Random.Range(1, 5);

        if(beBombBlocks == null)
            beBombBlocks = new List<DKBlock>();

        beBombBlocks.Clear();

        Dictionary<int, int> _dict = new Dictionary<int, int>();

        // Candidates skip row 0 and the first and last columns, and only blocks whose data has
        // CanFall false qualify.
        for(int i=1;i< DKLevel.current.rows; i++)
        {
            for (int j = 1; j < DKLevel.current.cols - 1; j++)
            {
                DKBlock _b = DKBlockManager.GetBlock(i, j);

                if (_b!=null && !_b.data.CanFall)
                {
                    beBombBlocks.Add(_b);
                }
            }
        }
        n = Mathf.Min(n, beBombBlocks.Count);

        _list = new List<GameObject>();
        _c = 0;
        while(n>0)
        {
            int _p = UnityEngine.Random.Range(0, beBombBlocks.Count);

            DKBlock b = beBombBlocks[_p];

            _dict[Mathf.RoundToInt(DKBlockManager.current.GetGridXYByBlock(b).x)] = 0;

            // Removing each pick from the candidates keeps the chosen blocks distinct; for
            // example, n of 3 over 10 candidates yields three different blocks, with bombs
            // appearing 0.2 s apart.
            beBombBlocks.RemoveAt(_p);

            _list.Add(Object.Instantiate(bombPrefab, b.transform.position, Quaternion.identity) as GameObject);
            _list[_c].transform.parent = b.transform;
            _list[_c].transform.localScale = Vector3.zero;
            _list[_c].transform.DOScale(0.8f, 1.0f);

            yield return new WaitForSeconds(0.2f);
            _c++;
            n--;
        }

        yield return new WaitForSeconds(0.8f);

        for (int i = 0; i < _list.Count; i++)
        {
            // Destroying the bomb's parent removes the block together with its attached bomb.
            Object.Destroy(_list[i].transform.parent.gameObject);

            yield return new WaitForSeconds(0.2f);
        }
    }


    List<DKBlock> beBombBlocks;
    List<GameObject> _list;
    int _c;
}
