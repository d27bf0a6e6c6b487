using System;
using UnityEngine;

namespace Match3Engine.FUE
{
    /// <summary>
    /// Shape of a step's highlight: circle or rectangle, its size in slot units, offset and
    /// mirroring.
    /// </summary>
    [Serializable]
    public class FUEMaskProperties
    {
        public bool rectangle;
        public Vector2 size = Vector2.one;
        public Vector2 offset;
        public bool mirrorX;
        public bool mirrorY;

        public FUEMaskProperties()
        {
        }

        public FUEMaskProperties(FUEMaskProperties other)
        {
            rectangle = other.rectangle;
            size = other.size;
            offset = other.offset;
            mirrorX = other.mirrorX;
            mirrorY = other.mirrorY;
        }
    }
}
