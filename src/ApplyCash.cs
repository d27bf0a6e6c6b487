/*
 * Editor context-menu action. It first logs every missing link in each
 * BuildingTemplateTransitionAnimation's _gameObjects under this object. It then stores all those
 * components in the public array and asks each to rebuild its cached GameObjects. The check runs
 * on the links as they stand, before CreateCachedGameObjects is called.
 */
using UnityEngine;

public class ApplyCash : MonoBehaviour
{
    public BuildingTemplateTransitionAnimation[] buildingTemplateTransitions;

   [ContextMenu("ApplyCash")]
   void CashApplay()
    {
        BuildingTemplateTransitionAnimation[] bttAnim = GetComponentsInChildren<BuildingTemplateTransitionAnimation>(true);
        for (int i = 0; i < bttAnim.Length; i++)
        {
            for (int j = 0; j < bttAnim[i].GetCachedGameObjects().Length; j++)
            {
                for (int k = 0; k < bttAnim[i]._gameObjects.Length; k++)
                {
                    if (bttAnim[i]._gameObjects[k] == null)
                    {
                        // The object passed as context lets a click on the log entry select the
                        // animation that has the empty link.
                        Debug.LogError("Animation's link is absent! " + j, bttAnim[i].gameObject);
                    }
                }
            }
        }


        // Assigned to the serialized field, so the list stays visible in the inspector after the
        // action.
        buildingTemplateTransitions = GetComponentsInChildren<BuildingTemplateTransitionAnimation>(true);

        for (int i = 0; i < buildingTemplateTransitions.Length; i++)
        {
            buildingTemplateTransitions[i].CreateCachedGameObjects();
        }

    }
}
