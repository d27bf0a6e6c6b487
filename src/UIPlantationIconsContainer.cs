/*
 * Keeps at most one status icon per plantation, keyed by plantation id, replacing it when the pour
 * status changes and removing it on request. Icons come from a prefab per status, are parented
 * under iconsRoot and are attached to the plantation.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPlantationIconsContainer : MonoBehaviour
{
    public UIPlantationIconNeedWater needWaterStatePrefab;
    public UIPlantationIconGetReward getRewardStatePrefab;
    public Transform iconsRoot;

    private Dictionary<PlantElement.PlantPourStatus, UIPlantationIconBase> _prefabs;
    private readonly Dictionary<string, UIPlantationIconBase> _icons =
        new Dictionary<string, UIPlantationIconBase>();
    
    private void Awake()
    {
        // Only NeedWater and GetReward have prefabs; BetweenPour or any other status makes the
        // lookup throw KeyNotFoundException.
        _prefabs = new Dictionary<PlantElement.PlantPourStatus, UIPlantationIconBase>
        {
            {PlantElement.PlantPourStatus.NeedWater, needWaterStatePrefab},
            {PlantElement.PlantPourStatus.GetReward, getRewardStatePrefab}
        };
    }

    public void AddPlantationIcon(Plantation plantation, PlantElement.PlantPourStatus pourStatus)
    {
        var id = plantation.id;
        if (_icons.ContainsKey(id))
        {
            UIPlantationIconBase icon = _icons[id];
            // An unchanged status keeps the current icon. Otherwise the new icon is attached and
            // stored before the old one is destroyed.
            if (pourStatus != icon.GetIconType())
            {
                UIPlantationIconBase newIcon = CreatePlantationIcon(pourStatus);
                newIcon.AttachToBuilding(plantation);
                _icons[id] = newIcon;
                DestroyPlantationIcon(icon);
            }
        }
        else
        {
            UIPlantationIconBase icon = CreatePlantationIcon(pourStatus);
            icon.AttachToBuilding(plantation);
            _icons.Add(id, icon);
        }
    }

    public void RemovePlantationIcon(Plantation plantation)
    {
        var id = plantation.id;
        // Unknown ids are ignored.
        if (_icons.ContainsKey(id))
        {
            UIPlantationIconBase icon = _icons[id];
            _icons.Remove(id);
            DestroyPlantationIcon(icon);
        }
    }

    public UIPlantationIconBase GetIconById(string id)
    {
        // Returns null when the plantation has no icon.
        return _icons.ContainsKey(id) ? _icons[id] : null;
    }
    
    private UIPlantationIconBase CreatePlantationIcon(PlantElement.PlantPourStatus pourStatus)
    {
        UIPlantationIconBase icon = 
            Instantiate(_prefabs[pourStatus].gameObject).GetComponent<UIPlantationIconBase>();
        icon.transform.SetParent(iconsRoot, false);
        // This is the container's RectTransform, or null if the container has a plain Transform.
        icon.parentRectTransform = transform as RectTransform;

        MakeDirtyIconsRoot();
        return icon;
    }

    private void DestroyPlantationIcon(UIPlantationIconBase icon)
    {
        Destroy(icon.gameObject);
    }

    private void MakeDirtyIconsRoot()
    {
        // Toggling the root off and on makes it and its children rerun OnDisable and OnEnable with
        // the new icon in place.
        iconsRoot.gameObject.SetActive(false);
        iconsRoot.gameObject.SetActive(true);
    }
}
