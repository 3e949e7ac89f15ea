// Stand-in for LeanTween: move, local move, UI alpha, value and delayed-call tweens with ease,
// unscaled time, update and completion callbacks, cancel by object or id, pause and resume all.
// Runs on the engine stand-in's frame clock, in scaled time unless setIgnoreTimeScale is asked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This stub lists fewer ease types than LeanTween, which also has easeInOutSine, spring, bounce,
/// elastic and punch curves.
/// </summary>
public enum LeanTweenType { notUsed, linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInExpo, easeOutExpo, easeInCirc, easeOutCirc, easeInBack, easeOutBack, easeInSine, easeOutSine }

public class LTDescr
{
    public int uniqueId { get; internal set; }
    internal GameObject target;
    internal float duration, elapsed;
    internal bool ignoreTimeScale, paused, isValue;
    internal LeanTweenType ease = LeanTweenType.linear;
    internal Action<float> apply;
    internal Action onComplete;
    internal Action<object> onCompleteObject;
    internal Action<float> onUpdate;

    public LTDescr setEase(LeanTweenType type) { ease = type; return this; }
    public LTDescr setIgnoreTimeScale(bool ignore) { ignoreTimeScale = ignore; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }
    public LTDescr setOnComplete(Action<object> action) { onCompleteObject = action; return this; }
    public LTDescr setOnUpdate(Action<float> action) { onUpdate = action; return this; }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static int nextId;

    internal static void Reset() { tweens.Clear(); Engine.updaters.Remove(Update); }

    static LTDescr Add(GameObject target, float time, Action<float> apply)
    {
        if (!Engine.updaters.Contains(Update)) Engine.updaters.Add(Update);
        LTDescr d = new LTDescr { uniqueId = ++nextId, target = target, duration = time, apply = apply };
        tweens.Add(d);
        return d;
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.position;
        return Add(gameObject, time, r => gameObject.transform.position = Vector3.Lerp(from, to, r));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.localPosition;
        return Add(gameObject, time, r => gameObject.transform.localPosition = Vector3.Lerp(from, to, r));
    }

    /// <summary>Tweens the alpha of the image or text on the rect transform.</summary>
    public static LTDescr alpha(RectTransform rectTransform, float to, float time)
    {
        Graphic graphic = rectTransform.GetComponent<Graphic>();
        float from = graphic.color.a;
        return Add(rectTransform.gameObject, time, r => graphic.color = new Color(graphic.color.r, graphic.color.g, graphic.color.b, from + (to - from) * r));
    }

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        LTDescr d = Add(gameObject, time, null);
        d.isValue = true;
        d.apply = r => d.onUpdate?.Invoke(from + (to - from) * r);
        return d;
    }

    public static LTDescr delayedCall(float delayTime, Action callback) => Add(null, delayTime, r => { }).setOnComplete(callback);

    public static void cancel(GameObject gameObject) => tweens.RemoveAll(t => t.target != null && ReferenceEquals(t.target, gameObject));
    public static void cancel(RectTransform rectTransform) => cancel(rectTransform.gameObject);
    public static void cancel(int uniqueId) => tweens.RemoveAll(t => t.uniqueId == uniqueId);

    public static void pauseAll() => tweens.ForEach(t => t.paused = true);
    public static void resumeAll() => tweens.ForEach(t => t.paused = false);

    static void Update()
    {
        foreach (LTDescr t in tweens.ToList())
        {
            if (t.paused || !tweens.Contains(t)) continue;
            if (t.target is object && t.target == null) { tweens.Remove(t); continue; }
            t.elapsed += t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float r = t.duration <= 0 ? 1 : Math.Min(1f, t.elapsed / t.duration);
            float eased = DG.Tweening.Easing.Evaluate(t.ease.ToString().Replace("ease", ""), r);
            t.apply(eased);
            if (!t.isValue) t.onUpdate?.Invoke(eased);
            if (r < 1 || !tweens.Remove(t)) continue;
            t.onComplete?.Invoke();
            // This stub always passes null to an object-taking completion callback and has no
            // setOnCompleteParam. LeanTween passes the parameter set for the tween.
            t.onCompleteObject?.Invoke(null);
        }
    }
}
