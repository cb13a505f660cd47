/*
 * Lays out the hero stands for one block type. DoInit stores the type, builds an ordered hero
 * list, computes the slot positions, and spawns one pooled StandInfo per hero at the matching
 * slot. It then reports how many of those heroes are usable to DKStandArea.current. Awake loads
 * the HeroVO table from Resources if it is still empty.
 */
using PathologicalGames;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DKStandTypeInfo : MonoBehaviour
{
    private BLOCK_TYPE thisBlockType = BLOCK_TYPE.NONE;
    private DKStandInfo[] standInfos = new DKStandInfo[8];
    /// <summary>
    /// DoInit overwrites the first six entries through GenerateFixPos; entries 6 and 7 keep these
    /// values.
    /// </summary>
    private Vector2[] fixPos = new Vector2[] {  //摆放顺序
        new Vector2(-174, 159), new Vector2(187, 159),
        new Vector2(-174, -322), new Vector2(187, -322),
        new Vector2(-174, -1121), new Vector2(187, -1121),
        new Vector2(-174, -1602), new Vector2(187, -1602)
    };

    private DKStandInfo generateStandInfo(string name, Vector3 localpos, Vector3 scale)
    {
        // The parent is set before the local position and scale, so those values are relative to
        // this object. Null is returned when the pool yields nothing.
        Transform p = PoolManager.Pools[C.INVENTORY_POOL_NAME].Spawn("StandInfo");
        if (p != null && p.gameObject != null)
        {
            p.parent = transform;
            p.gameObject.name = name;
            p.localPosition = localpos;
            p.localScale = scale;
            return p.GetComponent<DKStandInfo>();
        }
        return null;
    }

    private HeroVO getOrderStand(int idx)
    {//按照顺序找
        // The block type is mapped to a hero attribute. Only the idx-th match is checked, and it
        // yields null unless it is collectable and its prefab name is longer than 4 characters.
        var heroVOs = HeroVO.Where(f => f.Attr == DKBlockGenerateCore.exchangeBlockType[thisBlockType]);
        int n = 0;
        foreach (var h in heroVOs)
        {
            if (idx == n)
            {
                if (h.CanCollect && h.PrefabName.Length > 4)
                {
                    return h;
                }
            }
            n++;
        }
        return null;
    }

    private List<HeroData> DoReorderHeroList()
    {
        List<HeroData> l1 = new List<HeroData>();
        List<HeroData> l2 = new List<HeroData>();
        // Usable heroes go to l1 and collectable but unusable ones go to l2, both only with prefab
        // names longer than 3 characters. Usable heroes therefore come before collectable ones.
        var lin = DKInitData.getHerosByType(DKBlockGenerateCore.exchangeBlockType[thisBlockType]);
        for (int i = 0; i < lin.Count; i++)
        {
            if (lin[i] != null)
            {
                var h = DKInitData.getHero(lin[i].Id);
                if (h.canUsed)
                {
                    if (lin[i].getDataVO().PrefabName.Length > 3)
                    {
                        l1.Add(lin[i]);
                    }
                }
                else
                {
                    if (lin[i].CanCollect && lin[i].getDataVO().PrefabName.Length > 3)
                    {
                        l2.Add(lin[i]);
                    }
                }
            }
        }
        l1.AddRange(l2);
        SetSelectHeroToListTop(l1);
        return l1;
    }

    private bool isHeroBeSelect(HeroData hd)
    {
        if (hd == null) { return false; }
        return HeroModel.Instance.IsInTeam(hd.Id);
    }

    private void SetSelectHeroToListTop(List<HeroData> list)
    {//把上场的段在第一个
        if (list != null)
        {
            // Only the first in-team hero after index 0 is swapped to the front, even if index 0
            // is already in the team. The hero it replaces moves to that hero's old position.
            for (int i = 0; i < list.Count; i++)
            {
                if (isHeroBeSelect(list[i]) && i != 0)
                {
                    var mid = list[0];
                    list[0] = list[i];
                    list[i] = mid;
                    break;
                }
            }
        }
    }

    private void GenerateFixPos()
    {
        int _x = 200;
        int _y = 480;
        // Example with _x=200 and _y=480: i=3 gives slots 0–1 at y=160, i=2 gives slots 2–3 at
        // y=-320, and i=1 gives slots 4–5 at y=-1120.
        for (int i = 3; i > 0; i--)
        {
            if (i > 1)
            {
                fixPos[(3 - i) * 2] = new Vector2(-_x, (_y - (3 - i) * _y - 320));
                fixPos[(3 - i) * 2 + 1] = new Vector2(_x, (_y - (3 - i) * _y - 320));
            }
            else
            {
                fixPos[(3 - i) * 2] = new Vector2(-_x, (_y - (3 - i) * _y - 320 - 320));
                fixPos[(3 - i) * 2 + 1] = new Vector2(_x, (_y - (3 - i) * _y - 320 - 320));
            }
        }
    }

    public void DoInit(BLOCK_TYPE bt)
    {
        thisBlockType = bt;
        var lin = DoReorderHeroList();
        int selectNum = 0;

        GenerateFixPos();
        if (lin != null)
        {
            for (int i = 0;i < lin.Count;i++)
            {
                // Each stand is named after its index, so list order decides both the slot and the
                // name.
                standInfos[i] = generateStandInfo(i.ToString(), fixPos[i], new Vector3(1f, 1f, 1f));
                standInfos[i].DoInit(lin[i].Id);
            }
            foreach (var j in lin)
            {
                if (j.canUsed)
                {
                    selectNum++;
                }
            }
            // The count is of usable heroes only, not of all heroes that get stands.
            DKStandArea.current.SetTypeNum(bt, selectNum);
        }
        else
        {
             DKStandArea.current.SetTypeNum(bt, 0);
        }
      }

    private void Awake()
    {
        if (HeroVO.GetVOList() == null || HeroVO.GetVOList().Count <= 0)
        {
            var heroTxt = Resources.Load<TextAsset>("Data/excel/hero");
            HeroVO.Fill(heroTxt.bytes);
        }
    }

    private void Start()
    {

    }

    private void Update()
    {

    }
}
