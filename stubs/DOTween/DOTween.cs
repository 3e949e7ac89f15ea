// Stand-in for DOTween (DG.Tweening): the transform move tween, its ease, completion and kill,
// and the ease curves that the waypoint stand-in shares. Runs on the engine stand-in's frame
// clock, in scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// This stub lists fewer curves than DOTween, which also has InOutQuart, InOutExpo, InOutCirc,
    /// InOutBack, elastic, bounce and flash eases. Any name without a case here runs linearly.
    /// </summary>
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InExpo, OutExpo, InCirc, OutCirc, InBack, OutBack }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action<float> apply;
        internal UnityEngine.Object target;
        public bool active { get; internal set; } = true;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static void Reset() { tweens.Clear(); Engine.updaters.Remove(Update); }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (!Engine.updaters.Contains(Update)) Engine.updaters.Add(Update);
            tweens.Add(tween);
            return tween;
        }

        internal static void Kill(Tween tween) { tween.active = false; tweens.Remove(tween); }

        static void Update()
        {
            foreach (Tween t in tweens.ToList())
            {
                if (!t.active) continue;
                if (t.target == null) { Kill(t); continue; }
                t.elapsed += Time.deltaTime;
                float r = t.duration <= 0 ? 1 : Math.Min(1f, t.elapsed / t.duration);
                t.apply(Easing.Evaluate(t.ease, r));
                if (r < 1) continue;
                Kill(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform transform, Vector3 endValue, float duration)
        {
            // This stub takes the start position when DOMove is called. DOTween reads it when the
            // tween starts up, so a move made in between gives a different path here.
            Vector3 from = transform.position;
            return DOTween.Add(new Tweener { duration = duration, target = transform, apply = r => transform.position = Vector3.Lerp(from, endValue, r) });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween { tween.ease = ease; return tween; }
        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween { tween.onComplete = action; return tween; }
    }

    public static class TweenExtensions
    {
        /// <summary>Safe on a null tween.</summary>
        public static void Kill(this Tween tween, bool complete = false)
        {
            if (tween == null || !tween.active) return;
            DOTween.Kill(tween);
            if (complete) { tween.apply(1f); tween.onComplete?.Invoke(); }
        }
    }

    /// <summary>The ease curves, by name, shared with the LeanTween and waypoint stand-ins.</summary>
    internal static class Easing
    {
        const float Back = 1.70158f;

        public static float Evaluate(Ease ease, float t) => Evaluate(ease.ToString(), t);

        public static float Evaluate(string name, float t)
        {
            double p = Math.PI;
            switch (name)
            {
                case "InSine": return (float)(1 - Math.Cos(t * p / 2));
                case "OutSine": return (float)Math.Sin(t * p / 2);
                case "InOutSine": return (float)(-(Math.Cos(p * t) - 1) / 2);
                case "InQuad": return t * t;
                case "OutQuad": return 1 - (1 - t) * (1 - t);
                case "InOutQuad": return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                case "InCubic": return t * t * t;
                case "OutCubic": return 1 - (float)Math.Pow(1 - t, 3);
                case "InOutCubic": return t < 0.5f ? 4 * t * t * t : 1 - (float)Math.Pow(-2 * t + 2, 3) / 2;
                case "InQuart": return t * t * t * t;
                case "OutQuart": return 1 - (float)Math.Pow(1 - t, 4);
                case "InExpo": return t <= 0 ? 0 : (float)Math.Pow(2, 10 * t - 10);
                case "OutExpo": return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case "InCirc": return 1 - (float)Math.Sqrt(1 - t * t);
                case "OutCirc": return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case "InBack": return (Back + 1) * t * t * t - Back * t * t;
                case "OutBack": return 1 + (Back + 1) * (float)Math.Pow(t - 1, 3) + Back * (float)Math.Pow(t - 1, 2);
                default: return t;
            }
        }
    }
}
