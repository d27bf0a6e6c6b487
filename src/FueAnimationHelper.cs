/*
 * Asset that decides which mechanic-tutorial animations apply to the current level.
 * ReadLevelMechanics stores the mechanics collected from the loaded level's field data.
 * GetAnimsToSpawn filters the configured animations against that stored list, so the mechanics
 * must be read for the current level first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DTOs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Match3Engine;
using DG.Tweening;

[CreateAssetMenu(fileName = "FueAnimationHelper", menuName = "ScriptableObject/FueAnimationHelper")]
public class FueAnimationHelper : ScriptableObject
{
    public List<Match3FUEAnimElement> anims;
    private List<string> CurrentlevelMechanics = new List<string>();

    /// <summary>
    /// Keeps the configured order and adds each animation at most once, as soon as any one of its
    /// mechanic names matches. With no stored mechanics the result is empty.
    /// </summary>
    public List<Match3FUEAnimElement> GetAnimsToSpawn()
    {
        List<Match3FUEAnimElement> availableAnims = new List<Match3FUEAnimElement>();
        for (var i = 0; i < anims.Count; i++)
        {
            for (var j = 0; j < CurrentlevelMechanics.Count; j++)
            {
                if (anims[i].mechanicNames.Contains(CurrentlevelMechanics[j]))
                {
                    availableAnims.Add(anims[i]);
                    break;
                }
            }
            
        }
        return availableAnims;
    }

    public int GetLevelMechanicsCountToShow()
    {
        ReadLevelMechanics();
        var animListCount = GetAnimsToSpawn().Count;

        // With no matching animations, 1 stands for the tournament card when the user qualifies
        // for tournaments; otherwise the count is 0.
        if (animListCount < 1)
        {
            return MonoSingleton<GameController>.Instance.IsUserReadyForTournaments() ? 1 : 0;
        }

        return animListCount;
    }
    
    public void ReadLevelMechanics()
    {
        MechanicsCollector newCollector = new MechanicsCollector();
        newCollector.CollectMechanics(MonoSingleton<LevelLoadController>.Instance.currFieldData);
        CurrentlevelMechanics = newCollector.GetMechanics();
    }
}
