/*
 * Serializable event part whose initialization hook is overridden with an empty body.
 */
using UnityEngine;

[System.Serializable]
public class LevelGraphicsPart : EventPart
{
    public override void OnInit()
    {
        
    }
}
