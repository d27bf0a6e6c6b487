/*
 * Runs a character's idle behaviour from named sets of ActionStage read from the "settings" asset
 * bundle. A load method chooses a set (default per chapter, start game, after match3, or special)
 * and fills AvailableActions. IdleSelector then picks stages into ActionQueue, and Update runs the
 * head of the queue. One-shot sets set _ClearAfterRun, so the default set is reloaded once a stage
 * finishes or once no stage condition holds at the one-second check. _tryLoadCount limits how
 * often a failing default load is retried. Pause, Enable and Finish stop running stages and clear
 * the queue.
 */
using Assets.Scripts.Cutscene;
using CharacterSystem;
using System.Collections.Generic;
using UnityEngine;

public class MainCharacterAI : MonoBehaviour
{
    /// <summary>
    /// Keyed by stage name; AddActionStage keeps the first stage loaded under a name and skips
    /// later duplicates.
    /// </summary>
    public Dictionary<string, ActionStage> AvailableActions = new Dictionary<string, ActionStage>();
    /// <summary>
    /// The head of the list is the current action, as returned by GetCurrentAction.
    /// </summary>
    public List<ActionStage> ActionQueue = new List<ActionStage>();
    public bool MainCharacter = false;
    public bool FastGoFromCamera = false;
    public bool includeChapter = true;
    public string characterName;
    public string currentActionName;
    public bool isOutsideCharacter;
    public string startGameIdles;
    public string afterMatch3Idles;
    [Header("Control Parameters")]
    public bool AiIsRunning = false;
    public bool IsPaused = false;
    public bool IsEnabled = true;
    public bool IsEnabledInSave = true;
    private const string CONFIG_PATH = "CharacterActions";
    private const string ACTIONS_DEFAULT = "DefaultIdle";
    private const string ACTIONS_START_GAME = "AliceOnStartGame";
    private const string ACTIONS_AFTER_MATCH3 = "AliceOnReturnFromMatch3";
    private const string ACTIONS_SPECIAL = "SpecialActions";
    /// <summary>
    /// While set, Update runs this stage instead of the head of the queue.
    /// </summary>
    private ActionStage currentSpecialStage;
    /// <summary>
    /// Accumulates frame time; conditions are re-evaluated once it exceeds one second, and it then
    /// resets to zero.
    /// </summary>
    private float _conditionTimer;
    /// <summary>
    /// True for one-shot sets (start game, after match3, special), so the default set replaces them
    /// after use.
    /// </summary>
    private bool _ClearAfterRun;
    private IdleSelector _idleSelector = new IdleSelector(true);
    private Passers.PassersData _passerData;
    /// <summary>
    /// Counts failed default loads. Update retries only while it is 0, and AddRandomActionToQueue
    /// retries while it is at most 2. It is reset by the start-game, after-match3 and special
    /// loaders, but not by LoadDefaultActions.
    /// </summary>
    private int _tryLoadCount;

    public Passers.PassersData PasserData
    {
        get { return _passerData; }
        set { _passerData = value; }
    }

    public ActionStage GetCurrentAction()
    {
        return ActionQueue.Count == 0 ? null : ActionQueue[0];
    }

    public void Start()
    {
        if (!IsEnabled) return;

        // Only the main character reacts to the previous scene being "Match3Scene".
        if (MainCharacter)
        {
            switch (MonoSingleton<SceneLoader>.Instance.LastSceneName)
            {
                case "Match3Scene":
                    LoadAfterMatch3Actions();
                    break;
            }
        }
    }

    /// <summary>
    /// For fast opening of the game cache restoring will be enough
    /// </summary>
    public void RestoreFromCache()
    {
        // Replays the action sets cached for characterName, adding them to AvailableActions.
        if (MonoSingleton<GameController>.Instance && MonoSingleton<GameController>.Instance.Actions != null)
            MonoSingleton<GameController>.Instance.Actions.ReplayActions(characterName);
    }

    public bool LoadDefaultActions()
    {
        ClearActions();

        var chaperId = MonoSingleton<Assets.Scripts.Quests.QuestSystem>.Instance.CurrentChaperId;
        var path = characterName + ACTIONS_DEFAULT;
        // For example, characterName "Guard" in chapter 3 gives "GuardDefaultIdle_3", or
        // "GuardDefaultIdle" when includeChapter is false.
        path += !includeChapter ? string.Empty : "_" + chaperId;

        if (PasserData != null)
        {
            // For passers, the first idle entry in the logic collection replaces the default path
            // when a random action is allowed.
            if (PasserData.CanGetRandomAction() && PasserData.logicCollection.Collection.Count > 0)
            {
                Passers.PassersData.IdleActionData activData = PasserData.logicCollection.Collection[0];
                path = activData.name;
            }
        }

        var loadResult = AddActionStage(path);
        // Restores cached sets after the default set, so the cached stages are added to the same
        // dictionary.
        RestoreFromCache();
        _ClearAfterRun = false;

        StartIdle();
        return loadResult;
    }

