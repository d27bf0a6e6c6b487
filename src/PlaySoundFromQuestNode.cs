using Assets.Scripts.Actions;
using UnityEngine;

/// <summary>
/// Plays every configured clip whose name matches, so duplicate names play together and no match
/// plays nothing.
/// </summary>
public class PlaySoundFromQuestNode : MonoBehaviour
{
	[SerializeField]
	private BundleAudioClips[] assetBundleSounds;

	public void PlaySound(string soundName)
	{
		for (int i = 0; i < assetBundleSounds.Length; i++)
		{
			if (assetBundleSounds[i].name == soundName)
			{
				MonoSingleton<AudioManager>.Instance.PlayUISound(assetBundleSounds[i].GetSource());
			}
		}
	}
}
