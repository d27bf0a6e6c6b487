/*
 * Holds one building's construction state and skin, and keeps its linked scene object's look in
 * step with them. ReadXml fills the skin tables from config: customizable options, progress skins,
 * a default skin, and an index map used to restore a saved skin. State moves through Default,
 * Building (a timed build with a parent quest), WaitingForButton (timer done, a click completes
 * the quest), Built and Customizeable. Skin changes go through the CurrentSkin setter, which
 * remembers the previous skin, and GetCurrentBuildingSkin then picks the table to search by state.
 * Purchases and skin switches save all storage at once.
 */
using GameUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Assets.Scripts.Core;
using Assets.Scripts.Quests;
using System.Runtime.InteropServices;
using UnityEngine;

[Serializable]
public class Building
{
    public enum State
    {
        Default = 0,
        Building = 2,
        WaitingForButton = 3,
        Built = 4,
        Customizeable = 5
    }

    public string buildingName;
    public BuildingGameObject Object;
    public int saveId;

	public Dictionary<string, BuildingSkinOption> SkinOptions;
	public Dictionary<string, BuildingSkinOption> SkinProgress;
	public BuildingSkinOption DefaultSkin;

    public Quest Parent;

    /// <summary>
    /// Maps each skin's numeric index to the skin, across all three kinds, so SetInitialSkin(int)
    /// can restore a saved choice.
    /// </summary>
    public Dictionary<int, BuildingSkinOption> SkinsMapper;

    public Building.State CurrentState
    {
        get { return _currentState; }
    }
    public string CurrentSkin
    {
        get { return _currentSkin; }
        
        // After this runs, _prevSkin holds the value the skin had before the assignment: setting A
        // then B gives prev A and current B, and setting B again gives prev B.
        private set
        {
            if (_prevSkin != _currentSkin)
            {
                _prevSkin = _currentSkin;
            }

            _currentSkin = value;
        }
    }

    private State _currentState;
    private string _currentSkin;
    private string _prevSkin;

    public void SetInitialState(State state)
    {
        _currentState = state;
    }

	/// <summary>
	/// Only a name listed in SkinProgress has any effect; it moves the building to Built and shows
	/// that progress skin with a Progress transition.
	/// </summary>
	public void StepProgress(string name)
	{
		if (SkinProgress.ContainsKey (name)) 
		{
			_currentState = State.Built;
			ChangeProgressSkin (name);
		}
	}

    /// <summary>
    /// Runs when the build timer ends: the building now waits for a click (see OnBuildingClick),
    /// its visual is refreshed, and the camera is aimed at it if a scene object is linked.
    /// </summary>
    public void BuildTimerTimeout(bool timerSkipped = false)
    {
        _currentState = State.WaitingForButton;
        UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);

