/*
 * Exposes a static debug switch that only takes effect in the Unity editor; outside it DebugMode
 * is always false.
 */
using UnityEngine;

public class TorriZoDebug {
	private static bool isDebug = false;

	public static bool DebugMode
	{
		get 
		{
			if(Application.isEditor)
			{
				return isDebug;
			}
			else
			{
				return false;
			}
		}
	}

	public static bool RealMode
	{
		get{return !DebugMode;}
	}


	public static bool IsTorriZoDebug {
		get {
			return isDebug;
		}
	}

}
