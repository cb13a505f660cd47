/*
 * Builds the block board for the current DKLevel from its mask arrays. DoExecute removes the
 * board's existing children, places edge obstacles from levelObstacleMask2 and fixed floors from
 * levelMask, then rolls random types into levelMask's zero cells. After that it hands the filled
 * mask to the event controller and spawns the regular blocks, then the top covers and the stand
 * blocks. Level masks are indexed [x, y] while DKBlockManager.Slots is indexed [y, x], and each
 * spawned block is registered on its slot. Load time is recorded around the whole pass.
 */
using System;
using UnityEngine;

public class DKLoadLevelAction : DKBBaseAction
{
    private DKReocrdTime recordTime = new DKReocrdTime("LoadLevelAction");

    public DKLoadLevelAction()
    {
    }

    private void ClearAllBlockBoardUnit()
    {
        // Unity's Destroy takes effect at the end of the frame, so childCount and the child
        // indices stay stable while this loop runs.
        for (int i = 0; i < DKBlockBoard.current.transform.childCount; i++)
        {
            var _block = DKBlockBoard.current.transform.GetChild(i).GetComponent<DKBlock>();

            UnityEngine.Object.Destroy(DKBlockBoard.current.transform.GetChild(i).gameObject);
        }
    }

    public void GenerateObstacle2()
    {
        if (DKLevel.current.levelObstacleText == null)//检查关卡是否设置障碍物2
        {
            return;
        }

        string[,] _mask = DKLevel.current.levelObstacleMask2;

        string _s = null;
        for (int i = 0; i < DKLevel.current.rows; i++)
        {
            for (int j = 0; j < DKLevel.current.cols; j++)
            {
                // Each cell must hold a string of at least two characters. The first character
                // picks the obstacle stored in obstaclesH and the second the one stored in
                // obstaclesV, and 'x' means none. Example: "3x" creates prefab "130" at the V
                // position, rotated 90 degrees, and adds nothing to obstaclesV.
                _s = _mask[i, j];

                if (_s != null)
                {
                    if (_s[0] != 'x')
                    {
                        GameObject _go = DKUtils.GenBlockByName("1" + _s[0] + "0", DKBlockManager.current.GetObstacleVPositionWithXY(new Vector2(j, i)), Quaternion.identity);
                        _go.transform.parent = DKBlockBoard.current.transform;

                        DKUtils.ChangeLocalZ(_go.transform, DKUtils.DisLvl[1]);

                        _go.transform.localEulerAngles = new Vector3(0, 0, 90);

                        DKBlockManager.current.obstaclesH[i, j] = _go.GetComponent<DKBlock>();
                    }

                    if (_s[1] != 'x')
                    {
                        GameObject _go = DKUtils.GenBlockByName("1" + _s[1] + "0", DKBlockManager.current.GetObstacleHPositionWithXY(new Vector2(j, i)), Quaternion.identity);
                        _go.transform.parent = DKBlockBoard.current.transform;

                        DKUtils.ChangeLocalZ(_go.transform, DKUtils.DisLvl[1]);

                        DKBlockManager.current.obstaclesV[i, j] = _go.GetComponent<DKBlock>();
                    }
                }
                else
                {
                    // A null cell throws, which aborts the rest of DoExecute, so every cell in the
                    // rows-by-cols range must be filled.
                    throw new UnityEngine.UnityException("wrong obstacle info");
                }
            }
        }
    }

