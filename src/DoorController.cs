/*
 * Opens a door by playing its DOTween animations when an object tagged "Character" enters the
 * trigger. After closeDelay it plays them backwards.
 */
using DG.Tweening;
using UnityEngine;

public class DoorController : MonoBehaviour
{

    [SerializeField] float closeDelay;
    [SerializeField] DOTweenAnimation[] dOTweens;

    private bool isOpened;

    private void OnTriggerEnter(Collider col)
    {
        // isOpened stops a second entry from restarting the tweens and scheduling another close
        // while the door is open.
        if (col.tag == "Character" && !isOpened)
        {
            isOpened = true;
            for (int i = 0; i < dOTweens.Length; i++)
            {
                dOTweens[i].DORestart();
            }

            InvokeHelper.Invoke(BackwardsAnim,closeDelay);
        }

    }

    private void BackwardsAnim()
    {
        for (int i = 0; i < dOTweens.Length; i++)
        {
            dOTweens[i].DOPlayBackwards();
        }

        // The flag clears as backward playback starts, not when it ends, so a character entering
        // during closing reopens the door.
        isOpened = false;
    }
}
