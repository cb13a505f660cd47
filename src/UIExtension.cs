using UnityEngine;

/// <summary>
/// 界面常用的扩展方法
/// </summary>
public static class UIExtension
{
	public static void SafeSetText(this UILabel label, object text)
	{
		if (label != null)
		{
			label.text = text == null ? string.Empty : text.ToString();
		}
	}

	public static void SafeSetActive(this Component component, bool active)
	{
		if (component != null)
		{
			component.gameObject.SetActive(active);
		}
	}

	public static void SetAllUILabelText(this GameObject go, string text)
	{
		foreach (UILabel label in go.GetComponentsInChildren<UILabel>(true))
		{
			label.text = text;
		}
	}

	/// <summary>
	/// 按名字找子孙物体
	/// </summary>
	public static GameObject SearchChild(this GameObject go, string name)
	{
		foreach (Transform child in go.GetComponentsInChildren<Transform>(true))
		{
			if (child.name == name && child != go.transform)
			{
				return child.gameObject;
			}
		}
		return null;
	}

	public static GameObject SearchChild(this Component component, string name)
	{
		return component.gameObject.SearchChild(name);
	}

	public static T GetComponentOrAdd<T>(this GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		return component != null ? component : go.AddComponent<T>();
	}

	/// <summary>
	/// 把child放到parent下，保持本地位置和缩放
	/// </summary>
	public static void AddChild(this GameObject parent, GameObject child)
	{
		child.transform.SetParent(parent.transform, false);
		child.layer = parent.layer;
	}

	public static void MoveBy(this Transform transform, float x, float y = 0, float z = 0)
	{
		transform.localPosition += new Vector3(x, y, z);
	}

	public static void DestroySelf(this GameObject go)
	{
		Object.Destroy(go);
	}
}
