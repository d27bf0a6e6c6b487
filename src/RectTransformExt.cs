/*
 * Builds a world-space Rect whose origin is the bottom-left world corner and whose size is the
 * local rect size scaled by canvasScale.
 */
using UnityEngine;
 
// Rect Transform extensions
public static class RectTransformExt
{
    public static Rect GetWorldRect(this RectTransform rt, Vector2 canvasScale)
    {
        var worldCorners = new Vector3[4];
        rt.GetWorldCorners( worldCorners );
         
        var viewRect = new Rect(worldCorners[0],
            new Vector2(canvasScale.x * rt.rect.size.x, canvasScale.y * rt.rect.size.y) );
 
        return viewRect;
    }
}
