/// <summary>
/// Read-only access to an object's TileAudioFXData.
/// </summary>
public interface IAudioFX
{
    TileAudioFXData AudioFXData { get; }
}
