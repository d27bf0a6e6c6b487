// Flags: an ad unit's LocationFlags holds every location it serves.
[System.Flags]
public enum AdLocation
{
    Default = 1,
    NoLives = 2,
    LostOneLife = 4,
    Journal = 8
}
