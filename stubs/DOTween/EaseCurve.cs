// Stand-in for DOTween (DG.Tweening): the ease curves, from time fraction (0..1) to value fraction.
using System;

namespace DG.Tweening
{
    internal static class EaseCurve
    {
        const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float x)
        {
            if (x <= 0f) return 0f;
            if (x >= 1f) return 1f;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1f - (float)Math.Cos(x * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(x * Math.PI / 2);
                case Ease.InOutSine: return (1f - (float)Math.Cos(Math.PI * x)) / 2f;
                case Ease.InQuad: return x * x;
                case Ease.InOutQuad: return x < 0.5f ? 2f * x * x : 1f - Pow(-2f * x + 2f, 2) / 2f;
                case Ease.InOutCubic: return x < 0.5f ? 4f * x * x * x : 1f - Pow(-2f * x + 2f, 3) / 2f;
                case Ease.OutQuart: return 1f - Pow(1f - x, 4);
                case Ease.InOutQuart: return x < 0.5f ? 8f * Pow(x, 4) : 1f - Pow(-2f * x + 2f, 4) / 2f;
                case Ease.OutBack: return 1f + (Back + 1f) * Pow(x - 1f, 3) + Back * Pow(x - 1f, 2);
                case Ease.InOutBack:
                    const float b = Back * 1.525f;
                    return x < 0.5f ? Pow(2f * x, 2) * ((b + 1f) * 2f * x - b) / 2f : (Pow(2f * x - 2f, 2) * ((b + 1f) * (2f * x - 2f) + b) + 2f) / 2f;
                case Ease.InOutBounce: return x < 0.5f ? (1f - OutBounce(1f - 2f * x)) / 2f : (1f + OutBounce(2f * x - 1f)) / 2f;
                // Any ease not handled above, such as InCubic, OutBounce or the Elastic, Expo and
                // Circ eases, falls back to OutQuad in this stub, whereas DOTween computes each
                // ease's own curve.
                default: return 1f - (1f - x) * (1f - x); // OutQuad, DOTween's default
            }
        }

        static float Pow(float x, int n) { return (float)Math.Pow(x, n); }

        static float OutBounce(float x)
        {
            const float n = 7.5625f, d = 2.75f;
            if (x < 1f / d) return n * x * x;
            if (x < 2f / d) { x -= 1.5f / d; return n * x * x + 0.75f; }
            if (x < 2.5f / d) { x -= 2.25f / d; return n * x * x + 0.9375f; }
            x -= 2.625f / d;
            return n * x * x + 0.984375f;
        }
    }
}
