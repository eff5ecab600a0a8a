// Stand-in for DOTween (DG.Tweening): tweens and sequences advanced each frame from a hidden object,
// Penner eases, and the shortcut extensions src uses.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum Ease
    {
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool unscaled, started, active = true;
        internal TweenCallback onComplete;

        // True from creation (delay included) until it completes or is killed.
        public bool IsPlaying() => active;

        public void Kill(bool complete = false)
        {
            if (complete && active && loops >= 0) Goto(float.MaxValue);
            active = false;
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + duration * loops;
        internal virtual bool TargetGone => target is UnityEngine.Object o && o == null;
        internal abstract void Begin();
        internal abstract void Render(float p);

        // Sets the tween at t seconds after its creation (delay included); true once complete.
        internal bool Goto(float t)
        {
            if (!active) return true;
            if (t < delay) return false;
            if (!started) { started = true; Begin(); }
            t -= delay;
            bool done = duration <= 0 || loops >= 0 && t >= duration * loops;
            int loop = done ? Math.Max(loops - 1, 0) : (int)(t / duration);
            float p = done ? 1 : t / duration - loop;
            Render(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - p : p);
            if (done)
            {
                active = false;
                onComplete?.Invoke();
            }
            return done;
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Action begin;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            DOTween.Add(this);
        }

        internal override void Begin() => begin();
        internal override void Render(float p) => apply(curve != null ? curve.Evaluate(p) : DOTween.Evaluate(ease, p));
    }

    // Its tweens are taken off the frame loop and driven by its own timeline.
    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Item> items = new List<Item>();
        float last;

        internal Sequence() { DOTween.Add(this); }

        public Sequence Append(Tween t) => Insert(duration, t);
        public Sequence Join(Tween t) => Insert(last, t);

        public Sequence AppendInterval(float interval)
        {
            last = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            last = duration;
            items.Add(new Item { at = duration, callback = callback });
            return this;
        }

        public Sequence Insert(float at, Tween t)
        {
            DOTween.tweens.Remove(t);
            last = at;
            items.Add(new Item { at = at, tween = t });
            duration = Math.Max(duration, at + t.FullDuration);
            return this;
        }

        internal override bool TargetGone => items.Exists(i => i.tween != null && i.tween.active && i.tween.TargetGone);
        internal override void Begin() { }

        internal override void Render(float p)
        {
            float time = p * duration;
            foreach (var i in items)
            {
                if (time < i.at) continue;
                if (i.tween != null) i.tween.Goto(time - i.at);
                else if (!i.fired) { i.fired = true; i.callback?.Invoke(); }
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineHook.OnUpdate += Update;
            Player.Cleared += tweens.Clear;
        }

        internal static void Add(Tween t)
        {
            EngineHook.Ensure();
            tweens.Add(t);
        }

        public static Sequence Sequence() => new Sequence();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Make(null, () => getter(), x => setter(x), endValue, duration, (a, b, p) => a + (b - a) * p);

        // Kills the tweens with this target, or this tween; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null) return 0;
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && (t == targetOrId || Equals(t.target, targetOrId))) { t.Kill(complete); n++; }
            return n;
        }

        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            return new Tweener(target, duration, () => start = get(), p => set(lerp(start, end, p)));
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                // Like DOTween's safe mode, a tween whose target was destroyed is killed.
                if (t.active && t.TargetGone) t.active = false;
                if (t.active)
                {
                    t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                    try { t.Goto(t.elapsed); }
                    catch (Exception e) { t.active = false; Debug.LogError(e.ToString()); }
                }
                if (!t.active) tweens.Remove(t);
            }
        }

        // Penner's eases: In per family; Out and InOut are its mirror and its two halves.
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear) return t;
            int family = ((int)ease - 1) / 3, kind = ((int)ease - 1) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1 - In(family, 1 - t);
            return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case 1: case 2: case 3: case 4: return (float)Math.Pow(t, family + 1);
                case 5: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case 6: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case 7: return t <= 0 ? 0 : t >= 1 ? 1 : -(float)(Math.Pow(2, 10 * t - 10) * Math.Sin((t * 10 - 10.75) * 2 * Math.PI / 3));
                case 8: return 2.70158f * t * t * t - 1.70158f * t * t;
                default: return 1 - OutBounce(1 - t);
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) return n * (t -= 1.5f / d) * t + 0.75f;
            if (t < 2.5f / d) return n * (t -= 2.25f / d) * t + 0.9375f;
            return n * (t -= 2.625f / d) * t + 0.984375f;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.curve = animCurve; return t; }
        /// <summary>
        /// This stub changes the loop count even after the tween has started, unlike DOTween, where
        /// SetLoops has no effect once the tween has started.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    // Tweens made here have the transform, graphic or material as target.
    public static class ShortcutExtensions
    {
        static Tweener V3(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Make(t, get, set, end, duration, (a, b, p) => a + (b - a) * p);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, false, endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotate(t, true, endValue, duration, mode);
        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration) =>
            DOTween.Make(t, () => t.localRotation, v => t.localRotation = v, endValue, duration, Quaternion.Slerp);

        // Fast: the shortest way to the end rotation. LocalAxisAdd: endValue is an euler delta added
        // about the local axes over the tween.
        static Tweener Rotate(Transform t, bool local, Vector3 end, float duration, RotateMode mode)
        {
            Func<Quaternion> get = () => local ? t.localRotation : t.rotation;
            Action<Quaternion> set = v => { if (local) t.localRotation = v; else t.rotation = v; };
            if (mode == RotateMode.LocalAxisAdd)
                return DOTween.Make(t, get, set, Quaternion.identity, duration, (a, b, p) => a * Quaternion.Euler(end * p));
            return DOTween.Make(t, get, set, Quaternion.Euler(end), duration, Quaternion.Slerp);
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            DOTween.Make(g, () => g.color, v => g.color = v, endValue, duration, Color.LerpUnclamped);
        public static Tweener DOColor(this Material m, Color endValue, float duration) =>
            DOTween.Make(m, () => m.color, v => m.color = v, endValue, duration, Color.LerpUnclamped);

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            DOTween.Make(g, () => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration, (a, b, p) => a + (b - a) * p);
    }
}
