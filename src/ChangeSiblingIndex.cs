/*
 * Editor action that reverses the sibling order of the objects that have SpriteRenderers, walking
 * them from last found to first.
 */
using UnityEngine;

public class ChangeSiblingIndex : MonoBehaviour
{
    SpriteRenderer[] go;

    [ContextMenu("SetNewIndex")]
    void ChangeIndex()
    {
        go = GetComponentsInChildren<SpriteRenderer>(true);
        int z = 0;
        // Trace for flat children A, B, C: C goes to 0 (C, A, B), then B to 1 (C, B, A), then A to
        // 2, leaving C, B, A.
        for (int i = go.Length - 1; i >= 0; i--)
        {
            go[i].gameObject.transform.SetSiblingIndex(z);
            z++;
        }
    }


}
