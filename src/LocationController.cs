/*
 * Owns the building registry for a location. It reads the buildings config when constructed,
 * creating one Building per name that is indexed by both name and save ID, and links these to
 * scene objects once the location bundles finish loading. LoadLocationAssets pauses actions and
 * shows a loading screen; the load callback records the result, links buildings and interior
 * containers, hides the screen, resumes actions, fires the game controller's load event and
 * refreshes scene variants. It also keeps per-location shadow objects that can be tinted or
 * restored by name.
 */
using Assets.Scripts.Core;
using System;
using System.Collections.Generic;
using System.Xml;
using Assets.Scripts;
using Assets.Scripts.Cutscene;
using UnityEngine;

public class LocationController
{
    public struct LoadedBundle
    {
        public string bundleName;
        public BundleLoadInfo.BundleType bundleType;
    }

	public const string CONFIG_PATH = "buildings";

    private LocationBundlesController _bundlesController;
    public bool IsApplied { get; set; }

	/// <summary>
	/// Keyed by the config's name attribute; _buildingsMapper holds the same Building objects keyed
	/// by sid.
	/// </summary>
	private Dictionary<string, Building> _buildings = new Dictionary<string, Building> ();
    private Dictionary<string, BuildingContainer> _buildingContainers = new Dictionary<string, BuildingContainer>();
	private Dictionary<string, LocationShadows> _locationShadows = new Dictionary<string, LocationShadows>();    
    private Dictionary<int, Building> _buildingsMapper = new Dictionary<int, Building>();   
    /// <summary>
    /// Filled on the first UpdateVariants call and reused afterward, so variants created later are
    /// not found.
    /// </summary>
    SceneVariantComponent[] _variants;

	/// <summary>
	/// The config is read before the bundles controller exists; no scene objects are linked yet, so
	/// Building.ReadXml cannot update any visuals at this point.
	/// </summary>
	public LocationController()
	{
		Initialize ();
        _bundlesController = new LocationBundlesController();
	}

	public Dictionary<string, Building> GetBuildings()
	{
		return _buildings;
	}

	public Building GetBuildingByName(string nameId)
	{
		if (_buildings.ContainsKey (nameId)) 
		{
			return _buildings [nameId]; 
		}

		return null;
	}

    public Building GetBuildingBySaveID(int sid)
    {
        Building bld;
        return _buildingsMapper.TryGetValue(sid, out bld)? bld : null;
    }

    public BuildingContainer GetBuildingContainer(string buildingName)
    {
        if (_buildingContainers.ContainsKey(buildingName))
        {
            return _buildingContainers[buildingName];
        }
        return null;
    }

    public Dictionary<string, BuildingContainer> GetBuildingContainers()
    {
        return _buildingContainers;
    }

	/// <summary>
	/// Saves even when the name is unknown or the skin is not a progress skin.
	/// </summary>
	public void ProgressBuilding(string buildingName, string skinName)
	{
		var building = GetBuildingByName (buildingName);
		if (building != null) 
		{
			building.StepProgress (skinName);
		}

		StorageController.Instance.SaveAll ();
	}

	public void Initialize()
	{
		ReadConfig (CONFIG_PATH);
	}

    /// <summary>
    /// Each container name is registered once and gets its interior icon only at that time, so
    /// calling this again adds no duplicate icons; a later container with the same name is ignored.
    /// </summary>
    public void InitBuildingContainers()
    {
        var foundContainers = GameObject.FindObjectsOfType<BuildingContainer>();
        var windowIconsContainer = UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").iconsContainer;

        foreach (var container in foundContainers)
        {
            if (!_buildingContainers.ContainsKey(container.Name))
            {
                _buildingContainers.Add(container.Name, container);
                windowIconsContainer.AddInteriorIcon(container);
            }
        }
    }

    /// <summary>
    /// Matches scene objects to buildings by buildingName, and a Plantation is linked through the
    /// same SetGameObject. If several objects share a name, the last one found stays linked; names
    /// with no config entry are skipped.
    /// </summary>
    public void LinkBuildings()
    {
        var buildingGoes = GameObject.FindObjectsOfType<BuildingGameObject>();

        foreach (var buildingGo in buildingGoes)
        {
            if (_buildings.ContainsKey(buildingGo.buildingName))
            {
                var bld = _buildings[buildingGo.buildingName];
                bld.SetGameObject(buildingGo);
            }
        }

        var locationArray = GameObject.FindObjectsOfType<Plantation>();

        foreach (var locationInPlantation in locationArray)
        {
            if (_buildings.ContainsKey(locationInPlantation.buildingName))
            {
                var bld = _buildings[locationInPlantation.buildingName];
                bld.SetGameObject(locationInPlantation);
            }
        }

        InitBuildingContainers();
    }

    #region Загрузка Ассетов

    /// <summary>
    /// Actions stay paused until OnAssetsLoad runs and resumes them.
    /// </summary>
    public void LoadLocationAssets()
    {
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            UnityEngine.Debug.LogWarning("Start load location bundles");
        }

