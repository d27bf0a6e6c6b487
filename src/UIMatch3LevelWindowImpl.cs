/*
 * Asset that picks, per WindowType, which IBaseTypeWindow handles the level window, and sends each
 * window call to that current handler. InitUI chooses the handler and clears selected boosters.
 * GetCurrent falls back to the Default entry when no handler has been chosen yet.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[CreateAssetMenu(fileName = "Match3LevelWindowSO", menuName = "UI/Match3LevelWindowSO")]
public class UIMatch3LevelWindowImpl : ScriptableObject,IMatch3Window
{
    [SerializeField]
    private List<Models> match3TypeWindow;


    [SerializeField, Validate(typeof(IBaseTypeWindow))]
    private ScriptableObject Current;

    public void InitUI(WindowType type)
    {
        // Needs an entry for the requested type in match3TypeWindow. The match replaces any
        // earlier Current.
        Current = match3TypeWindow.Find(x => x.Type == type).Window;
        if (MonoSingleton<GameController>.HasInstance)
        {
            MonoSingleton<GameController>.Instance.ClearSelectedBoosters();
        }
    }

    private IBaseTypeWindow GetCurrent()
    {
        // The fallback runs only while Current is null, so a handler set by InitUI is kept.
        if (Current == null)
        {
            Current = match3TypeWindow.Find(it => it.Type == WindowType.Default).Window;
        }
        return Current as IBaseTypeWindow;
    }

    public void CreateMatch3Window(GameObject levelTaskTemplate, RectTransform levelTasksContainer)
    {
        // Old task rows are removed before the current handler builds new ones in the same
        // container.
        foreach (Transform child in levelTasksContainer)
        {
            Destroy(child.gameObject);
        }
        
        GetCurrent().CreateWindow(levelTaskTemplate, levelTasksContainer);
    }

    public void OnWindowClose()
    {
        GetCurrent().OnWindowClose();
    }

    public void UpdateWindow(UIBuyBoostersPanel buyBoostersPanel, TMP_Text startButtonTextElement, TMP_Text titleTextElement, GameObject infinityIcon)
    {
        GetCurrent().UpdateUI(buyBoostersPanel, startButtonTextElement, titleTextElement, infinityIcon);
    }

    public void StartOpenWindow(Match3LevelDialog uIMatch3LevelWindow)
    {
        GetCurrent().OnOpenWindow(uIMatch3LevelWindow);
    }

    public void OnPlayButtonClick(Match3LevelDialog uIMatch3LevelWindow)
    {
        GetCurrent().PlayButtonClick(uIMatch3LevelWindow);
    }
}
