/*
 * Save entry that stores the booster type as an int and casts it back.
 */
using System;

[Serializable]
public class BoostsV3SaveItem
{
    public int Type;
    public int Count;

    public BoosterType GetBoosterType()
    {
        return (BoosterType)Type;
    }
}
