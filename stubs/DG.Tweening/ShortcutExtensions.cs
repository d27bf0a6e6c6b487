// Stand-in for DOTween's shortcut extensions and its UI, Sprite and Audio modules (not the real package): tweens on transforms, UI and renderers.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener Float(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, object target) =>
            DOTween.To(getter, setter, endValue, duration).SetTarget(target);

        // Kills the tweens whose target is this component, completing them first when asked; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            var tweens = TweenManager.Filter(target);
            foreach (var t in tweens)
                t.Kill(complete);
            return tweens.Count;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).SetTarget(target);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.position, x => target.position = x, endValue, duration).SetTarget(target);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            Float(() => target.position.y, y =>
            {
                Vector3 p = target.position;
                p.y = y;
                target.position = p;
            }, endValue, duration, target);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration).SetTarget(target);

        // Turns the short way round on each axis, as RotateMode.Fast does.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            Rotate(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), endValue, duration).SetTarget(target);

        internal static Tweener Rotate(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            var t = (ValueTweener<Vector3>)DOTween.To(getter, setter, endValue, duration);
            t.adjustEnd = (start, end) => start + new Vector3(Shortest(end.x - start.x), Shortest(end.y - start.y), Shortest(end.z - start.z));
            return t;
        }

        private static float Shortest(float change)
        {
            change %= 360f;
            if (change > 180f)
            {
                return change - 360f;
            }
            return change < -180f ? change + 360f : change;
        }

        /// <summary>
        /// pathMode and gizmoColor are ignored in this stub. In DOTween, pathMode decides how the
        /// target is oriented when a look-at option is set, and gizmoColor colours the path drawn
        /// in the Scene view.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            TweenManager.Add(new PathTweener(() => target.position, x => target.position = x, path, duration, pathType, resolution)).SetTarget(target);

        /// <summary>
        /// As in DOPath, pathMode and gizmoColor are ignored here, unlike in DOTween.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            TweenManager.Add(new PathTweener(() => target.localPosition, x => target.localPosition = x, path, duration, pathType, resolution)).SetTarget(target);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.To(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration).SetTarget(target);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            Float(() => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, target);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            DOTween.To(() => target.color, x => target.color = x, endValue, duration).SetTarget(target);

        // Fades move only alpha; the other channels are read live each step.
        private static Tweener Fade(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration, object target) =>
            Float(() => getter().a, a =>
            {
                Color c = getter();
                c.a = a;
                setter(c);
            }, endValue, duration, target);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            Fade(() => target.color, c => target.color = c, endValue, duration, target);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Fade(() => target.color, c => target.color = c, endValue, duration, target);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            Float(() => target.alpha, x => target.alpha = x, endValue, duration, target);

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            Float(() => target.volume, x => target.volume = x, Mathf.Clamp01(endValue), duration, target);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration) =>
            Float(() => target.fillAmount, x => target.fillAmount = x, Mathf.Clamp01(endValue), duration, target);
    }
}
