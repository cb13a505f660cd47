/*
 * Forwards to UnityEngine.Debug and joins all arguments into one comma-separated message.
 */
using System;
using System.Text;
using UnityEngine;

public class Logger
{
	public static void Log (params object[] contents)
	{
		Debug.Log (joinString (contents));
	}

	public static void LogWarning (params object[] contents)
	{
		Debug.LogWarning (joinString (contents));
	}

	public static void LogError (params object[] contents)
	{
		Debug.LogError (joinString (contents));
	}

	public static void LogException (Exception e)
	{
		Debug.LogException (e);
	}

	private static string joinString (object[] list_content)
	{
		int count = list_content.Length;
		if (count == 0) {
			return string.Empty;
		}
		StringBuilder builder = new StringBuilder ();
		// Every item but the last gets a trailing comma, so ("a", null, 3) logs "a,null,3", and no
		// arguments log an empty string.
		for (int i = 0, imax = count - 1; i < imax; i++) {
			if (list_content [i] == null) {
				builder.Append ("null,");
			} else {
				builder.Append (list_content [i].ToString () + ",");
			}
		}
		if (list_content [count - 1] == null) {
			builder.Append ("null");
		} else {
			builder.Append (list_content [count - 1].ToString ());
		}
		return builder.ToString ();
	}
}
