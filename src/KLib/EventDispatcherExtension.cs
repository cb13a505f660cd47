using System;
using System.Collections.Generic;

namespace KLib
{
	/// <summary>
	/// 任何对象都可以收发事件
	/// </summary>
	public static class EventDispatcherExtension
	{
		static Dictionary<object, Dictionary<string, List<Action<KEvent>>>> dic_listener = new Dictionary<object, Dictionary<string, List<Action<KEvent>>>>();

		public static void AddEventListener(this object target, string type, Action<KEvent> listener)
		{
			Dictionary<string, List<Action<KEvent>>> dic;
			if (!dic_listener.TryGetValue(target, out dic))
			{
				dic = new Dictionary<string, List<Action<KEvent>>>();
				dic_listener[target] = dic;
			}
			List<Action<KEvent>> list;
			if (!dic.TryGetValue(type, out list))
			{
				list = new List<Action<KEvent>>();
				dic[type] = list;
			}
			list.Add(listener);
		}

		public static void RemoveEventListener(this object target, string type, Action<KEvent> listener)
		{
			Dictionary<string, List<Action<KEvent>>> dic;
			List<Action<KEvent>> list;
			if (dic_listener.TryGetValue(target, out dic) && dic.TryGetValue(type, out list))
			{
				list.Remove(listener);
			}
		}

		public static void RemoveAllEventListener(this object target)
		{
			dic_listener.Remove(target);
		}

		public static void DispatchEvent(this object target, string type, object data = null)
		{
			Dictionary<string, List<Action<KEvent>>> dic;
			List<Action<KEvent>> list;
			if (!dic_listener.TryGetValue(target, out dic) || !dic.TryGetValue(type, out list))
			{
				return;
			}
			KEvent evt = new KEvent(type, target, data);
			foreach (Action<KEvent> listener in list.ToArray())
			{
				if (!isDestroyed(listener.Target))
					listener(evt);
			}
		}

		/// <summary>
		/// 以这个字符串为类型发全局事件
		/// </summary>
		public static void DispatchEvent(this string type)
		{
			GlobalEventDispatcher.DispatchEvent(type);
		}

		/// <summary>
		/// 清除已销毁的Unity对象的监听
		/// </summary>
		public static void GC()
		{
			foreach (object target in new List<object>(dic_listener.Keys))
			{
				if (isDestroyed(target))
				{
					dic_listener.Remove(target);
					continue;
				}
				foreach (List<Action<KEvent>> list in dic_listener[target].Values)
				{
					list.RemoveAll(listener => isDestroyed(listener.Target));
				}
			}
		}

		static bool isDestroyed(object obj)
		{
			return obj is UnityEngine.Object && (UnityEngine.Object)obj == null;
		}
	}
}
