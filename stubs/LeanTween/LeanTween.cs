// Stand-in for LeanTween: tweens of a GameObject's transform or a CanvasGroup, run as DOTween tweens.
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Only eight easing types exist in this stub, while LeanTween's own LeanTweenType has many more,
/// such as easeOutQuad and the elastic and bounce curves.
/// </summary>
public enum LeanTweenType { linear, easeInQuad, easeOutSine, easeInOutSine, easeOutQuart, easeInOutQuart, easeOutBack, easeInOutBack }

public class LTDescr
{
    static readonly Ease[] eases = { Ease.Linear, Ease.InQuad, Ease.OutSine, Ease.InOutSine, Ease.OutQuart, Ease.InOutQuart, Ease.OutBack, Ease.InOutBack };
    readonly Tweener tween;

    internal LTDescr(Tweener tween, GameObject target) { this.tween = tween.SetEase(Ease.Linear).SetTarget(target); }

    public LTDescr setEase(LeanTweenType easeType) { tween.SetEase(eases[(int)easeType]); return this; }
    public LTDescr setEaseInQuad() { return setEase(LeanTweenType.easeInQuad); }
    public LTDescr setEaseOutQuart() { return setEase(LeanTweenType.easeOutQuart); }
    public LTDescr setEaseInOutQuart() { return setEase(LeanTweenType.easeInOutQuart); }
    public LTDescr setDelay(float delay) { tween.SetDelay(delay); return this; }
    public LTDescr setLoopPingPong() { tween.SetLoops(-1, LoopType.Yoyo); return this; }
    // Estimated time runs on real time, unaffected by Time.timeScale.
    public LTDescr setUseEstimatedTime(bool useEstimatedTime) { tween.SetUpdate(useEstimatedTime); return this; }
    public LTDescr setOnComplete(Action onComplete) { tween.OnComplete(() => onComplete()); return this; }
}

public static class LeanTween
{
    static LTDescr Tween(GameObject go, DOGetter<float> get, DOSetter<float> set, float to, float time) { return new LTDescr(DOTween.To(get, set, to, time), go); }
    static LTDescr Tween(GameObject go, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 to, float time) { return new LTDescr(DOTween.To(get, set, to, time), go); }

    public static LTDescr moveLocal(GameObject go, Vector3 to, float time)
    {
        var t = go.transform;
        return Tween(go, () => t.localPosition, v => t.localPosition = v, to, time);
    }
    public static LTDescr moveLocalX(GameObject go, float to, float time)
    {
        var t = go.transform;
        return Tween(go, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, to, time);
    }
    public static LTDescr moveLocalY(GameObject go, float to, float time)
    {
        var t = go.transform;
        return Tween(go, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, to, time);
    }
    public static LTDescr scale(GameObject go, Vector3 to, float time)
    {
        var t = go.transform;
        return Tween(go, () => t.localScale, v => t.localScale = v, to, time);
    }
    public static LTDescr rotateZ(GameObject go, float to, float time)
    {
        var t = go.transform;
        return Tween(go, () => t.localEulerAngles.z, z => { var e = t.localEulerAngles; e.z = z; t.localEulerAngles = e; }, to, time);
    }
    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
    {
        return Tween(canvasGroup.gameObject, () => canvasGroup.alpha, a => canvasGroup.alpha = a, to, time);
    }

    public static void cancel(GameObject go) { DOTween.Kill(go); }
}
