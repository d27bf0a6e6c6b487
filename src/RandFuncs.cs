/// <summary>
/// Random picks over UnityEngine.Random.
/// </summary>
public static class RandFuncs
{
    /// <summary>
    /// An index picked with a chance proportional to its weight; the last index when the weights
    /// sum to nothing.
    /// </summary>
    public static int Sample(float[] weights)
    {
        float total = 0f;
        for (int i = 0; i < weights.Length; i++)
        {
            total += weights[i];
        }
        float roll = UnityEngine.Random.Range(0f, total);
        for (int i = 0; i < weights.Length; i++)
        {
            if (roll < weights[i])
            {
                return i;
            }
            roll -= weights[i];
        }
        return weights.Length - 1;
    }

    /// <summary>
    /// An index from 0 to count - 1.
    /// </summary>
    public static int RndRange(int count)
    {
        return UnityEngine.Random.Range(0, count);
    }
}
