using System.Collections.Generic;
using Assets.Scripts.Quests;
using UnityEngine;

/// <summary>
/// Runs the animals placed in the garden scene: they move while spawning is on and the system is
/// not paused (a cutscene or the match-3 scene pauses it), and leave the list when removed.
/// </summary>
public class AnimalsController : MonoSingleton<AnimalsController>
{
    private readonly List<BaseAnimalAI> _animals = new List<BaseAnimalAI>();
    private bool _spawnEnabled;
    private bool _paused;

    public void Initialize()
    {
        _animals.Clear();
        _animals.AddRange(FindObjectsOfType<BaseAnimalAI>());
        var settings = AssetBundlesLoader.Instance.GetBundleAssetByName<AnimalsDataBase>("settings", Constants.PATH_TO_ANIMALS_SETTINGS);
        foreach (var animal in _animals)
        {
            var bird = animal as BirdMovementAI;
            if (bird != null && settings != null)
                bird.BehaviourMotion = new List<float>(settings.birdMovementTypes);
        }
        _paused = false;
        _spawnEnabled = QuestSystem.Instance.IsQuestCompleted("L1D3Q8BirdSeeder");
        UpdateAnimals();
    }

    public void SpamAnimals(bool enable)
    {
        _spawnEnabled = enable;
        UpdateAnimals();
    }

    public void PauseSystem(bool pause)
    {
        _paused = pause;
        UpdateAnimals();
    }

    public void OnRemoveAnimalFromScene(BaseAnimalAI animal)
    {
        _animals.Remove(animal);
    }

    private void UpdateAnimals()
    {
        bool run = _spawnEnabled && !_paused;
        foreach (var animal in _animals)
        {
            var bird = animal as BirdMovementAI;
            if (bird != null && run && !bird.isAIRunning)
                bird.ActivateMovementAI(true);
            else
                animal.isAIRunning = run;
        }
    }
}
