using System;

namespace KLib
{
	/// <summary>
	/// 全局事件
	/// </summary>
	public static class GlobalEventDispatcher
	{
		static readonly object dispatcher = new object();

		public static void AddEventListener(string type, Action<KEvent> listener)
		{
			dispatcher.AddEventListener(type, listener);
		}

		public static void RemoveEventListener(string type, Action<KEvent> listener)
		{
			dispatcher.RemoveEventListener(type, listener);
		}

		public static void DispatchEvent(string type, object data = null)
		{
			dispatcher.DispatchEvent(type, data);
		}
	}
}
