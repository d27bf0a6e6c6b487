/*
 * Editor context-menu tools for naming children: sequential names built from a prefix, building
 * names copied from object names, and object names copied from sprite names.
 */
using UnityEngine;

public class Renamer : MonoBehaviour
{

    Transform[] objects;
    string parentName;
    public string objName = "Mud_";
    SpriteRenderer[] sp;

    [ContextMenu("Rename")]
    void Rename()
    {

        parentName = gameObject.name;


        objects = gameObject.GetComponentsInChildren<Transform>(true);

        // The root comes first in GetComponentsInChildren, so it takes id -1 and the children
        // start at 0, as in "Mud_0", "Mud_1".
        int id = -1;

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].name = objName + id.ToString();
            id++;
        }
        // Puts back the root's own name, which the loop overwrote.
        gameObject.name = parentName;
    }


    [ContextMenu("RenameBuildingGameObject")]
    void RenameBuildingGameObject()
    {
        BuildingGameObject[] buildings = GetComponentsInChildren<BuildingGameObject>(true);

        for(int i=0; i<buildings.Length; i++)
        {
            buildings[i].buildingName = buildings[i].gameObject.name;
        }
    }

    [ContextMenu("RenameFromSprite")]
    void RenameFromSprite()
    {
        int pr = 0;
        sp = GetComponentsInChildren<SpriteRenderer>(true);

        for (int i = 0; i < sp.Length; i++)
        {
            // A renderer without a sprite is skipped.
            if (sp[i].sprite == null)
                continue;
            sp[i].gameObject.name = "" + (sp[i].sprite.name);
            pr++;
        }
    }
}
