/// <summary>
/// Returns the next zoom value from current and target zoom.
/// </summary>
public interface ICameraZoom
{
    float Zoom(float currentZoom, float targetZoom);
}
