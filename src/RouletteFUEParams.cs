/// <summary>
/// Tutorial parameters holding one roulette identifier string.
/// </summary>
public class RouletteFUEParams : FUEParams
{
    public string RouletteId { get; set; }
}
