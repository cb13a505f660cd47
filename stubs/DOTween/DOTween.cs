// Stand-in for DOTween (DG.Tweening): tweens that interpolate over the game clock, with delay,
// eases, loops and callbacks, updated every frame by a hidden MonoBehaviour.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<T>(T value);
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack, InCirc }
    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete, onStart, onUpdate;
        internal bool started, killed, completed;
        public object id;

        /// <summary>Sets the value at time t of one loop (0..duration).</summary>
        internal abstract void Apply(float t);

        internal void Advance(float dt)
        {
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0) return;
            if (!started) { started = true; onStart?.Invoke(); }
            float total = loops < 0 ? float.MaxValue : duration * loops;
            if (t >= total) { Finish(); return; }
            int loop = duration > 0 ? (int)(t / duration) : 0;
            float local = duration > 0 ? t - loop * duration : duration;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - local : local);
            onUpdate?.Invoke();
        }
        void Finish()
        {
            if (completed) return;
            completed = true;
            if (!started) { started = true; onStart?.Invoke(); }
            Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : duration);
            onUpdate?.Invoke();
            killed = true;
            onComplete?.Invoke();
        }

        public void Kill(bool complete = false) { if (complete) Finish(); killed = true; }
        public void Complete() { Finish(); }
        public float Duration(bool includeLoops = true) { return includeLoops ? duration * Math.Max(loops, 1) : duration; }
        public float Delay() { return delay; }
        public bool IsPlaying() { return !killed && started; }

        internal static float Eval(Ease ease, float x)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1 - Mathf.Cos(x * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(x * Mathf.PI / 2);
                case Ease.InOutSine: return -(Mathf.Cos(Mathf.PI * x) - 1) / 2;
                case Ease.InQuad: return x * x;
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - Mathf.Pow(-2 * x + 2, 2) / 2;
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: return 1 - Mathf.Pow(1 - x, 3);
                case Ease.InOutCubic: return x < 0.5f ? 4 * x * x * x : 1 - Mathf.Pow(-2 * x + 2, 3) / 2;
                case Ease.InBack: return (s + 1) * x * x * x - s * x * x;
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - x * x);
                case Ease.OutBack: return 1 + (s + 1) * Mathf.Pow(x - 1, 3) + s * Mathf.Pow(x - 1, 2);
                case Ease.InOutBack:
                    const float s2 = s * 1.525f;
                    return x < 0.5f ? Mathf.Pow(2 * x, 2) * ((s2 + 1) * 2 * x - s2) / 2 : (Mathf.Pow(2 * x - 2, 2) * ((s2 + 1) * (x * 2 - 2) + s2) + 2) / 2;
                default: return 1 - (1 - x) * (1 - x);
            }
        }
    }

    public class Tweener : Tween
    {
        public Tweener Play() { return this; }
        internal Action<float> apply;
        internal TweenCallback<int> onWaypoint;
        internal override void Apply(float t) { apply(Eval(ease, duration > 0 ? t / duration : 1)); }
    }

    /// <summary>Tweens one after another (Append) or beside the last (Join), with callbacks.</summary>
    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        readonly List<KeyValuePair<float, TweenCallback>> callbacks = new List<KeyValuePair<float, TweenCallback>>();
        float lastStart, played = -1;

        internal override void Apply(float t)
        {
            foreach (var item in items)
            {
                var tw = item.Value;
                float local = t - item.Key - tw.delay;
                if (local >= 0 && !tw.started) { tw.started = true; tw.onStart?.Invoke(); }
                if (local >= 0 && !tw.completed) tw.Apply(Mathf.Min(local, tw.duration));
                if (local >= tw.duration && !tw.completed) { tw.completed = true; tw.onComplete?.Invoke(); }
            }
            foreach (var c in callbacks) if (c.Key > played && c.Key <= t) c.Value();
            played = t;
        }
        Sequence Add(float at, Tween tween)
        {
            DOTween.tweens.Remove(tween);
            items.Add(new KeyValuePair<float, Tween>(at, tween));
            duration = Mathf.Max(duration, at + tween.delay + tween.Duration());
            return this;
        }
        public Sequence Append(Tween tween) { lastStart = duration; return Add(duration, tween); }
        public Sequence Join(Tween tween) { return Add(lastStart, tween); }
        public Sequence Insert(float at, Tween tween) { return Add(at, tween); }
        public Sequence Play() { return this; }
    }

    public static class DOTween
    {
        public static Sequence Sequence() { return Add(new Sequence { ease = Ease.Linear }); }
        internal static readonly List<Tween> tweens = new List<Tween>();
        public static bool useSafeMode = true;
        static TweenRunner runner;

        internal static T Add<T>(T tween) where T : Tween
        {
            if (runner == null) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            UnityEngine.Object.DontDestroyOnLoad(runner.gameObject);
            tweens.Add(tween);
            return tween;
        }
        internal static Tweener Make(object target, float duration, Action<float> apply)
        {
            return Add(new Tweener { target = target, duration = duration, apply = apply });
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = getter();
            return Make(setter.Target, duration, x => setter(from + (endValue - from) * x));
        }
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return Make(setter.Target, duration, x => setter(startValue + (endValue - startValue) * x));
        }
        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray()) if (Equals(t.target, target) || Equals(t.id, target)) { t.Kill(complete); n++; }
            return n;
        }

        internal static void Update(float dt)
        {
            foreach (var t in tweens.ToArray())
            {
                var owner = t.target as Component;
                if (!t.killed && !ReferenceEquals(owner, null) && owner == null) t.killed = true;
                if (!t.killed) t.Advance(dt);
                if (t.killed) tweens.Remove(t);
            }
        }

        class TweenRunner : MonoBehaviour
        {
            void Update() { DOTween.Update(Time.deltaTime); }
            void OnDestroy() { if (runner == this) { runner = null; tweens.Clear(); } }
        }
    }

    /// <summary>Settings kept to give several tweens with SetAs.</summary>
    public class TweenParams
    {
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        public TweenParams SetLoops(int loops) { this.loops = loops; return this; }
        public TweenParams SetEase(Ease ease) { this.ease = ease; return this; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAs<T>(this T t, TweenParams p) where T : Tween { t.loops = p.loops; t.ease = p.ease; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType type = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = type; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static Tweener OnWaypointChange(this Tweener t, TweenCallback<int> action) { t.onWaypoint = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>From the value when the tween starts (after its delay) to the end made from it.</summary>
        static Tweener Move(Transform t, float duration, Func<Vector3> get, Func<Vector3, Vector3> end, Action<Vector3> set)
        {
            Vector3 start = Vector3.zero, to = Vector3.zero;
            bool first = true;
            return DOTween.Make(t, duration, x =>
            {
                if (first) { start = get(); to = end(start); first = false; }
                set(Vector3.LerpUnclamped(start, to, x));
            });
        }
        public static Tweener DOScale(this Transform t, Vector3 to, float duration)
        {
            return Move(t, duration, () => t.localScale, s => to, v => t.localScale = v);
        }
        public static Tweener DOScale(this Transform t, float to, float duration) { return t.DOScale(new Vector3(to, to, to), duration); }
        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration, bool snapping = false)
        {
            return Move(t, duration, () => t.localPosition, s => to, v => t.localPosition = v);
        }
        public static Tweener DOLocalMoveX(this Transform t, float to, float duration, bool snapping = false)
        {
            return Move(t, duration, () => t.localPosition, s => new Vector3(to, s.y, s.z), v => t.localPosition = v);
        }
        public static Tweener DOMove(this Transform t, Vector3 to, float duration, bool snapping = false)
        {
            return Move(t, duration, () => t.position, s => to, v => t.position = v);
        }
        public static Tweener DOLocalMoveY(this Transform t, float to, float duration, bool snapping = false)
        {
            return Move(t, duration, () => t.localPosition, s => new Vector3(s.x, to, s.z), v => t.localPosition = v);
        }
        public static Tweener DOLocalMoveZ(this Transform t, float to, float duration, bool snapping = false)
        {
            return Move(t, duration, () => t.localPosition, s => new Vector3(s.x, s.y, to), v => t.localPosition = v);
        }
        public static Tweener DOFade(this SpriteRenderer r, float to, float duration)
        {
            float start = 0;
            bool first = true;
            return DOTween.Make(r, duration, x =>
            {
                if (first) { start = r.color.a; first = false; }
                var c = r.color;
                c.a = Mathf.LerpUnclamped(start, to, x);
                r.color = c;
            });
        }
        /// <summary>Straight through the waypoints at an even speed, telling each waypoint reached.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D)
        {
            Tweener tween = null;
            int reached = -1;
            var points = new List<Vector3>();
            var lengths = new List<float>();
            tween = DOTween.Make(t, duration, x =>
            {
                if (points.Count == 0)
                {
                    points.Add(t.position);
                    points.AddRange(path);
                    lengths.Add(0);
                    for (int i = 1; i < points.Count; i++) lengths.Add(lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]));
                }
                float at = x * lengths[lengths.Count - 1];
                int seg = 1;
                while (seg < points.Count - 1 && lengths[seg] < at) seg++;
                float len = lengths[seg] - lengths[seg - 1];
                t.position = Vector3.Lerp(points[seg - 1], points[seg], len > 0 ? (at - lengths[seg - 1]) / len : 1);
                int now = at >= lengths[seg] ? seg : seg - 1;
                for (; reached < now; reached++) if (tween.onWaypoint != null) tween.onWaypoint(reached + 1);
            });
            tween.ease = Ease.Linear;
            return tween;
        }
        public static Tweener DOLocalRotate(this Transform t, Vector3 to, float duration)
        {
            return Move(t, duration, () => t.localEulerAngles, s => to, v => t.localEulerAngles = v);
        }
        /// <summary>Arcs to the end with the given number of jumps of the given height.</summary>
        public static Tweener DOJump(this Transform t, Vector3 to, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            bool first = true;
            return DOTween.Make(t, duration, x =>
            {
                if (first) { start = t.position; first = false; }
                float hop = x * numJumps % 1;
                t.position = Vector3.LerpUnclamped(start, to, x) + Vector3.up * jumpPower * 4 * hop * (1 - hop);
            });
        }
        /// <summary>Shakes around the start by up to strength, vibrato times a second, back at the start at the end.</summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            return Shake(t, duration, strength, vibrato, () => t.localPosition, v => t.localPosition = v);
        }
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            return t.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping);
        }
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            return Shake(t, duration, strength, vibrato, () => t.localEulerAngles, v => t.localEulerAngles = v);
        }
        static Tweener Shake(Transform t, float duration, Vector3 strength, int vibrato, Func<Vector3> get, Action<Vector3> set)
        {
            Vector3 start = Vector3.zero;
            bool first = true;
            var tween = DOTween.Make(t, duration, x =>
            {
                if (first) { start = get(); first = false; }
                float wave = Mathf.Sin(x * duration * vibrato * 2 * Mathf.PI) * (1 - x);
                set(start + strength * wave);
            });
            tween.ease = Ease.Linear;
            return tween;
        }
        public static int DOKill(this Component c, bool complete = false) { return DOTween.Kill(c, complete); }
    }
}
