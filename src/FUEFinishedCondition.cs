/*
 * A finish condition that reports not finished, waits one frame, then reports finished.
 */
using Match3Engine.FUE;
using System.Collections;

[System.Serializable]
public class FUEFinishedCondition : FUECondition
{
    public FUEFinishedCondition() : base()
    {

    }

    public override IEnumerator Wait()
    {
        isFinished = false;
        yield return null;
        isFinished = true;
    }
}
