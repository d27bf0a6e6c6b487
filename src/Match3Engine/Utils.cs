using System.Collections.Generic;
using UnityEngine;

namespace Match3Engine
{
    /// <summary>
    /// Board geometry: sides and their offsets (Top is y + 1), the eight neighbour directions as bit
    /// flags with their offsets (DirMap), and which flags decide each border of a bordered tile.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The borders of a bordered tile, as indices into its border renderers.
        /// </summary>
        public enum TileBorder
        {
            Top,
            Bottom,
            Left,
            Right,
            TopLeft,
            TopRight,
            BottomLeft,
            BottomRight
        }

        private const int TopFlag = 1;
        private const int BottomFlag = 2;
        private const int LeftFlag = 4;
        private const int RightFlag = 8;
        private const int TopLeftFlag = 16;
        private const int TopRightFlag = 32;
        private const int BottomLeftFlag = 64;
        private const int BottomRightFlag = 128;

        public static readonly Side[] straightSides = { Side.Top, Side.Bottom, Side.Left, Side.Right };

        /// <summary>
        /// Direction flag to the {x, y} offset of that neighbour.
        /// </summary>
        public static readonly Dictionary<int, int[]> DirMap = new Dictionary<int, int[]>
        {
            { TopFlag, new[] { 0, 1 } },
            { BottomFlag, new[] { 0, -1 } },
            { LeftFlag, new[] { -1, 0 } },
            { RightFlag, new[] { 1, 0 } },
            { TopLeftFlag, new[] { -1, 1 } },
            { TopRightFlag, new[] { 1, 1 } },
            { BottomLeftFlag, new[] { -1, -1 } },
            { BottomRightFlag, new[] { 1, -1 } }
        };

        /// <summary>
        /// The neighbours whose difference a border shows.
        /// </summary>
        public static readonly Dictionary<TileBorder, int[]> GroundBorderNears = new Dictionary<TileBorder, int[]>
        {
            { TileBorder.Top, new[] { TopFlag } },
            { TileBorder.Bottom, new[] { BottomFlag } },
            { TileBorder.Left, new[] { LeftFlag } },
            { TileBorder.Right, new[] { RightFlag } },
            { TileBorder.TopLeft, new[] { TopFlag, LeftFlag, TopLeftFlag } },
            { TileBorder.TopRight, new[] { TopFlag, RightFlag, TopRightFlag } },
            { TileBorder.BottomLeft, new[] { BottomFlag, LeftFlag, BottomLeftFlag } },
            { TileBorder.BottomRight, new[] { BottomFlag, RightFlag, BottomRightFlag } }
        };

        /// <summary>
        /// For each border, the differing neighbours that pick its sprite i: a side shows when its
        /// neighbour differs; a corner is outer when both sides differ, inner when only the diagonal does.
        /// </summary>
        public static readonly Dictionary<TileBorder, int[]> PathBorderMasks = new Dictionary<TileBorder, int[]>
        {
            { TileBorder.Top, new[] { TopFlag } },
            { TileBorder.Bottom, new[] { BottomFlag } },
            { TileBorder.Left, new[] { LeftFlag } },
            { TileBorder.Right, new[] { RightFlag } },
            { TileBorder.TopLeft, new[] { TopFlag | LeftFlag | TopLeftFlag, TopFlag | LeftFlag, TopLeftFlag } },
            { TileBorder.TopRight, new[] { TopFlag | RightFlag | TopRightFlag, TopFlag | RightFlag, TopRightFlag } },
            { TileBorder.BottomLeft, new[] { BottomFlag | LeftFlag | BottomLeftFlag, BottomFlag | LeftFlag, BottomLeftFlag } },
            { TileBorder.BottomRight, new[] { BottomFlag | RightFlag | BottomRightFlag, BottomFlag | RightFlag, BottomRightFlag } }
        };

        public static int SideOffsetX(Side side)
        {
            switch (side)
            {
                case Side.Left:
                case Side.TopLeft:
                case Side.BottomLeft:
                    return -1;
                case Side.Right:
                case Side.TopRight:
                case Side.BottomRight:
                    return 1;
                default:
                    return 0;
            }
        }

        public static int SideOffsetY(Side side)
        {
            switch (side)
            {
                case Side.Top:
                case Side.TopLeft:
                case Side.TopRight:
                    return 1;
                case Side.Bottom:
                case Side.BottomLeft:
                case Side.BottomRight:
                    return -1;
                default:
                    return 0;
            }
        }

        public static Side MirrorSide(Side side)
        {
            switch (side)
            {
                case Side.Top: return Side.Bottom;
                case Side.Bottom: return Side.Top;
                case Side.Left: return Side.Right;
                case Side.Right: return Side.Left;
                case Side.TopLeft: return Side.BottomRight;
                case Side.BottomRight: return Side.TopLeft;
                case Side.TopRight: return Side.BottomLeft;
                case Side.BottomLeft: return Side.TopRight;
                default: return Side.None;
            }
        }

        /// <summary>
        /// The straight side on which slot "to" touches slot "from", or None.
        /// </summary>
        public static Side GetSwapSideBySlot(Slot from, Slot to)
        {
            foreach (var side in straightSides)
            {
                if (from.x + SideOffsetX(side) == to.x && from.y + SideOffsetY(side) == to.y)
                {
                    return side;
                }
            }
            return Side.None;
        }

        /// <summary>
        /// Rotates a vector in the XY plane by the angle in degrees, counterclockwise.
        /// </summary>
        public static Vector3 Rotate2DVec(Vector3 vector, float degrees)
        {
            float radians = degrees * Mathf.Deg2Rad;
            float cos = Mathf.Cos(radians);
            float sin = Mathf.Sin(radians);
            return new Vector3(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos, vector.z);
        }

        /// <summary>
        /// The clip the animation is playing, or null.
        /// </summary>
        public static string GetCurrAnimationName(Animation animation)
        {
            foreach (AnimationState state in animation)
            {
                if (animation.IsPlaying(state.name))
                {
                    return state.name;
                }
            }
            return null;
        }
    }
}
