/*
 * Editor context-menu tools that spread the active descendants of this object along x, y and z.
 * They can also reset those offsets, reset sorting order and reverse sibling order.
 * GetComponentsInChildren puts this object at index 0, so every loop starts at 1 and leaves the
 * root in place.
 */
using UnityEngine;

public class ZStep : MonoBehaviour
{
    public float zStep = 0.015f;

    public float xStep;
    public float yStep;

   [ContextMenu("ResetSortLayer")]
   void ResetSortLayer()
    {
        // Without the includeInactive flag, only active renderers get their sorting order reset to
        // 0.
        SpriteRenderer[] spRen = GetComponentsInChildren<SpriteRenderer>();
        foreach (var spr in spRen)
        {
            spr.sortingOrder = 0;
        }
    }

    public bool onlyZ;

    private Transform[] stepsObj;

    [ContextMenu("Fill Steps")]
    public void Step()
    {
        // When onlyZ is set, only depth changes and xStep and yStep are ignored.
        if (onlyZ)
        {
            float z = 0;

            stepsObj = gameObject.GetComponentsInChildren<Transform>();
            for (int i = 1; i <= stepsObj.Length - 1; i++)
            {
                // Offsets add to the current position. With zStep 0.015, the first descendant
                // moves 0, the second 0.015 and the third 0.03. Running Step twice doubles the
                // offsets unless a reset runs in between.
                stepsObj[i].localPosition =
                    new Vector3(stepsObj[i].localPosition.x, stepsObj[i].localPosition.y, stepsObj[i].localPosition.z + z);
                z = z + zStep;
            }
        }
        else
        {
            float z = 0;
            float y = 0;
            float x = 0;

            stepsObj = gameObject.GetComponentsInChildren<Transform>();
            for (int i = 1; i <= stepsObj.Length - 1; i++)
            {
                // The same running offsets as the z-only branch, applied to x, y and z together.
                // Each descendant moves one more step than the one before it.
                stepsObj[i].localPosition =
                    new Vector3(stepsObj[i].localPosition.x + x, stepsObj[i].localPosition.y + y, stepsObj[i].localPosition.z + z);
                z = z + zStep;
                y = y + yStep;
                x = x + xStep;
            }
        }
    }

    [ContextMenu("Reset Pozition")]
    public void ResetPozition()
    {
        stepsObj = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 1; i <= stepsObj.Length - 1; i++)
        {
            // Sets the whole local position to zero, so offsets placed by hand are lost as well as
            // those from Step.
            stepsObj[i].localPosition = new Vector3(0, 0, 0);
        }
    }
    [ContextMenu("Reset Z Pozition")]
    public void ResetZpozition()
    {
        stepsObj = gameObject.GetComponentsInChildren<Transform>();
        for (int i = 1; i < stepsObj.Length; i++)
        {
            // Clears depth only and keeps x and y, undoing the z part of Step.
            stepsObj[i].localPosition = new Vector3(stepsObj[i].localPosition.x, stepsObj[i].localPosition.y, 0);
        }
    }


    [ContextMenu("ReverseObject")]
    void ReverseObject()
    {
        Transform[] tr = GetComponentsInChildren<Transform>();
        int z = 1;
        // Walks descendants from last to index 1 and gives each an increasing sibling index
        // starting at 1. The index applies within each object's own parent.
        for (int i = tr.Length - 1; i > 0; i--)
        {
            tr[i].SetSiblingIndex(z);
            z++;
        }
    }
}
