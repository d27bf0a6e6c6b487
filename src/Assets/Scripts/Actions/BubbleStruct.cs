using System;
using System.Collections.Generic;

namespace Assets.Scripts.Actions
{
    /// <summary>
    /// A sequence of bubble texts shown one after another.
    /// </summary>
    [Serializable]
    public class BubbleStruct
    {
        [Serializable]
        public class BubbleText
        {
            public string key;
            public float duration = 2f;
        }

        public List<BubbleText> bubbleTexts = new List<BubbleText>();
    }
}
