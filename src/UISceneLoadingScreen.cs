/*
 * Loading-screen window that shows the build version, the skin object matching the current themed
 * skin, optional hints and a progress bar. ChangeLoadingMode selects a BaseLoadingMode object that
 * supplies the progress value and the label text, which a UIUpdater reads through
 * UpdateProgressBar while the window is open. Opening goes through OpenWindowWithHint. Closing
 * stops the updater and turns the hints off after a delay. State changes notify GameController
 * when the close animation starts and when the window is fully closed.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UISceneLoadingScreen : UIBaseWindow
{
    public enum LoadingMode
    {
        Default,
        Resources,
        Locations,
        ToMatch3,
        FromMatch3,
    }

    [SerializeField]
    private TMP_Text versionTextElement;
    public float startDelay = 0;
    public TMP_Text loadingTextElement;

    public Slider progressBar;
    public UIUpdater progressBarUpdater;

    public TMP_Text hintTextElement;
    public GameObject hintTextBackImage;

    public GameObject logoImage;
    public GameObject Fruitsback;

    public string[] hintTextKeys;
    public List<SkinObject> SkinObjects;
    public List<GameObject> Hints;

    private Tween _loadingTextTween;

    /// <summary>
    /// ToMatch3 and FromMatch3 map to two separate Match3LoadingMode instances, so reference
    /// comparisons tell them apart, and only the ToMatch3 instance shows a hint on open.
    /// </summary>
    private Dictionary<LoadingMode, BaseLoadingMode> _loadingModes = new Dictionary<LoadingMode, BaseLoadingMode> {
        { LoadingMode.Default, new DefaultLoadingMode() },
        { LoadingMode.Resources, new ResourcesLoadingMode() },
        { LoadingMode.Locations, new LocationsLoadingMode() },
        { LoadingMode.ToMatch3, new Match3LoadingMode() },
        { LoadingMode.FromMatch3, new Match3LoadingMode() },
    };

    private BaseLoadingMode _currentLoadingMode;



    protected override void CreateWindow()
    {
        base.CreateWindow();
        versionTextElement.text = GetVersionText();
        // Default mode stays in force until ChangeLoadingMode picks another one.
        _currentLoadingMode = _loadingModes[LoadingMode.Default];

        for (int i = 0; i < Hints.Count; i++)
            Hints[i].SetActive(false);
    }

    private string GetVersionText()
    {
        int majorBundleVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;
        // Joins the application version, the build number in parentheses, and then "bv=" followed
        // by the major bundle version.
        return string.Format("{0} ({1}) bv={2}",
            Application.version,
            ResourceManager.GetGeneralSettings().GetBuildNumber(),
            majorBundleVersion);
    }


    private void SetLoadingSkin()
    {
        // Falls back to the skin named "default" when no themed skin is set. Every SkinObject is
        // toggled, so only the objects with a matching name stay active, and none stay active if
        // no name matches.
        string key = ResourceManager.GetGameSettings().GetCurrentTematicSkinName();
        if (string.IsNullOrEmpty(key))
            key = "default";

        foreach (var kvp in SkinObjects)
        {
            bool isEquels = kvp.name.Equals(key);
            kvp.gObj.SetActive(isEquels);
        }
    }


    public void OpenWindowWithHint(int? hintIndx, bool? showScore = null)
    {
        // The skin is chosen only when opening from a hidden state, so reopening a visible window
        // keeps its current skin.
        if (!IsWindowVisible())
            SetLoadingSkin();

        if (_currentLoadingMode == _loadingModes[LoadingMode.ToMatch3])
        {
            // A null hintIndx picks a random hint; the integer Random.Range excludes its upper
            // bound, so with 4 hints it returns 0 to 3. A given index must lie within Hints.
            GameObject curHint;

            //Если число не передали, то рандом
            if (hintIndx == null)
                curHint = Hints[Random.Range(0, Hints.Count)];
            else
                curHint = Hints[(int)hintIndx];

            // A null showScore leaves the hint's score setting as it is.
            if (showScore != null)
            {
                PreloaderHintElement hintElement = curHint.GetComponentInChildren<PreloaderHintElement>();
                if (hintElement)
                {
                    hintElement.SetScoreEnabledManual((bool)showScore);
                }
            }


            curHint.SetActive(true);
        }



        base.OpenWindow();
        AnimateLoadingText();

        progressBarUpdater.StartUpdater(UpdateProgressBar, 1f);
    }

    public override void OpenWindow()
    {
        OpenWindowWithHint(null);
    }

    /// <summary>
    /// A non-int parameter logs an error and still opens the window with a random hint, because
    /// levelNumber stays null.
    /// </summary>
    public override void OpenWindow(object paramsData)
    {
        int? levelNumber = null;

        if (paramsData is int)
        {
            levelNumber = (int)paramsData;
        }
        else
        {
            Debug.LogError("method expects int parameter");
        }

        OpenWindowWithHint(levelNumber);
    }




    /// <summary>
    /// Hints are turned off one second later through InvokeHelper rather than immediately.
    /// </summary>
    public override void CloseWindow()
    {
        base.CloseWindow();
        KillLoadingTween();
        HideRandomHintText();
        progressBarUpdater.StopUpdater();
        InvokeHelper.Invoke(DisableHints, 1f);

        Debug.LogError("CLOSE LOADING SCREEN AT " + Time.realtimeSinceStartup);
    }

    private void DisableHints()
    {
        for (int i = 0; i < Hints.Count; i++)
            Hints[i].SetActive(false);
    }

    /// <summary>
    /// Nothing happens when the same mode object is already current; ToMatch3 and FromMatch3 count
    /// as different. If the window is visible, the updater is started again so it reads the new
    /// mode.
    /// </summary>
    public void ChangeLoadingMode(LoadingMode loadingMode)
    {
        var newLoadingMode = _loadingModes[loadingMode];
        if (_currentLoadingMode != newLoadingMode)
        {
            _currentLoadingMode = newLoadingMode;

            //Если он в тот момент уже открыт, отображать
            if (IsWindowVisible())
            {
                AnimateLoadingText();
                progressBarUpdater.StartUpdater(UpdateProgressBar, 1f);
            }
        }
    }

    public void ShowRandomHintText()
    {
        if (!hintTextBackImage)
        {
            return;
        }

        hintTextBackImage.SetActive(true);
        string hintTextKey = hintTextKeys[Random.Range(0, hintTextKeys.Length)];
        string hintText = Language.Get(hintTextKey, "Predefined");
        hintTextElement.text = hintText;
    }

    public void HideRandomHintText()
    {
        if (hintTextBackImage)
        {
            hintTextBackImage.SetActive(false);
        }
    }

    /// <summary>
    /// On Closed, hides the progress bar's parent and the logo, shows Fruitsback and reports
    /// loading finished to GameController. Entering CloseAnimation sends the separate animation
    /// notice.
    /// </summary>
    public override void OnWindowStateChanged()
    {
        if (CurrentState == WindowState.Closed)
        {
            progressBar.transform.parent.gameObject.SetActive(false);
            logoImage.SetActive(false);
            Fruitsback.SetActive(true);
            MonoSingleton<GameController>.Instance.SceneLoadingFinished();
        }
        else if (CurrentState == WindowState.CloseAnimation)
        {
            MonoSingleton<GameController>.Instance.SceneLoadingFinishedAnim();
        }
    }

    public bool IsWindowPlayAnim()
    {
        return (CurrentState == WindowState.OpenAnimation || CurrentState == WindowState.CloseAnimation);
    }

    /// <summary>
    /// Only stops a running tween; nothing here creates a new one.
    /// </summary>
    private void AnimateLoadingText()
    {
        KillLoadingTween();
    }

    private void KillLoadingTween()
    {
        if (_loadingTextTween != null)
        {
            _loadingTextTween.Kill();
            _loadingTextTween = null;
        }
    }


    private void UpdateProgressBar()
    {
        progressBar.value = _currentLoadingMode.GetProgressValue();
        UpdateProgresText();
    }

    private void UpdateProgresText()
    {
        loadingTextElement.text = _currentLoadingMode.GetLoadingStartAnimationText();
    }
}
