/*
 * Walks through levels startIndex to endIndex in turn: it loads each level, shows the field, waits
 * waitTime seconds, saves a screenshot, and then moves on to the next level.
 */
using UnityEngine;
using Match3Engine;
using System.Collections;

public class M3ScreenshotMaker : MonoSingleton<M3ScreenshotMaker>
{
	private int _startIndex;
	private int _endIndex;
	private float _waitTime;
	private int _currentIndex;

	public void Run(int startIndex, int endIndex, float waitTime)
	{
		_startIndex = startIndex;
		_endIndex = endIndex;
		_waitTime = waitTime;

		_currentIndex = _startIndex;
		StartCoroutine(LoadLevel(_currentIndex));
	}

	private void LoadNext()
	{
		_currentIndex++;

		// Stops the chain once the inclusive end index is passed; Run itself does not check the
		// bound, so startIndex is always loaded.
		if (_currentIndex > _endIndex)
		{
			return;
		}

		StartCoroutine(LoadLevel(_currentIndex));
	}

	private IEnumerator LoadLevel(int index)
	{
		LevelLoadController.Instance.LoadLevel(index);
		FieldCamera.Instance.ShowField();

		yield return new WaitForSeconds(_waitTime);

		Capture(index);

		yield return new WaitForEndOfFrame();

		LoadNext();
	}

	private void Capture(int index)
	{
		Debug.Log("CAPTURE " + index);
		// The index is zero-padded to four digits, so level 7 is saved as
		// m3/m3_screenshot_0007.png.
		ScreenCapture.CaptureScreenshot(string.Format("m3/m3_screenshot_{0:0000}.png", index));
	}
}
