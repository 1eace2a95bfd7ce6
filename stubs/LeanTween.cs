// Stand-in for LeanTween: scale and alpha tweens on UI RectTransforms, advanced each frame by a runner object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType { linear, easeOutBack }

public class LTDescr
{
    internal float time, delay, elapsed;
    internal LeanTweenType ease;
    internal Action begin;
    internal Action<float> apply;

    public LTDescr setDelay(float delay) { this.delay = delay; return this; }
    public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
}

public class LeanTween : MonoBehaviour
{
    static LeanTween runner;
    readonly List<LTDescr> tweens = new List<LTDescr>();

    public static LTDescr scale(RectTransform rect, Vector3 to, float time)
    {
        Vector3 from = default;
        return Add(time, () => from = rect.localScale, p => rect.localScale = from + (to - from) * p);
    }

    // The alpha of the Image on that RectTransform.
    public static LTDescr alpha(RectTransform rect, float to, float time)
    {
        Image image = rect.GetComponent<Image>();
        float from = 0f;
        return Add(time, () => from = image.color.a, p => image.color.a = from + (to - from) * p);
    }

    static LTDescr Add(float time, Action begin, Action<float> apply)
    {
        if (runner == null || runner.destroyed) runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        var tween = new LTDescr { time = time, begin = begin, apply = apply };
        runner.tweens.Add(tween);
        return tween;
    }

    // Starting values are read once the delay is over; easeOutBack overshoots a little before it settles.
    void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            tween.elapsed += Time.deltaTime;
            if (tween.elapsed < tween.delay) continue;
            tween.begin?.Invoke();
            tween.begin = null;
            float p = Math.Min(1f, (tween.elapsed - tween.delay) / tween.time);
            tween.apply(tween.ease == LeanTweenType.easeOutBack ? 1f + 2.70158f * MathF.Pow(p - 1f, 3) + 1.70158f * MathF.Pow(p - 1f, 2) : p);
            if (p >= 1f) tweens.Remove(tween);
        }
    }
}
