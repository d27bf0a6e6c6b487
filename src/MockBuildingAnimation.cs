/// <summary>
/// Animation whose Play and Kill do nothing, returned for objects that should get no effect, such
/// as objects skipped by the audio animation.
/// </summary>
public class MockBuildingAnimation : IBuildingAnimation
{
    public void Play()
    {
    }

    public void Kill()
    {
    }
}
