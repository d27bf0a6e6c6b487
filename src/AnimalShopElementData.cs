/*
 * Shop element data asset that adds a start position vector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AnimalShopElementData", menuName = "Scriptable Objects/UIShop/AnimalShopElementData")]
public class AnimalShopElementData : UIShopElementData
{
    public Vector3 StartPosition;
}
