/*
 * Level-select window. Once the level loader singleton exists, it builds one button per level from
 * a template. Clicking a button loads that level, shows the field and closes the window.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UISelectLevelWindow : UIBaseWindow
{
	public int LevelsCount;
	public GameObject LevelButtonTemplate;
	public Transform ChildsContainer;
	private bool buttonsCreated;

	public override void OpenWindow()
	{
		// The coroutine checks once per frame until the loader exists, so the buttons can appear a
		// few frames after the window opens.
		StartCoroutine(WaitToLevelLoaderInit());
		base.OpenWindow();
	}

	private IEnumerator WaitToLevelLoaderInit()
	{
		while (!Match3Engine.LevelLoadController.HasInstance)
        {
			yield return 0;
		}
		
		// Buttons are built on the first open only; later opens reuse them.
		if (buttonsCreated)
		{
			yield break;
		}
		buttonsCreated = true;
		for(int i = 0; i < LevelsCount; i++)
		{
			GameObject levelButton = Instantiate(LevelButtonTemplate);
			levelButton.transform.parent = ChildsContainer;
			levelButton.GetComponent<Button>().onClick.AddListener(GetAction(i));
			// Labels are zero-based and match the index passed to LoadLevel, so the first button
			// reads "0".
			levelButton.GetComponentInChildren<TMPro.TMP_Text>().text = i.ToString();
		}
	}

	/// <summary>
	/// Passing levelNum as a parameter gives each listener its own copy. A lambda that captured the
	/// loop variable i directly would see LevelsCount for every button.
	/// </summary>
	private UnityEngine.Events.UnityAction GetAction(int levelNum)
    {
		return () => {
			StartLevel(levelNum);
		};
	}

	public override void CloseWindow()
	{
		base.CloseWindow();
	}

	public void StartLevel(int levelNum)
	{
		Match3Engine.LevelLoadController.Instance.LoadLevel(levelNum);

		Match3Engine.FieldCamera.Instance.ShowField(null);

		CloseWindow();
	}
}
