using System;

/// <summary>
/// How often an ads provider serves ads at a location, relative to the other providers there.
/// </summary>
[Serializable]
public struct ProviderWeight
{
    public AdLocation location;
    public int weight;
}
