// Stand-in for DOTween (DG.Tweening): a tween's timeline (delay, loops, ease, callbacks), moved by DOTween's frame runner.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InOutCubic, OutQuart, InOutQuart, OutBack, InOutBack, InOutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        public float timeScale = 1f;
        internal object target, id;
        internal float duration, delay, delayElapsed, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal UnityEngine.AnimationCurve easeCurve;  // when set, eases in place of 'ease'
        internal bool active = true, playing = true, started, complete, autoKill = true, relative, backwards, unscaled;
        internal Sequence parent;
        internal TweenCallback onStart, onUpdate, onComplete;

        // Infinite loops (-1) inside a sequence play once.
        internal int Loops { get { return loops < 0 && parent != null ? 1 : loops; } }
        internal float FullDuration { get { return Loops < 0 ? float.PositiveInfinity : duration * Loops; } }

        internal abstract void Startup();
        // Shows the tween at 'to' within one loop (0..duration), coming from 'from'.
        internal abstract void Evaluate(float from, float to);
        internal virtual void ResetLoop() { }

        internal static void Fire(TweenCallback cb) { if (cb != null) cb(); }

        // Moves the tween to a position on its whole timeline (all loops) and fires what it passes.
        internal void Goto(float to)
        {
            float full = FullDuration;
            if (to < 0f) to = 0f;
            if (to > full) to = full;
            if (!started) { started = true; Startup(); Fire(onStart); }
            float from = position;
            int fromLoop = LoopOf(from), toLoop = LoopOf(to);
            if (toLoop != fromLoop && loopType == LoopType.Restart)
            {
                // Finish the loop it was in, then start the new one from its beginning.
                Evaluate(Local(from, fromLoop), to > from ? duration : 0f);
                if (to > from) ResetLoop();
                Evaluate(to > from ? 0f : duration, Local(to, toLoop));
            }
            else Evaluate(Local(from, fromLoop), Local(to, toLoop));
            position = to;
            Fire(onUpdate);
            bool done = to >= full;
            if (done && !complete) { complete = true; Fire(onComplete); }
            else if (!done) complete = false;
        }

        int LoopOf(float pos)
        {
            if (duration <= 0f) return 0;
            int l = (int)(pos / duration);
            return Loops > 0 && l >= Loops ? Loops - 1 : l;
        }

        float Local(float pos, int loop)
        {
            float t = duration <= 0f ? 0f : Math.Min(pos - loop * duration, duration);
            if (duration <= 0f && pos >= FullDuration) t = 0f;
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - t : t;
        }

        // One frame of a tween that no sequence holds; returns false once it is killed.
        internal bool Tick(float dt)
        {
            if (!active) return false;
            if (target is UnityEngine.Object uo && uo == null) { DOTween.KillTween(this, false); return false; }
            if (!playing) return true;
            dt *= timeScale;
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return true;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            Goto(backwards ? position - dt : position + dt);
            if (!active) return false;
            if (!backwards && complete)
            {
                playing = false;
                if (autoKill) { DOTween.KillTween(this, false); return false; }
            }
            else if (backwards && position <= 0f) playing = false;
            return true;
        }

        internal void Rewind()
        {
            if (started) { Goto(0f); ResetLoop(); }
            delayElapsed = 0f;
            complete = false;
        }
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float> apply;

        internal override void Startup() { if (startup != null) startup(); }
        internal override void Evaluate(float from, float to)
        {
            apply(duration <= 0f ? 1f : easeCurve != null ? easeCurve.Evaluate(to / duration) : EaseCurve.Evaluate(ease, to / duration));
        }

        // A tween of a value between getter and setter; the start is read when the tween starts.
        internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            T start = default(T), end = endValue;
            Tweener t = null;
            return t = Custom(null, duration, () => { start = getter(); if (t.relative) end = add(start, endValue); }, k => setter(lerp(start, end, k)));
        }

        // A tween that reads its start on 'startup' and shows each eased fraction (0..1) through 'apply'.
        internal static Tweener Custom(object target, float duration, Action startup, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, startup = startup, apply = apply };
            DOTween.Add(t);
            return t;
        }
    }
}
