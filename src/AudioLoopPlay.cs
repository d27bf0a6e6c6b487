/*
 * Ties a looping audio source to an animator bool. When the event handler sees the bool set, it
 * starts the loop; when it sees the bool cleared, it fades the source out over one second and then
 * disables it. Events are ignored until the GameController singleton exists and its locations are
 * applied.
 */
using DG.Tweening;
using UnityEngine;

public class AudioLoopPlay : MonoBehaviour
{
	[SerializeField]
	private Animator animator;

	[SerializeField]
	private AssetBundleAudioClip audioClip;

	[SerializeField]
	private string boolName;

	[SerializeField]
	private AudioSource audioSource;

	/// <summary>
	/// Records whether the loop is running, so repeated events with an unchanged bool do nothing.
	/// </summary>
	private bool isPlaySound;

	public AudioLoopPlay()
	{
	}

	private void Start()
	{
		this.audioSource.clip = this.audioClip.GetSource();
	}

	private void PlayAnimationEventSound()
	{
		if (!MonoSingleton<GameController>.HasInstance || !MonoSingleton<GameController>.Instance.Locations.IsApplied)
		{
			return;
		}
		if (this.animator != null)
		{
			if (this.animator.GetBool(this.boolName) && !this.isPlaySound)
			{
				// DOKill(true) completes any running fade first, so its callback restores the
				// volume before the source is re-enabled here.
				this.audioSource.DOKill(true);
				this.audioSource.enabled = true;
				this.audioSource.loop = true;
				this.audioSource.Play();
				this.isPlaySound = true;
			}
			if (!this.animator.GetBool(this.boolName) && this.isPlaySound)
			{
				this.audioSource.loop = false;
				this.isPlaySound = false;
				// The volume is restored once the source is disabled, ready for the next play.
				float volume = this.audioSource.volume;
				this.audioSource.DOFade(0f, 1f).OnComplete(delegate
				{
					this.audioSource.enabled = false;
					this.audioSource.volume = volume;
				});
			}
		}
	}
}
