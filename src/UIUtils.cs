using UnityEngine;

public static class UIUtils
{
	public static void DestroyAllChildren(GameObject parent)
	{
		foreach (Transform child in parent.transform)
		{
			Object.Destroy(child.gameObject);
		}
	}
}
