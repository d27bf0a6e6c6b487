/*
 * Serializable data for one bubble: an image name, a position and a 2D waypoint path. GetPath
 * turns the path into 3D points with z = 0, reversed when inDirect is set.
 */
using System;
using UnityEngine;

[Serializable]
public class BubbleSettings
{
    public string imageName;
    public Vector2 position;
    public Vector2[] path;

    public Color debugColor;


    public Vector3[] GetPath(bool inDirect = false)
    {
        var points = new Vector3[path.Length];

        for (int i = 0; i < path.Length; i++)
        {
            points[i] = inDirect ? path[path.Length - 1 - i] : path[i];
        }

        return points;
    }
    /// <summary>
    /// Same as GetPath, but with one extra slot so the target always comes last; path [A, B, C]
    /// with inDirect true and target T gives [C, B, A, T].
    /// </summary>
    public Vector3[] GetPath(Vector3 target, bool inDirect = false)
    {
        var points = new Vector3[path.Length+1];

        for (int i = 0; i < path.Length; i++)
        {
            points[i] = inDirect ? path[path.Length - 1 - i] : path[i];
        }

        points[path.Length] = target;

        return points;
    }
}
