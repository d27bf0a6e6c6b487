/*
 * Bit test: the mask contains the layer if OR-ing in 1 << layer changes nothing; layer 3 is bit
 * value 8.
 */
using UnityEngine;

public static class UnityExtensions
{
    public static bool Contains(this LayerMask mask, int layer)
    {
        return mask == (mask | (1 << layer));
    }
}
