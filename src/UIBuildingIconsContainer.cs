/*
 * Manages the map icons for buildings: one state icon per building name, built from prefabs chosen
 * by icon type, and one interior icon per building container name. Adding for a name that is
 * already present replaces the stored icon and destroys the old one. Interior icons are shown,
 * hidden and re-evaluated in bulk.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIBuildingIconsContainer : MonoBehaviour
{
    public UIBuildingIconBuildingState buildingStatePrefab;
    public UIBuildingIconWaitingForButtonState waitingForButtonStatePrefab;
    public Transform iconsRoot;
    public Transform InteriorIconsRoot;

    public RectTransform parentTransform;
    public UIBuildingArrowIcon buildingArrowIcon;

    /// <summary>
    /// Keyed by building name, so two buildings that share a name share one icon slot.
    /// </summary>
    private Dictionary<string, UIBuildingIconBase> _icons = new Dictionary<string, UIBuildingIconBase>();
    private Dictionary<string, BuildingInteriorIcon> _interiorIcons = new Dictionary<string, BuildingInteriorIcon>(); 
    /// <summary>
    /// Filled in Awake from the two prefabs; if both report the same type, the second overwrites
    /// the first.
    /// </summary>
    private Dictionary<BuildingIconType, UIBuildingIconBase> _prefabs;
    public GameObject InteriorIconPrefab;

    private void Awake()
    {
        _prefabs = new Dictionary<BuildingIconType, UIBuildingIconBase>();
        _prefabs[buildingStatePrefab.GetIconType()] = buildingStatePrefab;
        _prefabs[waitingForButtonStatePrefab.GetIconType()] = waitingForButtonStatePrefab;
    }
    
    public void AddBuildingIcon(Building building, BuildingIconType type)
    {
        string name = building.buildingName;
        if (_icons.ContainsKey(name))
        {
            //replace icon if needed:
            UIBuildingIconBase oldIcon = _icons[name];
            // An icon of the same type is kept as it is. Otherwise the new icon is stored before
            // the old one is destroyed.
            if (type != oldIcon.GetIconType())
            {
                UIBuildingIconBase newIcon = CreateBuildingIcon(type);
                newIcon.AttachToBuilding(building);
                _icons[name] = newIcon;
                DestoryBuildingIcon(oldIcon);
            }
        }
        else
        {
            UIBuildingIconBase icon = CreateBuildingIcon(type);
            icon.AttachToBuilding(building);
            _icons.Add(name, icon);
        }
    }
    
    public void RemoveBuildingIcon(Building building)
    {
        string name = building.buildingName;
        if (_icons.ContainsKey(name))
        {
            UIBuildingIconBase icon = _icons[name];
            _icons.Remove(name);
            DestoryBuildingIcon(icon);
        }
    }

    public void ShowPressArrow(BuildingInteract buildingInteract)
    {
        buildingArrowIcon.AttachToBuildingInteract(buildingInteract);
    }

    public void HidePressArrow(BuildingInteract buildingInteract)
    {
        buildingArrowIcon.DetachIcon();
    }

    public void UpdateInteriorIcons(bool showFUE = false)
    {
        foreach (var icon in _interiorIcons)
        {
            icon.Value.UpdateStatus(showFUE);
        }
    }

    public void AddInteriorIcon(BuildingContainer building)
    {
        string buildingId = building.Name;
        // Unlike building icons, an existing interior icon is always recreated, even for the same
        // building.
        if (_interiorIcons.ContainsKey(buildingId))
        {
            BuildingInteriorIcon oldIcon = _interiorIcons[buildingId];
            BuildingInteriorIcon newIcon = CreateInteriorIcon();
            // Init sets the parent rect before AttachToBuilding supplies the conditions, and
            // UpdateStatus needs both.
            newIcon.Init(parentTransform);
            newIcon.AttachToBuilding(building);
            _interiorIcons[buildingId] = newIcon;
            DestoryInteriorIcon(oldIcon);
            
        }
        else
        {
            BuildingInteriorIcon icon = CreateInteriorIcon();
            icon.Init(parentTransform);
            icon.AttachToBuilding(building);
            _interiorIcons.Add(buildingId, icon);
        }
    }

    public void ShowHideInteriorIcons(bool status)
    {
        foreach (var icon in _interiorIcons)
        {
            // Only the flag changes here. Visibility stays the same until the next UpdateStatus,
            // which returns early while the flag is false.
            icon.Value.CanShow = status;
        }
    }
    
    private BuildingInteriorIcon CreateInteriorIcon()
    {
        BuildingInteriorIcon icon = Instantiate(InteriorIconPrefab).GetComponent<BuildingInteriorIcon>();
        icon.transform.SetParent(InteriorIconsRoot, false);
        return icon;
    }

    public BuildingInteriorIcon GetInteriorIcon(string buildingId)
    {
        if (_interiorIcons.ContainsKey(buildingId))
        {
            return _interiorIcons[buildingId];
        }

        return null;
    }

    private void DestoryInteriorIcon(BuildingInteriorIcon icon)
    {
        Destroy(icon.gameObject);
    }

    public void EnableInteriorIcons()
    {
        foreach (var icon in _interiorIcons)
        {
            // Re-evaluates the conditions without the first-use hint; icons with CanShow off keep
            // their current alpha.
            icon.Value.UpdateStatus();
        }
    }
    
    public void DisableInteriorIcons()
    {
        foreach (var icon in _interiorIcons)
        {
            // Hides icons by alpha only and leaves CanShow alone, so a later UpdateStatus can show
            // them again.
            icon.Value.SetActive(false);
        }
    }
    
    private UIBuildingIconBase CreateBuildingIcon(BuildingIconType type)
    {
        // Throws if _prefabs has no entry for this type.
        UIBuildingIconBase icon =
            Instantiate(_prefabs[type].gameObject).GetComponent<UIBuildingIconBase>();

        icon.transform.SetParent(iconsRoot, false);

        MakeDirtyIconsRoot();

        // Building icons position against this container's RectTransform, which is null if the
        // container has a plain Transform. Interior icons use parentTransform instead.
        icon.parentRectTransform = transform as RectTransform;

        return icon;
    }
    
    private void DestoryBuildingIcon(UIBuildingIconBase icon)
    {
        Destroy(icon.gameObject);
    }
    
    private void MakeDirtyIconsRoot()
    {
        // Turning the root off and on makes it and its children run their disable and enable
        // callbacks again.
        iconsRoot.gameObject.SetActive(false);
        iconsRoot.gameObject.SetActive(true);
    }
}
