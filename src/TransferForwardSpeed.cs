/*
 * Copies this object's character movement onto a target movement controller every frame while a
 * target is set. Setting a target restarts both animators' current layer-0 state from the
 * beginning so that their animations line up; setting null stops the copying.
 */
using UnityEngine;

public class TransferForwardSpeed : MonoBehaviour 
{
	MovementController _moveController;
	MovementController _moveControllerTarget;
	bool _canTrasfer;

	void Start () 
	{
		_moveController = GetComponent<MovementController>();
	}

	void Update () 
	{
		if(!_canTrasfer)
			return;
		
		_moveControllerTarget.SetCharacterMovement(_moveController.GetCharacterMovement());
	}

	public void SetTransferTarget(MovementController target)
	{
		_moveControllerTarget = target;

		if(_moveControllerTarget != null)
		{
			var animator = target.GetComponent<Animator>();
			var myAnimator = GetComponent<Animator>();

			animator.Play( animator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 0.0f);
			myAnimator.Play( myAnimator.GetCurrentAnimatorStateInfo(0).fullPathHash, 0, 0.0f);
		}

		_canTrasfer = _moveControllerTarget != null;
	}
}
