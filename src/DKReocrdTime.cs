/*
 * Named stopwatch that appends the real time elapsed since the previous RecordTime call and prints
 * all intervals or the time since the last point. __tempTime starts at 0, so the first interval is
 * the time since startup unless a caller sets it first.
 */
using UnityEngine;
using System.Collections.Generic;

public class DKReocrdTime
{
	public float __tempTime;
	private List<float> recordsTime = new List<float>();
	private string name = string.Empty;
	public DKReocrdTime(string n)
	{
		name = n;
	}
	public void RecordTime()
	{
		float t = Time.realtimeSinceStartup;
		recordsTime.Add(t - __tempTime);
		__tempTime = t;
	}

	public void PrintRecordTime()
	{
		string s = string.Empty;
		for (int i = 0; i < recordsTime.Count; i++) {
			s += recordsTime[i] + "\n";
		}
		DKUtils.DKPrint("\n" + name + "\n" + s);
	}

	public void PrintTimeFromLastPoint()
	{
		DKUtils.DKPrint("Time:[" + name + "] " + (Time.realtimeSinceStartup - __tempTime));
	}
}
