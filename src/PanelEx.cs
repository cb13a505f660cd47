using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 界面基类：字段按子物体名绑定（GameObject、组件或子界面），recursivelyDepth 层以内；
/// 子物体的点击交给 字段名_ClickHandler(GameObject)。
/// onInit、onBindComplete（Awake，或Awake前设Data时），onStart（Start），onData（设置Data），onActive（OnEnable），onSleep（OnDisable），onDispose（OnDestroy）
/// </summary>
public class PanelEx<T> : MonoBehaviour
{
	protected int recursivelyDepth = 2;

	T data;
	bool bound;

	public T Data
	{
		get { return data; }
		set
		{
			data = value;
			ensureBound();
			onData();
		}
	}

	protected virtual void Awake()
	{
		ensureBound();
	}

	/// <summary>
	/// 绑定一次：Awake时，或者在Awake之前先设了Data时
	/// </summary>
	void ensureBound()
	{
		if (bound)
		{
			return;
		}
		bound = true;
		onInit();
		bind();
		onBindComplete();
	}

	protected virtual void Start()
	{
		onStart();
	}

	protected virtual void OnEnable()
	{
		onActive();
	}

	protected virtual void OnDisable()
	{
		onSleep();
	}

	protected virtual void OnDestroy()
	{
		onDispose();
	}

	/// <summary>
	/// 去掉别人在这个界面上的全部监听
	/// </summary>
	protected void RemoveAllEventListener()
	{
		KLib.EventDispatcherExtension.RemoveAllEventListener(this);
	}

	void bind()
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type type = GetType(); type != typeof(PanelEx<T>); type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(flags))
			{
				if (field.GetValue(this) != null && !(field.GetValue(this) is UnityEngine.Object))
				{
					continue;
				}
				Transform child = findChild(transform, field.Name, recursivelyDepth);
				if (child == null)
				{
					continue;
				}
				if (field.FieldType == typeof(GameObject))
				{
					field.SetValue(this, child.gameObject);
				}
				else if (typeof(Component).IsAssignableFrom(field.FieldType))
				{
					field.SetValue(this, child.GetComponent(field.FieldType));
				}
				else
				{
					continue;
				}

				MethodInfo handler = type.GetMethod(field.Name + "_ClickHandler", flags);
				if (handler != null)
				{
					UIEventListener.Get(child.gameObject).onClick += (UIEventListener.VoidDelegate)Delegate.CreateDelegate(typeof(UIEventListener.VoidDelegate), this, handler);
				}
			}
		}
	}

	static Transform findChild(Transform parent, string name, int depth)
	{
		if (depth <= 0)
		{
			return null;
		}
		foreach (Transform child in parent)
		{
			if (child.name == name)
			{
				return child;
			}
		}
		foreach (Transform child in parent)
		{
			Transform found = findChild(child, name, depth - 1);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	protected virtual void onInit()
	{
	}

	protected virtual void onBindComplete()
	{
	}

	protected virtual void onStart()
	{
	}

	protected virtual void onData()
	{
	}

	protected virtual void onActive()
	{
	}

	protected virtual void onSleep()
	{
	}

	protected virtual void onDispose()
	{
	}
}
