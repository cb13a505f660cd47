using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An editable asset holding a list of per-BLOCK_TYPE group settings: maximum count, float chance,
/// spawn chance (default 0.1) and an optional difficulty curve.
/// </summary>
public class DKBlockGroup : ScriptableObject {

    public List<GroupInfo> groupsInfo = new List<GroupInfo>();

    [Serializable]
    public class GroupInfo {
        public BLOCK_TYPE blockType;
        public int maxCount;//最大数量
        public float floatChance;//每个块悬空的概率
        public AnimationCurve difficultCurve;//这一组的能力曲线
        public bool useDifficultCurve;
        public float spawnChance = 0.1f;
    }
}
