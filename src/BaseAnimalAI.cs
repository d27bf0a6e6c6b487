using UnityEngine;

/// <summary>
/// Base of the animals' AIs: runs while isAIRunning and leaves the scene through RemoveAnimal.
/// </summary>
public class BaseAnimalAI : MonoBehaviour
{
    public bool isAIRunning;

    protected virtual void RemoveAnimal()
    {
        if (AnimalsController.HasInstance)
        {
            AnimalsController.Instance.OnRemoveAnimalFromScene(this);
        }
        Destroy(gameObject);
    }
}
