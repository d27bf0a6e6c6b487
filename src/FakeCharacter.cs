/*
 * Implements ICachedCharacter over plain settable properties rather than a live character. Each
 * Get or Is method returns its matching property unchanged, so whatever a caller assigns is
 * exactly what users of the interface read back.
 */
using CharacterSystem;
using UnityEngine;

public class FakeCharacter : ICachedCharacter
{
	public string CharacterName { get; set; }

	public string PrefabName { get; set; }

	public string CurrentCharacterSkin { get; set; }

	public bool IdleEnabled { get; set; }

	public Vector3 Position { get; set; }

	public Vector3 Rotation { get; set; }

	public string AnimBoolParam { get; set; }

	public string GetCharacterName()
	{
		return CharacterName;
	}

	public string GetPrefabName()
	{
		return PrefabName;
	}

	public string GetCurrentCharacterSkin()
	{
		return CurrentCharacterSkin;
	}

	public bool IsIdleEnabled()
	{
		return IdleEnabled;
	}

	public Vector3 GetPosition()
	{
		return Position;
	}

	public Vector3 GetRotation()
	{
		return Rotation;
	}

	public string GetAnimBoolParam()
	{
		return AnimBoolParam;
	}
}
