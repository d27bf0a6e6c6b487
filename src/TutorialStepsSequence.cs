using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A tutorial funnel sent to analytics under its id: the nodes that map levels, match-3 FUEs,
/// quests and custom events to step numbers.
/// </summary>
[Serializable]
public class TutorialStepsSequence
{
    [SerializeField] private string _id;
    [SerializeField] private List<Match3LevelTutorialStepsNode> _levelNodes = new List<Match3LevelTutorialStepsNode>();
    [SerializeField] private List<Match3FUETutorialStepsNode> _match3FueNodes = new List<Match3FUETutorialStepsNode>();
    [SerializeField] private List<QuestTutorialStepsNode> _questNodes = new List<QuestTutorialStepsNode>();
    [SerializeField] private List<CustomTutorialStepNode> _customNodes = new List<CustomTutorialStepNode>();

    public string Id
    {
        get { return _id; }
    }

    /// <summary>
    /// The first node of type T that matches, or null.
    /// </summary>
    public T GetNode<T>(Predicate<T> match) where T : class
    {
        return GetNodes().OfType<T>().FirstOrDefault(x => match(x));
    }

    private IEnumerable<object> GetNodes()
    {
        foreach (var list in new System.Collections.IEnumerable[] { _levelNodes, _match3FueNodes, _questNodes, _customNodes })
        {
            if (list == null)
            {
                continue;
            }
            foreach (var node in list)
            {
                if (node != null)
                {
                    yield return node;
                }
            }
        }
    }
}
