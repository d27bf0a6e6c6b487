/// <summary>
/// Ad backend contract: initialize, check and show ads by type and location, then Unitialize.
/// </summary>
public interface IAdsProvider
{
    void Initialize();
    bool IsAdAvailable(AdType type, AdLocation location);
    void ShowAdvertising(AdType type, AdLocation location);
    void Unitialize();
    void OnApplicationPause(bool isPaused);
}
