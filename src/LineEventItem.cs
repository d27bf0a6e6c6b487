/*
 * Special event item that is available only while the base checks pass and its line event part
 * isn't completed.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "SpecialEvent/LineEventItem")]
public class LineEventItem : SpecialEventItem
{
	public override void OnGameEvent( GameEventArgs args )
	{
	    base.OnGameEvent( args );
	}

    public override bool IsAvailable()
    {
        if(base.IsAvailable() == false)
            return false;

        var part = GetPart<LineEventPart>();

        return !part.IsCompleted();
    }
}
