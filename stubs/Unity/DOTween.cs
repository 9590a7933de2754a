// Stand-in for DOTween (DG.Tweening): tweens that advance with the frames in the order they were made, interpolating linearly.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, InSine, OutBack, OutBounce, InOutQuart }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum LoopType { Restart, Yoyo }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal object target;
        internal float delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool inSequence;

        /// <summary>Advances by dt; true once the last loop is done.</summary>
        internal abstract bool Advance(float dt);

        internal void Complete()
        {
            DOTween.active.Remove(this);
            onComplete?.Invoke();
        }
    }

    /// <summary>Values of every kind are tweened as four floats (a float, a vector's x y z, a colour's r g b a).</summary>
    public class Tweener : Tween
    {
        readonly Func<float[]> get;
        readonly Action<float[]> set;
        readonly float[] endValue;
        internal Func<float, float> curve = t => t;
        float[] from, to;
        bool relative;

        internal Tweener(object target, Func<float[]> get, Action<float[]> set, float[] endValue, float duration)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.endValue = endValue;
            this.duration = duration;
            DOTween.active.Add(this);
        }

        internal float duration;

        internal void Begin()
        {
            from = get();
            to = new float[4];
            for (int i = 0; i < 4; i++) to[i] = relative ? from[i] + endValue[i] : endValue[i];
        }

        internal void Apply(float t)
        {
            float[] v = new float[4];
            float k = curve(t);
            for (int i = 0; i < 4; i++) v[i] = from[i] + (to[i] - from[i]) * k;
            set(v);
        }

        internal override bool Advance(float dt)
        {
            if (target is UnityEngine.Object o && o == null) { DOTween.active.Remove(this); return true; }
            elapsed += dt;
            if (elapsed < delay) return false;
            if (from == null) Begin();
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            Apply(t);
            if (t < 1) return false;
            loopsDone++;
            if (loops >= 0 && loopsDone >= loops) return true;
            if (loopType == LoopType.Yoyo) (from, to) = (to, from);
            elapsed = delay;
            return false;
        }

        public Tweener From()
        {
            to = get();
            from = endValue;
            Apply(0);
            return this;
        }

        public Tweener SetRelative() { relative = true; return this; }
    }

    public class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            t.inSequence = true;
            parts.Add(t);
            return this;
        }

        internal override bool Advance(float dt)
        {
            while (parts.Count > 0 && parts[0].Advance(dt))
            {
                parts[0].onComplete?.Invoke();
                parts.RemoveAt(0);
                dt = 0;
            }
            return parts.Count == 0;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        /// <summary>Plays the tween again from its start.</summary>
        public static T Restart<T>(this T t) where T : Tween
        {
            t.elapsed = 0;
            t.loopsDone = 0;
            if (!DOTween.active.Contains(t) && !t.inSequence) DOTween.active.Add(t);
            return t;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        internal static void Step(float dt)
        {
            foreach (Tween t in active.ToArray())
                if (active.Contains(t) && t.Advance(dt)) t.Complete();
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new Tweener(null, () => { Color c = getter(); return new[] { c.r, c.g, c.b, c.a }; },
                v => setter(new Color(v[0], v[1], v[2], v[3])), new[] { endValue.r, endValue.g, endValue.b, endValue.a }, duration);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            active.Add(s);
            return s;
        }

        public static int Kill(object target)
        {
            return active.RemoveAll(t => t.target == target);
        }
    }

    public static class ShortcutExtensions
    {
        static float[] V(Vector3 v) { return new[] { v.x, v.y, v.z, 0 }; }
        static Vector3 V(float[] v) { return new Vector3(v[0], v[1], v[2]); }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => V(t.localScale), v => t.localScale = V(v), V(endValue), duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => new[] { t.localScale.y, 0, 0, 0 }, v => t.localScale = new Vector3(t.localScale.x, v[0], t.localScale.z), new[] { endValue, 0, 0, 0 }, duration);
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => V(t.position), v => t.position = V(v), V(endValue), duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return new Tweener(t, () => V(t.localPosition), v => t.localPosition = V(v), V(endValue), duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return new Tweener(t, () => new[] { t.localPosition.y, 0, 0, 0 }, v => t.localPosition = new Vector3(t.localPosition.x, v[0], t.localPosition.z), new[] { endValue, 0, 0, 0 }, duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, () => V(t.rotation.eulerAngles), v => t.rotation = Quaternion.Euler(V(v)), V(endValue), duration);
        }

        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, () => V(t.localRotation.eulerAngles), v => t.localRotation = Quaternion.Euler(V(v)), V(endValue), duration);
        }

        /// <summary>Shakes the position by punch, dying down and ending where it started.</summary>
        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Tweener tween = new Tweener(t, () => V(t.localPosition), v => t.localPosition = V(v), V(punch), duration).SetRelative();
            tween.curve = k => (float)Math.Sin(k * vibrato * Math.PI) * (1 - k);
            return tween;
        }

        public static int DOKill(this Transform t) { return DOTween.Kill(t); }
    }
}
