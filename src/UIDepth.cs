using UnityEngine;

/// <summary>
/// 让Spine等渲染器排在界面的这一层
/// </summary>
public class UIDepth : MonoBehaviour
{
	public int sortingOrder;

	public void UpdateDepth()
	{
		ConfigSortingOrder.SetSortingOrder(gameObject, sortingOrder);
	}
}
