/*
 * Editor context-menu helpers that fill fields on every BuildingGameObject under this object,
 * inactive ones included. One action copies each building's skin list into its transition list.
 * The other copies each GameObject's name into its building name.
 */
using UnityEngine;

public class AddBuildingTM : MonoBehaviour
{
    [SerializeField] ScriptableAnimation[] scriptableAnimation;

    [SerializeField] BuildingTransitionType type;

    [SerializeField] Building.State state;

    [SerializeField] string skinName;
    [ContextMenu("Transition")]
    void FillTrans()
    {
        BuildingGameObject[] spChil = GetComponentsInChildren<BuildingGameObject>(true);
        for (int i = 0; i < spChil.Length; i++)
        {
            for (int j = 0; j < spChil[i].buildingSkins.Length; j++)
            {
                BuildingGameObject bgo = spChil[i];

                    bgo.goTransitions = new GameObject[bgo.buildingSkins.Length];
                    for (int k = 0; k < bgo.goTransitions.Length; k++)
                    {
                        bgo.goTransitions[k] = bgo.buildingSkins[k];
                    }
            }

        }




    }
    [ContextMenu("Add Building Name")]
    void BuildingName()
    {
        BuildingGameObject[] spChil = GetComponentsInChildren<BuildingGameObject>(true);
        for (int i = 0; i < spChil.Length; i++)
        {
            spChil[i].buildingName = spChil[i].gameObject.name;

        }

    }


}
