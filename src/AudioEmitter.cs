/*
 * Plays a UI sound through the AudioManager singleton: the named custom clip at volume 1 for the
 * Custom type, otherwise the default clip for the type. Nothing plays while no AudioManager
 * instance exists.
 */
using UnityEngine;

public class AudioEmitter : MonoBehaviour
{
	public AudioClipType clipType;

	public string customClipName;

	public AudioEmitter()
	{
	}

	public void PlayUISound()
	{
		if (!MonoSingleton<AudioManager>.HasInstance)
		{
			return;
		}
		if (this.clipType == AudioClipType.Custom)
		{
			MonoSingleton<AudioManager>.Instance.PlayUISound(this.customClipName, 1f);
		}
		else
		{
			MonoSingleton<AudioManager>.Instance.PlayDefaultUISound(this.clipType);
		}
	}
}