    public void LoadStartGameActions()
    {
        ClearActions();
        _tryLoadCount = 0;

        // Falls back to the default set when no start-game set is named or it fails to load.
        if (string.IsNullOrEmpty(startGameIdles) || !AddActionStage(startGameIdles))
        {
            LoadDefaultActions();
            return;
        }

        _ClearAfterRun = true;
        StartIdle();
    }

    public void LoadAfterMatch3Actions()
    {
        // With no after-match3 set, the current actions are left untouched.
        if (string.IsNullOrEmpty(afterMatch3Idles))
            return;

        ClearActions();
        _tryLoadCount = 0;

        AddActionStage(afterMatch3Idles);
        _ClearAfterRun = true;
        StartIdle();
    }

    public void LoadSpecialActions(string actionName)
    {
        ClearActions();
        _tryLoadCount = 0;

        ActionQueue.Clear();

        var specialActions = !string.IsNullOrEmpty(actionName) ? actionName : characterName + ACTIONS_SPECIAL;
        // Special stages are loaded with their conditions evaluated immediately and with the
        // SpecialIdle weight.
        AddActionStage(specialActions, false, true, ActionPriorityWeight.SpecialIdle);

        _ClearAfterRun = true;
    }

    public void RunRandomSpecialAction(string actionName = null, bool force = false)
    {
        if (force)
        {
            // Forcing only drops the reference to the current special stage, so a new one can be
            // chosen; it does not stop it.
            currentSpecialStage = null;
        }

        // Does nothing while the AI is stopped or while a special stage is active, unless force is
        // set.
        if (!AiIsRunning || currentSpecialStage != null) return;

        var actionQueueCached = ActionQueue;
        var actionsCached = AvailableActions;
        LoadSpecialActions(actionName);

        AddRandomActionToQueue();
        if (ActionQueue.Count > 0)
        {
            currentSpecialStage = ActionQueue[0];
            currentSpecialStage.xmlName = actionName;
            actionQueueCached.Insert(0, currentSpecialStage);
        }

        AvailableActions = actionsCached;
        ActionQueue = actionQueueCached;

        AiIsRunning = true;
    }

    private void ClearActions()
    {
        AvailableActions.Clear();
        // Finish stops all stages and sets AiIsRunning to false, so callers must call StartIdle
        // afterwards to resume.
        Finish();
    }

    public void StartIdle()
    {
        AiIsRunning = true;
    }

    public void BreakStage()
    {
        if (ActionQueue.Count > 0)
        {
            var action = ActionQueue[0];
            if (AiIsRunning && action.IsRunning)
                action.Stop();
        }
    }

    public void Finish()
    {
        if (ActionQueue.Count > 0)
        {
            for (var i = 0; i < ActionQueue.Count; i++)
            {
                if (ActionQueue[i].IsRunning)
                    ActionQueue[i].Stop();
            }
            ActionQueue.Clear();
        }
        AiIsRunning = false;
    }

    public void Update()
    {
        if (!IsEnabled)
            return;

        currentActionName = ActionQueue.Count == 0 ? string.Empty : ActionQueue [0].Name;
        _conditionTimer += Time.deltaTime;
        // Once per second, every available stage updates its conditions; a one-shot set with no
        // valid condition reloads the defaults, unless a default load has already failed.
        if (_conditionTimer > 1.0)
        {
            var hasValidConditions = false;
            foreach (var act in AvailableActions)
            {
                if (act.Value.UpdateConditions())
                    hasValidConditions = true;

            }
            if (_ClearAfterRun && !hasValidConditions && _tryLoadCount == 0)
            {
                if (!LoadDefaultActions())
                    _tryLoadCount++;
            }
            _conditionTimer = 0;
        }

        if (AiIsRunning && !IsPaused)
        {
            var currentAction = GetCurrentAction();
            // An active special stage takes precedence over the head of the queue.
            if (currentSpecialStage != null)
            {
                currentAction = currentSpecialStage;
            }

            if (currentAction == null)
            {
                GetNextAction();
                return;
            }
            if (currentAction.IsRunning)
            {
                currentAction.Update();
                return;
            }
            else if (currentAction.IsFinished)
            {
                // A finished stage is popped, and a one-shot set is then swapped for the default
                // set.
                currentSpecialStage = null;
                if (ActionQueue.Count > 0)
                {
                    ActionQueue.RemoveAt(0);
                    if (_ClearAfterRun && _tryLoadCount == 0)
                    {
                        if (!LoadDefaultActions())
                            _tryLoadCount++;
                    }
                }
            }

            if (!currentAction.IsRunning)
                currentAction.Start();
        }
    }

