/*
 * Singleton for match-3 audio, with a music source for the menu and field tracks and an effects
 * source for one-shot clips looked up by key. LoadSouds fills a key-to-clips table from inspector
 * arrays and from clips fetched by name from the audio bundle, falling back to Resources.
 * LoadTilesSounds adds the clips named by tile prefabs. Shot plays a random clip for a key, and a
 * buffer cleared every 0.05 seconds lets each key sound once per window. Disabling stops
 * coroutines and empties the table, so it has to be loaded again after re-enabling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Match3Engine
{
	public class AudioAssistant : MonoSingleton<AudioAssistant>
	{
		public AudioSource music;

		public AudioSource sfx;

		public string menuMusicName;

		public string fieldMusicName;

		public AudioClip menuMusic;

		public AudioClip fieldMusic;

		public AudioClip[] coinsAdd;

		public AudioClip[] coinAdd;

		public AudioClip[] keysAdd;

		[Header("Tiles sounds")]
		public AudioClip[] swapSuccess;

		[SerializeField]
		private string _collectTilesClipName;

		[SerializeField]
		private string _collectEnergyClipName;

		[SerializeField]
		private string _tileFruitFallClipName;

		[SerializeField]
		private string _cantMoveClipName;

		[Header("Other sounds")]
		[SerializeField]
		private string _youWinClipName;

		[SerializeField]
		private string _youLoseClipName;

		[SerializeField]
		private string _levelCompleteClipName;

		[SerializeField]
		private string _tilesCollected;

		[SerializeField]
		private string _stepsOverClipName;

		[SerializeField]
		private string _match3FlyClipName;

		[SerializeField]
		private string _shuffleClipName;

		[SerializeField]
		private string _amazingClipName;

		[SerializeField]
		private string _transporterClipName;

		[SerializeField]
		private string _broomUseClipName;

		/// <summary>
		/// Maps a sound key to its candidate clips; Shot and ShotForced choose one of them at
		/// random.
		/// </summary>
		private Dictionary<string, AudioClip[]> data = new Dictionary<string, AudioClip[]>();

		/// <summary>
		/// Keys Shot has played since the last clear, so repeated calls with one key within the
		/// window play once.
		/// </summary>
		private List<string> mixBuffer = new List<string>();

		private float mixBufferClearDelay = 0.05f;

		public AudioAssistant()
		{
		}

		public void LoadSouds()
		{
			// Dictionary.Add throws on a duplicate key, so clearing first is what lets LoadSouds
			// run more than once.
			this.data.Clear();
			this.data.Add("CoinsAdd", this.coinsAdd);
			this.data.Add("CoinAdd", this.coinAdd);
			// keysAdd needs at least one entry; a second entry, when present, is registered as
			// GetCoin2.
			this.data.Add("GetCoin", new AudioClip[]
			{
				this.keysAdd[0]
			});
			if (this.keysAdd.Length > 1)
			{
				this.data.Add("GetCoin2", new AudioClip[]
				{
					this.keysAdd[1]
				});
			}
			this.data.Add("SwapSuccess", this.swapSuccess);
			// Each bundle-loaded key holds a one-element array from LoadAudioClipFromBundle.
			this.data.Add("MatchFly", this.LoadAudioClipsFromBundles(this._match3FlyClipName));
			this.data.Add("YouWin", this.LoadAudioClipsFromBundles(this._youWinClipName));
			this.data.Add("YouLose", this.LoadAudioClipsFromBundles(this._youLoseClipName));
			this.data.Add("Shuffle", this.LoadAudioClipsFromBundles(this._shuffleClipName));
			this.data.Add("CantMove", this.LoadAudioClipsFromBundles(this._cantMoveClipName));
			this.data.Add("tile_fruit_fall", this.LoadAudioClipsFromBundles(this._tileFruitFallClipName));
			this.data.Add("amazing_pop", this.LoadAudioClipsFromBundles(this._amazingClipName));
			this.data.Add("StepsOver", this.LoadAudioClipsFromBundles(this._stepsOverClipName));
			this.data.Add("LevelComplete", this.LoadAudioClipsFromBundles(this._levelCompleteClipName));
			this.data.Add("TilesCollected", this.LoadAudioClipsFromBundles(this._tilesCollected));
			this.data.Add("CollectTiles", this.LoadAudioClipsFromBundles(this._collectTilesClipName));
			this.data.Add("CollectEnergy", this.LoadAudioClipsFromBundles(this._collectEnergyClipName));
			this.data.Add("TransporteMove", this.LoadAudioClipsFromBundles(this._transporterClipName));
			this.data.Add("BroomUse", this.LoadAudioClipsFromBundles(this._broomUseClipName));
			// Music clips are fetched by name only when none was assigned in the inspector.
			this.LoadAudioClips();
		}

		public void LoadTilesSounds()
		{
			foreach (GameObject prefab in MonoSingleton<ContentAssistant>.Instance.content.Values)
			{
				TileAudioFXData fxData = prefab.GetComponent<TileAudioFXData>();
				if (fxData)
				{
					this.AddTileAudioFXSound(fxData);
				}
			}
		}

		private void AddTileAudioFXSound(TileAudioFXData fxData)
		{
			string[] array = new string[]
			{
				fxData.AppearClipName,
				fxData.ClickClipName,
				fxData.MatchClipName,
				fxData.MoveClipName,
				fxData.CrushClipName,
				fxData.CollectClipName
			};
			for (int i = 0; i < array.Length; i++)
			{
				// Empty names are skipped and existing keys are kept, so tiles sharing a clip name
				// load it once and don't trip Dictionary.Add.
				if (!string.IsNullOrEmpty(array[i]) && !this.data.ContainsKey(array[i]))
				{
					this.data.Add(array[i], this.LoadAudioClipsFromBundles(array[i]));
				}
			}
		}

		private void OnEnable()
		{
			// The clearing loop is started on every enable, since OnDisable stops all coroutines.
			base.StartCoroutine(this.MixBufferRoutine());
		}

		private void OnDisable()
		{
			base.StopAllCoroutines();
			this.data.Clear();
		}

		private AudioClip[] LoadAudioClipsFromBundles(string clipName)
		{
			return new AudioClip[]
			{
				this.LoadAudioClipFromBundle(clipName)
			};
		}

		private AudioClip[] LoadAudioClipsFromBundles(string[] clipNames)
		{
			// Loads one clip per name, keeping the order of the names.
			AudioClip[] array = new AudioClip[clipNames.Length];
			for (int i = 0; i < clipNames.Length; i++)
			{
				array[i] = this.LoadAudioClipFromBundle(clipNames[i]);
			}
			return array;
		}

		public AudioClip LoadAudioClipFromBundle(string clipName)
		{
			AudioClip audioClip = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioClip>("audioresources", clipName, true);
			if (audioClip == null)
			{
				// Path.Combine joins the Audio/Match3 folder and the clip name with the platform's
				// path separator.
				audioClip = ResourceManager.GetResource<AudioClip>(Path.Combine("Audio/Match3", clipName), string.Empty);
			}
			return audioClip;
		}

		private void LoadAudioClips()
		{
			if (this.menuMusic == null)
			{
				this.menuMusic = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioClip>("audioresources", this.menuMusicName, true);
			}
			if (this.fieldMusic == null)
			{
				this.fieldMusic = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioClip>("audioresources", this.fieldMusicName, true);
			}
		}

		private IEnumerator MixBufferRoutine()
		{
			for (;;)
			{
				yield return new WaitForSeconds(this.mixBufferClearDelay);
				this.mixBuffer.Clear();
			}
		}

		public void StopMusic()
		{
			if (this.music.isPlaying)
			{
				this.music.Stop();
			}
		}

		public void PlayMusic(string track)
		{
			AudioClip audioClip = null;
			string a = track;
			if (a != null)
			{
				// "Menu" and "Field" choose the stored clips; any other track, or null, assigns a
				// null clip.
				if (!(a == "Menu"))
				{
					if (a == "Field")
					{
						audioClip = this.fieldMusic;
					}
				}
				else
				{
					audioClip = this.menuMusic;
				}
			}
			this.music.clip = audioClip;
			this.music.volume = 1f;
			this.music.Play();
			// When muted, the clip is started and paused at once, so it does not advance while
			// muted.
			if (this.music.mute)
			{
				this.music.Pause();
			}
		}

		public void FadeMusic(float muteDuration, float muteSpeed = 0.5f, float unmuteSpeed = 0.5f)
		{
			// With music muted, no fade runs.
			if (this.music.mute)
			{
				return;
			}
			base.StartCoroutine(this.FadeMusicRoutine(muteDuration, muteSpeed, unmuteSpeed));
		}

		private IEnumerator FadeMusicRoutine(float muteDuration, float muteSpeed, float unmuteSpeed)
		{
			// For example, with muteSpeed 0.5 the volume drops by 2 per second, so from 1 it
			// reaches 0 in about 0.5 seconds; after muteDuration it rises at 1/unmuteSpeed per
			// second back to this saved level.
			float musicVolume = this.music.volume;
			while (this.music.volume > 0f)
			{
				this.music.volume -= Time.deltaTime / muteSpeed;
				yield return null;
			}
			// The last step can go below zero, so the volume is set exactly to 0; the restored
			// level is snapped the same way at the end.
			this.music.volume = 0f;
			yield return new WaitForSeconds(muteDuration);
			while (this.music.volume < musicVolume)
			{
				this.music.volume += Time.deltaTime / unmuteSpeed;
				yield return null;
			}
			this.music.volume = musicVolume;
			yield break;
		}

		public void Shot(string clip, float delay = 0f)
		{
			if (this.sfx.mute || string.IsNullOrEmpty(clip))
			{
				return;
			}
			// In debug mode an unknown key is logged; otherwise an unknown key just plays nothing.
			if (ResourceManager.GetGeneralSettings().DebugMode && !this.data.ContainsKey(clip))
			{
				Debug.LogErrorFormat("Clip do not preloaded from bundle: {0}", new object[]
				{
					clip
				});
			}
			// A key already in the buffer is skipped until the next clear; for example, three Shot
			// calls for one key within 0.05 seconds play one clip.
			if (this.data.ContainsKey(clip) && !this.mixBuffer.Contains(clip))
			{
				if (this.data[clip].Length == 0)
				{
					return;
				}
				// The key is buffered when Shot is called, even if the play itself is delayed.
				this.mixBuffer.Add(clip);
				if (delay > 0f)
				{
					this.PlayDelayed(this.data[clip][UnityEngine.Random.Range(0, this.data[clip].Length)], delay);
				}
				else
				{
					this.sfx.PlayOneShot(this.data[clip][UnityEngine.Random.Range(0, this.data[clip].Length)]);
				}
			}
		}

		/// <summary>
		/// Unlike Shot, this ignores the mix buffer and always goes through the delay coroutine.
		/// </summary>
		public void ShotForced(string clip, float delay)
		{
			if (this.sfx.mute)
			{
				return;
			}
			if (this.data.ContainsKey(clip))
			{
				if (this.data[clip].Length == 0)
				{
					return;
				}
				this.PlayDelayed(this.data[clip][UnityEngine.Random.Range(0, this.data[clip].Length)], delay);
			}
		}

		private void PlayDelayed(AudioClip clip, float delay)
		{
			base.StartCoroutine(this.PlayDelayedRoutine(clip, delay));
		}

		private IEnumerator PlayDelayedRoutine(AudioClip clip, float delay)
		{
			yield return new WaitForSeconds(delay);
			// PlayOneShot lets several clips overlap on the single effects source.
			this.sfx.PlayOneShot(clip);
			yield break;
		}

		public void SwitchSound(bool enable)
		{
			this.sfx.mute = !enable;
		}

		public void SwitchMusic(bool enable)
		{
			this.music.mute = !enable;
			// Unmuting calls Play on the current music clip, and muting pauses it.
			if (enable)
			{
				this.music.Play();
			}
			else
			{
				this.music.Pause();
			}
		}
	}
}
