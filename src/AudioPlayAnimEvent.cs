/*
 * Plays bundle clips as UI sounds from animation events. PlayAnimationEventSound plays only clips
 * whose animation name matches the first clip now playing on layer 0, while
 * PlayAnimationEventSoundSingle plays every configured clip.
 */
using UnityEngine;

public class AudioPlayAnimEvent : MonoBehaviour
{
	[SerializeField]
	private AssetBundleAudioClip[] _audioClip;

	public Animator animator;

	/// <summary>
	/// Keeps the last clip name read; with no animator nothing plays, because the match also
	/// requires an animator.
	/// </summary>
	private string currentAnimName;

	public AudioPlayAnimEvent()
	{
	}

	private void PlayAnimationEventSound()
	{
		if (this.animator != null)
		{
			AnimatorClipInfo[] currentAnimatorClipInfo = this.animator.GetCurrentAnimatorClipInfo(0);
			this.currentAnimName = currentAnimatorClipInfo[0].clip.name;
		}
		for (int i = 0; i < this._audioClip.Length; i++)
		{
			if (this.currentAnimName == this._audioClip[i].animationName && this.animator != null)
			{
				MonoSingleton<AudioManager>.Instance.PlayUISound(this._audioClip[i].GetSource(), 1f, true);
			}
		}
	}

	private void PlayAnimationEventSoundSingle()
	{
		for (int i = 0; i < this._audioClip.Length; i++)
		{
			if (this._audioClip != null)
			{
				MonoSingleton<AudioManager>.Instance.PlayUISound(this._audioClip[i].GetSource(), 1f, true);
			}
		}
	}
}
