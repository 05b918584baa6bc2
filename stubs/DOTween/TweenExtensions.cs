// Stand-in for DOTween (DG.Tweening): the settings, sequence building and control calls on tweens.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Each setter here writes its field on any tween at any time, and throws on null. Real
        /// DOTween returns a null or killed tween unchanged, and ignores SetLoops, SetDelay and
        /// SetRelative once the tween has started.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; t.easeCurve = null; return t; }
        public static T SetEase<T>(this T t, UnityEngine.AnimationCurve animCurve) where T : Tween { t.easeCurve = animCurve; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.duration, t, null); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Add(s.LastAt, t, null); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t, null); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.duration += interval; return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.duration, null, callback); return s; }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            if (atPosition > s.duration) s.duration = atPosition;
            s.Add(atPosition, null, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// A null tween throws here, while real DOTween logs it and returns.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false) { DOTween.KillTween(t, complete); }
        public static void Complete(this Tween t) { if (t != null && t.active && !t.complete && t.Loops >= 0) { t.delayElapsed = t.delay; t.Goto(t.FullDuration); t.playing = false; if (t.autoKill) t.Kill(); } }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = t.active; return t; }
        public static void PlayForward(this Tween t) { t.backwards = false; t.playing = t.active; }
        public static void PlayBackwards(this Tween t) { t.backwards = true; t.playing = t.active; }
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (!t.active) return;
            t.Rewind();
            if (!includeDelay) t.delayElapsed = t.delay;
            t.backwards = false;
            t.playing = true;
        }
        public static bool IsActive(this Tween t) { return t != null && t.active; }
        public static bool IsPlaying(this Tween t) { return t.active && t.playing; }
        public static bool IsComplete(this Tween t) { return t.complete; }
    }
}
