/*
 * Repairs player progress using action stages loaded from the settings asset bundle. One-time
 * fixes run only if their id is absent from SavesData.Fixes and are then recorded. Persistent
 * fixes run on every call and are never recorded. Each stage force-finishes its actions only when
 * all of its conditions hold.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Cutscene;
using UnityEngine;

public class ProgressFixator
{
    public void ApplyFixes()
    {
        var settings = ResourceManager.GetGameSettings();
        var fixes = settings.GetProgressFixes();

        foreach (var fix in fixes)
        {
            if (!IsFixApplied(fix))
            {
                var actionStages = ReadFixActionsSc(fix);
                actionStages?.ForEach(x => ProcessActionStage(x));
                // The id is recorded even if the asset was missing and nothing ran.
                ApplyFixToProgress(fix);
            }
        }

        var persFixes = settings.GetPersistantProgressFixes();

        foreach (var fix in persFixes)
        {
            var actionStages = ReadFixActionsSc(fix);
            actionStages?.ForEach(x => ProcessActionStage(x));
        }
    }

    private void ProcessActionStage(ActionStage stage)
    {
        // Conditions are refreshed before they are checked. TrueForAll on an empty list is true,
        // so a stage without conditions always runs.
        stage.Conditions.ForEach(x => x.Update());

        if (stage.Conditions.TrueForAll(x => x.GetState()))
        {
            stage.ActionQueue.ForEach(x => x.ForceFinish());
        }
    }

    private List<ActionStage> ReadFixActionsSc(string path)
    {
        // Returns null when the asset is not found. Stages whose ReadActions fails are left out.
        var newt = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<StageNode>("settings", path, true);

        if (newt != null)
        {
            var listStages = new List<ActionStage>();

            for (var index = 0; index < newt.stages.Count; ++index)
            {
                var actionStage = newt.stages[index];
                var act = new ActionStage();
                act.xmlName = actionStage.stageName;
                act.BaseWeight = actionStage.weight;
                if (act.ReadActions(actionStage, null, act.xmlName, ActionPriorityWeight.Default))
                {
                    listStages.Add(act);
                }
            }

            return listStages;
        }

        return null;
    }

    private bool IsFixApplied(string fixId)
    {
        return MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.Fixes.Contains(fixId);
    }

    private void ApplyFixToProgress(string fixId)
    {
        // The check keeps each fix id in the list only once.
        if (!MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.Fixes.Contains(fixId))
        {
            MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.SavesData.Fixes.Add(fixId);
        }
    }
}
