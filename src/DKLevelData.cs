/*
 * Asset that stores a level's changing runtime data: the step counter, cleared-block counts per
 * kind, mission settings and target counts per block type. DKLevel calls ResetAllRTData on Awake
 * and on each level load, so missionData must be assigned beforehand.
 */
using UnityEngine;
using System.Collections.Generic;

public class DKLevelData : ScriptableObject
{ // 关卡可变数据，例如关卡过几步发怪，关卡得到了那些额外的成就等
    [System.Serializable]
    public class MissionData
    {
        [System.Serializable]
        public class OptionalElement
        {
            public BLOCK_TYPE blockType;
            public int amount;
        }

        public bool isDynmaicLevel = false;
        public bool killAllMonster = true;
        public Dictionary<string, OptionalElement> optionElementTypeAmounts
                    = new Dictionary<string, OptionalElement>();
        public int MaxStep = 25;
    }

    public MissionData missionData;
    public int currentStep = 0;
    public int[] clearupBlockAmount = new int[7]; //0:空，1：人，2：鬼，3：龙，4：女海贼，5：捷啦，6：卡妙
    public Dictionary<BLOCK_TYPE, int> currLevelTarget = new Dictionary<BLOCK_TYPE, int>();

    public void ResetAllRTData ()
    {
        for (int i = 0; i < clearupBlockAmount.Length; i++)
        {
            clearupBlockAmount [i] = 0;
        }
        currentStep = 0;
        missionData.optionElementTypeAmounts.Clear ();
        // The reset sets MaxStep to 0 rather than the field's default of 25. It also sets
        // isDynmaicLevel to true, even though its default is false.
        missionData.MaxStep = 0;
        missionData.isDynmaicLevel = true;
		missionData.killAllMonster = true;
        currLevelTarget.Clear ();
    }
}
