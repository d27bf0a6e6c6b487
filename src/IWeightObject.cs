/// <summary>
/// Object with a read-only float Weight.
/// </summary>
public interface IWeightObject
{
    float Weight { get; }
}
