/*
 * Shows one of a planet's cloud children according to the share of its area's gates whose id is
 * below the highest open gate, and hides all clouds once every gate qualifies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PlanetLogic : MonoBehaviour
{
	int areaId;
	List<GameObject> list_yun = new List<GameObject>();

	// Use this for initialization
	void Start()
	{
		// The number after the first underscore, plus one, is the area id; a name ending in _2
		// gives area 3.
		this.areaId = int.Parse(name.Substring(transform.name.IndexOf("_") + 1)) + 1;
		int index = 1;
		while (true)
		{
			// Collects cloud_01, cloud_02 and so on until a name is missing; four are needed
			// below.
			Transform t = UIExtension.SearchChild(transform, "cloud_0" + index);
			if (t == null)
			{
				break;
			}
			list_yun.Add(t.gameObject);
			++index;
		}

		this.updateView();
	}

	void updateView()
	{
		foreach (GameObject go in list_yun)
		{
			go.SetActive(false);
		}
		int maxOpenId = GateModel.Instance.MaxOpenGateId;
		List<GateVO> gates = GateVO.GetGatesInArea(this.areaId);
		List<GateVO> list = gates.Where(_ => _.Id < maxOpenId).ToList();

		// For example, 3 of 8 gates gives 0.375, which shows cloud_02.
		float precent = (float)list.Count / gates.Count;

		if (precent < 0.25f)
		{
			list_yun[0].SetActive(true);
		}
		else if (precent < 0.50f)
		{
			list_yun[1].SetActive(true);
		}
		else if (precent < 0.75f)
		{
			list_yun[2].SetActive(true);
		}
		else if (precent < 1)
		{
			list_yun[3].SetActive(true);
		}
	}
}
