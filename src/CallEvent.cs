/*
 * An animator state behaviour that shows a named object while its state runs. Entering the state
 * activates the object through AnimationObjectsActivator. Leaving it, unless OnlyActivate is set,
 * tells CharacterAnimatorController the animation ended and deactivates the object.
 */
using CharacterSystem;
using UnityEngine;

public class CallEvent : StateMachineBehaviour
{
	public string AnimationName;

	[Tooltip("если нужно только включить обьект. а при выходе не нужно выключать")]
	public bool OnlyActivate;

	private CharacterAnimatorController animController;

	private AnimationObjectsActivator animObjActivator;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// Components are looked up on first use and cached; a failed lookup is retried on the next
		// call.
		if (animObjActivator == null)
		{
			animObjActivator = animator.gameObject.GetComponent<AnimationObjectsActivator>();
		}
		if (animObjActivator != null)
		{
			animObjActivator.SetActiveGameObject(AnimationName, isActive: true);
		}
	}

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// With OnlyActivate the end notification is skipped along with the deactivation.
		if (OnlyActivate)
		{
			return;
		}
		if (animController == null)
		{
			animController = animator.gameObject.GetComponent<CharacterAnimatorController>();
		}
		if (animController != null)
		{
			animController.AnimationEnd();
		}
		if (animObjActivator == null)
		{
			animObjActivator = animator.gameObject.GetComponent<AnimationObjectsActivator>();
		}
		if (animObjActivator != null)
		{
			animObjActivator.SetActiveGameObject(AnimationName, isActive: false);
		}
	}
}
