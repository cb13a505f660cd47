/*
 * Two static tables map between BLOCK_TYPE values and integer ids. Both FULLBOMB ids, 0 and 9, map
 * to FULLBOMB, but the forward table gives it 9. On Awake, the prefabs at Resources paths
 * "Blocks/0" through "Blocks/2001" are loaded into a dictionary keyed by that number.
 */
using System.Collections.Generic;
using UnityEngine;

public class DKBlockGenerateCore : MonoBehaviour
{
    /// <summary>
    /// This is keyed by the numeric Resources name, so key 12 holds the prefab loaded from
    /// "Blocks/12".
    /// </summary>
    private Dictionary<int, GameObject> blockTransformPrefab = new Dictionary<int, GameObject>();


    /// <summary>
    /// 大块类型 与随机表id的对应
    /// </summary>
    public static Dictionary<BLOCK_TYPE, int> exchangeBlockType = new Dictionary<BLOCK_TYPE, int> {
        { BLOCK_TYPE.DARK , 2},
        { BLOCK_TYPE.LIGHT , 1},
        { BLOCK_TYPE.FIRE , 5},
        { BLOCK_TYPE.ICE , 4},
        { BLOCK_TYPE.WOOD , 3},
        { BLOCK_TYPE.DIAMOND , 7 },
        { BLOCK_TYPE.BOX , 8},
        { BLOCK_TYPE.FULLBOMB, 9 },
        { BLOCK_TYPE.MONSTER, 10 },
    };



    /// <summary>
    /// 静态块id 对应大块类型 （枚举类型不一致）
    /// </summary>
    public static Dictionary<int,  BLOCK_TYPE> exchangeXKType2BlockType = new Dictionary<int, BLOCK_TYPE> {
        {  1 , BLOCK_TYPE.LIGHT},
        {  2 , BLOCK_TYPE.DARK},
        {  3 , BLOCK_TYPE.WOOD},
        {  4 , BLOCK_TYPE.ICE},
        {  5 , BLOCK_TYPE.FIRE},
        {  7 , BLOCK_TYPE.DIAMOND},
        {  8 , BLOCK_TYPE.BOX},
        { 0 ,  BLOCK_TYPE.FULLBOMB},
        { 9 , BLOCK_TYPE.FULLBOMB},
        { 10 , BLOCK_TYPE.MONSTER},
    };


    void Awake()
    {
        // The loop covers ids 0 to 2001, so each key is added once.
        for (int i = 0; i < 2002;i++ )
        {
            // The value is null when no asset exists at the path or when the asset is not a
            // GameObject.
            GameObject obj = Resources.Load("Blocks/" + i.ToString()) as GameObject;
            blockTransformPrefab.Add(i, obj);
        }
    }

    public void RandomGenerate() {
    }
}
