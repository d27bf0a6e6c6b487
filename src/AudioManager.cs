/*
 * Singleton that owns the game's music, UI and ambient audio. Music and sound on/off states live
 * in _musicOn and _soundOn and are saved in PlayerPrefs as 0 for on and 1 for off; switching them
 * toggles the AudioSources' enabled state. Mute silences every source without touching those flags
 * or prefs. Scene changes stop music on entering Match3Scene and reapply the music setting on
 * entering GardenScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioManager: MonoSingleton<AudioManager> {
  public AudioSource gameMusic;
  public AudioSource uiAudioSource;
  public AudioSource uiAudioSourceWithPitch;
  public AmbientSoundPlayerController ambientPlayers;
  [SerializeField]
  private AudioResources _audioResources;

  private bool _musicOn;
  private bool _soundOn;

  /*
   * UNITY METHODS
   */

  private void Start()
  {
	// In debug mode, the general settings' disableAudio flag mutes everything at startup.
	if (ResourceManager.GetGeneralSettings().DebugMode) {
		Mute(ResourceManager.GetGeneralSettings().disableAudio);
	}

    MonoSingleton<SceneLoader>.Instance.OnSceneChanged += SceneManager_activeSceneChanged;
    SwitchMusic(PlayerPrefs.GetInt("PlayerPrefs.MuteMusic") == 0, false);
    // Needed because both flags start false: when music is saved as off, SwitchMusic returns early
    // and would leave the sources untouched.
    UpdateMusicPlayers();

    SwitchSound(PlayerPrefs.GetInt("PlayerPrefs.MuteSound") == 0, false);
    // Called directly for the same reason when sound is saved as off.
    UpdateUISource();
    UpdateSoundSources();
  }

  /*
   * PUBLIC METHODS
   */

	public void SetPitch(float value)
	{
		uiAudioSourceWithPitch.pitch = value;
	}

  public void PlayDefaultUISound(AudioClipType clipType)
  {
    string clip = string.Empty;
    float volume = 1;
    float delay = 0;

    // Unlisted clip types leave clip empty, which PlayUISound ignores. LoadingWindowClose, for
    // example, plays at volume 2 after 1.3 seconds.
    switch (clipType) {
      case AudioClipType.DefaultButton:
        clip = "ui_button_click";
      break;

      case AudioClipType.DefaultClick:
        clip = "ui_click";
      break;

      case AudioClipType.DefaultCloseButton:
        clip = "ui_button_shut";
      break;

      case AudioClipType.DefaultWindowClose:
        clip = "ui_window_close";
        volume = 2;
      break;

      case AudioClipType.DefaultWindowOpen:
        clip = "ui_window_open";
        volume = 2;
      break;

      case AudioClipType.AppearObject:
        clip = "appear_objects";
      break;
      case AudioClipType.AppearRoads:
        clip = "appear_roads";
      break;
      case AudioClipType.ApprearPlants:
        clip = "appear_plants";
      break;

      case AudioClipType.LoadingWindowClose:
        clip = "ui_window_out";
        volume = 2;
        delay = 1.3f;
      break;

      case AudioClipType.LoadingWindowOpen:
        clip = "ui_window_in";
        volume = 2;
        delay = 0.3f;
      break;

      case AudioClipType.GirlLose:
        clip = "girl_lose";
      break;

      case AudioClipType.GirlWin:
        clip = "girl_win";
      break;

      case AudioClipType.GirlMinusLife:
        clip = "girl_minuslife";
      break;

      case AudioClipType.GirlHey:
        clip = "girl_hey";
      break;
    }

    if (delay > 0) {
      PlayUISoundWithDelay(clip, delay, volume);
    } else {
      PlayUISound(clip, volume);
    }
  }

  public void PlayUISound(string clipName, float volumeScale = 1)
  {
    if (string.IsNullOrEmpty(clipName)) {
      return;
    }

    AudioClip clip = _audioResources.GetClipByName(clipName);
    PlayUISound(clip, volumeScale);
  }

  /// <summary>
  /// Unlike the AudioClip overload, this does not check whether UI sound is enabled when called;
  /// the check happens when the delayed clip plays.
  /// </summary>
  public void PlayUISoundWithDelay(string clipName, float delay, float volumeScale = 1)
  {
    if (string.IsNullOrEmpty(clipName)) {
      return;
    }

    AudioClip clip = _audioResources.GetClipByName(clipName);
    StartCoroutine(PlayUISoundWithDelayRoutine(clip, delay, volumeScale));
  }

  private System.Collections.IEnumerator PlayUISoundWithDelayRoutine(AudioClip clip, float delay, float volumeScale)
  {
    yield return new WaitForSeconds(delay);
    PlayUISound(clip, volumeScale);
  }

  public void PlayUISound(AudioClip clip, float volumeScale = 1, bool useDeltaTime = false)
  {
    // useDeltaTime picks the pitched source instead of the plain one; a source disabled by turning
    // sound off plays nothing.
    if (!useDeltaTime && uiAudioSource.enabled) {
      uiAudioSource.PlayOneShot(clip, volumeScale);
    }

    if (useDeltaTime && uiAudioSourceWithPitch.enabled) {
      uiAudioSourceWithPitch.PlayOneShot(clip, volumeScale);
    }
  }

  public void PlayUISound(bool isLoop, AudioClip clip, float volumeScale = 1, bool useDeltaTime = false)
  {
    // Looping playback always runs on uiAudioSourceWithPitch and replaces its current clip; with
    // isLoop false, nothing plays.
    if (!useDeltaTime && uiAudioSource.enabled) {
      if (isLoop) {
        uiAudioSourceWithPitch.loop = true;
        uiAudioSourceWithPitch.clip = clip;
        uiAudioSourceWithPitch.Play();
      }
    }

    if (useDeltaTime && uiAudioSourceWithPitch.enabled) {
      if (isLoop) {
        uiAudioSourceWithPitch.loop = true;
        uiAudioSourceWithPitch.clip = clip;
        uiAudioSourceWithPitch.Play();
      }
    }
  }

  public void PlayUISoundWithDelay(AudioClip clip, float delay, float volumeScale = 1)
  {
    if (!uiAudioSource.enabled) {
      return;
    }
    StartCoroutine(PlayUISoundWithDelayRoutine(clip, delay, volumeScale));
  }

  public void SwitchMusic(bool value, bool fromMatch3 = false)
  {
    // Returns early when the value is unchanged, so prefs are written only on a real change.
    if (_musicOn == value) {
      return;
    }
    _musicOn = value;
    PlayerPrefs.SetInt("PlayerPrefs.MuteMusic", (_musicOn) ? 0 : 1);
    PlayerPrefs.Save();
    // From Match3 the pref is saved but the music players are left alone; entering GardenScene
    // later reapplies the setting.
    if (!fromMatch3) {
        UpdateMusicPlayers();
    }
  }

  public void SwitchSound(bool value, bool fromMatch3 = false)
  {
    if (_soundOn == value) {
      return;
    }
    
    _soundOn = value;
    PlayerPrefs.SetInt("PlayerPrefs.MuteSound", (_soundOn) ? 0 : 1);
    PlayerPrefs.Save();
    // UI sources follow the new setting immediately, while ambient sound waits when the call comes
    // from Match3.
    UpdateUISource();
    if (!fromMatch3) {
        UpdateSoundSources();
    }
  }

  public bool IsMusicOn()
  {
    return _musicOn;
  }

  public bool IsSoundOn()
  {
    return _soundOn;
  }

  /// <summary>
  /// Uses AudioSource.mute, so enabled states and saved prefs stay as they are, and Mute(false)
  /// restores the prior setting.
  /// </summary>
  public void Mute(bool value)
  {
    gameMusic.mute = value;
    uiAudioSource.mute = value;
    uiAudioSourceWithPitch.mute = value;
    ambientPlayers.Mute(value);
  }

  /*
   * PRIVATE METHODS
   */

  private void PlayMusic()
  {
    // The isPlaying check keeps repeated calls from restarting the track.
    if (gameMusic.enabled && !gameMusic.isPlaying) {
      gameMusic.Play();
    }
  }

  private void StopMusic()
  {
    gameMusic.Stop();
  }

  private void UpdateMusicPlayers()
  {
    gameMusic.enabled = _musicOn;

    if (_musicOn) {
      PlayMusic();
    } else {
      StopMusic();
    }
  }

  private void UpdateUISource()
  {
    uiAudioSource.enabled = _soundOn;
    uiAudioSourceWithPitch.enabled = _soundOn;
  }

  private void UpdateSoundSources()
  {
    if (_soundOn) {
      ambientPlayers.PlayAmbient();
    } else {
      ambientPlayers.StopAmbient();
    }
  }

  private void SceneManager_activeSceneChanged(string arg0, string arg1)
  {
	  // Music stops on entering Match3Scene whatever the setting; only GardenScene starts it
	  // again.
	  if("Match3Scene".Equals(arg1))
	  {
		  StopMusic();
	  }

	  if("GardenScene".Equals(arg1))
	  {
		  UpdateMusicPlayers();
	  }
  }
}
