/*
 * Serializable save entry pairing a booster type with its count.
 */
using System;

[Serializable]
public class BoostersSaveItem
{
    public BoosterType Type;
    public int Count;
}
