using Assets.Scripts.Core;
using Match3Engine;
using Match3Level;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The levels of one match-3 type: the plain levels count in the progress block, the other types
/// (with their promo) in the save's match-3 block. It starts, ends and quits that type's levels.
/// </summary>
[CreateAssetMenu(fileName = "Match3Manager", menuName = "Scriptable Objects/Match3 Manager")]
public class Match3Manager : ScriptableObject, IMatch3Manager
{
    [SerializeField]
    private Match3Type _type;
    [SerializeField]
    private string _promoType;

    public Match3Type Type => _type;

    private static SavesData Saves => StorageController.Instance.SavesData;

    public void AddMatch3Level()
    {
        if (_type == Match3Type.Default)
        {
            ProgressData progress = StorageController.Instance.Progress;
            progress.Match3Level++;
            progress.M3LevelReached = Mathf.Max(progress.M3LevelReached, progress.Match3Level);
            MonoSingleton<GameController>.Instance.AddBoostersReward();
            return;
        }
        GetMatch3Data(_type, _promoType).level++;
    }

    public AdditionalMatch3Data GetMatch3Data(Match3Type type, string promoType)
    {
        return Saves.Match3Block.GetMatch3Data(type, promoType);
    }

    public int GetMatch3Level()
    {
        return _type == Match3Type.Default ? StorageController.Instance.Progress.Match3Level : GetMatch3Data(_type, _promoType).level;
    }

    public bool IsMatch3LevelWasStarted()
    {
        return Saves.Match3Block.LevelStarted;
    }

    public void Match3LevelStarted(bool started)
    {
        Saves.Match3Block.SetMatch3LevelStarted(started);
        StorageController.Instance.SaveAll(true);
    }

    public void QuitMatch3Level()
    {
        MonoSingleton<LevelLoadController>.Instance.CurrSequenceLength = 0;
        MonoSingleton<SceneLoader>.Instance.LoadGardenScene();
    }

    /// <summary>
    /// Credits the level's coins and its key (one a won level, shown by the completion dialog),
    /// moves on to the next level and tells the game units (events count it); the caller saves.
    /// </summary>
    public void CompleteMatch3Level(LevelFinishData data)
    {
        ICrossCurrencyManager currency = MonoSingleton<GameController>.Instance.CurrencyGetter;
        data.addKeys = 1;
        currency.FindForCoins().AddCoins(data.coins, true, true, false);
        currency.FindForKeys().AddKeys(data.addKeys, true, false);
        ProgressData progress = StorageController.Instance.Progress;
        progress.WinningStreak++;
        progress.LosingStreak = 0;
        int level = LevelLoadController.CurrentLevel;
        AddMatch3Level();
        // The level moves past the one just won before the units are told of it.
        LevelLoadController.CurrentLevel = GetMatch3Level();
        MonoSingleton<GameController>.Instance.RaiseEvent(new LevelCompletedEventArgs
        {
            eventType = GameEventType.LevelCompleted,
            type = MonoSingleton<LevelLoadController>.Instance.Match3LevelType,
            id = level,
            isCompleted = true
        });
    }

    /// <summary>
    /// A level lost (or left) while started: the streaks turn and a life is taken unless lives are infinite.
    /// </summary>
    public void LoseMatch3Level(string type = "")
    {
        ProgressData progress = StorageController.Instance.Progress;
        progress.WinningStreak = 0;
        progress.LosingStreak++;
        if (_type == Match3Type.Default)
        {
            Saves.Match3Block.DefaultLevelLosingStreak++;
        }
        MonoSingleton<GameController>.Instance.TrySubstractHeart(type);
        Match3LevelStarted(false);
    }

    public string GetCurrentLevelID(int levelNum)
    {
        LevelBalance balance = MonoSingleton<LevelLoadController>.Instance.GetLevelBalance(levelNum);
        return balance != null ? balance.levelId : null;
    }

    public void InitKey(GameObject key)
    {
        key.SetActive(true);
    }

    public void InitCurrency(float duration, UI.Window.SpaunSettings spaunSettings)
    {
        spaunSettings.CurrentGO.SetActive(true);
    }

    public void LoadCurrentBG(Sprite currentSprite, GameObject back)
    {
        back.GetComponent<Image>().sprite = currentSprite;
    }

    public void InitView(GameObject infinityIcon, TMP_Text levelNum, int data)
    {
        infinityIcon.SetActive(_type == Match3Type.Infinity);
        levelNum.text = data.ToString();
    }

    public void ShowStartWindow()
    {
        ManagerLocator.Get<IDialogManager>().GetStaticDialog<Match3LevelDialog>(UIConstants.DIALOG_TASK_FOR_LEVEL_ADVANCED).OpenWindow(WindowType.Default);
    }

    public void LoadCurrentLevel()
    {
        LevelLoadController.Match3Type = _type;
        LevelLoadController.PromoType = _promoType;
        var controller = MonoSingleton<LevelLoadController>.Instance;
        controller.LoadLevel(controller.CurrSequenceLength > 0 ? LevelLoadController.CurrentLevel : GetMatch3Level());
        Match3LevelStarted(true);
    }

    public void FinishInitLevel()
    {
        MonoSingleton<SceneLoader>.Instance.LoadGardenScene();
    }
}
