/*
 * On opening, shows the player's current match-3 level; the play button closes the window and asks
 * the scene loader to start match-3.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIMatch3StartWindow : UIBaseWindow
{
    public RectTransform TasksListContainer;
    public GameObject    TaskElevent;
    public TMP_Text      MatchLevelCountText;
    public Button        ButtonPlay;

    protected override void CreateWindow()
    {
        base.CreateWindow();
        // Registered once in CreateWindow rather than in OpenWindow, so reopening the window does
        // not stack listeners.
        ButtonPlay.onClick.AddListener(OnButtonPlayClick);
    }

    public override void OpenWindow()
    {
        base.OpenWindow();
        MatchLevelCountText.text = MonoSingleton<GameController>.Instance.CurrentMatch3Getter.GetMatch3Level().ToString();
    }

    private void AddTaskElement()
    {
        UIMatch3TaskElement Task = Instantiate(TaskElevent.gameObject).GetComponent<UIMatch3TaskElement>();
        Task.transform.SetParent(TasksListContainer, false);
        Task.SetTask("apple", "Collect apple");
    }

    public void OnButtonPlayClick()
    {
        CloseWindow();
        MonoSingleton<SceneLoader>.Instance.TryStartMatch3();
    }
}
