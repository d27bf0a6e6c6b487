/*
 * Editor tool that tiles copies of spriteR into a grid of colum columns by line rows, as children
 * of this object. GetAxis must run before placement; FillPlane calls it first. Each step is half
 * the sprite's size in world units, minus the overlap. Within a column each copy moves by (x, y).
 * Each new column starts shifted by (-x, +y), which lays the copies out on a diagonal grid. Clean
 * destroys the copies recorded by the last fill.
 */
using UnityEngine;


public class Fill : MonoBehaviour
{
    public int line = 1;
    public int colum = 1;
    public SpriteRenderer spriteR;

    public int overLapX;
    public int overLapY;

    public bool ReverseAxisX;
    public bool ReverseAxisY;

    private int count;
    private float stepX;
    private float stepY;
    private float stepZ;

    private GameObject[] tmpObj;

    private float x;

    private float y;

    private float z;

 
    [ContextMenu("Fill")]
    private void FillPlane()
    {
        GetAxis();

        stepX = 0;
        stepY = 0;
        stepZ = 0;
        // Every copy sits 0.01 further along z than the one before. stepZ is not reset per column,
        // so depth grows across the whole grid.
        z = 0.010f;
        tmpObj = new GameObject[line * colum];
        count = 0;
        for (var i = 0; i < colum; i++)
        {
            var tmpStepX = stepX;
            var tmpStepY = stepY;
            for (var j = 0; j <= line - 1; j++)
            {
                GameObject instantiateGO;
                Vector3 pos;
                // Positions are taken from spriteR's world position, so the grid starts at the
                // source sprite.
                pos = new Vector3(spriteR.transform.position.x + tmpStepX,
                    spriteR.transform.position.y + tmpStepY,
                    spriteR.transform.position.z + stepZ);
                
                instantiateGO =
                    Instantiate(spriteR.gameObject, pos, Quaternion.identity);
                // SetParent keeps the world position computed above.
                instantiateGO.transform.SetParent(transform);
                // Copies are named in creation order, for example "tile_0" to "tile_3" for a 2 by
                // 2 grid from a sprite named "tile".
                instantiateGO.name = spriteR.name + '_' + count;
                tmpObj[count] = instantiateGO;

            tmpStepX = (tmpStepX += x);
                tmpStepY = (tmpStepY += y);
                stepZ += z;
                count++;
            }

            stepY = (stepY += y);
            stepX = (stepX -= x);
        }
    }

    [ContextMenu("Clean")]
    void Clean()
    {
        // Only objects from the most recent FillPlane are in tmpObj. Earlier fills stay in the
        // scene.
        for (int i = 0; i < tmpObj.Length; i++)
        {
            DestroyImmediate(tmpObj[i]);
        }
    }

    private void GetAxis()
    {
        if (ReverseAxisX)
        {
            // Example: a 200-pixel-wide sprite with overLapX 20 and 100 pixels per unit gives x =
            // (200 - 20) / 2 / 100 = 0.9. Reversed, it gives -0.9.
            x = -((((spriteR.sprite.rect.size.x)) - overLapX) / 2f / spriteR.sprite.pixelsPerUnit);
        }
        else
        {
            x = (((spriteR.sprite.rect.size.x)) - overLapX) / 2f / spriteR.sprite.pixelsPerUnit;
        }

        if (ReverseAxisY)
        {
            y = -(((spriteR.sprite.rect.size.y) - overLapY) / 2f / spriteR.sprite.pixelsPerUnit);
        }
        else
        {
            y = (((spriteR.sprite.rect.size.y) - overLapY) / 2f / spriteR.sprite.pixelsPerUnit);
        }
    }
}
