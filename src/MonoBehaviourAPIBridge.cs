/*
 * Gives static code access to coroutines and timed callbacks through one hidden GameObject. The
 * static constructor creates it on first use of the class and keeps it across scene loads.
 * Coroutine calls forward to that instance. Timed callbacks sit in a shared static list that
 * Update polls every frame against Time.realtimeSinceStartup, so game time scaling does not affect
 * them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 用单件类将MonoBehaviour的RunCoroutine,Invoke等api转成静态类可以访问的.
/// </summary>
public class MonoBehaviourAPIBridge : MonoBehaviour
{
	/// <summary>
	/// 代理方法所接受的输入
	/// </summary>
	/// <param name="param"></param>
	public delegate void UpdateHandler (object param);

	/// <summary>
	/// repeatTimes counts the calls left; 0 means unlimited because decrementing only moves it
	/// below zero.
	/// </summary>
	private class UpdateInfo
	{
		public UpdateHandler handler;
		public float interval;
		public float lastUpdateTime;
		public int repeatTimes;
		public object param;
	}

	//---------------------------------------------------------------------
	// static 
	//---------------------------------------------------------------------

	private static MonoBehaviourAPIBridge instance;

	private static List<UpdateInfo> list_update = new List<UpdateInfo> ();

	/// <summary>
	/// The first access to any static member runs this, so that access must happen on Unity's main
	/// thread.
	/// </summary>
	static MonoBehaviourAPIBridge ()
	{
		GameObject obj = new GameObject ();
		obj.name = "MonoBehaviourAPIBridge";
		instance = obj.AddComponent<MonoBehaviourAPIBridge> ();
		DontDestroyOnLoad (obj);
	}

	/// <summary>
	/// 运行协同程序
	/// </summary>
	/// <param name="routine"></param>
	public static void RunCoroutine (IEnumerator routine)
	{
		instance.StartCoroutine (routine);
	}

	/// <summary>
	/// 停止运行协同程序
	/// </summary>
	/// <param name="routine"></param>
	public static void StopRunCoroutine (IEnumerator routine)
	{
		instance.StopCoroutine (routine);
	}

	/// <summary>
	/// 与MonoBehaviour.Invoke类似.
	/// </summary>
	/// <param name="handler"></param>
	/// <param name="param"></param>
	/// <param name="delay"></param>
	public static void Invoke (UpdateHandler handler, object param = null, float timeDelta = 0)
	{
		// A repeat count of 1 removes the entry after its single call.
		AddUpdate (handler, param, timeDelta, 1);
	}

	/// <summary>
	/// 与MonoBehaviour.InvokeRepeating类似
	/// </summary>
	/// <param name="handler"></param>
	/// <param name="param"></param>
	/// <param name="delay"></param>
	public static void InvokeRepeating (UpdateHandler handler, object param, float delay)
	{
		// The delay is also the interval, and 0 fires every frame.
		AddUpdate (handler, param, delay, 0);
	}

	/// <summary>
	/// 与MonoBehaviour.CancelInvoke类似
	/// </summary>
	/// <param name="handler"></param>
	public static void CancelInvoke (UpdateHandler handler)
	{
		RemoveUpdate (handler);
	}

	/// <summary>
	/// 毎隔interval秒调用函数handler,执行repeatTimes次后停止执行.
	/// 而Invoke方法等于此方法repeatTimes设置为1
	/// 而InvokeRepeating方法等于此方法repeatTimes设置为0
	/// </summary>
	/// <param name="handler"></param>
	/// <param name="interval"></param>
	/// <param name="repeatTimes"></param>
	public static void AddUpdate (UpdateHandler handler, object param = null, float interval = 0, int repeatTimes = 0)
	{
		// Timing starts now, so the first call comes one interval later.
		list_update.Add (new UpdateInfo () {
			handler = handler,
			param = param,
			interval = interval,
			lastUpdateTime = Time.realtimeSinceStartup,
			repeatTimes = repeatTimes
		});
	}

	/// <summary>
	/// 停止一个update
	/// </summary>
	/// <param name="handler"></param>
	public static void RemoveUpdate (UpdateHandler handler)
	{
		for (int i = 0; i < list_update.Count; i++) {
			// Removes every entry with an equal delegate, and i-- keeps the element that shifts
			// into slot i from being skipped.
			if (list_update [i].handler == handler) {
				list_update.RemoveAt (i);
				i--;
			}
		}
	}

	private void Update ()
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		//回调里会增删项：按这帧开始时的列表走，跳过已被删掉的
		UpdateInfo[] infos = list_update.ToArray ();
		for (int i = 0; i < infos.Length; i++) {
			UpdateInfo info = infos [i];
			// Entries removed by an earlier callback in this frame are skipped, and entries added
			// in this frame wait until the next one.
			if (list_update.Contains (info) && realtimeSinceStartup - info.lastUpdateTime >= info.interval) {
				try {
					// A throwing handler is logged, and its schedule still advances.
					info.handler (info.param);
				} catch (System.Exception ex) {
					Debug.LogException (ex);
				}
				// Adding the interval instead of resetting to now prevents drift: with interval 1,
				// a call at 1.02 is next due at 2.0. After a stall, only one call runs per frame.
				info.lastUpdateTime += info.interval;
				info.repeatTimes--;
				// An entry with a repeat count of 0 reaches -1, -2 and so on, so it stays until
				// RemoveUpdate.
				if (info.repeatTimes == 0) {
					list_update.Remove (info);
				}
			}
		}
	}
}
