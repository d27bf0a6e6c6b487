/*
 * Editor context-menu tool that calls FillOnlyWithSpriteRenderersForward and then
 * CreateCachedGameObjects on every BuildingTemplateTransitionAnimation below this object, inactive
 * ones included.
 */
using UnityEngine;

public class Updater : MonoBehaviour
{

    BuildingTemplateTransitionAnimation[] btta;

    [ContextMenu("Update")]
    void UpdateBTTA()
    {
        btta = GetComponentsInChildren<BuildingTemplateTransitionAnimation>(true);

        for (int i = 0; i < btta.Length; i++)
        {
            btta[i].FillOnlyWithSpriteRenderersForward();
            btta[i].CreateCachedGameObjects();
            print("Update " + i);

        }
    }
}
