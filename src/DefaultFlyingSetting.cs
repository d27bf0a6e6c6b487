/*
 * Builds DOTween movement for flying UI elements: GetMovement picks a builder by
 * animParams.flyingAnimType, and each builder appends or joins move, scale and fade tweens onto
 * the caller's sequence and returns that same sequence. Positions come from animParams' start and
 * end points, and scales from the sizes of its start and end world rects. The first move tween of
 * each builder calls OnTweenStart when it starts, which activates the element, plays its particles
 * and, for coins, a sound. Several builders launch extra scale tweens from OnComplete callbacks;
 * those run outside the sequence and do not add to its length.
 */
using DG.Tweening;
using Match3Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DefaultFlyingSetting : BaseFlyingElementSetting
{
    /// <summary>
    /// Any anim type not listed falls through to the standard path movement; every branch changes
    /// the same seq, so the value returned is the sequence that was passed in.
    /// </summary>
    public override Sequence GetMovement(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq)
    {
        switch (animParams.flyingAnimType)
        {
            case FlyingElementAnimType.M3UpThenTarget:
                GetUpThenTargetMovement(animParams, rectTr, ref seq);
                break;
            case FlyingElementAnimType.M3UpThenTargetX3:
                GetUpThenTargetX3Movement(animParams, rectTr, ref seq);
                break;
            case FlyingElementAnimType.M3Arc:
                GetArcMovement(animParams, rectTr, ref seq);
                break;
            case FlyingElementAnimType.M3ArcWithScale:
                GetArcMovementWithScale(animParams, rectTr, ref seq);
                break;
            case FlyingElementAnimType.CenterX:
                GetCenterXMovement(animParams, rectTr, ref seq);
                break;
            case FlyingElementAnimType.Spiral:
                GetSpiralMovement(animParams, rectTr, ref seq);
                break;
            case FlyingElementAnimType.tPointsAdded:
                GetTPointsAddedMovement(animParams, rectTr, ref seq);
                break;
            default:
                GetStandartMovement(animParams, rectTr, ref seq);
                break;
        }

        return seq;
    }
    
    /// <summary>
    /// Timeline: rise 2 units over 1s while doubling the start rect scale in 0.5s, then fly to
    /// endPoint and scale to the end rect over 1s, then fade the text over 0.5s, for a 2.5s
    /// sequence.
    /// </summary>
    public Sequence GetUpThenTargetMovement(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq)
    {
        // The child canvas is moved to the Particles sorting layer at order 200 so the element
        // draws above lower orders on that layer while it flies.
        Canvas animPart = rectTr.GetComponentInChildren<Canvas>();

        animPart.overrideSorting = true;
        animPart.sortingLayerName = "Particles";
        animPart.sortingOrder = 200;
        TextMeshProUGUI textEl = rectTr.GetComponentInChildren<TextMeshProUGUI>();
        Vector3 prevSize = new Vector3(animParams.startWorldRect.size.x, animParams.startWorldRect.size.y, 1f);

        // The Y target is fixed now from the current position, so the peak is 2 units above where
        // the element was when the sequence was built.
        Tweener moveUpTween = rectTr.DOMoveY(rectTr.position.y + 2, 1);
        // The shrink back to prevSize is started from OnComplete as a standalone tween, so it runs
        // during the second half of the rise without being part of the timeline.
        Tweener enlargeTween = rectTr.DOScale(prevSize * 2, 0.5f).OnComplete(() => { rectTr.DOScale(prevSize, 0.5f); });

        // The HUD particle effect fires when the element arrives at endPoint, before the final
        // fade.
        Tweener moveToTargetTween = rectTr.DOMove(animParams.endPoint, 1f).OnComplete(() =>
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").PlayTPointsPartEffect();
        });
        Tweener resizeToTargetTween = rectTr.DOScale(new Vector3(animParams.endWorldRect.size.x, animParams.endWorldRect.size.y, 1f), 1);
        Tweener alphaTween = textEl.DOFade(0,.5f);


        moveUpTween.OnStart(() =>
        {
            OnTweenStart(animParams, rectTr);
        });
        seq.Append(moveUpTween);
        seq.Join(enlargeTween);
        seq.Append(moveToTargetTween);
        seq.Join(resizeToTargetTween);
        seq.Append(alphaTween);
        return seq;
    }
    
    /// <summary>
    /// The text starts invisible and fades in over 1s while rising 1 unit and doubling in scale;
    /// the second step flies to endPoint, shrinks to the end rect and fades out, all joined
    /// together.
    /// </summary>
    public Sequence GetTPointsAddedMovement(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq)
    {
        TextMeshProUGUI textEl = rectTr.GetComponentInChildren<TextMeshProUGUI>();
        Vector3 start = new Vector3(animParams.startWorldRect.size.x, animParams.startWorldRect.size.y, 1f);
        Vector3 end = new Vector3(animParams.endWorldRect.size.x, animParams.endWorldRect.size.y, 1f);

        textEl.alpha = 0;
        Tweener moveUpTween = rectTr.DOMoveY(rectTr.position.y + 1, 1);
        Tweener enlargeTween = rectTr.DOScale(start * 2, 0.5f);
        Tweener alphaTween = textEl.DOFade(1, 1);

        // SetDelay(1) is set on the move tween alone; the resize and fade joined with it carry no
        // delay.
        Tweener moveToTargetTween = rectTr.DOMove(animParams.endPoint, 1).SetDelay(1).OnComplete(() =>
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").PlayTPointsPartEffect();
        });
        Tweener resizeToTargetTween = rectTr.DOScale(end, 1);
        Tweener alphaBackTween = textEl.DOFade(0, 1);


        moveUpTween.OnStart(() =>
        {
            OnTweenStart(animParams, rectTr);
        });
        
        seq.Append(moveUpTween);
        seq.Join(enlargeTween);
        seq.Join(alphaTween);
        
        seq.Append(moveToTargetTween);
        seq.Join(resizeToTargetTween);
        seq.Join(alphaBackTween);
        return seq;
    }
    
    /// <summary>
    /// Flies first to the HUD x3 score object and takes on its text colors there, pulses, then
    /// flies to endPoint and fades; the sequence itself lasts 0.5 + 0.5 + 1 + 0.5 = 2.5s.
    /// </summary>
    public Sequence GetUpThenTargetX3Movement(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq)
    {
        Canvas animPart = rectTr.GetComponentInChildren<Canvas>();

        animPart.overrideSorting = true;
        animPart.sortingLayerName = "Particles";
        animPart.sortingOrder = 200;

        float moveTime = 0.5f;
        float enlargeScale = 2f;
        
        Vector3 prevSize = new Vector3(animParams.startWorldRect.size.x, animParams.startWorldRect.size.y, 1f);
        GameObject x3TextObject = ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").GetEnergyBar().x3Score;
        // The first target is read once here, so the element heads to where the x3 object was when
        // the sequence was built.
        Vector3 startTargetPos = x3TextObject.transform.GetComponent<RectTransform>().position;
        
        TextMeshProUGUI textEl = rectTr.GetComponentInChildren<TextMeshProUGUI>();
        TextMeshProUGUI x3TextEl = x3TextObject.GetComponentInChildren<TextMeshProUGUI>();
        
        Tweener moveToTargetTween = rectTr.DOMove(startTargetPos, moveTime).OnComplete(() =>
        {
            // Copying the gradient flag, color and gradient together makes the flying text render
            // with the x3 label's look from arrival onward.
            textEl.enableVertexGradient = x3TextEl.enableVertexGradient;
            textEl.color = x3TextEl.color;
            textEl.colorGradient = x3TextEl.colorGradient;
        });
        var enlargeStartTween = rectTr.DOScale(prevSize * enlargeScale, moveTime / 2 )
            .OnComplete(() =>
            {
                rectTr.DOScale(prevSize, moveTime / 2);
            });

        // Second pulse: growth over 0.5s inside the sequence, with the 0.5s shrink started outside
        // it, alongside the flight step that follows.
        var increaseTween = rectTr.DOScale(prevSize * enlargeScale, 0.5f)
            .OnComplete(() =>
            {
                rectTr.DOScale(prevSize, 0.5f);
            });

        Tweener moveToTargetTween2 = rectTr.DOMove(animParams.endPoint, 1f).OnComplete(() =>
        {
            ManagerLocator.Get<IDialogManager>().GetStaticDialog<HUDController>("HUDController").PlayTPointsPartEffect();
        });
        
        Tweener resizeTween = rectTr.DOScale(new Vector3(animParams.endWorldRect.size.x, animParams.endWorldRect.size.y, 1f), 1);
        Tweener alphaTween = textEl.DOFade(0,.5f);


        moveToTargetTween.OnStart(() =>
        {
            OnTweenStart(animParams, rectTr);
        });
        
        seq.Append(moveToTargetTween);
        seq.Join(enlargeStartTween);
        seq.Append(increaseTween);
        seq.Append(moveToTargetTween2);
        seq.Join(resizeTween);
        seq.Append(alphaTween);
        return seq;
    }

    /// <summary>
    /// Duration is a random 80–100% of maxMoveDuration times 1.5, e.g. a max of 1s gives 1.2–1.5s;
    /// scale grows to 1.07x the start rect over the first quarter and falls to the end rect over
    /// the remaining three quarters.
    /// </summary>
    public Sequence GetStandartMovement(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq)
    {
        float moveDuration = Random.Range(animParams.maxMoveDuration * 0.8f, animParams.maxMoveDuration) * 1.5f;
            
        Vector3 delta;

        // The bend direction is one of four angles, chosen by whether the element is right of or
        // left of endPoint and above or below it; the result is then doubled.
        if (rectTr.position.x > animParams.endPoint.x)
            delta = Match3Engine.Utils.Rotate2DVec(Vector3.right, rectTr.position.y > animParams.endPoint.y ? 315 : 45);
        else
            delta = Match3Engine.Utils.Rotate2DVec(Vector3.right, rectTr.position.y > animParams.endPoint.y ? 225 : 135);

        delta *= 2;

        Vector3 startScale = new Vector3( animParams.startWorldRect.size.x, animParams.startWorldRect.size.y, 1f);
        Tweener enlargeTween = rectTr.DOScale(startScale * 1.07f, moveDuration / 4);
        
        Vector3 endScale = new Vector3(animParams.endWorldRect.size.x, animParams.endWorldRect.size.y, 1f);
        Tweener decreaseTween = rectTr.DOScale(endScale, moveDuration * 3 / 4);
        
        // The waypoint gets z 0 from the two-argument constructor, while the path's first point
        // keeps the element's current z.
        Vector3 deltaPoint = new Vector3(rectTr.position.x + delta.x, rectTr.position.y + delta.y);
        Vector3[] path = new[] {rectTr.position, deltaPoint, animParams.endPoint};
        Tween moveTween;
        
        // A curve, when set, eases progress along the whole path; otherwise the tween keeps
        // DOTween's default ease.
        if (animParams.curve != null)
            moveTween = rectTr.DOPath(path, moveDuration, PathType.CatmullRom).SetEase(animParams.curve);
        else
            moveTween = rectTr.DOPath(path, moveDuration, PathType.CatmullRom);

        moveTween.OnStart(() =>
        {
            OnTweenStart(animParams, rectTr);
        });
        
        seq.Append(enlargeTween);
        seq.Join(moveTween);
        // Insert places the shrink at an absolute time, e.g. moveDuration 1.2 gives growth from 0
        // to 0.3s and shrink from 0.3 to 1.2s, ending with the move.
        seq.Insert(moveDuration / 4, decreaseTween);
        return seq;
    }
    
    /// <summary>
    /// The path starts at startPoint, not the current position, and passes a waypoint 2 units right
    /// of it at half the vertical distance to endPoint; e.g. start (0,0) and end (4,6) give
    /// waypoint (2,3).
    /// </summary>
    public Sequence GetArcMovement(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq)
    {
        float moveTime = Random.Range(animParams.maxMoveDuration * 0.8f, animParams.maxMoveDuration);
        
        Vector3 deltaPoint = new Vector3(animParams.startPoint.x + 2, 
            animParams.startPoint.y + (animParams.endPoint.y - animParams.startPoint.y) / 2, animParams.startPoint.z);
        Vector3[] path = new[] {animParams.startPoint, deltaPoint, animParams.endPoint};
        Tween moveTween;
        
        if (animParams.curve != null)
            moveTween = rectTr.DOPath(path, moveTime, PathType.CatmullRom).SetEase(animParams.curve);
        else
            moveTween = rectTr.DOPath(path, moveTime, PathType.CatmullRom);

        Vector3 endScale = new Vector3(animParams.endWorldRect.size.x, animParams.endWorldRect.size.y, 1f);
        // Scale moves to the end rect over the whole flight, starting with it.
        Tweener decreaseTween = rectTr.DOScale(endScale, moveTime);

        moveTween.OnStart(() =>
        {
            OnTweenStart(animParams, rectTr);
        });
        
        seq.Append(moveTween);
        seq.Join(decreaseTween);
        return seq;
    }
    
    /// <summary>
    /// Same arc path as GetArcMovement, but scale doubles over the first half and an OnComplete
    /// tween then scales to the end rect over the second half, outside the sequence.
    /// </summary>
    public Sequence GetArcMovementWithScale(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq)
    {
        float moveDuration = Random.Range(animParams.maxMoveDuration * 0.8f, animParams.maxMoveDuration);
        Vector3 startScale = new Vector3( animParams.startWorldRect.size.x, animParams.startWorldRect.size.y, 1f);

        Vector3 deltaPoint = new Vector3(animParams.startPoint.x + 2, 
            animParams.startPoint.y + (animParams.endPoint.y - animParams.startPoint.y) / 2, animParams.startPoint.z);
        Vector3[] path = new[] {animParams.startPoint, deltaPoint, animParams.endPoint};
        Tween moveTween;
        
        if (animParams.curve != null)
            moveTween = rectTr.DOPath(path, moveDuration, PathType.CatmullRom).SetEase(animParams.curve);
        else
            moveTween = rectTr.DOPath(path, moveDuration, PathType.CatmullRom);

        Vector3 endScale = new Vector3(animParams.endWorldRect.size.x, animParams.endWorldRect.size.y, 1f);
        
        Tweener increaseTween = rectTr.DOScale(startScale * 2, moveDuration / 2).OnComplete(() =>
        {
            rectTr.DOScale(endScale, moveDuration / 2);
        });
        
        moveTween.OnStart(() =>
        {
            OnTweenStart(animParams, rectTr);
        });
        
        seq.Append(moveTween);
        seq.Join(increaseTween);
        return seq;
    }
    
    /// <summary>
    /// The middle waypoint sits at the horizontal screen center converted to world space through
    /// the UI camera, halfway between start and end vertically, with z 0.
    /// </summary>
    public Sequence GetCenterXMovement(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq)
    {
        Camera uiCam = UIMainController.Instance.GetUICamera();
        float moveDuration = Random.Range(animParams.maxMoveDuration * 0.8f, animParams.maxMoveDuration);
        
        Vector3 centerPoint = new Vector3(uiCam.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0)).x,
            animParams.startPoint.y + (animParams.endPoint.y - animParams.startPoint.y) / 2);
        
        Vector3[] path = new[] {animParams.startPoint, centerPoint, animParams.endPoint};
        Tween moveTween;
        
        if (animParams.curve != null)
            moveTween = rectTr.DOPath(path, moveDuration, PathType.CatmullRom).SetEase(animParams.curve);
        else
            moveTween = rectTr.DOPath(path, moveDuration, PathType.CatmullRom);

        Vector3 endScale = new Vector3(animParams.endWorldRect.size.x, animParams.endWorldRect.size.y, 1f);
        Tweener decreaseTween = rectTr.DOScale(endScale, moveDuration);
        
        moveTween.OnStart(() =>
        {
            OnTweenStart(animParams, rectTr);
        });
        
        seq.Append(moveTween);
        seq.Join(decreaseTween);
        return seq;
    }
    
    /// <summary>
    /// Waypoints 2 units above, right of and below startPoint make the Catmull-Rom path loop around
    /// the start before heading to endPoint.
    /// </summary>
    public Sequence GetSpiralMovement(UIFlyingAnimParams animParams, RectTransform rectTr, ref Sequence seq)
    {
        float moveDuration = Random.Range(animParams.maxMoveDuration * 0.8f, animParams.maxMoveDuration);
        
        Vector3 deltaPoint1 = new Vector3(animParams.startPoint.x, animParams.startPoint.y + 2);
        Vector3 deltaPoint2 = new Vector3(animParams.startPoint.x + 2, animParams.startPoint.y);
        Vector3 deltaPoint3 = new Vector3(animParams.startPoint.x, animParams.startPoint.y - 2);
        
        Vector3[] path = new[] {animParams.startPoint, deltaPoint1, deltaPoint2, deltaPoint3, animParams.endPoint};
        Tween moveTween;
        
        if (animParams.curve != null)
            moveTween = rectTr.DOPath(path, moveDuration, PathType.CatmullRom).SetEase(animParams.curve);
        else
            moveTween = rectTr.DOPath(path, moveDuration, PathType.CatmullRom);

        Vector3 endScale = new Vector3(animParams.endWorldRect.size.x, animParams.endWorldRect.size.y, 1f);
        Tweener decreaseTween = rectTr.DOScale(endScale, moveDuration);
        
        moveTween.OnStart(() =>
        {
            OnTweenStart(animParams, rectTr);
        });
        
        seq.Append(moveTween);
        seq.Join(decreaseTween);
        return seq;
    }

    /// <summary>
    /// Runs from the first move tween's OnStart, so the element is activated and its particles and
    /// coin sound begin only when that tween starts playing, not when the sequence is built.
    /// </summary>
    private void OnTweenStart(UIFlyingAnimParams animParams, RectTransform rectTr)
    {
        var rewardItem = rectTr.GetComponent<UIRewardItem>();
        
        if (rewardItem != null)
        {
            rewardItem.PlayParticleEffect();
        }
        
        rectTr.gameObject.SetActive(true);
        
        if (animParams.rewardType == RewardType.Coins)
            Match3Engine.AudioAssistant.Instance.Shot("CoinsAdd", 0f);
    }
}
