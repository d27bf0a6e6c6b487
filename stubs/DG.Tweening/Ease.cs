// Stand-in for DOTween's Ease and its easing functions (not the real package): Robert Penner's equations as DOTween applies them.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        /// <summary>
        /// This stub has no Flash, InFlash, OutFlash, InOutFlash or INTERNAL_Zero, which DOTween's
        /// Ease defines between InOutBounce and INTERNAL_Custom. The explicit 37 keeps
        /// INTERNAL_Custom at DOTween's value.
        /// </summary>
        InBounce, OutBounce, InOutBounce, INTERNAL_Custom = 37
    }

    internal static class EaseManager
    {
        private const float PiOver2 = (float)(Math.PI / 2);
        private const float TwoPi = (float)(Math.PI * 2);
        /// <summary>
        /// Back eases here always use this fixed overshoot. Elastic eases use a period of 0.3 of
        /// the duration (0.45 for InOutElastic) with no amplitude. DOTween instead takes overshoot,
        /// amplitude and period from each tween's settings.
        /// </summary>
        private const float Overshoot = 1.70158f;

        // Time t runs from 0 to d; the result is the eased fraction (0 to 1, beyond for Back and Elastic).
        public static float Evaluate(Ease ease, AnimationCurve curve, float t, float d)
        {
            if (d <= 0f)
            {
                return 1f;
            }
            float p;
            switch (ease)
            {
                case Ease.Linear: return t / d;
                case Ease.InSine: return -(float)Math.Cos(t / d * PiOver2) + 1;
                case Ease.OutSine: return (float)Math.Sin(t / d * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t / d) - 1);
                case Ease.InQuad: return (t /= d) * t;
                case Ease.OutQuad: return -(t /= d) * (t - 2);
                case Ease.InOutQuad: return (t /= d * 0.5f) < 1 ? 0.5f * t * t : -0.5f * ((--t) * (t - 2) - 1);
                case Ease.InCubic: return (t /= d) * t * t;
                case Ease.OutCubic: return (t = t / d - 1) * t * t + 1;
                case Ease.InOutCubic: return (t /= d * 0.5f) < 1 ? 0.5f * t * t * t : 0.5f * ((t -= 2) * t * t + 2);
                case Ease.InQuart: return (t /= d) * t * t * t;
                case Ease.OutQuart: return -((t = t / d - 1) * t * t * t - 1);
                case Ease.InOutQuart: return (t /= d * 0.5f) < 1 ? 0.5f * t * t * t * t : -0.5f * ((t -= 2) * t * t * t - 2);
                case Ease.InQuint: return (t /= d) * t * t * t * t;
                case Ease.OutQuint: return (t = t / d - 1) * t * t * t * t + 1;
                case Ease.InOutQuint: return (t /= d * 0.5f) < 1 ? 0.5f * t * t * t * t * t : 0.5f * ((t -= 2) * t * t * t * t + 2);
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t / d - 1));
                case Ease.OutExpo: return t == d ? 1 : -(float)Math.Pow(2, -10 * t / d) + 1;
                case Ease.InOutExpo:
                    if (t == 0) return 0;
                    if (t == d) return 1;
                    if ((t /= d * 0.5f) < 1) return 0.5f * (float)Math.Pow(2, 10 * (t - 1));
                    return 0.5f * (-(float)Math.Pow(2, -10 * --t) + 2);
                case Ease.InCirc: return -((float)Math.Sqrt(1 - (t /= d) * t) - 1);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t = t / d - 1) * t);
                case Ease.InOutCirc:
                    return (t /= d * 0.5f) < 1 ? -0.5f * ((float)Math.Sqrt(1 - t * t) - 1) : 0.5f * ((float)Math.Sqrt(1 - (t -= 2) * t) + 1);
                case Ease.InElastic:
                    if (t == 0) return 0;
                    if ((t /= d) == 1) return 1;
                    p = d * 0.3f;
                    return -((float)Math.Pow(2, 10 * (t -= 1)) * (float)Math.Sin((t * d - p / 4) * TwoPi / p));
                case Ease.OutElastic:
                    if (t == 0) return 0;
                    if ((t /= d) == 1) return 1;
                    p = d * 0.3f;
                    return (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t * d - p / 4) * TwoPi / p) + 1;
                case Ease.InOutElastic:
                    if (t == 0) return 0;
                    if ((t /= d * 0.5f) == 2) return 1;
                    p = d * (0.3f * 1.5f);
                    if (t < 1) return -0.5f * ((float)Math.Pow(2, 10 * (t -= 1)) * (float)Math.Sin((t * d - p / 4) * TwoPi / p));
                    return (float)Math.Pow(2, -10 * (t -= 1)) * (float)Math.Sin((t * d - p / 4) * TwoPi / p) * 0.5f + 1;
                case Ease.InBack: return (t /= d) * t * ((Overshoot + 1) * t - Overshoot);
                case Ease.OutBack: return (t = t / d - 1) * t * ((Overshoot + 1) * t + Overshoot) + 1;
                case Ease.InOutBack:
                    const float s = Overshoot * 1.525f;
                    if ((t /= d * 0.5f) < 1) return 0.5f * (t * t * ((s + 1) * t - s));
                    return 0.5f * ((t -= 2) * t * ((s + 1) * t + s) + 2);
                case Ease.InBounce: return 1 - Bounce(d - t, d);
                case Ease.OutBounce: return Bounce(t, d);
                case Ease.InOutBounce: return t < d * 0.5f ? (1 - Bounce(d - t * 2, d)) * 0.5f : Bounce(t * 2 - d, d) * 0.5f + 0.5f;
                case Ease.INTERNAL_Custom: return curve.Evaluate(t / d);
                default: return -(t /= d) * (t - 2);
            }
        }

        private static float Bounce(float t, float d)
        {
            if ((t /= d) < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}
