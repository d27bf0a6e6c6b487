/// <summary>
/// Applies a color selected by integer id.
/// </summary>
public interface IPainter
{
    void SetColor(int colorId);
}
