// Stand-in for DOTween (DG.Tweening): the DO... shortcuts that tween a transform, a graphic or a control.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener V3(Component target, DOGetter<Vector3> get, DOSetter<Vector3> set, Vector3 end, float duration)
        {
            return DOTween.To(get, set, end, duration).SetTarget(target);
        }
        static Tweener F(Component target, DOGetter<float> get, DOSetter<float> set, float end, float duration)
        {
            return DOTween.To(get, set, end, duration).SetTarget(target);
        }

        /// <summary>
        /// In these move shortcuts and in DOLocalJump, snapping is ignored in this stub, unlike
        /// DOTween, which rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return V3(t, () => t.position, v => t.position = v, endValue, duration); }
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) { return V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration); }
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.localPosition.x, x => { var p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration);
        }
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return F(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);
        }
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) { return V3(t, () => t.localScale, v => t.localScale = v, endValue, duration); }
        public static Tweener DOScale(this Transform t, float endValue, float duration) { return t.DOScale(new Vector3(endValue, endValue, endValue), duration); }
        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return F(t, () => t.localScale.x, x => { var s = t.localScale; s.x = x; t.localScale = s; }, endValue, duration);
        }
        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return F(t, () => t.localScale.y, y => { var s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.rotation, q => t.rotation = q, endValue, duration, mode);
        }
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(t, () => t.localRotation, q => t.localRotation = q, endValue, duration, mode);
        }
        // Fast turns the shortest way to the end angles; the AxisAdd modes turn by the given angles, however large.
        static Tweener Rotate(Transform t, DOGetter<Quaternion> get, DOSetter<Quaternion> set, Vector3 euler, float duration, RotateMode mode)
        {
            Quaternion start = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            return Tweener.Custom(t, duration, () => { start = get(); startEuler = start.eulerAngles; }, k =>
            {
                switch (mode)
                {
                    case RotateMode.LocalAxisAdd: set(start * Quaternion.Euler(euler * k)); break;
                    case RotateMode.WorldAxisAdd: set(Quaternion.Euler(euler * k) * start); break;
                    case RotateMode.FastBeyond360: set(Quaternion.Euler(startEuler + (euler - startEuler) * k)); break;
                    default: set(Quaternion.Slerp(start, Quaternion.Euler(euler), k)); break;
                }
            });
        }

        // Shakes the local position around where it was, with a new random offset 'vibrato' times a second.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            // randomness and snapping are ignored in this stub; in DOTween, randomness limits how
            // far each new shake direction may turn, and 0 shakes along one direction.
            Vector3 start = Vector3.zero, offset = Vector3.zero;
            int step = -1, steps = Mathf.Max(1, (int)(vibrato * duration));
            return Tweener.Custom(t, duration, () => start = t.localPosition, k =>
            {
                int s = Mathf.Min((int)(k * steps), steps);
                if (s != step) { step = s; offset = Random.insideUnitSphere * strength; }
                t.localPosition = k >= 1f ? start : start + offset * (fadeOut ? 1f - k : 1f);
            }).SetEase(Ease.Linear);
        }

        // Swings the local rotation by 'punch' and back, fading out, ending where it started.
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // elasticity is ignored in this stub; in DOTween it sets how far, from 0 to 1, the
            // swing goes past the start rotation when it bounces back.
            Quaternion start = Quaternion.identity;
            return Tweener.Custom(t, duration, () => start = t.localRotation,
                k => t.localRotation = start * Quaternion.Euler(punch * (Mathf.Sin(k * vibrato * Mathf.PI) * (1f - k)))).SetEase(Ease.Linear);
        }

        // Moves to endValue in a straight line while jumping numJumps times, jumpPower high.
        public static Sequence DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            var jump = Tweener.Custom(t, duration, () => start = t.localPosition,
                k => t.localPosition = Vector3.Lerp(start, endValue, k) + Vector3.up * (jumpPower * Mathf.Abs(Mathf.Sin(k * numJumps * Mathf.PI)))).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(jump).SetTarget(t);
        }

        /// <summary>
        /// withCallbacks is ignored in this stub, unlike DOTween, where true lets the callbacks
        /// inside completed sequences fire.
        /// </summary>
        public static int DOComplete(this Component target, bool withCallbacks = false) { return DOTween.ForTarget(target, t => t.Complete()); }
        public static int DOKill(this Component target, bool complete = false) { return DOTween.ForTarget(target, t => t.Kill(complete)); }
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return DOTween.To(() => g.color.a, a => { var c = g.color; c.a = a; g.color = c; }, endValue, duration).SetTarget(g);
        }
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
        {
            return DOTween.To(() => g.alpha, a => g.alpha = a, endValue, duration).SetTarget(g);
        }
        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            return DOTween.To(() => g.color, c => g.color = c, endValue, duration).SetTarget(g);
        }
        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            return DOTween.To(() => image.fillAmount, v => image.fillAmount = v, endValue, duration).SetTarget(image);
        }
        // Writes endValue over the old text, letter by letter, the old text's tail shrinking to endValue's length.
        public static Tweener DOText(this Text text, string endValue, float duration)
        {
            string start = "";
            return Tweener.Custom(text, duration, () => start = text.text ?? "", k =>
            {
                int n = Mathf.RoundToInt(endValue.Length * k), length = Mathf.Min(start.Length, Mathf.RoundToInt(Mathf.Lerp(start.Length, endValue.Length, k)));
                text.text = endValue.Substring(0, n) + (length > n ? start.Substring(n, length - n) : "");
            });
        }
        public static Tweener DOValue(this Slider slider, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => slider.value, v => slider.value = snapping ? Mathf.Round(v) : v, endValue, duration).SetTarget(slider);
        }
    }
}
