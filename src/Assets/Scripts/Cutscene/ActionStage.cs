/*
 * Runs a queue of ScActionBase actions, gated by ScConditionBase conditions. ReadActions fills
 * both lists from an ActionNode, and Start marks the stage running. Update is then called
 * repeatedly; each call advances running or detached actions, removes one completed action or
 * starts waiting ones, and calls Stop once the queue is empty. Stop and ForceFinish finish
 * whatever is left and empty the queue. For quest-owned stages with PauseCharacters, Start pauses
 * every character's AI and Stop resumes them. UpdateConditions turns BaseWeight into the Weight
 * that IdleSelector uses to choose between stages.
 */
using System.Collections.Generic;
using CharacterSystem;
using Assets.Scripts.Quests;

namespace Assets.Scripts.Cutscene
{
    public class ActionStage
    {
        /// <summary>
        /// Only Quest stages pause or resume characters and turn off the ActionManager speedup.
        /// </summary>
        public enum StageType
        {
            Quest,
            Character
        }

        // Public properties
        public List<ScActionBase> ActionQueue = new List<ScActionBase>();
        public List<ScConditionBase> Conditions = new List<ScConditionBase>();
        public Quest ParentQuest = null;
        public bool IsRunning = false;
        public bool IsFinished = false;
        public string Name;
        public string xmlName;
        public StageType Owner;

        /// <summary>
        /// BaseWeight is the configured weight; Weight is recomputed from it by UpdateConditions on
        /// each check.
        /// </summary>
        public int BaseWeight;
        public int Weight;
        
        public BuildingActionData BActionData;
        public ActionPriority Priority;
        public bool PauseCharacters { get; set; }

        /// <summary>
        /// Resets this stage's actions to Waiting, then returns a copy whose new list holds the
        /// same action objects, so the copy and the original share action state. Conditions,
        /// weights, Priority, BActionData, xmlName and PauseCharacters are not copied and take
        /// their defaults.
        /// </summary>
        public ActionStage Duplicate()
        {
            Reset();
            var stage = new ActionStage()
            {
                ActionQueue = new List<ScActionBase>(ActionQueue), 
                ParentQuest = ParentQuest,
                IsRunning = IsRunning,
                IsFinished = IsFinished,
                Name = Name,
                Owner = Owner
            };
            return stage;
        }

        public void Reset()
        {
            foreach (var scActionBase in ActionQueue)
            {
                scActionBase.CurrentState = ScActionBase.State.Waiting;            
            }
        }

        /// <summary>
        /// Appends to the lists without clearing them. Each action node becomes an action via
        /// GetAction(parent) and is set to Waiting with the given weight, and each condition node
        /// goes to Conditions. Nodes of any other type are skipped. An inactive node adds nothing,
        /// and the return value tells whether the node was active.
        /// </summary>
        public bool ReadActions(ActionNode stage, Quest parent, string name, ActionPriorityWeight actionWeight = ActionPriorityWeight.Default)
        {
            Name = name;
            ParentQuest = parent;

            if (stage.isActive)
            {
                for (int i = 0; i < stage.actions.Count; i++)
                {
                    if (stage.actions[i] is ScActionBase)
                    {
                        var action = ((ScActionBase)stage.actions[i]).GetAction(parent);
                        
                        action.CurrentState = ScActionBase.State.Waiting;
                        action.ActionWeight = actionWeight;
                        ActionQueue.Add(action);
                    }
                    else if (stage.actions[i] is ScConditionBase)
                    {
                        var action = ((ScConditionBase)stage.actions[i]).GetActionCondition();
                        Conditions.Add(action);
                    }
                }
            }
            return stage.isActive;
        }

