using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 天赋栏：五种颜色的天赋，连线时预览要增加的值
/// </summary>
public class DKTalentBar : MonoBehaviour
{
    public static DKTalentBar current;
    /// <summary>
    /// 每种颜色预览增加的值
    /// </summary>
    public List<UILabel> previewLabels = new List<UILabel>();

    void Awake()
    {
        current = this;
    }

    /// <summary>
    /// 不再显示这种颜色的预览值
    /// </summary>
    public void backValueNotShow(BLOCK_TYPE type)
    {
        previewLabels[(int)type].gameObject.SetActive(false);
    }

    /// <summary>
    /// 把积木换成指定的天赋积木，落下后调 onDone
    /// </summary>
    public void DoSpecTalentDrop(DKBlock b, int blockId, Action onDone)
    {
        XY xy = b.getXY();
        b.OnDead();
        DKBlockBoard.current.GenerateBlock2(blockId.ToString(), DKBlockBoard.current.transform, xy.x, xy.y);
        onDone();
    }
}