        ActionManager.Instance.Pause(true);
        _bundlesController.LoadAssetsToScene(OnAssetsStartLoad, OnAssetsLoad);
    }

    public string GetLoadingProgressString()
    {
        return _bundlesController.GetProgressString();
    }

    public float GetLoadingProgressValue()
    {
        return _bundlesController.GetProgressValue();
    }

    public IEnumerable<LoadedBundle> GetLoadedBundlesByLocationIndex()
    {
        return _bundlesController.GetLoadedBundlesByLocationIndex();
    }

    public void UnloadAllLocationBundles()
    {
    }

    public void UpdateVariants()
    {
        if (_variants == null)
            _variants = GameObject.FindObjectsOfType<SceneVariantComponent>();

        for (int i = 0; i < _variants.Length; ++i)
        {
            _variants[i].UpdateSceneVariant();
        }
    }

    private void UpdateBuildingByProgress()
    {
    }

    private void OnAssetsStartLoad()
    {
        ShowLoadingScreen();
    }
    /// <summary>
    /// Buildings are linked whatever the result, which is only stored in IsApplied. Linking is done
    /// before the event fires.
    /// </summary>
    private void OnAssetsLoad(bool value)
    {
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            UnityEngine.Debug.LogWarningFormat("Location bundles loaded (result: {0})", value);
        }
        IsApplied = value;
        LinkBuildings();
        HideLoadingScreen();
        ActionManager.Instance.Pause(false);

        if (GameController.Instance.OnLocationAssetsLoad != null)
            GameController.Instance.OnLocationAssetsLoad();


        UpdateVariants();
    }
    /// <summary>
    /// If the scene loading screen is already open, it is reused in Locations mode; otherwise the
    /// separate bundles loading screen is opened as well.
    /// </summary>
    private void ShowLoadingScreen()
    {
        if (ResourceManager.GetGeneralSettings().DebugMode)
        {
            UnityEngine.Debug.LogWarning("Location bundles - show loading screen");
        }
        var sceneLoadingScreen = UIMainController.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen");
        if (!sceneLoadingScreen.IsWindowVisible())
        {
            UIMainController.Instance.GetWindow("BundlesLoadingScreen").OpenWindow();
        }
        sceneLoadingScreen.ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Locations);
    }
    /// <summary>
    /// Closes the bundles screen when the scene loading screen is hidden, or else the scene screen
    /// itself, and then resets its mode to Default.
    /// </summary>
    private void HideLoadingScreen()
    {
        var sceneLoadingScreen = UIMainController.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen");
        if (!sceneLoadingScreen.IsWindowVisible())
        {
            UIMainController.Instance.GetWindow("BundlesLoadingScreen").CloseWindow();
        }
        else
        {
            UIMainController.Instance.GetWindow<UISceneLoadingScreen>("SceneLoadingScreen").CloseWindow();
        }
        sceneLoadingScreen.ChangeLoadingMode(UISceneLoadingScreen.LoadingMode.Default);
    }

    #endregion

    #region Чтение файла сценариев

    /// <summary>
    /// Loads the settings asset named by CONFIG_PATH and visits every building element; returns
    /// false only when the asset is missing.
    /// </summary>
    public bool ReadConfig(string path)
	{
		var textAsset = AssetBundlesLoader.Instance.GetSettingsXMLAsset(null, CONFIG_PATH);

		if (!textAsset) 
		{
			Debug.Log ("Problem loading Location XML");
			return false;
		}

		var memoryStream = new System.IO.MemoryStream (textAsset.bytes);
		var reader = XmlReader.Create (memoryStream);

		reader.MoveToContent ();

		while (reader.ReadToFollowing ("building")) 
		{
			if (reader.NodeType == XmlNodeType.Element) 
			{
				var buildingName = reader.GetAttribute ("name");
			    var sID = Convert.ToInt32(reader.GetAttribute ("sid"));

				// A repeated name reuses the existing Building, whose ReadXml clears and refills
				// the skin tables, so the last element for a name wins. A new name whose sid is
				// already mapped makes Add throw.
				if (!_buildings.ContainsKey (buildingName)) 
				{
                    var building = new Building() { buildingName = buildingName, saveId = sID };
					_buildings.Add (buildingName, building);
                    _buildingsMapper.Add(sID, building);
				}

				// ReadSubtree limits Building.ReadXml to this element, so its search for skins
				// cannot run on into the next building.
				_buildings [buildingName].ReadXml (reader.ReadSubtree ());
			}
		}

		return true;
	}

    #endregion


    #region

	public void AddLocationShadow(LocationShadows location)
	{
		if (!_locationShadows.ContainsKey (location.locationName)) 
		{
			_locationShadows.Add (location.locationName, location);
		} 
		else 
		{
			_locationShadows [location.locationName] = location;
		}
	}

	/// <summary>
	/// true tints the location's sprites over time and false restores them to white; unknown names
	/// are ignored.
	/// </summary>
	public void ChangeLocationShadow(string locationName, bool side)
	{
		if (_locationShadows.ContainsKey (locationName)) 
		{
			if (side) 
			{
				_locationShadows [locationName].ChangeSpritesColorInTime ();	
			} 
			else 
			{
				_locationShadows [locationName].RestoreToWhiteInTime ();				
			}
		}
	}
    
    #endregion
}
