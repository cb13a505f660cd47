/*
 * Builds the hero body grid for each of the five block types when the scene starts. Start disables
 * the back button and generates the column the manager is showing right away. A coroutine builds
 * the other four columns after half a second. About 0.2 s later it marks DKBodyManager as loaded
 * and enables the back button again. Each column's pooled DKBodyUnit objects go into a container
 * keyed by BLOCK_TYPE, and DKBodyManager reads these through getUnitsByType to find a given hero's
 * unit.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//全部body的容器, 对应countByType中对应的BLOCKTYPE
public class DKBodyUnitContainer {
	/// <summary>
	/// There are eight slots per type, filled two per row across the four rows in herosY; slots
	/// with no hero stay null.
	/// </summary>
	public DKBodyUnit[] units = new DKBodyUnit[8];

	public DKBodyUnitContainer() {

	}

	public void refreshOrder() {

	}

	/// <summary>
	/// Only clears the references held in the slots.
	/// </summary>
	public void DestroyIt() {
		for (int i = 0; i < units.Length; i++) {
			if (units[i] != null) {
				units[i] = null;
			}
		}
	}
}

//负责所有的body的产生
public class DKBodyGenerate : MonoBehaviour {
	public static DKBodyGenerate current;
	Dictionary<BLOCK_TYPE, DKBodyUnitContainer> allUnit = new Dictionary<BLOCK_TYPE, DKBodyUnitContainer>();
	public List<DKBodyUnit> units = new List<DKBodyUnit>();
	//参数s
	float[] herosY = { 122f, -400f, -1060f, -1580f };

	void OnDestroy() {
		DKUtils.DKPrint("DESTROY DESTROY DESTROY BodyGenerate", "red");
		foreach (BLOCK_TYPE key in allUnit.Keys) {
			if (allUnit[key] != null) {
				allUnit[key].DestroyIt();
			}
		}
		allUnit.Clear();

		for (int i = 0; i < units.Count; i++) {
			units[i] = null;
		}
		units.Clear();

		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	void Awake() {
		current = this;
	}

	/// <summary>
	/// The current column is built synchronously so it appears first. Go moves the camera to it,
	/// but that call is skipped for column 2, the centre.
	/// </summary>
	void DoGenerateAll() {
		if (DKBodyManager.current.hIdx != 2) {
			DKBodyManager.current.Go(DKBodyManager.current.hIdx);
		}
		DoGenerateType(DKBodyManager.current.blockTypeOrder[DKBodyManager.current.hIdx]);
		// Started by name so that StopGenerate can stop it using the same string.
		StartCoroutine("AsynGenerateOther");
		DKBodyManager.current.refreshAllTypeCanLevelupInfo(); //reset all number information
	}

	public void StopGenerate() {
		StopCoroutine("AsynGenerateOther");
	}

	/// <summary>
	/// Returns the eight-slot array, with nulls in empty slots, or null when the type has not been
	/// generated yet.
	/// </summary>
	public DKBodyUnit[] getUnitsByType(BLOCK_TYPE bt) {
		if (allUnit.ContainsKey(bt)) {
			DKBodyUnitContainer c = allUnit[bt];
			if (c != null) {
				return c.units;
			}
		}
		return null;
	}
	
	IEnumerator AsynGenerateOther() {
		DG.Tweening.TweenParams openParma = new DG.Tweening.TweenParams().SetLoops(1).SetEase(DG.Tweening.Ease.OutBack);
		yield return new WaitForSeconds(0.5f);
		foreach (BLOCK_TYPE bt in DKBodyManager.current.blockTypeOrder) {
			// Skips the column DoGenerateAll already built.
			if (bt != DKBodyManager.current.blockTypeOrder[DKBodyManager.current.hIdx]) {
				DoGenerateType(bt);
			}
		}

		yield return new WaitForSeconds(0.2f); //大约半秒左右的时间再开启控制
		DKBodyManager.current.isLoadDone = true;

		DKBottomHandle.current.SetBackBtnEnable(true);
	}

	//再调整一位置
	void SetSelectHeroToListTop(List<HeroVO> list) {
		if (list != null) {
			for (int i = 0; i < list.Count; i++) {
				if (HeroModel.Instance.IsInTeam(list[i].Id)) {
					//调整位置
					HeroVO hv = list[0];
					list[0] = list[i];
					list[i] = hv;
					break;
				}
			}
		}
	}

	//取得修改重排后的Reorder List
	List<HeroVO> getReorderHeroListByType(BLOCK_TYPE bt) {
		// Usable heroes come first, then heroes that are not usable but collectable. Heroes whose
		// PrefabName has three characters or fewer are left out of both lists.
		List<HeroVO> firstList = new List<HeroVO>();
		List<HeroVO> secondList = new List<HeroVO>();

		int attr = DKBlockGenerateCore.exchangeBlockType[bt];
		List<HeroVO> heros = HeroVO.Where((HeroVO a) => { return a.Attr == attr; });

		#region 可以Level Up到列表
		for (int i = 0; i < heros.Count; i++) {
			if (heros[i] != null) {
				if (heros[i].HeroData.canUsed) {
					if (heros[i].PrefabName.Length > 3) {
						firstList.Add(heros[i]);
					}
				} else {
					if (heros[i].HeroData.CanCollect) {
						if (heros[i].PrefabName.Length > 3) {
							secondList.Add(heros[i]);
						}
					}
				}
			}
		}

		firstList.AddRange(secondList);
		#endregion
		SetSelectHeroToListTop(firstList);
		return firstList;
	}

	//按顺序产生对应的位置的其轨迹(bt 产生哪个属性BLOCKTYPE的BODY)
	void DoGenerateType(BLOCK_TYPE bt) {
		DKUtils.SafeRunFunction(() => {

		int i = DKBlockGenerateCore.exchangeBlockType[bt];
		DKUtils.DKPrint("<color=red> " + bt.ToString() + " </color>");

		//SAFE CLEAR
		if (allUnit.ContainsKey(bt)) {
			// Removing the old entry first means regenerating a type replaces its previous
			// container rather than merging into it.
			allUnit.Remove(bt);
		}

		DKBodyUnitContainer container = new DKBodyUnitContainer();
		List<HeroVO> heros = getReorderHeroListByType(bt);
		int containerCount = 0;

		DKUtils.DKPrint("<color=yellow>" + heros.Count + "</color>");

		foreach (var item in heros) {
			GameObject AddedGameObject = PathologicalGames.PoolManager.Pools[C.INVENTORY_POOL_NAME].Spawn("BodyUnit").gameObject;
			AddedGameObject.transform.parent = DKBodyManager.current.transform;
			AddedGameObject.transform.localScale = new Vector3(1.1f, 1.1f, 1f);

			// Slot n goes to column n % 2 and row n / 2. For slot 3 on the ICE column, x = 1000 +
			// 1*400 - 200 = 1200 and y = herosY[1] = -400.
			AddedGameObject.transform.localPosition = new Vector3(DKBodyManager.current.XS[DKBodyManager.current.order2Index[bt]] + (containerCount % 2) * 400 - 200, herosY[containerCount / 2], 0);

			DKBodyUnit bu = AddedGameObject.GetComponent<DKBodyUnit>();

			units.Add(bu);
			container.units[containerCount++] = bu;
			bu.loadHero(item.Id);
			//load Hero to UI
			DKUtils.DKPrint("<color=green>" + bu.getData().Id + "</color>");
		}

		allUnit[bt] = container;

		// The flag is indexed by screen position, and DKBodyManager.isAllLoadDone checks these
		// flags.
		DKBodyManager.current.typeLoadDone[DKBodyManager.current.order2Index[bt]] = true;
			
		});
	}

	/// <summary>
	/// Tests a world point against the BoxCollider bounds of each body in the current column and
	/// logs what it finds.
	/// </summary>
	public DKBodyUnit clickWhichBody(Vector3 v) {
		DKBodyUnitContainer container = allUnit[DKBodyManager.current.blockTypeOrder[DKBodyManager.current.hIdx]];
		if (container != null) {
			foreach (var item in container.units) {
				if (item != null) {
					if (item.bodyImage.GetComponent<BoxCollider>().bounds.Contains(v)) {
						DKUtils.DKPrint("You click:" + item.getData().Name);
					}
					DKUtils.DKPrint(item.bodyImage.GetComponent<BoxCollider>().bounds.ToString());
				}
			}
		}
		return null;
	}

	void Start() {
		DKBottomHandle.current.SetBackBtnEnable(false);

		DoGenerateAll();
		// Runs after DoGenerateAll has queued the coroutine. The units added for the current
		// column are cleared here, and later columns add to the emptied list.
		units.Clear();
	}

	void Update() {

	}
}
