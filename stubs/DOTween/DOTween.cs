// A small replacement for DOTween (DG.Tweening), written from its callers: tweens and sequences
// that interpolate each frame with the scaled Time.deltaTime, driven by a hidden MonoBehaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    /// <summary>
    /// Holds only these nine eases, whereas DOTween's Ease also has others, such as InQuad, OutBack
    /// and OutBounce.
    /// </summary>
    public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, InCubic, OutCubic, InExpo, OutExpo }
    public enum LoopType { Restart, Yoyo, Incremental }

    // A loop lasts duration, played loops times (-1 forever). Goto moves to a total time; only
    // moving forward fires OnStart, OnComplete and the callbacks in a sequence.
    public abstract class Tween {
        internal object id, target;
        internal double duration, pos;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, started, completed, killed, nested, paused;
        internal TweenCallback onStart, onComplete;

        internal Tween() { DOTween.Add(this); }
        internal double Full { get { return loops < 0 ? (duration > 0 ? double.PositiveInfinity : 0) : duration * loops; } }
        internal double Elapsed { get { return loop == 0 ? pos : loop * duration + pos; } }

        internal void Goto(double t) {
            if (killed) return;
            if (!started) {
                started = true;
                Startup();
                onStart?.Invoke();
                if (killed) return;
            }
            double full = Full;
            t = Math.Max(0, Math.Min(t, full));
            bool forward = t >= Elapsed;
            int last = loops < 0 ? int.MaxValue : loops - 1;
            if (!forward) loop = duration > 0 ? (int) Math.Min(Math.Floor(t / duration), last) : 0;
            while (forward && duration > 0 && loop < last && t >= (loop + 1) * duration) {
                pos = duration;
                Apply(true);
                if (killed) return;
                loop++;
                pos = 0;
                Rewind();
            }
            pos = Math.Max(0, Math.Min(duration, t - (loop == 0 ? 0 : loop * duration)));
            Apply(forward);
            if (killed || !forward || completed || t < full) return;
            completed = true;
            onComplete?.Invoke();
        }
        internal virtual void Startup() { }
        internal virtual void Apply(bool forward) { }
        internal virtual void Rewind() { }
        internal virtual void Shift() { }
        internal virtual void Reset(bool apply) {
            loop = 0; pos = 0; completed = false;
            if (apply && started) Apply(false);
        }
        internal virtual int Kill(object targetOrId, bool complete) {
            if (killed || !Is(targetOrId)) return 0;
            if (complete && !double.IsInfinity(Full)) Goto(Full);
            killed = true;
            return 1;
        }
        internal bool Is(object targetOrId) { return Equals(targetOrId, id) || ReferenceEquals(targetOrId, target); }

        internal static float Evaluate(Ease ease, float p) {
            return ease switch {
                Ease.Linear => p,
                Ease.InSine => 1 - (float) Math.Cos(p * Math.PI / 2),
                Ease.OutSine => (float) Math.Sin(p * Math.PI / 2),
                Ease.InOutSine => (float) (1 - Math.Cos(p * Math.PI)) / 2,
                Ease.InCubic => p * p * p,
                Ease.OutCubic => 1 - (1 - p) * (1 - p) * (1 - p),
                Ease.InExpo => p <= 0 ? 0 : (float) Math.Pow(2, 10 * (p - 1)),
                Ease.OutExpo => p >= 1 ? 1 : 1 - (float) Math.Pow(2, -10 * p),
                _ => p * (2 - p)
            };
        }
    }

    // A value split into floats. The start is read when it first plays; a relative end is the change.
    public class Tweener : Tween {
        readonly Func<float[]> get;
        readonly Action<float[]> set;
        readonly float[] end;
        float[] start, change;

        internal Tweener(Func<float[]> get, Action<float[]> set, float[] end, float d) { this.get = get; this.set = set; this.end = end; duration = d; }
        internal override void Startup() {
            start = get();
            change = new float[end.Length];
            for (int i = 0; i < end.Length; i++) change[i] = relative ? end[i] : end[i] - start[i];
        }
        internal override void Apply(bool forward) {
            double p = duration > 0 ? pos / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            float e = Evaluate(ease, (float) p) + (loopType == LoopType.Incremental ? loop : 0);
            float[] value = new float[end.Length];
            for (int i = 0; i < end.Length; i++) value[i] = start[i] + change[i] * e;
            set(value);
        }
        internal override void Shift() {
            for (int i = 0; started && i < end.Length; i++) start[i] += change[i];
        }
    }

    // Append places after the end, Join at the last item's start. Incremental loops shift each
    // item by its change.
    public class Sequence : Tween {
        readonly List<Tween> items = new List<Tween>();
        readonly List<double> times = new List<double>();
        double last;

        public Sequence Append(Tween tween) { return Insert(duration, tween); }
        public Sequence Join(Tween tween) { return Insert(last, tween); }
        public Sequence AppendCallback(TweenCallback callback) { return Append(new Sequence { onComplete = callback }); }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        /// <summary>
        /// Private in this stub, whereas DOTween's Sequence offers Insert(atPosition, tween)
        /// publicly, as well as Prepend, which this stub lacks.
        /// </summary>
        Sequence Insert(double time, Tween tween) {
            tween.nested = true;
            items.Add(tween);
            times.Add(last = time);
            duration = Math.Max(duration, time + tween.Full);
            return this;
        }

        internal override void Apply(bool forward) {
            for (int n = 0; n < items.Count && !killed; n++) {
                int i = forward ? n : items.Count - 1 - n;
                Tween item = items[i];
                double to = Math.Max(0, Math.Min(pos - times[i], item.Full));
                if (!item.killed && (forward ? !item.completed && pos >= times[i] : item.started && to != item.Elapsed)) item.Goto(to);
            }
        }
        internal override void Rewind() {
            if (loopType == LoopType.Incremental) Shift();
            for (int i = items.Count - 1; i >= 0; i--) items[i].Reset(loopType == LoopType.Restart);
        }
        internal override void Shift() { items.ForEach(item => item.Shift()); }
        internal override void Reset(bool apply) {
            base.Reset(apply);
            for (int i = items.Count - 1; i >= 0; i--) items[i].Reset(apply);
        }
        internal override int Kill(object targetOrId, bool complete) {
            if (killed || Is(targetOrId)) return base.Kill(targetOrId, complete);
            int count = 0;
            foreach (Tween item in items) count += item.Kill(targetOrId, complete);
            return count;
        }
    }

    public static class DOTween {
        static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        // The hidden object is made on first use and again once destroyed (a cleared scene, whose
        // tweens go with it).
        internal static void Add(Tween tween) {
            if (!runner) {
                tweens.Clear();
                runner = new GameObject("[DOTween]").AddComponent<Runner>();
            }
            tweens.Add(tween);
        }
        internal static void Step(float deltaTime) {
            foreach (Tween tween in tweens.ToArray()) {
                if (deltaTime <= 0 || tween.killed || tween.nested || tween.completed || tween.paused) continue;
                try {
                    if (tween.target is UnityEngine.Object && !(UnityEngine.Object) tween.target) tween.killed = true;
                    else tween.Goto(tween.Elapsed + deltaTime);
                } catch (Exception e) {
                    tween.killed = true;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(tween => tween.killed || tween.nested || tween.completed);
        }

        /// <summary>
        /// Only float, Vector3 and Color overloads of To exist here; DOTween also has overloads for
        /// int, Vector2, Quaternion and more.
        /// </summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
            return new Tweener(() => new[] { getter() }, v => setter(v[0]), new[] { endValue }, duration);
        }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) {
            Func<Vector3, float[]> split = v => new[] { v.x, v.y, v.z };
            return new Tweener(() => split(getter()), v => setter(new Vector3(v[0], v[1], v[2])), split(endValue), duration);
        }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
            Func<Color, float[]> split = c => new[] { c.r, c.g, c.b, c.a };
            return new Tweener(() => split(getter()), v => setter(new Color(v[0], v[1], v[2], v[3])), split(endValue), duration);
        }
        public static Sequence Sequence() { return new Sequence(); }

        // Nested tweens are matched too (their sequence then skips them). complete first plays a
        // finite tween to its end, callbacks included.
        public static int Kill(object targetOrId, bool complete = false) {
            int count = 0;
            foreach (Tween tween in tweens.ToArray()) count += tween.nested || targetOrId == null ? 0 : tween.Kill(targetOrId, complete);
            return count;
        }
        public static int Pause(object targetOrId) { return SetPaused(targetOrId, true); }
        public static int Play(object targetOrId) { return SetPaused(targetOrId, false); }
        static int SetPaused(object targetOrId, bool paused) {
            List<Tween> found = tweens.FindAll(tween => !tween.nested && !tween.killed && tween.Is(targetOrId));
            found.ForEach(tween => tween.paused = paused);
            return found.Count;
        }
    }

    class Runner : MonoBehaviour {
        void Update() { DOTween.Step(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }
    }

    public static class ShortcutExtensions {
        public static Tweener DOScale(this Transform transform, float endValue, float duration) {
            return DOTween.To(() => transform.localScale, v => transform.localScale = v, new Vector3(endValue, endValue, endValue), duration).SetTarget(transform);
        }
        /// <summary>
        /// DOTween's DOMoveY also takes a snapping argument, which this stub has not, and these two
        /// are this stub's only transform shortcuts.
        /// </summary>
        public static Tweener DOMoveY(this Transform transform, float endValue, float duration) {
            return DOTween.To(() => transform.position.y, y => transform.position = new Vector3(transform.position.x, y, transform.position.z), endValue, duration).SetTarget(transform);
        }
    }
}
