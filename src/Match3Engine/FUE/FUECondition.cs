using System;
using System.Collections;

namespace Match3Engine.FUE
{
    /// <summary>
    /// What a tutorial step waits for before the next one plays: Wait runs until isFinished is set.
    /// </summary>
    [Serializable]
    public abstract class FUECondition
    {
        public bool isFinished;

        public abstract IEnumerator Wait();
    }
}
