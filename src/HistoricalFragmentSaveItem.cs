/*
 * Serializable record holding a single historical fragment number in id.
 */
using System;

[Serializable]
public class HistoricalFragmentSaveItem
{
    public int id;
}