    private void GenerateObstacleBlock()
    {
        int[,] _mask = DKLevel.current.levelMask;
        if (_mask == null)
        {
            return;
        }

        // 遍历地图
        for (int _y = 0; _y < DKLevel.current.rows; ++_y)
        {
            for (int _x = 0; _x < DKLevel.current.cols; ++_x)
            {
                // Rows nearer index 0 get a larger offset: with 9 rows, _y 0 gives 0.18 and _y 8
                // gives 0.02, which is subtracted from the DisLvl[3] depth.
                float _addv = (DKLevel.current.rows - _y) * 0.02F;

                // Only values above 5, except 8, are placed here. Values 1 to 5 and 8, and zero
                // cells after their random roll, are spawned by GenerateNewLevelBlock.
                if (_mask[_x, _y] >0 && _mask[_x, _y] != 8)
                {
                    if (_mask[_x, _y] > 5)
                    {
                        GameObject _go = null;
                        
                        if(_mask[_x, _y] == 6) // 草
                        {
                            _go = DKUtils.GetRandTypeGrass(_x, _y);

                            // Each special floor takes the BlocksVO with its own mask number and
                            // starts selectInfo.hp at that VO's Hp.
                            _go.GetComponent<DKBlock>().data = BlocksVO.GetVO(6);
                            _go.GetComponent<DKBlock>().selectInfo.hp = _go.GetComponent<DKBlock>().data.Hp;

                            DKUtils.ChangeLocalZ(_go.transform, DKUtils.DisLvl[3] - _addv);
                        }
                        else if (_mask[_x, _y] == 9) // 城市
                        {
                            _go = DKUtils.GetRandTypeCityFloor(_x, _y);

                            _go.GetComponent<DKBlock>().data = BlocksVO.GetVO(9);
                            _go.GetComponent<DKBlock>().selectInfo.hp = _go.GetComponent<DKBlock>().data.Hp;

                            DKUtils.ChangeLocalZ(_go.transform, DKUtils.DisLvl[3] - _addv);
                        }
                        else if (_mask[_x, _y] == 16) // 火星地面
                        {
                            _go = DKUtils.GetRandTypeMarsFloor(_x, _y);

                            _go.GetComponent<DKBlock>().data = BlocksVO.GetVO(16);
                            _go.GetComponent<DKBlock>().selectInfo.hp = _go.GetComponent<DKBlock>().data.Hp;

                            DKUtils.ChangeLocalZ(_go.transform, DKUtils.DisLvl[3] - _addv);
                        }
                        else if (_mask[_x, _y] > 1000) // 天赋砖块
                        {
                            // The thousands digit minus one picks the folder, and the last two
                            // digits pick the block id. Example: 2013 gives folder 1 and id 13, so
                            // it loads prefab talent/1/13 with VO 1013.
                            int _type = _mask[_x, _y] / 1000;
                            int _blockid = _mask[_x, _y] % 100;

                            _type -= 1;

                            DKUtils.DKPrint(_type + " 0 " + _blockid);

                            _go = UnityEngine.Object.Instantiate(Resources.Load("Battle/Scene/Blocks/talent/" + _type + "/" + _blockid)) as GameObject;
                            _go.GetComponent<DKBlock>().data = BlocksVO.GetVO(1000 + _blockid);
                            _go.GetComponent<DKBlock>().selectInfo.hp = _go.GetComponent<DKBlock>().data.Hp;

                            DKUtils.ChangeLocalZ(_go.transform, DKUtils.DisLvl[3] - _addv);
                        }
                        else
                        {
                            // Any other value above 5 uses its number as the prefab name and is
                            // placed at its grid position.
                            _go = DKUtils.GenBlockByName(_mask[_x, _y].ToString(), DKBlockManager.current.GetPositionWithXY(new Vector2(_x, _y)), Quaternion.identity);
                        }
                        if(_go!=null)
                        {
                            _go.transform.parent = DKBlockBoard.current.transform;

                            // Slots is indexed [y, x], the reverse of the mask.
                            DKBlockManager.Slots[_y, _x].setData(_go.GetComponent<DKBlock>());
                        }
                    }
                }
            }
        }
    }

    private GameObject GenerateBlockNotFlowUp(string prefab, Transform trans, int x, int y)
    {
        // genStaticstatic counts generated blocks per prefab name and starts at 1 on first use.
        if(DKBlockBoard.current.gatherInfo.genStaticstatic.ContainsKey(prefab))
        {
            DKBlockBoard.current.gatherInfo.genStaticstatic[prefab] += 1;
        }
        else
        {
            DKBlockBoard.current.gatherInfo.genStaticstatic[prefab] = 1;
        }

        // Unlike GenerateBlock, this places the block at its own grid cell rather than one row up;
        // both set local z to 2 and register the block on Slots[y, x].
        GameObject _go = DKUtils.GenBlockByName(prefab, DKBlockManager.current.GetPositionWithXY(new Vector2(x, y)), Quaternion.identity);
        _go.transform.parent = trans;

        Vector3 _1 = _go.transform.localPosition;
        _1.z = 2f;
        _go.transform.localPosition = _1;

        DKBlockManager.Slots[y, x].setData(_go.GetComponent<DKBlock>());
        return _go;
    }

