using UnityEngine;

public class DestroyStep : MonoBehaviour 
{
    [ContextMenu("Clean")]
    void Clean()
    {
        // Index 0 is the root. Incrementing i inside the loop deletes every second transform from
        // index 1; nested entries may already be destroyed.
        Transform[] steps = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 0; i < steps.Length; i++)
        {
            i++;
            DestroyImmediate(steps[i].gameObject);
        }
    }
}
