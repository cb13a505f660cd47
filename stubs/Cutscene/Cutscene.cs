// Stand-in for the cutscene editor's runtime: a Cutscene is a timeline of a given length that plays
// forward (firing its event clips, which call methods by name) or rewinds; nothing is animated.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public class Cutscene : MonoBehaviour
{
    public float length = 1;
    public bool playOnStart;
    public bool playing { get; private set; }
    public EventClip[] events = new EventClip[0];
    float time, direction;

    public float GetTotalTime() { return length; }
    public void Play() { playing = true; direction = 1; }
    public void Rewind() { playing = true; direction = -1; }
    public void Stop() { playing = false; }

    /// <summary>Sets the timeline to the time, firing the event clips passed on the way forward when fireEvents.</summary>
    public void UpdateCutscene(float newTime, bool fireEvents, bool scrub)
    {
        newTime = Mathf.Clamp(newTime, 0, length);
        if (fireEvents && newTime > time)
            foreach (var e in events) if (e != null && e.time > time && e.time <= newTime) e.Fire();
        time = newTime;
    }

    void Start() { if (playOnStart) Play(); }

    void Update()
    {
        if (!playing) return;
        UpdateCutscene(time + direction * Time.deltaTime, direction > 0, false);
        if (time <= 0 || time >= length) playing = false;
    }
}

/// <summary>At its time, calls the method on the receiver with the arguments (objects by path, numbers, vectors, text).</summary>
public class EventClip : MonoBehaviour
{
    public float time;
    public MonoBehaviour receiver;
    public string method;
    public List<string> args = new List<string>();

    internal void Fire()
    {
        var m = receiver.GetType().GetMethod(method);
        var ps = m.GetParameters();
        var values = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++) values[i] = Arg(args[i], ps[i].ParameterType);
        m.Invoke(receiver, values);
    }

    static object Arg(string s, Type t)
    {
        if (t == typeof(GameObject)) return GameObject.Find(s);
        if (t == typeof(Transform)) return GameObject.Find(s).transform;
        if (t == typeof(Vector3))
        {
            var n = Array.ConvertAll(s.Trim('(', ')').Split(' '), x => float.Parse(x, CultureInfo.InvariantCulture));
            return new Vector3(n[0], n[1], n[2]);
        }
        if (t == typeof(string)) return s;
        if (t == typeof(bool)) return s == "true";
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }
}

public class Curve : MonoBehaviour { }

/// <summary>A clip moving its target along a Curve; here it only keeps the properties set on it.</summary>
public class CurveClip : MonoBehaviour
{
    readonly Dictionary<string, object> properties = new Dictionary<string, object>();
    public void SetCustomProperty(string name, object value) { properties[name] = value; }
}
