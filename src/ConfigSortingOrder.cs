using UnityEngine;

/// <summary>
/// 设置物体下所有渲染器和界面的显示层级
/// </summary>
public class ConfigSortingOrder : MonoBehaviour
{
	public int sortingOrder;

	void Awake()
	{
		setSortingOrder(sortingOrder);
	}

	public void setSortingOrder(int order)
	{
		sortingOrder = order;
		SetSortingOrder(gameObject, order);
	}

	public static void SetSortingOrder(GameObject go, int order)
	{
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			renderer.sortingOrder = order;
		}
		foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
		{
			panel.sortingOrder = order;
		}
	}

	public static void AddSortingOrder(GameObject go, int add)
	{
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			renderer.sortingOrder += add;
		}
		foreach (UIPanel panel in go.GetComponentsInChildren<UIPanel>(true))
		{
			panel.sortingOrder += add;
		}
	}
}
