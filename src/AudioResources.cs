/*
 * Asset holding audio clips. GetClipByName searches them in order, skipping null entries, and
 * returns the first clip whose name matches exactly, or null when none does.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "AudioResources", menuName = "Scriptable Objects/AudioResources")]
public class AudioResources : ScriptableObject
{
	[SerializeField]
	private AudioClip[] _clips;

	public AudioResources()
	{
	}

	public AudioClip GetClipByName(string name)
	{
		for (int i = 0; i < this._clips.Length; i++)
		{
			if (this._clips[i] != null && this._clips[i].name.Equals(name))
			{
				return this._clips[i];
			}
		}
		return null;
	}
}
