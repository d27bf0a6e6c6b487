/*
 * When started, calls the character manager's StopAllCharactersMovement and finishes at once.
 */
using UnityEngine;
using Assets.Scripts.Actions;

public class StopAllCharactersMovementAction : ScActionBase
{
    public override void Start()
    {
        base.Start();
        MonoSingleton<GameController>.Instance.Characters.StopAllCharactersMovement();
        Finish();
    }
}