        /// <summary>
        /// Returns false and leaves the stage idle when there are no actions to run.
        /// </summary>
        public bool Start()
        {
            if (ActionQueue.Count > 0)
            {
                IsRunning = true;
                IsFinished = false;

                if (PauseCharacters && Owner == StageType.Quest)
                {
                    var list = new List<BaseCharacter>(MonoSingleton<GameController>.Instance.Characters.GetAllCharacters().Count);
                    foreach (var character in MonoSingleton<GameController>.Instance.Characters.GetAllCharactersSafe(list))
                    {
                        if (character != null && character.CharacterAI != null)
                        {
                            character.CharacterAI.Pause(true);
                        }
                    }
                    list.Clear();
                }
                
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finishes every action still running or detached, empties the queue and marks the stage
        /// finished; it always returns true.
        /// </summary>
        public bool Stop()
        {
            if (ActionQueue.Count > 0)
            {
                for (int i = 0; i < ActionQueue.Count; i++)
                {
                    if (ActionQueue[i].IsRunningOrDetached())
                    {
                        ActionQueue[i].Finish();
                    }
                }
            }
            
            ActionQueue.Clear();

            IsRunning = false;
            IsFinished = true;
			
            // Undoes the pause done in Start and also turns off the ActionManager speedup.
            if (PauseCharacters && Owner == StageType.Quest)
            {
                MonoSingleton<ActionManager>.Instance.SetSpeedupEnabled(false);
                foreach (var character in MonoSingleton<GameController>.Instance.Characters.GetAllCharacters())
                {
                    if (character.Value != null && character.Value.CharacterAI != null)
                    {
                        character.Value.CharacterAI.Pause(false);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Running actions get Finish and all others get ForceFinish. Unlike Stop, it leaves
        /// IsRunning and IsFinished unchanged and does not unpause characters.
        /// </summary>
        public void ForceFinish()
        {
            if (Owner == StageType.Quest)
            {
                MonoSingleton<ActionManager>.Instance.SetSpeedupEnabled(false);
            }
            if (ActionQueue.Count > 0)
            {
                for (int i = 0; i < ActionQueue.Count; i++)
                {
                    if (ActionQueue[i].IsRunning())
                    {
                        ActionQueue[i].Finish();
                    }
                    else
                    {
                        ActionQueue[i].ForceFinish();
                    }
                }
            }
            ActionQueue.Clear();
        }
		
		/// <summary>
		/// A BaseWeight below 1 returns false and leaves Weight as it was, and values above 10 are
		/// clamped to 10. Conditions are updated in order, and the first false one sets Weight to 0
		/// and stops, so later conditions are not updated on that call. Example: BaseWeight 15 with
		/// every condition true gives Weight 10 and true.
		/// </summary>
		public bool UpdateConditions()
        {
            if (BaseWeight < 1)
                return false;

            if (BaseWeight > 10)
                BaseWeight = 10;

            Weight = BaseWeight;
            for (int i = 0; i < Conditions.Count; ++i)
            {
                var condition = Conditions[i];
                condition.Update();
                if (condition.GetState() == false)
                {
                    Weight = 0;
                    return false;
                }
            }

            return true;
		}

        public void Update()
        {
            if (!IsRunning)
                return;

            // Set when any action is still in the Running state after its update; while it is set,
            // no waiting action is started on this call.
            bool hasRunningBefore = false;

            // A running stage whose queue has emptied ends through Stop.
            if (ActionQueue.Count == 0)
            {
                Stop();
                return;
            }

            for (int i = 0; i < ActionQueue.Count; i++)
            {
                if (ActionQueue[i].IsRunningOrDetached())
                {
                    ActionQueue[i].Update();
                    if (ActionQueue[i].IsRunning())
                    {
                        hasRunningBefore = true;
                    }
                }
            }

            // At most one completed action is removed per call. It is reset to Waiting, and the
            // method returns at once, so the index shift from RemoveAt never affects this loop.
            for (int i = 0; i < ActionQueue.Count; i++)
            {
                if (ActionQueue[i].IsCompleted())
                {
                    ActionQueue[i].CurrentState = ScActionBase.State.Waiting;
                    ActionQueue.RemoveAt(i);
                    return;
                }
                else if (ActionQueue[i].IsWaiting() && !hasRunningBefore)
                {
                    ActionQueue[i].Start();

                    if (!ActionQueue[i].DoNotWaitForFinish)
                    {
                        return;
                    }
                }
            }
        }
    }
}
