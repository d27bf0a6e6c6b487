using System;

namespace Match3Engine.FUE
{
    /// <summary>
    /// The level a tutorial item plays on: match-3 type, type key and level number.
    /// </summary>
    [Serializable]
    public class LevelCondition
    {
        public Match3Type match3Type;
        public string match3TypeKey;
        public int match3Level;
    }
}
