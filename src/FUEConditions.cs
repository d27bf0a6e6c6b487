using System;

/// <summary>
/// Holds one first-time-experience entry: its name, optional parameters, a predicate on save data
/// that decides whether it applies, and an action run on save data afterwards.
/// </summary>
public class FUEConditions
{
    public FUEConditions(string fueName, FUEParams fueParams, Predicate<SavesData> condition, Action<SavesData> postAction, FUELocations fueLocations = FUELocations.None)
    {
        FUEName = fueName;
        FUEParams = fueParams;
        Condition = condition;
        PostAction = postAction;
    }

    public Predicate<SavesData> Condition { get; private set; }
    public string FUEName { get; private set; }
    public FUEParams FUEParams { get; private set; }
    public Action<SavesData> PostAction { get; private set; }
    public FUELocations FUELocation { get; private set; }

    /// <summary>
    /// Parameters are the one property that can be replaced after construction.
    /// </summary>
    public void OverrideFUEParams(FUEParams value)
    {
        FUEParams = value;
    }
}
