// Stand-in for the Spine runtime (a renderer: plain). SetAnimation records the animation, fires
// Complete after its duration and the events its SkeletonDataAsset lists. A SkeletonDataAsset is a
// blank placeholder unless a text resource of the same path lists `animation seconds [event@seconds ...]` lines.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Spine
{
    public class Event
    {
        public string Name { get; internal set; }
        public EventData Data { get { return new EventData { Name = Name }; } }
        public override string ToString() { return Name; }
    }
    public class EventData { public string Name; }

    public class Animation { public string name; public float Duration; public string Name { get { return name; } } }

    public class SkeletonData
    {
        internal SkeletonDataAsset asset;
        public Animation FindAnimation(string name) { return new Animation { name = name, Duration = asset.Duration(name) }; }
    }

    public class TrackEntry
    {
        public string AnimationName { get; internal set; }
        public Animation Animation { get { return new Animation { name = AnimationName, Duration = EndTime }; } }
        public bool Loop { get; set; }
        public float Time { get; set; }
        public float EndTime { get; internal set; }
        internal List<KeyValuePair<float, string>> events;
    }

    public class AnimationState
    {
        public delegate void StartEndDelegate(AnimationState state, int trackIndex);
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);
        public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);
        public event StartEndDelegate Start, End;
        public event CompleteDelegate Complete;
        public event EventDelegate Event;
        public float TimeScale = 1;
        internal SkeletonDataAsset data;
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        public TrackEntry SetAnimation(int trackIndex, string name, bool loop)
        {
            var entry = new TrackEntry { AnimationName = name, Loop = loop, EndTime = data == null ? 1 : data.Duration(name) };
            entry.events = data == null ? new List<KeyValuePair<float, string>>() : data.Events(name);
            tracks[trackIndex] = entry;
            Start?.Invoke(this, trackIndex);
            return entry;
        }
        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out var e) ? e : null; }
        public void ClearTrack(int trackIndex) { if (tracks.Remove(trackIndex)) End?.Invoke(this, trackIndex); }

        public void Update(float delta)
        {
            foreach (var pair in new List<KeyValuePair<int, TrackEntry>>(tracks))
            {
                var e = pair.Value;
                float before = e.Time, after = before + delta * TimeScale;
                e.Time = after;
                float end = Mathf.Max(e.EndTime, 0.0001f);
                int loopsBefore = (int)(before / end), loopsAfter = (int)(after / end);
                foreach (var ev in e.events)
                    for (int l = loopsBefore; l <= loopsAfter && (e.Loop || l == 0); l++)
                    {
                        float at = l * end + ev.Key;
                        if (at > before && at <= after) Event?.Invoke(this, pair.Key, new Event { Name = ev.Value });
                    }
                if (loopsAfter > loopsBefore && (e.Loop || loopsBefore == 0))
                    Complete?.Invoke(this, pair.Key, loopsAfter);
            }
        }
    }
}

public class SkeletonDataAsset : UnityEngine.Object
{
    Dictionary<string, KeyValuePair<float, List<KeyValuePair<float, string>>>> animations;

    void Read()
    {
        if (animations != null) return;
        animations = new Dictionary<string, KeyValuePair<float, List<KeyValuePair<float, string>>>>();
        var text = Resources.Load<TextAsset>(name);
        if (text == null) return;
        foreach (var line in text.text.Split('\n'))
        {
            var parts = line.Trim().Split(' ');
            if (parts.Length < 2 || line.TrimStart().StartsWith("#")) continue;
            var events = new List<KeyValuePair<float, string>>();
            for (int i = 2; i < parts.Length; i++)
            {
                var at = parts[i].Split('@');
                events.Add(new KeyValuePair<float, string>(float.Parse(at[1], CultureInfo.InvariantCulture), at[0]));
            }
            animations[parts[0]] = new KeyValuePair<float, List<KeyValuePair<float, string>>>(float.Parse(parts[1], CultureInfo.InvariantCulture), events);
        }
    }
    public Spine.SkeletonData GetSkeletonData(bool quiet) { return new Spine.SkeletonData { asset = this }; }
    internal float Duration(string animation) { Read(); return animations.TryGetValue(animation, out var a) ? a.Key : 1; }
    internal List<KeyValuePair<float, string>> Events(string animation) { Read(); return animations.TryGetValue(animation, out var a) ? a.Value : new List<KeyValuePair<float, string>>(); }
}

public class SkeletonRenderer : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    /// <summary>The project's own addition to the runtime: a material used instead of the atlas's.</summary>
    public Material LockMaterial;
    /// <summary>The project's own additions: a colour or an alpha mixed over the skeleton.</summary>
    public Color mixedColor = Color.white;
    public void SetMixedColor(bool mixed, Color color = default(Color)) { mixedColor = mixed ? color : Color.white; }
    public void SetMixedAlpha(bool mixed, float alpha) { mixedColor.a = mixed ? alpha : 1; }
    public virtual void Reset() { }
}

public class SkeletonAnimation : SkeletonRenderer
{
    public string AnimationName;
    public bool loop;
    public float timeScale = 1;
    Spine.AnimationState mState;
    public Spine.AnimationState state
    {
        get
        {
            if (mState == null) mState = new Spine.AnimationState();
            mState.data = skeletonDataAsset;
            return mState;
        }
    }
    public override void Reset() { mState = null; }
    void Start() { if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop); }
    void Update() { state.Update(Time.deltaTime * timeScale); }
}
