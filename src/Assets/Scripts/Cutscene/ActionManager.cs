/*
 * Queues cutscene stages and runs them in order, one head stage at a time, finishing each quest
 * once its last queued stage ends. TryPlayCutscene registers a per-quest callback and starts the
 * quest, while PlayQuest loads that quest's stages and appends them to the shared _stages queue.
 * Update drives only the head stage, and OnStageDone and FinishQuest run the callback. Once the
 * queue is empty, FinishQuest raises OnQuestFinish and opens the next queued dialog.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Quests;
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// Plays the quests' cutscenes: the stages of the StageNode asset named after a quest run one
    /// after another, in the order the quests were started.
    /// </summary>
    public class ActionManager : MonoSingleton<ActionManager>
    {
        private const float SpeedupScale = 3f;

        public event Action OnQuestFinish;

        public bool IsCutSceneOpen { get; set; }

        public bool IsRunning
        {
            get { return _stages.Count > 0; }
        }

        private readonly List<ActionStage> _stages = new List<ActionStage>();
        /// <summary>
        /// Holds one pending callback per quest. A second TryPlayCutscene with a callback replaces
        /// the first, and a null callback keeps any earlier one.
        /// </summary>
        private readonly Dictionary<Quest, Action<Quest>> _callbacks = new Dictionary<Quest, Action<Quest>>();
        private bool _paused;

        protected override void Init()
        {
            base.Init();
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Starts the named quest; the callback runs once its stages have finished.
        /// </summary>
        public void TryPlayCutscene(string questName, Action<Quest> callback)
        {
            var quest = QuestSystem.Instance.GetQuestByName(questName);
            if (quest == null)
            {
                Debug.LogErrorFormat("TryPlayCutscene: no quest {0}", questName);
                return;
            }
            if (callback != null)
                _callbacks[quest] = callback;
            quest.Start(false, false, false, false);
        }

        public void PlayQuest(Quest quest)
        {
            var node = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<StageNode>("settings", quest.Id, true);
            var stages = new List<ActionStage>();
            if (node != null)
            {
                foreach (var actionNode in node.stages)
                {
                    var stage = new ActionStage { xmlName = actionNode.stageName, Owner = ActionStage.StageType.Quest, PauseCharacters = true };
                    if (stage.ReadActions(actionNode, quest, actionNode.stageName))
                        stages.Add(stage);
                }
            }
            if (stages.Count == 0)
            {
                // A quest without stages is done as soon as it starts.
                GameController.Instance.QuestCompleted(quest);
                FinishQuest(quest);
                return;
            }
            bool wasRunning = IsRunning;
            _stages.AddRange(stages);
            // Only an idle queue starts its new head here; otherwise the new stages wait behind
            // those already queued.
            if (!wasRunning)
                _stages[0].Start();
        }

        private void Update()
        {
            if (_paused || _stages.Count == 0)
                return;
            var stage = _stages[0];
            // A head stage that has not started is started here. If Start refuses, the stage is
            // stopped, and the Update and finish check below still run on it.
            if (!stage.IsRunning && !stage.IsFinished && !stage.Start())
                stage.Stop();
            stage.Update();
            if (!stage.IsFinished)
                return;
            // The stage leaves the queue before OnStageDone, so the check for other stages of the
            // same quest sees only the rest of the queue.
            _stages.RemoveAt(0);
            OnStageDone(stage);
            if (_stages.Count > 0)
                _stages[0].Start();
        }

        private void OnStageDone(ActionStage stage)
        {
            // A quest ends when its last queued stage does. Example: with stages A1, A2 and B1
            // queued, quest A finishes only after A2.
            if (stage.ParentQuest != null && !_stages.Exists(x => x.ParentQuest == stage.ParentQuest))
                FinishQuest(stage.ParentQuest);
        }

        private void FinishQuest(Quest quest)
        {
            Action<Quest> callback;
            if (_callbacks.TryGetValue(quest, out callback))
            {
                // The callback is removed before the call, so it runs once even if it starts
                // another cutscene for the same quest.
                _callbacks.Remove(quest);
                callback(quest);
            }
            if (!IsRunning && OnQuestFinish != null)
                OnQuestFinish();
            // Dialogs queued while the actions ran (the dialog queue waits for them) open now.
            if (!IsRunning)
                ManagerLocator.Get<IDialogManager>().OpenNextDialogInQueue();
        }

        /// <summary>
        /// Force-finishes every queued stage at once, as GameController does to pass quests.
        /// </summary>
        public void PassAllStagesImmediately()
        {
            while (_stages.Count > 0)
            {
                var stage = _stages[0];
                _stages.RemoveAt(0);
                // Each stage is force-finished, stopped, and then its quest is finished, in queue
                // order, so callbacks run as they do in normal play.
                stage.ForceFinish();
                stage.Stop();
                OnStageDone(stage);
            }
        }

        public void Stop(bool clearCallbacks)
        {
            // Stops and drops every stage without finishing their quests, so no callback or
            // OnQuestFinish fires. Callbacks that are kept wait for a later finish.
            foreach (var stage in _stages)
                stage.Stop();
            _stages.Clear();
            if (clearCallbacks)
                _callbacks.Clear();
        }

        public void Pause(bool pause)
        {
            _paused = pause;
        }

        public void SetSpeedupEnabled(bool enabled)
        {
            // Sets the global Time.timeScale, so everything driven by scaled time runs three times
            // faster, not only the cutscene.
            Time.timeScale = enabled ? SpeedupScale : 1f;
        }

        public void ApplyFixes()
        {
            new ProgressFixator().ApplyFixes();
        }
    }
}
