using UnityEngine;

/// <summary>
/// A float range for the inspector; GetRandom returns a value between min and max.
/// </summary>
[System.Serializable]
public struct MinMaxValue
{
    public float min;
    public float max;

    public float GetRandom()
    {
        return Random.Range(min, max);
    }
}
