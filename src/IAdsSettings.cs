/*
 * Loads ad units and passes a LoadAdUnitsResult to the callback.
 */
using System;

public interface IAdsSettings
{
    void LoadAdUnits(Action<LoadAdUnitsResult> callback);
}
