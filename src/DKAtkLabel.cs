using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 天赋栏里五种颜色英雄的攻击和等级
/// </summary>
public class DKAtkLabel : MonoBehaviour
{
    public static DKAtkLabel current;
    public List<UILabel> atkLabels = new List<UILabel>();
    public List<UILabel> lvlLabels = new List<UILabel>();

    void Awake()
    {
        current = this;
    }
}
