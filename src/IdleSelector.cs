/*
 * Picks a random idle ActionStage from a dictionary, weighted by each stage's Weight and limited
 * to the highest priority present. It can avoid repeating the last pick, and it returns a
 * duplicate of the chosen stage.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using UnityEngine;

public class IdleSelector
{
    private readonly List<string> _keys = new List<string>();
    private readonly bool _dontRepeatIdles;
    private string _lastIdleKey;

    public IdleSelector(bool dontRepeatIdles)
    {
        _dontRepeatIdles = dontRepeatIdles;
    }
    
    /// <summary>
    /// Each stage's conditions are updated first, and stages whose Weight is below 1 are dropped.
    /// Only the highest Priority value, never below 0, competes, and each key is added Weight
    /// times, so its chance is proportional to its weight. Example: A with weight 3 and B with
    /// weight 1 at the same priority gives A a 3 in 4 chance. Returns null when nothing qualifies.
    /// </summary>
    public ActionStage SelectIdle(IDictionary<string, ActionStage> _idles)
    {
        var curPriority = 0;
        _keys.Clear();
        foreach (var kv in _idles)
        {
            kv.Value.UpdateConditions();
            if (kv.Value.Weight < 1)
            {
                continue;
            }
            int priority = (int)kv.Value.Priority;
            if (priority < curPriority)
            {
                continue;
            }

            if (priority > curPriority)
            {
                _keys.Clear();
                curPriority = priority;
            }

            for (var i = 0; i < kv.Value.Weight; i++)
            {
                _keys.Add(kv.Key);
            }
        }

        if (_keys.Count == 0)
        {
            return null;
        }
        
        // The last pick is removed only when another key remains, so a lone candidate can still
        // repeat.
        if (_dontRepeatIdles && !string.IsNullOrEmpty(_lastIdleKey) && _keys.Any(x => !_lastIdleKey.Equals(x)))
        {
            _keys.RemoveAll(x => _lastIdleKey.Equals(x));
        }
        
        var randIndex = Random.Range(0, _keys.Count);
        _lastIdleKey = _keys[randIndex];
        // Duplicate also resets the stored stage's actions to Waiting before copying.
        return _idles[_lastIdleKey].Duplicate();
    }
}
