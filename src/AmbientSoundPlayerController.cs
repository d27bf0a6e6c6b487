/*
 * Plays looping ambient clips in the garden scene by alternating between two pairs, each an audio
 * source with a mixer snapshot. Scene-change events store the new scene name, fetch the day
 * controller from the main camera, and start or stop playback. While the component is enabled,
 * Update checks every frame whether to switch. Each switch swaps the pairs, gives the new primary
 * a random day or night clip from the audio bundle, and schedules the next switch for when that
 * clip ends. It then moves the mixer to that pair's snapshot, and a change between day and night
 * forces a switch on the next check.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class AmbientSoundPlayerController : MonoBehaviour
{
	public AmbientSoundPlayerController.AmbientSoundPlayer player1;

	public AmbientSoundPlayerController.AmbientSoundPlayer player2;

	[SerializeField]
	private string[] _ambientSoundNames;

	[SerializeField]
	private string[] _ambientNightSoundNames;

	public float transitionDuration;

	private string _activeSceneName;

	/// <summary>
	/// Time.time at which the current clip ends and the next switch is allowed; 0 means switch at
	/// the next check.
	/// </summary>
	private float _nextSwapTime;

	private AmbientSoundPlayerController.AmbientSoundPlayer _primaryPlayer;

	private AmbientSoundPlayerController.AmbientSoundPlayer _waitingPlayer;

	private AudioClip[] _ambientSoundsTest;

	private DayController dayController;

	/// <summary>
	/// Set while night is active, so the schedule is reset only once on entering night and once on
	/// leaving it, not every frame.
	/// </summary>
	private bool forseSwitch;

	public AmbientSoundPlayerController()
	{
	}

	private void Awake()
	{
		this.InitPlayers();
		// InitPlayers runs first, so StopAmbient, which a scene change can trigger, finds both
		// players assigned.
		MonoSingleton<SceneLoader>.Instance.OnSceneChanged += this.SceneManager_activeSceneChanged;
	}

	private void Update()
	{
		this.TrySwitchAmbient();
	}

	public void PlayAmbient()
	{
		// With sound off the method returns before enabling the component, so polling is not
		// turned on here.
		if (!MonoSingleton<AudioManager>.Instance.IsSoundOn())
		{
			return;
		}
		this.TrySwitchAmbient();
		base.enabled = true;
	}

	public void StopAmbient()
	{
		this._primaryPlayer.source.Stop();
		this._waitingPlayer.source.Stop();
		// Zeroing the schedule makes the next PlayAmbient switch clips at once instead of waiting
		// out the old clip.
		this._nextSwapTime = 0f;
		base.enabled = false;
	}

	public void Mute(bool value)
	{
		// Both fixed players are muted, whichever of them is primary at the moment.
		this.player1.source.mute = value;
		this.player2.source.mute = value;
	}

	private void InitPlayers()
	{
		this._primaryPlayer = this.player1;
		this._waitingPlayer = this.player2;
	}

	private void SwapPlayers()
	{
		AmbientSoundPlayerController.AmbientSoundPlayer primaryPlayer = this._primaryPlayer;
		this._primaryPlayer = this._waitingPlayer;
		this._waitingPlayer = primaryPlayer;
	}

	private bool TrySwitchAmbient()
	{
		if (!this.ShouldSwitchClip())
		{
			return false;
		}
		// The swap comes first, so the new clip goes on the previously waiting source; the old
		// source is not stopped, and the snapshot transition over transitionDuration moves the mix
		// between them.
		this.SwapPlayers();
		if (!this.dayController.isNight)
		{
			this._ambientSoundsTest = new AudioClip[this._ambientSoundNames.Length];
			for (int i = 0; i < this._ambientSoundNames.Length; i++)
			{
				this._ambientSoundsTest[i] = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioClip>("audioresources", this._ambientSoundNames[i], true);
			}
			// Integer Random.Range(0, n) returns an index from 0 to n-1.
			this._primaryPlayer.source.clip = this._ambientSoundsTest[UnityEngine.Random.Range(0, this._ambientSoundsTest.Length)];
			// For example, at Time.time 30 with a 45-second clip, the next switch is due at 75.
			this._nextSwapTime = Time.time + this._primaryPlayer.source.clip.length;
			this._primaryPlayer.source.Play();
			this._primaryPlayer.snaphot.TransitionTo(this.transitionDuration);
		}
		else
		{
			this._ambientSoundsTest = new AudioClip[this._ambientNightSoundNames.Length];
			for (int j = 0; j < this._ambientNightSoundNames.Length; j++)
			{
				this._ambientSoundsTest[j] = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioClip>("audioresources", this._ambientNightSoundNames[j], true);
			}
			this._primaryPlayer.source.clip = this._ambientSoundsTest[UnityEngine.Random.Range(0, this._ambientSoundsTest.Length)];
			this._nextSwapTime = Time.time + this._primaryPlayer.source.clip.length;
			this._primaryPlayer.source.Play();
			this._primaryPlayer.snaphot.TransitionTo(this.transitionDuration);
		}
		return true;
	}

	private bool ShouldSwitchClip()
	{
		// Entering night zeroes the schedule so a night clip replaces the day clip immediately.
		if (this.dayController != null && this.dayController.isNight && !this.forseSwitch)
		{
			this._nextSwapTime = 0f;
			this.forseSwitch = true;
		}
		// Leaving night clears the flag and zeroes the schedule, so a day clip replaces the night
		// clip at once.
		if (this.forseSwitch && !this.dayController.isNight)
		{
			this.forseSwitch = false;
			this._nextSwapTime = 0f;
		}
		return "GardenScene".Equals(this._activeSceneName) && Time.time >= this._nextSwapTime;
	}

	private AmbientSoundPlayerController.AmbientType GetNewAmbientType()
	{
		// Returns AmbientSound in GardenScene and None anywhere else; Music is never returned.
		return (!"GardenScene".Equals(this._activeSceneName)) ? AmbientSoundPlayerController.AmbientType.None : AmbientSoundPlayerController.AmbientType.AmbientSound;
	}

	private void SceneManager_activeSceneChanged(string arg0, string arg1)
	{
		// The second argument is stored as the new scene name.
		this._activeSceneName = arg1;
		if ("GardenScene".Equals(this._activeSceneName))
		{
			// The day controller is looked up again on every entry to the garden, from the main
			// camera.
			this.dayController = MonoSingleton<GameController>.Instance.GetMainCamera().GetComponent<DayController>();
			this.PlayAmbient();
		}
		else
		{
			this.StopAmbient();
		}
	}

	[Serializable]
	public class AmbientSoundPlayer
	{
		public AudioSource source;

		/// <summary>
		/// Mixer snapshot that TransitionTo activates when this pair becomes primary.
		/// </summary>
		public AudioMixerSnapshot snaphot;
	}

	private enum AmbientType
	{
		None,
		Music,
		AmbientSound
	}
}
