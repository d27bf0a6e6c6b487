/*
 * Base for icons pinned to a plantation on the map. Attaching stores the plantation and follows
 * its icon anchor, and subclasses report their status and handle clicks.
 */
using UnityEngine;
using Match3Engine;

public abstract class UIPlantationIconBase : UIMapAttachedElement
{
    protected Plantation _parent;
    public Transform imageCenter;

    public virtual void AttachToBuilding(Plantation plant)
    {
        _parent = plant;
        SetTarget(plant.iconAnchor);
    }

    public virtual void OnIconClick()
    {
    }

    public abstract PlantElement.PlantPourStatus GetIconType();
}
