using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 界面导航：在注册的UIRoot下打开界面（Dialog盖在当前界面上，Panel替换当前界面），GoBack关闭最上面的
/// </summary>
public static class UINavigation
{
	class Page
	{
		public Component panel;
		/// <summary>
		/// 打开时隐藏了的界面
		/// </summary>
		public List<GameObject> hidden = new List<GameObject>();
	}

	static UIRoot uiRoot;
	static List<Page> list_page = new List<Page>();

	public static void RegisterUIRoot(UIRoot root)
	{
		uiRoot = root;
	}

	public static UIRoot GetUIRoot()
	{
		return uiRoot;
	}

	public static T NavigationTo<T>(object data = null, string prefab = null) where T : Component
	{
		UINavigationAttribute attr = typeof(T).GetCustomAttribute<UINavigationAttribute>() ?? new UINavigationAttribute();
		GameObject go = (GameObject)Object.Instantiate(Resources.Load<GameObject>(prefab ?? attr.Path));
		go.name = go.name.Replace("(Clone)", "");

		Page page = new Page();
		list_page.RemoveAll(p => p.panel == null);
		foreach (Page prev in list_page)
		{
			if (prev.panel.gameObject.activeSelf && (attr.NavigationType == UINavigationType.Panel || attr.DisablePrevPanel))
			{
				prev.panel.gameObject.SetActive(false);
				page.hidden.Add(prev.panel.gameObject);
			}
		}

		uiRoot.gameObject.AddChild(go);
		T panel = go.GetComponentOrAdd<T>();
		page.panel = panel;
		list_page.Add(page);

		PropertyInfo dataProperty = typeof(T).GetProperty("Data");
		if (data != null && dataProperty != null)
		{
			dataProperty.SetValue(panel, data);
		}
		return panel;
	}

	public static void GoBack()
	{
		list_page.RemoveAll(p => p.panel == null);
		if (list_page.Count == 0)
		{
			return;
		}
		Page page = list_page[list_page.Count - 1];
		list_page.Remove(page);
		close(page);
	}

	public static void ClearAllUI()
	{
		while (list_page.Count > 0)
		{
			GoBack();
		}
	}

	static void close(Page page)
	{
		Object.Destroy(page.panel.gameObject);
		foreach (GameObject go in page.hidden)
		{
			if (go != null)
			{
				go.SetActive(true);
			}
		}
	}
}
