/*
 * Width and height of a fragment, plus a type code derived from them.
 */
using UnityEngine;

public struct FragmentSize
{
    public int Width { get; set; }
    public int Height { get; set; }
    /// <summary>
    /// Gives the same code in either orientation: 2x3 and 3x2 both give 100*5 + 1 = 501.
    /// </summary>
    public int FragmentType { get { return 100 * (Width + Height) + Mathf.Abs(Width - Height); } }
}
