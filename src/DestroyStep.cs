using UnityEngine;

public class DestroyStep : MonoBehaviour 
{
    [ContextMenu("Clean")]
    void Clean()
    {
        // Index 0 is the root. The loop deletes every transform from
        // index 1; nested entries may already be destroyed and are passed over.
        Transform[] steps = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 1; i < steps.Length; i++)
        {
            if (steps[i] != null)
            DestroyImmediate(steps[i].gameObject);
        }
    }
}
