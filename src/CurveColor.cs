/// <summary>
/// Five curve colours, with White as the default zero value.
/// </summary>
public enum CurveColor
{
    White,
    Red,
    Green,
    Blue,
    Yellow
}
