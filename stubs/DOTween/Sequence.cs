// Stand-in for DOTween (DG.Tweening): a sequence, a timeline of nested tweens, intervals and callbacks.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        class Item { internal float at; internal Tween tween; internal TweenCallback callback; internal bool fired; }
        readonly List<Item> items = new List<Item>();
        float lastAt, cursor;

        internal Sequence() { ease = Ease.Linear; }

        /// <summary>
        /// This takes any tween at any time, even one that is already nested or killed, or after
        /// the sequence has started. Real DOTween logs and ignores such an add.
        /// </summary>
        internal void Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null)
            {
                DOTween.Remove(t);
                t.parent = this;
                if (at + t.delay + t.FullDuration > duration) duration = at + t.delay + t.FullDuration;
                lastAt = at;
            }
            int i = items.Count;
            while (i > 0 && items[i - 1].at > at) i--;
            items.Insert(i, new Item { at = at, tween = t, callback = cb });
        }

        internal override void Startup() { }

        internal override void Evaluate(float from, float to)
        {
            if (ease != Ease.Linear && duration > 0f) to = EaseCurve.Evaluate(ease, to / duration) * duration;
            bool forward = to >= cursor;
            cursor = to;
            for (int n = 0; n < items.Count; n++)
            {
                var it = items[forward ? n : items.Count - 1 - n];
                if (it.callback != null)
                {
                    if (forward && !it.fired && it.at <= to) { it.fired = true; it.callback(); }
                    else if (!forward && it.fired && it.at > to) it.fired = false;
                    continue;
                }
                var t = it.tween;
                if (!t.active) continue;
                float local = to - it.at - t.delay;
                if (local < 0f) { if (t.started && t.position > 0f) t.Goto(0f); }
                else if (!(t.complete && local >= t.FullDuration)) t.Goto(local);
                if (!active) return;
            }
        }

        // Back to the start for the next loop or a restart: nested tweens show their start values again.
        internal override void ResetLoop()
        {
            for (int n = items.Count - 1; n >= 0; n--)
            {
                var it = items[n];
                it.fired = false;
                if (it.tween != null && it.tween.started) { it.tween.Goto(0f); it.tween.ResetLoop(); }
            }
            cursor = 0f;
        }

        internal void KillNested() { foreach (var it in items) if (it.tween != null) { it.tween.active = false; (it.tween as Sequence)?.KillNested(); } }

        internal float LastAt { get { return lastAt; } }
    }
}
