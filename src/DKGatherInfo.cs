/*
 * Holds collected play data in a ScriptableObject asset: per-play player records, timed clearup
 * and boss-skill entries with lists of executed step names, and level and count statistics. Each
 * add method appends a fresh entry and makes it the current one. The matching getter returns that
 * entry, or null when the list is null or the index is past the end. The add methods do not create
 * the list, so it must already exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class DKGatherInfo : ScriptableObject
{

    [System.Serializable]
    public class PlayerInfo
    {
        public string startPlayTime;
        public int levelid;
        public string endPlayTime;
        public bool isWin;
    }

    [System.Serializable]
    public class ClearupInfo
    {
        public float clearupStartTime;
        public float duringTime;
        public float endTime;

        public List<string> executeOrderList = new List<string>();
        public List<string> executeOrderEndList = new List<string>();
    }

    [System.Serializable]
    public class BossSkillInfo
    {
        public float clearupStartTime;
        public float duringTime;
        public float endTime;

        public List<string> executeOrderList = new List<string>();
        public List<string> executeOrderEndList = new List<string>();
    }

    public bool isClearup = false;

    public List<ClearupInfo> clearupInfoList;
    /// <summary>
    /// Index of the entry that getCurrClearupInfo returns; addClearupInfo moves it to the newest
    /// entry.
    /// </summary>
    public int currClearupIdx = 0;

    public List<BossSkillInfo> bossSkillInfoList;
    /// <summary>
    /// Index of the entry that getCurrBossSkillInfo returns; addBossSkillInfo moves it to the
    /// newest entry.
    /// </summary>
    public int currBossSkillIdx = 0;


    public List<string> actionList = new List<string>();

    public List<int> playedLevelList = new List<int>();
    public List<int> clearupStaticstatic = new List<int>();

    public Dictionary<string, int> genStaticstatic = new Dictionary<string, int>();

    public List<Dictionary<int,int> > clearupStatics2 = new List<Dictionary<int, int>>();


    public ClearupInfo getCurrClearupInfo() {
        if(clearupInfoList != null && currClearupIdx < clearupInfoList.Count) {
            return clearupInfoList[currClearupIdx];
        }
        return null;
    }

    public void addClearupInfo() {
        clearupInfoList.Add(new ClearupInfo());
        currClearupIdx = clearupInfoList.Count - 1;
    }

    public BossSkillInfo getCurrBossSkillInfo() {
        if (bossSkillInfoList != null && currBossSkillIdx < bossSkillInfoList.Count) {
            return bossSkillInfoList[currBossSkillIdx];
        }
        return null;
    }

    public void addBossSkillInfo() {
        bossSkillInfoList.Add(new BossSkillInfo());
        currBossSkillIdx = bossSkillInfoList.Count - 1;
    }

}
