/*
 * Routes decoded server responses and connection events to handler methods on registered objects.
 * registerResFunc scans an object's public methods for ResponseAttibute and files each one in
 * responseHandles by command ID, then object ID, then target object. unregisterResFunc removes the
 * object from those same buckets. ResponseCallBack calls every object registered under a packet's
 * exact command and object ID. The three ...ToAll methods broadcast to every object under the
 * reserved command IDs -1, -2 and -3. Each public entry goes through StartCoroutine, which runs
 * the body up to its first yield at once, and every body yields only at its end, so the work is
 * done inside the call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Timers;

public class ResponseManager : MonoBehaviour {
		
		/// <summary>
		/// Assigned in Awake, so it stays null until this component has woken; if several instances
		/// wake, the last one assigned is kept.
		/// </summary>
		public static ResponseManager Instance = null;

		private object thisLock = new object();

        /// <summary>
        /// 所有包的响应列表 cmd, objid, function
        /// </summary>
        private Dictionary<int,
            Dictionary<int,
                Dictionary<object,
                    MethodInfo>>> responseHandles = new Dictionary<int, Dictionary<int, Dictionary<object, MethodInfo>>>();

        // Use this for initialization
        void Awake() {
                Instance = this;
		}
		
		// Use this for initialization
		void Start () {
		}

		/// <summary>
		/// GetMethods() without binding flags returns only public instance and static methods,
		/// inherited ones included, so handlers must be public. An object keeps one method per
		/// (command, object ID) pair; a later attributed method with the same pair replaces the
		/// earlier one. Handler parameters must match what the dispatchers pass: one
		/// NetPacketResBase for normal commands, (byte, string) for -1, (Server, long) for -2 and
		/// (Server, bool) for -3.
		/// </summary>
		IEnumerator doRegisterResFunc(object obj)
		{
            Type t = obj.GetType();

            MethodInfo[] methes = t.GetMethods();
            foreach (MethodInfo meth in methes) {
                ResponseAttibute[] attrs =
                    (ResponseAttibute[]) (meth.GetCustomAttributes(typeof (ResponseAttibute), false));
                foreach (ResponseAttibute attr in attrs) {
                    Console.WriteLine(" cmd =  {0}, objID = {1} ", attr.CommandID, attr.ObjID);
                    Dictionary<int,
                        Dictionary<object,
                            MethodInfo>> tmp = null;
                    if (!responseHandles.ContainsKey(attr.CommandID)) {
                        tmp = new Dictionary<int, Dictionary<object, MethodInfo>>();
                    } else {
                        tmp = responseHandles[attr.CommandID];
                    }
                    Dictionary<object, MethodInfo> tmp2 = null;
                    if (!tmp.ContainsKey(attr.ObjID)) {
                        tmp2 = new Dictionary<object, MethodInfo>();
                    } else {
                        tmp2 = tmp[attr.ObjID];
                    }
                    // Remove-then-Add replaces this object's earlier registration instead of
                    // throwing on a duplicate key.
                    if (tmp2.ContainsKey(obj)) {
                        tmp2.Remove(obj);
                    }
                    tmp2.Add(obj, meth);

                    // When tmp2 or tmp already existed, these removals and adds put back the same
                    // instances; only newly created buckets are really linked in.
                    if (tmp.ContainsKey(attr.ObjID)) {
                        tmp.Remove(attr.ObjID);
                    }
                    tmp.Add(attr.ObjID, tmp2);

                    if (responseHandles.ContainsKey(attr.CommandID)) {
                        responseHandles.Remove(attr.CommandID);
                    }
                    responseHandles.Add(attr.CommandID, tmp);
                }
            }
			yield return true;
		}
		
		/// <summary>
		/// StartCoroutine is a Unity API, so this is called from the main thread; registration is
		/// complete when it returns.
		/// </summary>
		public void registerResFunc(object obj)
		{
			StartCoroutine(_registerResFunc(obj));
		}
		
		public IEnumerator _registerResFunc(object obj)
		{
			yield return StartCoroutine(doRegisterResFunc(obj));
		}

        /// <summary>
        /// Removes obj from each (command, object ID) bucket named by its attributes; pairs that
        /// were never registered are skipped, and emptied buckets stay in the map.
        /// </summary>
        IEnumerator doUnregisterResFunc(object obj) {
            Type t = obj.GetType();

            MethodInfo[] methes = t.GetMethods();
            foreach (MethodInfo meth in methes) {
                ResponseAttibute[] attrs =
                    (ResponseAttibute[]) (meth.GetCustomAttributes(typeof (ResponseAttibute), false));
                foreach (ResponseAttibute attr in attrs) {
                    if (attr is ResponseAttibute) {
                        Console.WriteLine(" cmd =  {0}, objID = {1} ", attr.CommandID, attr.ObjID);

                        Dictionary<int,
                            Dictionary<object,
                                MethodInfo>> tmp = null;
                        if (responseHandles.ContainsKey(attr.CommandID)) {
                            tmp = responseHandles[attr.CommandID];
                            if (tmp.ContainsKey(attr.ObjID)) {
                                Dictionary<object, MethodInfo> tmp2 = tmp[attr.ObjID];
                                tmp2.Remove(obj);
                            }
                        }
                    }
                }
            }
            yield return 0;
        }

        public void unregisterResFunc(object obj) {
            StartCoroutine(_unregisterResFunc(obj));
        }

        public IEnumerator _unregisterResFunc(object obj) {
            yield return StartCoroutine(doUnregisterResFunc(obj));
        }

        /// <summary>
        /// Only handlers registered under both the packet's CommandID and its ObjID are called,
        /// each with the packet as its single argument; a packet matching no bucket is dropped
        /// silently.
        /// </summary>
        IEnumerator doResponseCallBack(NetPacketResBase res)
		{
			if (responseHandles.ContainsKey(res.CommandID))
			{
                Dictionary<int,
                    Dictionary<object,
                        MethodInfo>> tmp = responseHandles[res.CommandID];
				if (tmp.ContainsKey(res.ObjID))
				{
                    Dictionary<object, MethodInfo> cb = tmp[res.ObjID];
					if (cb != null)
					{
						// The keys are copied first because a handler may unregister objects
						// during the loop, and enumerating cb while it changes would throw.
						List<object> cbkey = new List<object>();
						foreach (var o in cb)
						{
							cbkey.Add(o.Key);
						}

						object[] cbArr = cbkey.ToArray();
						
						for (int i = 0; i < cbArr.Length; i++)
						{
							//前面的回调可能注销了它
							if (cb.ContainsKey(cbArr[i]))
								cb[cbArr[i]].Invoke(cbArr[i], new object[] { res });
						}
					}
				}
			}

			yield return 0;
		}
		
		/// <summary>
		/// The heartbeat is recognised by comparing against the CommandID of a fresh
		/// BeatDataResponse; every other response clears GameFunction.IsCallingServer before
		/// dispatch.
		/// </summary>
		public void ResponseCallBack(NetPacketResBase res)
		{
            if (res.CommandID != new BeatDataResponse().CommandID) {
                //心跳包无需重置服务器来往状态
                GameFunction.IsCallingServer = false;

                if (TorriZoDebug.IsTorriZoDebug) {
                    // In the debug dump the resolver's search flags gain NonPublic, so the
                    // packet's private fields also appear in the indented JSON.
                    Newtonsoft.Json.JsonSerializerSettings settings = new Newtonsoft.Json.JsonSerializerSettings();
                    Newtonsoft.Json.Serialization.DefaultContractResolver contractResolver =
                        new Newtonsoft.Json.Serialization.DefaultContractResolver();
                    contractResolver.DefaultMembersSearchFlags |= System.Reflection.BindingFlags.NonPublic;
                    settings.ContractResolver = contractResolver;
                    string ret = Newtonsoft.Json.JsonConvert.SerializeObject(res,
                        Newtonsoft.Json.Formatting.Indented, settings);
                    Logger.Log("收到消息", res);
                    Logger.Log(ret);
                }
            }
			StartCoroutine(_ResponseCallBack(res));
		}
		
		public IEnumerator _ResponseCallBack(NetPacketResBase res)
		{
			yield return StartCoroutine(doResponseCallBack(res));
		}
		
		/// <summary>
		/// Calls every object under command -1, whatever object ID it declared, with (cmd, error);
		/// each inner bucket is copied to a list first, so handlers may unregister during the loop.
		/// </summary>
		IEnumerator doResponseErrorMsgToAll(byte cmd, string error)
		{
			if (responseHandles.ContainsKey(-1))
			{
                Dictionary<int,
                    Dictionary<object,
                        MethodInfo>> tmp = responseHandles[-1];
				foreach(var ss in tmp)
				{
					if (ss.Value != null)
					{
						foreach (var o in new List<KeyValuePair<object, MethodInfo>>(ss.Value))
						{
							if (ss.Value.ContainsKey(o.Key))
								o.Value.Invoke(o.Key, new object[] { cmd, error });
						}
					}
				}
			}
			yield return 0;
		}
		
		public void ResponseErrorMsgToAll(byte cmd, string error)
		{
			StartCoroutine(_ResponseErrorMsgToAll(cmd, error));
		}
		
		public IEnumerator _ResponseErrorMsgToAll(byte cmd, string error)
		{
			yield return StartCoroutine(doResponseErrorMsgToAll(cmd, error));
		}
		
		/// <summary>
		/// Same broadcast pattern over command -2, passing (s, lastDisconnect).
		/// </summary>
		IEnumerator doResponseNetErrorToAll(Server s, long lastDisconnect)
		{
			if (responseHandles.ContainsKey(-2))
			{
                Dictionary<int,
                    Dictionary<object,
                        MethodInfo>> tmp = responseHandles[-2];
				foreach(var ss in tmp)
				{
					if (ss.Value != null)
					{
						foreach (var o in new List<KeyValuePair<object, MethodInfo>>(ss.Value))
						{
							if (ss.Value.ContainsKey(o.Key))
								o.Value.Invoke(o.Key, new object[] { s, lastDisconnect });
						}
					}
				}
			}
			yield return 0;
		}
		
		public void ResponseNetErrorToAll(Server s, long lastDisconnect)
		{
			StartCoroutine(_ResponseNetErrorToAll(s, lastDisconnect));
		}
		
		public IEnumerator _ResponseNetErrorToAll(Server s, long lastDisconnect)
		{
			yield return StartCoroutine(doResponseNetErrorToAll(s, lastDisconnect));
		}
		
		/// <summary>
		/// Same broadcast pattern over command -3, passing (s, result).
		/// </summary>
		IEnumerator doResponseConnectedToAll(Server s, bool result)
		{
			if (responseHandles.ContainsKey(-3))
			{
                Dictionary<int,
                    Dictionary<object,
                        MethodInfo>> tmp = responseHandles[-3];
				foreach(var ss in tmp)
				{
					if (ss.Value != null)
					{
						foreach (var o in new List<KeyValuePair<object, MethodInfo>>(ss.Value))
						{
							if (ss.Value.ContainsKey(o.Key))
								o.Value.Invoke(o.Key, new object[] { s, result });
						}
					}
				}
			}
			yield return 0;
		}
		
		public void ResponseConnectedToAll(Server s, bool result)
		{
			StartCoroutine(_ResponseConnectedToAll(s, result));
		}
		
		public IEnumerator _ResponseConnectedToAll(Server s, bool result)
		{
			yield return StartCoroutine(doResponseConnectedToAll(s, result));
		}
	}
