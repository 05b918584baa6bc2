// Stand-in for DOTween (DG.Tweening): creating tweens, and the hidden runner that moves them each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenRunner runner;

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Add(s);
            return s;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Create(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);
        }
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Tweener.Create(getter, setter, endValue, duration, (a, b, k) => (int)Math.Round(a + (b - a) * k), (a, b) => a + b);
        }
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Tweener.Create(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);
        }
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Tweener.Create(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);
        }
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Tweener.Create(getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);
        }
        // A virtual tween: only the setter, from startValue to endValue.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            return To(() => startValue, setter, endValue, duration);
        }

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        internal static void KillTween(Tween t, bool complete)
        {
            if (!t.active) return;
            if (complete && !t.complete && t.Loops >= 0) t.Goto(t.FullDuration);
            t.active = t.playing = false;
            (t as Sequence)?.KillNested();
            tweens.Remove(t);
        }

        public static int Kill(object targetOrId, bool complete = false) { return ForTarget(targetOrId, t => KillTween(t, complete)); }

        // Tweens whose target or id is the given object (the DO...Kill / DOComplete shortcuts).
        internal static int ForTarget(object targetOrId, Action<Tween> act)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.active && (Equals(t.target, targetOrId) || Equals(t.id, targetOrId))) { act(t); n++; }
            return n;
        }

        internal static void Update(float dt, float unscaledDt)
        {
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.parent != null) continue;
                // Each tween moves by the frame's time times its own timeScale only. Real DOTween
                // also scales every tween by its global DOTween.timeScale, which this stub doesn't
                // have.
                try { t.Tick(t.unscaled ? unscaledDt : dt); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    // The hidden object whose Update moves every tween, as DOTween's own component does.
    internal class DOTweenRunner : MonoBehaviour
    {
        float lastReal = -1f;

        void Update()
        {
            float real = Time.realtimeSinceStartup;
            float unscaled = lastReal < 0f ? Time.deltaTime : real - lastReal;
            lastReal = real;
            DOTween.Update(Time.deltaTime, unscaled);
        }
    }
}
