/// <summary>
/// Building animation that starts with Play and stops with Kill.
/// </summary>
public interface IBuildingAnimation
{
    void Play();
    void Kill();
}
