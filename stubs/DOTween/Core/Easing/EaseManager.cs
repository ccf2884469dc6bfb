// Stand-in for DG.Tweening.Core.Easing.EaseManager (DOTween): the ease curves, 0 at the start, 1 at the end.
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        private const float ElasticPeriod = 0.45f;

        public static float Evaluate(Ease ease, float time, float duration)
        {
            if (duration <= 0f || time >= duration) {
                return 1f;
            }
            float t = time / duration;
            if (t <= 0f) {
                return 0f;
            }
            switch (ease) {
            case Ease.Linear:
                return t;
            case Ease.InOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case Ease.InOutElastic:
                return InOutElastic(t);
            case Ease.OutFlash:
                // Approximation: a sharp out-ease (cubic) that ends exactly at 1.
                return 1f - (1f - t) * (1f - t) * (1f - t);
            default:
                return t * (2f - t);
            }
        }

        private static float InOutElastic(float t)
        {
            float s = ElasticPeriod / 4f;
            float u = t * 2f - 1f;
            double wave = Math.Sin((u - s) * 2.0 * Math.PI / ElasticPeriod);
            if (u < 0f) {
                return (float)(-0.5 * Math.Pow(2.0, 10.0 * u) * wave);
            }
            return (float)(0.5 * Math.Pow(2.0, -10.0 * u) * wave + 1.0);
        }
    }
}
