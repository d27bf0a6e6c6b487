using UnityEngine;

/// <summary>
/// The garden's time of day, kept on the main camera: evening, night (forced or not), morning, or
/// night turning to evening. Ambient sounds follow isNight.
/// </summary>
public class DayController : MonoBehaviour
{
    public bool isNight;

    public DayState State { get; private set; }

    /// <summary>
    /// The character the last morning woke.
    /// </summary>
    public string MorningCharacter { get; private set; }

    public void SetEvening()
    {
        SetState(DayState.evening, false);
    }

    public void SetNight()
    {
        SetState(DayState.night, true);
    }

    public void SetForceNight()
    {
        SetState(DayState.forceNight, true);
    }

    public void SetNightToEvening()
    {
        SetState(DayState.nightToEvening, false);
    }

    public void SetMorning(string characterName)
    {
        MorningCharacter = characterName;
        SetState(DayState.morning, false);
    }

    private void SetState(DayState state, bool night)
    {
        State = state;
        isNight = night;
    }
}
