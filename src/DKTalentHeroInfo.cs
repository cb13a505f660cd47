using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 天赋栏里英雄的信息，前五个和后五个是每种颜色的两部分
/// </summary>
public class DKTalentHeroInfo : MonoBehaviour
{
    public static DKTalentHeroInfo current;
    public List<GameObject> showsGo = new List<GameObject>();

    void Awake()
    {
        current = this;
    }
}
