/*
 * UI mesh effect that tints each vertex of a Graphic by its height, blending from bottomColor at
 * the lowest vertex to topColor at the highest. It measures the vertical range first, then
 * recolours every vertex in a second pass.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class CustomGradient : BaseMeshEffect
{
    public Color32 topColor = Color.white;
    public Color32 bottomColor = Color.black;
    
    public override void ModifyMesh(VertexHelper helper)
    {
        if (!IsActive() || helper.currentVertCount == 0)
        {
            return;
        }
     
        List<UIVertex> vertexList = new List<UIVertex>();
        helper.GetUIVertexStream(vertexList);
 
        // Both bounds start at the first vertex, so one pass finds the lowest and highest y.
        float bottomY = vertexList[0].position.y;
        float topY = vertexList[0].position.y;
 
        for (var i = 1; i < vertexList.Count; i++)
        {
            float y = vertexList[i].position.y;
            if (y > topY)
            {
                topY = y;
            }
			else if (y < bottomY)
			{
				bottomY = y;
			}
        }
 
        float uiElementHeight = topY - bottomY;
 
        UIVertex vertex = new UIVertex();
        for (var i = 0; i < helper.currentVertCount; i++)
        {
            helper.PopulateUIVertex(ref vertex, i);

	        // Example: with bottomY 0 and topY 100, a vertex at y 25 gets a colour a quarter of
	        // the way to topColor.
	        vertex.color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - bottomY) / uiElementHeight);
            helper.SetUIVertex(vertex, i);
        }
    }

    [ContextMenu("SwapColors")]
    public void SwapColors()
    {
        // Turning the component off and on makes the Graphic rebuild its mesh, so the swapped
        // colours show.
        enabled = false;

        Color32 tmpColor = topColor;
        topColor = bottomColor;
        bottomColor = tmpColor;

        enabled = true;
    }
}
