/// <summary>
/// Building animation step that plays a bundle clip as a UI sound after a set delay, using the
/// clip's own volume scale; Kill does nothing.
/// </summary>
public class BuildingAudioPlayer : IBuildingAnimation
{
	private AssetBundleAudioClip _audio;

	private float _delay;

	public BuildingAudioPlayer(AssetBundleAudioClip audio, float delay)
	{
		this._audio = audio;
		this._delay = delay;
	}

	public void Play()
	{
		MonoSingleton<AudioManager>.Instance.PlayUISoundWithDelay(this._audio.GetSource(), this._delay, this._audio.volumeScale);
	}

	public void Kill()
	{
	}
}
