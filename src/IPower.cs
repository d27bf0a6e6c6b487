/// <summary>
/// Power value that can be set, with a read-only maximum.
/// </summary>
public interface IPower
{
    int Power { get; set; }
    int MaxPower { get; }
}