        if (Object != null)
            Object.AimCamera();
    }

    /// <summary>
    /// Stores the quest that OnBuildingClick completes once the timer has run out.
    /// </summary>
    public void StartTimedBuild(Quest parent)
    {
        Parent = parent;
        _currentState = State.Building;
    }

    /// <summary>
    /// Whether the finished building becomes customizable depends on the skin already set: a name
    /// found in SkinOptions gives Customizeable, and anything else gives Built.
    /// </summary>
    public void FinishTimedBuild()
    {
        if (SkinOptions.ContainsKey(CurrentSkin))
        {
            _currentState = State.Customizeable;
        }
        else
        {
            _currentState = State.Built;
        }
    }

    public void Build()
    {
        _currentState = State.Built;
    }

    public void MakeCustomizeable()
    {
        _currentState = State.Customizeable;
    }

    public BuildingSkinOption GetDefaultCustomizeSkin()
    {
        return SkinOptions.First().Value;
    }

    public void SetInitialSkin(int saveID)
    {
        BuildingSkinOption skin;
        if (SkinsMapper.TryGetValue(saveID, out skin)) 
        {
            SetInitialSkin(skin.Name);
        }
    }

    /// <summary>
    /// Sets the name only; unlike ChangeProgressSkin and ChangeCustomizeSkin, this does not refresh
    /// the scene object.
    /// </summary>
    public void SetInitialSkin(string skinName)
    {
        CurrentSkin = skinName;
    }

    public void ChangeProgressSkin(string skinName)
    {
        if (SkinProgress.ContainsKey(skinName))
        {
            CurrentSkin = skinName;
            UpdateGameObjectCurrentSkin(BuildingTransitionType.Progress);
        }
    }

    public void ChangeCustomizeSkin(string skinName, BuildingTransitionType transitionType = BuildingTransitionType.None)
    {
        if (SkinOptions.ContainsKey(skinName))
        {
            CurrentSkin = skinName;
            UpdateGameObjectCurrentSkin(transitionType);
        }
    }

    /// <summary>
    /// Looks up CurrentSkin in the table that matches the state: progress skins when Built,
    /// customizable options when Customizeable, and either table (progress first) while building or
    /// waiting. The Default state, or a name that is not found, falls back to DefaultSkin.
    /// </summary>
    public BuildingSkinOption GetCurrentBuildingSkin()
    {
        switch (CurrentState)
        {
            case Building.State.Built:
                if (CurrentSkin == null)
                    AppUtils.LogToUnityServer(string.Format("GetCurrentBuildingSkin NullReference {0} {1}", State.Built, buildingName));
                
                if (SkinProgress.ContainsKey(CurrentSkin))
                    return SkinProgress[CurrentSkin];
                break;
            case Building.State.Customizeable:
                if (CurrentSkin == null)
                    AppUtils.LogToUnityServer(string.Format("GetCurrentBuildingSkin NullReference {0} {1}", State.Customizeable, buildingName));

                if (SkinOptions.ContainsKey(CurrentSkin))
                    return SkinOptions[CurrentSkin];
                break;
            case Building.State.Building:
            case Building.State.WaitingForButton:
                if (SkinProgress.ContainsKey(CurrentSkin))
                    return SkinProgress[CurrentSkin];
                if (SkinOptions.ContainsKey(CurrentSkin))
                    return SkinOptions[CurrentSkin];
                break;
        }

        return DefaultSkin;
    }

    /// <summary>
    /// Resets to the Default state and the default skin; the setter records the replaced skin as
    /// previous, and UpdateGameObjectSkin passes it on to the scene object.
    /// </summary>
    public void SetDefault(BuildingTransitionType transitionType = BuildingTransitionType.None)
    {
        _currentState = State.Default;
        CurrentSkin = DefaultSkin.Name;
        UpdateGameObjectCurrentSkin(transitionType);
    }

	/// <summary>
	/// Grants the option without charging: it is marked purchased, applied with a FreeCustomization
	/// transition, and saved. Does nothing unless the building is Customizeable; analytics are sent
	/// only when source parameters are given.
	/// </summary>
	public void GetFreeCustomization(BuildingSkinOption skinOption, SourceParameters? sourceParams = null)
	{
		if (!IsCustomizable()) return;

		skinOption.Purchased = true;
		ChangeCustomizeSkin(skinOption.Name, BuildingTransitionType.FreeCustomization);
		StorageController.Instance.SaveAll ();

        if (sourceParams != null && AnalyticsController.HasInstance)
        {
            var analyticsParams = new CustomizeLocationParams()
            {
               sourceParams = sourceParams.Value,
               customType = "buildings",
               itemId = buildingName,
               selectedItemId = skinOption.Name,
            };
            AnalyticsController.Instance.TrackCustomizeLocation(analyticsParams);
        }
	}

	/// <summary>
	/// Coins are spent before anything changes, so a failed spend returns false and leaves the
	/// option unpurchased. On success the option is only marked purchased and saved; the displayed
	/// skin is not switched here, which is done by TryUpdateCustomization.
	/// </summary>
	public bool UnlockCustomiazation(BuildingSkinOption skinOption, SourceParameters? sourceParams = null)
	{
		if (!IsCustomizable()) return false;
        if (!GameController.Instance.CurrencyGetter.FindForCoins().TrySpendCoins(skinOption.Price)) return false;

		skinOption.Purchased = true;

		StorageController.Instance.SaveAll ();

        if (AnalyticsController.HasInstance)
        {
            AnalyticsController.Instance.TrackCoinsSpent(skinOption.Price, buildingName + "_" + skinOption.Name, "building");

            if (sourceParams != null)
            {
                var analyticsParams = new CustomizeLocationParams()
                {
                    sourceParams = sourceParams.Value,
                    customType = "buildings",
                    itemId = buildingName,
                    selectedItemId = skinOption.Name,
                    coinsSpent = skinOption.Price,
                };
                AnalyticsController.Instance.TrackCustomizeLocation(analyticsParams);
            }
        }

        return true;
	}

    public bool TryUpdateCustomization(string buildingSkinId)
    {
        if (string.IsNullOrEmpty(buildingSkinId)) return false;

        if (SkinOptions.ContainsKey(buildingSkinId))
        {
            return TryUpdateCustomization(SkinOptions[buildingSkinId]);
        }
        else
        {
            Debug.LogError("there is no skin with this id in skin options");
        }

        return false;
    }

	/// <summary>
	/// Applies an option that was already bought; returns false if the building is not
	/// Customizeable or the option is not purchased.
	/// </summary>
	public bool TryUpdateCustomization(BuildingSkinOption skinOption)
	{
		if (!IsCustomizable()) return false;

		if (!skinOption.Purchased) return false;

		ChangeCustomizeSkin (skinOption.Name);
		StorageController.Instance.SaveAll ();

		return true;
	}

	public bool IsDefaultState()
	{
		return CurrentState == State.Default;
	}

	public bool IsBuilt()
	{
		return CurrentState == State.Built || CurrentState == State.Customizeable;
	}

	/// <summary>
	/// Links the scene object in both directions and at once shows the skin chosen by the current
	/// state.
	/// </summary>
	public void SetGameObject(BuildingGameObject o)
	{
		Object = o;
		o.Parent = this;
		UpdateGameObjectCurrentSkin();
	}

	public bool IsCustomizable()
	{
		return CurrentState == State.Customizeable;
	}

    public void OpenCustomizationWindow()
    {
        if (IsCustomizable())
        {
            var parameters = new SourceParameters() {sourceId = "self"};
            UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").OpenCustomizeBuildingWindow(this, x => { }, sourceParams: parameters);
        }
    }

	/// <summary>
	/// Only a click while WaitingForButton has an effect: it completes the quest stored by
	/// StartTimedBuild, if there is one.
	/// </summary>
	public void OnBuildingClick()
	{
		switch (CurrentState)
		{
			case Building.State.Building:
				break;
			case Building.State.WaitingForButton:
                if (Parent != null)
                    Parent.Complete();
				break;
			default:
				break;
		}
	}

	public void UpdateGameObjectCurrentSkin(BuildingTransitionType transitionType = BuildingTransitionType.None)
	{
		UpdateGameObjectSkin(GetCurrentBuildingSkin().Name, transitionType);
	}

    /// <summary>
    /// Skipped when no scene object is linked or the name is null or empty; _prevSkin is passed
    /// along with the new name.
    /// </summary>
    public void UpdateGameObjectSkin(string skinName, BuildingTransitionType transitionType = BuildingTransitionType.None)
    {
        if (Object != null && !string.IsNullOrEmpty(skinName))
            Object.UpdateSkin(skinName, transitionType, _prevSkin);
    }

	/// <summary>
	/// Rebuilds the skin tables from this building's config subtree. Each skin element's type
	/// attribute decides its table: "progress" and "default" are routed to their own places, while
	/// "final" and any other value go to SkinOptions.
	/// </summary>
	public bool ReadXml(XmlReader reader)
	{
		if (SkinOptions == null)
			SkinOptions = new Dictionary<string, BuildingSkinOption>();
		else
			SkinOptions.Clear();

		if (SkinProgress == null)
			SkinProgress = new Dictionary<string, BuildingSkinOption>();
		else
			SkinProgress.Clear();

        if (SkinsMapper == null)
            SkinsMapper = new Dictionary<int, BuildingSkinOption>();
        else
            SkinsMapper.Clear();

		reader.MoveToContent();
		while (reader.ReadToFollowing("skin"))
		{
			var type = reader.GetAttribute("type");

            var skin = new BuildingSkinOption();
            skin.BuildingId = buildingName;
			skin.Name = reader.GetAttribute("name");
            // Missing index, price or notpurchasable attributes convert to 0, 0 and false.
            skin.Index = Convert.ToInt32(reader.GetAttribute("index"));
            skin.Price = Convert.ToInt32(reader.GetAttribute("price"));
            skin.NotPurchasable = Convert.ToBoolean(reader.GetAttribute("notpurchasable"));
            skin.UISprite = reader.GetAttribute("uisprite");
            skin.Purchased = false;

			// A free, purchasable skin starts out owned: price 0 with notpurchasable false gives
			// Purchased true.
			if (!skin.NotPurchasable && skin.Price == 0)
				skin.Purchased = true;

			switch (type)
			{
				case "final":
					SkinOptions.Add(skin.Name, skin);
					break;
				case "progress":
					SkinProgress.Add(skin.Name, skin);
					break;
				case "default":
					DefaultSkin = skin;
					break;
				default:
					SkinOptions.Add(skin.Name, skin);
					break;
			}

            // Every skin, the default included, is indexed here; a repeated index, or a repeated
            // name within one table, makes Add throw ArgumentException.
            SkinsMapper.Add(skin.Index, skin);
		}

        // DefaultSkin is not cleared above, so this uses the default read now or one kept from an
        // earlier read; the scene object changes only if one is already linked.
        UpdateGameObjectSkin(DefaultSkin.Name, BuildingTransitionType.None);

		return true;
	}

    private void OnBuildingChange(State oldState, string oldSkin, State newState, string newSkin)
    {
        Debug.Log($"{oldState} {oldSkin} {newState} {newSkin}");
    }
    
    public void GetFreeCustomization(string buildingSkinId, SourceParameters? sourceParams = null)
    {
        if (!SkinOptions.ContainsKey(buildingSkinId)) return;
        GetFreeCustomization(SkinOptions[buildingSkinId], sourceParams);
    }

    /// <summary>
    /// This is an indexer lookup, so an unknown ID throws KeyNotFoundException, unlike the string
    /// overload of GetFreeCustomization, which ignores it.
    /// </summary>
    public BuildingSkinOption GetBuildingSkinOptionById(string buildingSkinId)
    {
        return SkinOptions[buildingSkinId];
    }

    public void SetGlowingEnabled(bool isEnabled)
    {
        Object.SetGlowingEnabled(isEnabled);
    }
}
