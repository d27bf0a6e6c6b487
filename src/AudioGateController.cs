/*
 * When PlaySound runs, it compares the animator's current layer-0 state with each configured
 * clip's animation name. It plays every matching clip as a UI sound at volume 1.
 */
using UnityEngine;

public class AudioGateController : MonoBehaviour
{
	[SerializeField]
	private AssetBundleAudioClip[] _audioClip;

	[SerializeField]
	private Animator animator;

	public AudioGateController()
	{
	}

	private void PlaySound()
	{
		if (this.animator != null)
		{
			AnimatorStateInfo currentAnimatorStateInfo = this.animator.GetCurrentAnimatorStateInfo(0);
			for (int i = 0; i < this._audioClip.Length; i++)
			{
				// IsName is given the full state path, so the layer name and a dot are put in
				// front, e.g. "Base Layer.Open".
				string str = this.animator.GetLayerName(0) + ".";
				string str2 = str + this._audioClip[i].animationName;
				if (currentAnimatorStateInfo.IsName(str2))
				{
					MonoSingleton<AudioManager>.Instance.PlayUISound(this._audioClip[i].GetSource(), 1f, true);
				}
			}
		}
	}
}
