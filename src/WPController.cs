/*
 * Game unit that picks the waypoint system when it is built, using the scene setting
 * useNewWPSystem, and forwards game events to it. A reset reinitializes the system and refreshes
 * its locks, a completed quest refreshes the locks, and level changes are passed on.
 */
using Assets.Scripts.Core;
using UnityEngine;

public class WPController : IGameUnit
{
    private IWaypointSystem _waypointSystem;

    public WPController()
    {
        if (ResourceManager.GetSceneSettings().useNewWPSystem)
        {
            _waypointSystem = ResourceManager.GetScriptableNavigationPoints();
        }
        else
        {
            _waypointSystem = new GameobjectWaypointSystem();
        }
    }

    public IWaypointSystem WaypointSystem
    {
        get { return _waypointSystem; }
    }


    public void OnGameEvent(GameEventArgs args)
    {
        switch (args.eventType)
        {
            case GameEventType.QuestCompleted:
                // Quest completion can change waypoint locks, for example those held by quest
                // lockers, so all locks are recomputed.
                WaypointSystem.UpdateLockers();
                break;
        }
    }

    public void OnGameReset()
    {
        WaypointSystem.Initialize();
        WaypointSystem.UpdateLockers();
    }

    public void OnGameStart()
    {
    }

    public void OnLevelChanged(string levelName)
    {
        WaypointSystem.OnLevelChanged(levelName);
    }
}
