/*
 * Implements the game-unit hooks with empty bodies, so none of the lifecycle events it receives
 * changes any state.
 */
using Assets.Scripts.Core;
using UnityEngine;
using UnityEngine.UI;

public class RemindersController : IGameUnit
{
    public RemindersController()
    {
    }


    public void OnGameReset()
    {
    }

    public void OnGameStart()
    {
    }



    public void OnLevelChanged(string levelName)
    {
    }

    public void OnGameEvent(GameEventArgs args)
    {
    }
}
