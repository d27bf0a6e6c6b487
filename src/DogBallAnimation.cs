/*
 * Detaches a ball object while a DOTween animation plays, then puts it back under its former
 * parent at a saved local position.
 */
using DG.Tweening;
using UnityEngine;

public class DogBallAnimation : MonoBehaviour
{
    [SerializeField] GameObject ball;
    [SerializeField] DOTweenAnimation dOTween;

    private Transform cacheParent;

    private Vector3 cachePos;
    // Start is called before the first frame update
    void Start()
    {
        // Hands GetLocalPos to InvokeHelper with 10f. The rest position is saved then, not at
        // Start.
        InvokeHelper.Invoke(GetLocalPos, 10f);
    }

    private void GetLocalPos()
    {
        if (ball != null)
        {
            cachePos = ball.transform.localPosition;
        }
    }

    /// <summary>
    /// Records the current parent before detaching, because SetCachePos reattaches to it.
    /// </summary>
    private void DogBallAnim()
    {
        cacheParent = ball.transform.parent;

        // Passing true keeps the ball's world position and rotation when it loses its parent, so
        // the tween starts from where the ball was.
        ball.transform.SetParent(null,true);
        dOTween.tween.ForceInit();
        dOTween.tween.Play();
        // Duration(true) includes loops, so the ball is put back only after every loop of the
        // tween.
        InvokeHelper.Invoke(SetCachePos,dOTween.tween.Duration(true));
    }

    private void SetCachePos()
    {
       // worldPositionStays false keeps the local values on reattach, so the position written next
       // is local to the original parent. If GetLocalPos has not run yet, cachePos is still zero.
       ball.transform.SetParent(cacheParent,false);
        ball.transform.localPosition = cachePos;
    }
}