    private GameObject GenerateBlock(string prefab, Transform trans, int x, int y)
    {
        if (DKBlockBoard.current.gatherInfo.genStaticstatic.ContainsKey(prefab))
        {
            DKBlockBoard.current.gatherInfo.genStaticstatic[prefab] += 1;
        }
        else
        {
            DKBlockBoard.current.gatherInfo.genStaticstatic[prefab] = 1;
        }

        // Spawns at grid (x, y + 1), one row off its slot, with local z 2; GenerateNewLevelBlock
        // raises SetNeedFixPosition(true) after calling this.
        GameObject _go = DKUtils.GenBlockByName(prefab, DKBlockManager.current.GetPositionWithXY(new Vector2(x, y + 1)), Quaternion.identity);
        _go.transform.parent = trans;

        Vector3 _1 = _go.transform.localPosition;
        _1.z = 2f;
        _go.transform.localPosition = _1;

        DKBlockManager.Slots[y, x].setData(_go.GetComponent<DKBlock>());
        return _go;
    }

    private GameObject GenerateStandBlock(string prefab,  int x, int y)
    {
        GameObject _go = DKUtils.GenBlockByName(prefab, DKBlockManager.current.GetPositionWithXY(new Vector2(x, y)), Quaternion.identity);
        
        DKSlot _slot = null;
        // The block is linked to its slot and parented to the board only when GetSlot succeeds;
        // otherwise the GameObject is returned unattached at its grid position.
        if(DKBlockManager.GetSlot(y,x, out _slot))
        {
            _slot.standBlock = _go.GetComponent<DKBlock>();
            _go.GetComponent<DKBlock>().floorSlot = _slot;
            _go.transform.parent = DKBlockBoard.current.transform;
            Vector3 _5 = _go.transform.localPosition;
            _5.z = -0.2f;
            _go.transform.localPosition = _5;
            _go.GetComponent<DKBlock>().parentSlot = DKBlockManager.Slots[y, x];
        }
        
        return _go;
    }

    private GameObject GenerateTopCoverBlock(string prefab, int x, int y)
    {
        GameObject _go = DKUtils.GenBlockByName(prefab, DKBlockManager.current.GetPositionWithXY(new Vector2(x, y)), Quaternion.identity);
        // Top covers become children of the slot, sit centred on it at local z -0.2, and are
        // registered with setTopCover.
        _go.transform.parent = DKBlockManager.Slots[y, x].transform;
        Vector3 _1 = Vector3.zero;
        _1.z = -0.2f;
        _go.transform.localPosition = _1;

        DKBlockManager.Slots[y, x].setTopCover(_go.GetComponent<DKBlock>());
        _go.GetComponent<DKBlock>().parentSlot = DKBlockManager.Slots[y, x];
        return _go;
    }

    private GameObject GenerateBottomCoverBlock(string prefab, int x, int y)
    {
        GameObject _go = DKUtils.GenBlockByName(prefab, DKBlockManager.current.GetPositionWithXY(new Vector2(x, y)), Quaternion.identity);
        // Bottom covers are parented to the slot and registered with setBottomCover, and they keep
        // the position given by GenBlockByName.
        _go.transform.parent = DKBlockManager.Slots[y, x].transform;
        DKBlockManager.Slots[y, x].setBottomCover(_go.GetComponent<DKBlock>());
        return _go;
    }

    private GameObject GenerateBlock2(string prefab, Transform trans, int x, int y)
    {
        string name = prefab;

        // Places the block at its own grid cell under the given parent, without counting it in
        // genStaticstatic or changing its z.
        GameObject _go = DKUtils.GenBlockByName(name, DKBlockManager.current.GetPositionWithXY(new Vector2(x, y)), Quaternion.identity);
        _go.transform.parent = trans;

        DKBlockManager.Slots[y, x].setData(_go.GetComponent<DKBlock>());
        return _go;
    }

