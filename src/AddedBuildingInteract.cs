/*
 * Editor context-menu action that makes the pieces of variant skins clickable. It finds buildings
 * whose second skin is a "Var_" object. Inside every "Var_" skin of such a building, it adds a
 * BuildingInteract to each descendant and sets up its trigger collider. Each BuildingInteract
 * points back to the owning building.
 */
using UnityEngine;

public class AddedBuildingInteract : MonoBehaviour
{
   [ContextMenu("Add")]
    void AddBuildingInteract()
    {
        BuildingGameObject[] buildingGO = GetComponentsInChildren<BuildingGameObject>(true);
        for (int i = 0; i < buildingGO.Length; i++)
        {
            // Looks at skin index 1 only, so buildings with fewer than two skins are
            // skipped.
            if(buildingGO[i].buildingSkins.Length > 1 && buildingGO[i].buildingSkins[1].gameObject.name.Contains("Var_"))
            {
                // Kept so every BuildingInteract added below targets the building that owns the
                // skin, not the piece itself.
                BuildingGameObject parentBGO = buildingGO[i];

            for (int j = 0; j < buildingGO[i].buildingSkins.Length; j++)
            {
                if (buildingGO[i].buildingSkins[j].gameObject.name.Contains("Var_"))
                {
                    
                    Transform[] childrens = buildingGO[i].buildingSkins[j].gameObject.GetComponentsInChildren<Transform>(true);
                    // Index 0 is the skin object itself, so only its descendants get a
                    // BuildingInteract. Each descendant is expected to already carry a
                    // BoxCollider, which becomes a trigger.
                    for (int k = 1; k < childrens.Length; k++)
                    {
                        childrens[k].gameObject.AddComponent<BuildingInteract>();
                        BuildingInteract comp = childrens[k].gameObject.GetComponent<BuildingInteract>();
                        BoxCollider bc = childrens[k].gameObject.GetComponent<BoxCollider>();
                        bc.isTrigger = true;
                        comp.handlePressEvent = true;
                        comp.arrowIconAttachPoint = comp.gameObject.transform;
                        comp.targetBuilding = parentBGO;
                    }                    
                }
            }
            }


        }
    }
}
