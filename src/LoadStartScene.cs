/*
 * Startup coroutine that configures DOTween capacity, frame rate and vSync, shows _go and plays
 * _source, then waits _duration seconds. After the wait it creates the SpecialTweenManager
 * singleton and loads MenuScene on top of the current scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadStartScene : MonoBehaviour
{
	[SerializeField]
	private bool _disableInEditMode;
	[SerializeField]
	private float _duration;
	[SerializeField]
	private GameObject _go;
	[SerializeField]
	private AudioSource _source;

	/// <summary>
	/// Prints each open scene's name and starts an asynchronous unload of every scene whose name
	/// differs from sceneName.
	/// </summary>
	private void UnloadAllScenesExcept(string sceneName)
	{
		int cnt = SceneManager.sceneCount;
		
		for (int i = 0; i < cnt; i++)
		{
			Scene scene = SceneManager.GetSceneAt(i);
			
			print(scene.name);
			if (scene.name != sceneName)
			{
				SceneManager.UnloadSceneAsync(scene);
			}
		}
	}
	
	private IEnumerator Start()
	{
		Debug.LogFormat("CLOUD PROJECT ID = {0} {1}", Application.cloudProjectId, Application.companyName);
        DG.Tweening.DOTween.SetTweensCapacity(1000, 250);
		AppUtils.SetDefaultFPSMode();
		QualitySettings.vSyncCount = 0;

        var mvr = MemoryWarningHandler.Instance;

		bool disabled = false;
		if (!disabled)
        {
            _go.SetActive(true);
            // GetInt returns 0 for a missing key, so music plays unless the mute preference is
            // stored as nonzero.
            if (PlayerPrefs.GetInt("PlayerPrefs.MuteMusic") == 0)
			{
				_source.Play();
			}
            yield return new WaitForSeconds(_duration);
        }

        MonoSingleton<SpecialTweenManager>.CreateInstance(true);
		// Additive mode keeps this scene loaded alongside MenuScene.
		SceneManager.LoadScene("MenuScene", LoadSceneMode.Additive);
	}
}
