/*
 * Base for building quest actions. It holds the target building name and resolves that name
 * through the game controller's locations on every access, giving null when there are no
 * locations.
 */
using Assets.Scripts.Actions;
using Assets.Scripts.Quests;
using UnityEngine;

public class ScBuildingBase : ScActionBase
{
    public string BuildingName;

    protected Building Building
    {
        get
        {
            return MonoSingleton<GameController>.Instance.Locations == null
                ? null
                : MonoSingleton<GameController>.Instance.Locations.GetBuildingByName(BuildingName);
        }
    }

    protected void OpenSpeedUpWindow()
    {
    }
}
