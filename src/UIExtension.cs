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

	public static void SafeSetActive(this GameObject go, bool active)
	{
		if (go != null)
		{
			go.SetActive(active);
		}
	}

	public static void SafeSetSpriteName(this UISprite sprite, string spriteName)
	{
		if (sprite != null)
		{
			sprite.spriteName = spriteName;
		}
	}

	public static void SafeSetTexture(this UITexture texture, Texture mainTexture)
	{
		if (texture != null)
		{
			texture.mainTexture = mainTexture;
		}
	}

	public static void SafeSetColor(this UITexture texture, Color color)
	{
		if (texture != null)
		{
			texture.color = color;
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

	public static void SetAllUILabelText(this UILabel label, string text)
	{
		label.gameObject.SetAllUILabelText(text);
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

	public static Transform SearchChild(this Transform transform, string name)
	{
		GameObject child = transform.gameObject.SearchChild(name);
		return child == null ? null : child.transform;
	}

	public static T GetComponentOrAdd<T>(this GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		return component != null ? component : go.AddComponent<T>();
	}

	public static T GetComponentOrAdd<T>(this Component component) where T : Component
	{
		return component.gameObject.GetComponentOrAdd<T>();
	}

	public static UIEventListener getUIEventListener(this GameObject go)
	{
		return UIEventListener.Get(go);
	}

	public static UIEventListener getUIEventListener(this Component component)
	{
		return UIEventListener.Get(component.gameObject);
	}

	/// <summary>
	/// 在root下按名字找
	/// </summary>
	public static GameObject SearchChild(this Component self, Component root, string name)
	{
		return root.SearchChild(name);
	}

	/// <summary>
	/// AddChild后重新激活，让它重新开始
	/// </summary>
	public static void AddChildAndReActive(this GameObject parent, GameObject child, bool resetTransform)
	{
		parent.AddChild(child, resetTransform);
		child.SetActive(false);
		child.SetActive(true);
	}

	public static string ToJsonString(this object obj)
	{
		return Newtonsoft.Json.JsonConvert.SerializeObject(obj);
	}

	/// <summary>
	/// 设世界缩放
	/// </summary>
	public static void SetGlobalScale(this Transform transform, Vector3 scale)
	{
		Vector3 parentScale = transform.parent == null ? Vector3.one : transform.parent.lossyScale;
		transform.localScale = new Vector3(scale.x / parentScale.x, scale.y / parentScale.y, scale.z / parentScale.z);
	}

	public static void ClearAllChild(this UIGrid grid)
	{
		for (int i = grid.transform.childCount - 1; i >= 0; i--)
		{
			Transform child = grid.transform.GetChild(i);
			Object.Destroy(child.gameObject);
			child.SetParent(null, false);
		}
	}

	/// <summary>
	/// 把child放到parent下，保持本地位置和缩放；resetTransform时归零
	/// </summary>
	public static void AddChild(this GameObject parent, GameObject child, bool resetTransform = false)
	{
		child.transform.SetParent(parent.transform, false);
		child.layer = parent.layer;
		if (resetTransform)
		{
			child.transform.localPosition = Vector3.zero;
			child.transform.localRotation = Quaternion.identity;
			child.transform.localScale = Vector3.one;
		}
	}

	public static object GetPrivateField(this object obj, string fieldName)
	{
		return obj.GetType().GetField(fieldName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(obj);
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
