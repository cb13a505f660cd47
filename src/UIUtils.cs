using UnityEngine;

public static class UIUtils
{
	/// <summary>
	/// 两个标签并排放在中间
	/// </summary>
	public static void AdaptUIWidgetsToMiddle(UILabel left, UILabel right)
	{
		float total = left.width + right.width;
		left.transform.localPosition = new Vector3((left.width - total) / 2, left.transform.localPosition.y, 0);
		right.transform.localPosition = new Vector3((total - right.width) / 2, right.transform.localPosition.y, 0);
	}

	public static void DestroyAllChildren(GameObject parent)
	{
		foreach (Transform child in parent.transform)
		{
			Object.Destroy(child.gameObject);
		}
	}
}