    private void GeneratePreGenerateLevelBlock()
    {
        int[,] _mask = DKLevel.current.levelMask;
        if (_mask == null)
        {
            return;
        }

        // Builds cumulative spawnChance over the first five groups, so groupsInfo must hold at
        // least five entries. Example: chances 10, 20, 30, 20 and 20 give 10, 30, 60, 80 and 100,
        // with _f 100.
        float[] _myArray = new float[5];
        float _f = 0;

        for (int i = 0; i < _myArray.Length; i++)
        {
            _f = _f + DKLevel.current.tempBlockGroup.groupsInfo[i].spawnChance;
            _myArray[i] = _f;
        }

        for (int a = 0; a < DKLevel.current.rows; ++a)
        {
            for (int b = 0; b < DKLevel.current.cols; ++b)
            {
                if (_mask[b, a] < 0)
                {
                    continue;
                }
                
                if (_mask[b, a] == 0)
                {
                    // The first cumulative bound above _r picks type i + 1, so _r 45 picks index 2
                    // and the cell becomes 3. Writing into levelMask lets GenerateNewLevelBlock
                    // spawn that type later. When _f is 0, no bound exceeds _r and the cell stays
                    // 0.
                    float _r = UnityEngine.Random.Range(0, _f);
                    for (int i = 0; i < _myArray.Length; i++)
                    {
                        if (_myArray[i] > _r)
                        {
                            _mask[b, a] = (i + 1);

                            break;
                        }
                    }
                }
            }
        }
        DKBlockBoard.current.SetNeedFixPosition(true);
    }

    private void GenerateNewLevelBlock()
    {
        int[,] _mask = DKLevel.current.levelMask;
        if (_mask == null)
        {
            return;
        }

        float[] _myArray = new float[5];
        float _f = 0;

        for (int i = 0; i < _myArray.Length; i++)
        {
            _f = _f + DKLevel.current.tempBlockGroup.groupsInfo[i].spawnChance;
            _myArray[i] = _f;
        }

        for (int a = 0; a < DKLevel.current.rows; ++a)
        {
            for (int b = 0; b < DKLevel.current.cols; ++b)
            {
                if (_mask[b, a] < 0)
                {
                    continue;
                }

                if (_mask[b, a] == 0)
                {
                    // For cells that are still zero, a new random value is drawn for each bound
                    // tested rather than once per cell.
                    for(int i = 0; i < _myArray.Length; i ++)
                    {
                        if (_myArray[i] > UnityEngine.Random.Range(0,_f))
                        {
                            GameObject _go = GenerateBlock((i + 1).ToString(), DKBlockBoard.current.transform, b, a);
                            break;
                        }
                    }
                }
                else if (_mask[b, a] < 6  || _mask[b, a] == 8)
                {
                   GameObject _go = GenerateBlock(_mask[b, a].ToString(), DKBlockBoard.current.transform, b, a);
                }
            }
        }
        DKBlockBoard.current.SetNeedFixPosition(true);
    }

    private void ForBidCheckEvent()
    {
        // Runs after the random pre-pass, so the event controller receives levelMask with its zero
        // cells already filled.
        DKBlockBoard.current.getEventController().OnInitGenrateBlockForbidCheck(DKLevel.current.levelMask);
    }

    private void GenerateTopCoverBlock()
    {
        int[,] _mask = DKLevel.current.topCoverMask;
        if (_mask == null)
        {
            return;
        }

        for (int _y = 0; _y < DKLevel.current.rows; ++_y)
        {
            for (int _x = 0; _x < DKLevel.current.cols; ++_x)
            {
                // Positive cells of topCoverMask name the cover prefab directly.
                if (_mask[_x, _y] > 0)
                {
                    GameObject _go = GenerateTopCoverBlock(_mask[_x, _y].ToString(), _x, _y);
                }
            }
        }
    }

    private void GenerateBottomCoverBlock()
    {
    }

    private void GenerateStandBlock()
    {
        int[,] _mask = DKLevel.current.standMask;
        if (_mask == null)
        {
            return;
        }

        for (int _y = 0; _y < DKLevel.current.rows; ++_y)
        {
            for (int _x = 0; _x < DKLevel.current.cols; ++_x)
            {
                // Positive cells of standMask name the stand prefab directly.
                if (_mask[_x, _y] > 0)
                {
                    GameObject _go = GenerateStandBlock(_mask[_x, _y].ToString(), _x, _y);
                }
            }
        }
    }

    public override void DoExecute()
    {
        recordTime.RecordTime();
        ClearAllBlockBoardUnit();

        // Board children are cleared first, and the random roll must run before ForBidCheckEvent
        // and GenerateNewLevelBlock, because both read the filled levelMask.
        GenerateObstacle2();
        GenerateObstacleBlock();

        GeneratePreGenerateLevelBlock();
        ForBidCheckEvent();
        GenerateBottomCoverBlock();
        GenerateNewLevelBlock();
        GenerateTopCoverBlock();
        GenerateStandBlock();
        recordTime.RecordTime();
        recordTime.PrintRecordTime();
    }
}
