/*
 * A scene object that caches its animator and movement components on Awake and registers itself
 * with the game controller on Start, so actions can find it by name.
 */
using CharacterSystem;
using UnityEngine;

[RequireComponent(typeof(CharacterAnimatorController))]
public class AnimationObject : MonoBehaviour
{
	public string ObjectName;
	public CharacterAnimatorController AnimController;
	public MovementController MovementController;

	protected virtual void Awake()
	{
		AnimController = GetComponent<CharacterAnimatorController>();
		MovementController = GetComponent<MovementController>();
	}

	void Start()
	{
		if (MonoSingleton<GameController>.Instance != null)
			MonoSingleton<GameController>.Instance.AddAnimationObject(this);
	}
}