    public void Pause(bool a)
    {
        // Outside characters ignore pausing entirely.
        if (isOutsideCharacter) return;

        IsPaused = a;
        // Pausing force-finishes every queued stage and empties AvailableActions, so after
        // unpausing AddRandomActionToQueue has to load the default set again.
        if (a && ActionQueue.Count > 0)
        {
            for (var i = 0; i < ActionQueue.Count; i++)
            {
                ActionQueue[i].ForceFinish();
            }
            ClearActions();
            ActionQueue.Clear();
        }
        AiIsRunning = !a;
    }

    public void Enable(bool status, bool enableInSave = false)
    {
        IsEnabled = status;
        // Enabling always marks the character as enabled in the save; disabling stores
        // enableInSave, which defaults to false.
        IsEnabledInSave = status ? status : enableInSave;
        IsPaused = !status;

        if (!status && ActionQueue.Count > 0)
        {
            for (var i = 0; i < ActionQueue.Count; i++)
            {
                if (ActionQueue[i].IsRunning)
                    ActionQueue[i].Stop();
            }
            ActionQueue.Clear();
        }
        AiIsRunning = status;
    }

    private void GetNextAction()
    {
        if (ActionQueue.Count == 0)
            AddRandomActionToQueue();

        // Starts the head of the queue only if it is not already running.
        if (ActionQueue.Count > 0 && !GetCurrentAction().IsRunning)
            ActionQueue[0].Start();
    }

    private void AddRandomActionToQueue()
    {
        // Loads the default set when nothing is available, allowing up to three failed attempts
        // (counts 0, 1 and 2).
        if (AvailableActions.Count == 0 && _tryLoadCount <= 2)
        {
            if (!LoadDefaultActions())
            {
                _tryLoadCount++;
                return;
            }
        }

        // IdleSelector chooses the stage; when it returns null, the queue stays empty and the next
        // Update tries again.
        var stage = _idleSelector.SelectIdle(AvailableActions);
        if (stage != null)
            ActionQueue.Add(stage);
    }

    public void RemoveActionsStage(string name)
    {
        if (AvailableActions.ContainsKey(name))
            AvailableActions.Remove(name);
    }

    public bool AddActionStage(string path, bool cache = false, bool checkConditions = false, ActionPriorityWeight actionPriorityWeight = ActionPriorityWeight.Default)
    {
        var actionStage = ReadActionStagesSc(path, null, actionPriorityWeight);
        if (actionStage == null)
            return false;

        for (var i = 0; i < actionStage.Count; i++)
        {
            var stage = actionStage[i];
            var stageName = stage.Name;
            if (checkConditions)
            {
                // Each condition is updated and its state read, so the stage starts with fresh
                // condition values; the returned state is not used.
                for (var j = 0; j < stage.Conditions.Count; j++)
                {
                    stage.Conditions[j].Update();
                    stage.Conditions[j].GetState();
                }
            }

            if (!AvailableActions.ContainsKey(stageName))
                AvailableActions.Add(stageName, stage);
        }

        if (cache)
        {
            // Caching records the path in the action pool, so RestoreFromCache can replay it
            // later.
            MonoSingleton<GameController>.Instance.Actions.AddActionsToPool(characterName, path);
        }

        return true;
    }

    private List<ActionStage> ReadActionStagesSc(string path, BuildingActionData buActData = null, ActionPriorityWeight actionWeight = ActionPriorityWeight.Default)
    {
        // A missing asset returns null, which makes AddActionStage return false; an asset with no
        // stages gives an empty list, which counts as success.
        var doc = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<StageNode>("settings", path);

        if (doc != null)
        {
            var list = new List<ActionStage>();

            for (var stagesId = 0; stagesId < doc.stages.Count; stagesId++)
            {
                var stageTag = doc.stages[stagesId];
                var _actionStage = new ActionStage
                {
                    xmlName = stageTag.stageName,
                    BaseWeight = stageTag.weight
                };

                var stage = _actionStage;

                if (buActData != null)
                {
                    stage.BActionData = buActData;
                }

                // Only stages whose actions are read successfully are kept, and each kept stage is
                // marked as character-owned.
                if (stage.ReadActions(stageTag, null, stage.xmlName, actionWeight))
                {
                    stage.Owner = ActionStage.StageType.Character;
                    list.Add(stage);
                }
            }
            return list;

        }
        return null;
    }
}
