/*
 * Transition that plays a UI sound through the audio manager, either at once or after a delay, and
 * either once or looping according to the wrap mode.
 */
using UnityEngine;

public class BuildingAudioTransition : BuildingTransitionAnimation
{
    [SerializeField] private AssetBundleAudioClip _audioClip;
    [SerializeField] private float _delay;

    [SerializeField] private AudioWrapMode _wrapMode;
    [SerializeField] private float _duartion;

    public override void PlayAnimation()
    {
        // Without an audio manager instance nothing is played or scheduled.
        if (!AudioManager.HasInstance)
        {
            return;
        }

        if (_delay > 0)
        {
            InvokeHelper.Invoke(PlayAudio, _delay);
        }
        else
        {
            PlayAudio();
        }
    }

    private void PlayAudio()
    {
        // Wrap modes other than Once and Loop play nothing.
        switch (_wrapMode)
        {
            case AudioWrapMode.Once: AudioManager.Instance.PlayUISound(_audioClip.GetSource(), _audioClip.volumeScale); break;
            case AudioWrapMode.Loop: AudioManager.Instance.PlayUISound(true, _audioClip.GetSource(), _audioClip.volumeScale); break;
        }
    }
}
