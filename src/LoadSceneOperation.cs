/*
 * Loads the garden scene on a coroutine, holding activation until loading finishes, then
 * activating it and resolving once the scene is done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneOperation : GameLoadOperation
{
	public LoadSceneOperation()
	{
	}

	public override void Do()
	{
		InvokeHelper.Invoke(LoadGardenAsync("GardenScene"));
	}

	private IEnumerator LoadGardenAsync(string name)
	{
		yield return new WaitForEndOfFrame();
		AsyncOperation loadGardenSceneAsyncOperation = SceneManager.LoadSceneAsync(name);
		loadGardenSceneAsyncOperation.allowSceneActivation = false;
		// While activation is disallowed, Unity stops progress at 0.9, so reaching that value
		// marks the end of the load phase.
		while (!Mathf.Approximately(loadGardenSceneAsyncOperation.progress, 0.9f))
		{
			yield return null;
		}
		loadGardenSceneAsyncOperation.allowSceneActivation = true;
		while (!loadGardenSceneAsyncOperation.isDone)
		{
			yield return null;
		}
		loadGardenSceneAsyncOperation = null;
		Resolve();
	}
}
