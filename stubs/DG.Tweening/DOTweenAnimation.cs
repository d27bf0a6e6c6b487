// Stand-in for DOTween Pro's DOTweenAnimation (not the real package): a component that builds one tween from its inspector fields when it wakes.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public AnimationCurve easeCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        public LoopType loopType = LoopType.Restart;
        public int loops = 1;
        public string id = "";
        public bool isRelative;
        public bool isFrom;
        public bool isIndependentUpdate;
        public bool autoKill = true;
        public bool isActive = true;
        public bool autoPlay = true;
        public Component target;
        public DOTweenAnimationType animationType;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = new Color(1f, 1f, 1f, 1f);
        public bool hasOnComplete;
        public UnityEvent onComplete = new UnityEvent();
        public Tween tween;

        private void Awake()
        {
            if (!isActive || animationType == DOTweenAnimationType.None)
            {
                return;
            }
            var t = CreateTween(target != null ? target : DefaultTarget());
            if (t == null)
            {
                return;
            }
            tween = t;
            t.SetTarget(gameObject).SetDelay(delay).SetLoops(loops, loopType).OnKill(() => tween = null);
            t.autoKill = autoKill;
            t.isIndependentUpdate = isIndependentUpdate;
            t.isRelative = isRelative;
            if (easeType == Ease.INTERNAL_Custom)
            {
                t.SetEase(easeCurve);
            }
            else
            {
                t.SetEase(easeType);
            }
            if (!string.IsNullOrEmpty(id))
            {
                t.id = id;
            }
            if (isFrom)
            {
                t.From();
            }
            if (hasOnComplete)
            {
                if (onComplete != null)
                {
                    t.OnComplete(onComplete.Invoke);
                }
            }
            else
            {
                onComplete = null;
            }
            if (autoPlay)
            {
                t.Play();
            }
            else
            {
                t.Pause();
            }
        }

        private Component DefaultTarget()
        {
            if (animationType != DOTweenAnimationType.Color && animationType != DOTweenAnimationType.Fade)
            {
                return transform;
            }
            Component c = GetComponent<Graphic>();
            if (c == null)
            {
                c = GetComponent<SpriteRenderer>();
            }
            if (c == null && animationType == DOTweenAnimationType.Fade)
            {
                c = GetComponent<CanvasGroup>();
            }
            return c;
        }

        private Tweener CreateTween(Component c)
        {
            var tr = c as Transform;
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    // Rigidbody and Rigidbody2D targets give no tween in this stub, while DOTween
                    // Pro moves them. For a RectTransform this stub calls DOAnchorPos, whereas
                    // DOTween Pro's Move uses DOAnchorPos3D.
                    return c is RectTransform rt ? rt.DOAnchorPos(endValueV3, duration) : tr?.DOMove(endValueV3, duration);
                case DOTweenAnimationType.LocalMove:
                    return tr?.DOLocalMove(endValueV3, duration);
                case DOTweenAnimationType.Rotate:
                    return tr == null ? null : ShortcutExtensions.Rotate(() => tr.eulerAngles, x => tr.rotation = Quaternion.Euler(x), endValueV3, duration);
                case DOTweenAnimationType.LocalRotate:
                    return tr?.DOLocalRotate(endValueV3, duration);
                case DOTweenAnimationType.Scale:
                    return tr?.DOScale(endValueV3, duration);
                case DOTweenAnimationType.Color:
                    if (c is SpriteRenderer sr)
                    {
                        return DOTween.To(() => sr.color, x => sr.color = x, endValueColor, duration);
                    }
                    return (c as Graphic)?.DOColor(endValueColor, duration);
                case DOTweenAnimationType.Fade:
                    if (c is SpriteRenderer fsr)
                    {
                        return fsr.DOFade(endValueFloat, duration);
                    }
                    return c is CanvasGroup cg ? cg.DOFade(endValueFloat, duration) : (c as Graphic)?.DOFade(endValueFloat, duration);
                // Animation types not handled above create no tween in this stub, while DOTween
                // Pro also builds tweens for other types such as punch and shake.
                default:
                    return null;
            }
        }

        private void OnDestroy()
        {
            if (tween != null && tween.IsActive())
            {
                tween.Kill();
            }
            tween = null;
        }

        public void DORestart() => DOTween.Restart(gameObject);

        public void DORestartById(string id) => DOTween.Restart(gameObject, id);

        public void DOPlayBackwards() => TweenManager.Filter(gameObject).ForEach(t => t.PlayBackwards());
    }
}
