/*
 * Animator state behaviour that, on state entry, sets a named integer parameter to a random value
 * from 0 to numberOfStates minus one, since the integer Random.Range excludes its maximum.
 */
using UnityEngine;

public class SetRandomInt : StateMachineBehaviour
{
    public string intParameterName;

    public int numberOfStates;

    public virtual void Action(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        int randomInt = Random.Range(0, numberOfStates);
        animator.SetInteger(intParameterName, randomInt);
    }
}
