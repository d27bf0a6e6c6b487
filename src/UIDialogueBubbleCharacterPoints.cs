/*
 * Places a dialogue bubble over a character through the map-attached base class, using the
 * character's dialogue offset, and shows or hides it together with an optional Spots object.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core.Types;
using CharacterSystem;
using TMPro;

public class UIDialogueBubbleCharacterPoints : UIMapAttachedElement
{

	public GameObject     Spots;

	public void Show (BaseCharacter baseCharacterController, string text)
	{
		SetTarget(baseCharacterController.transform, baseCharacterController.dialogueOffset);
		gameObject.SetActive(true);
	}

	[ContextMenu("Run")]
	public void TestBubble()
	{
	}

	public void Hide ()
	{
		gameObject.SetActive(false);
	}

	public void EnableSpots(bool value)
	{
		// Nothing happens when Spots is unassigned or its hierarchy state already matches the
		// request.
		if (Spots == null || (Spots.activeInHierarchy == value))
			return;

		Spots.SetActive(value);
	}

}
