using System;
using System.Collections.Generic;

namespace M3Creator
{
    /// <summary>The level XML attribute names that stand for one editor tile.</summary>
    [Serializable]
    public struct IdSet
    {
        public int tileId;
        public List<string> xmlNames;
    }
}
