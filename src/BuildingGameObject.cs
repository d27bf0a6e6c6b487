/*
 * Represents a building in the scene: it holds the skin objects, the icon anchor and the
 * transition animations, and passes pointer input and state changes between itself and its
 * Building parent. UpdateSkin is the main path: it shows the matching skin and lets that skin
 * reflect the parent's state. It then records the choice in the shop during play, plays
 * transitions, refreshes icons and spawns workers. Parent must be assigned before these updates
 * run, because they read its state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class BuildingGameObject : MonoBehaviour
{
	public string buildingName;
	public GameObject[] buildingSkins;
	public Transform iconAttachPoint;
	public Transform InteriorIconAttackPoint;
	public GameObject[] goTransitions;

	[Tooltip("If true Alice will start some special actions for this object")]
	public bool isInteractable;
	public string[] WhoInteract;

	protected bool _showIcons;

	private Building _parent;
	private List<SpriteRenderer> _spriteRendererArr = null;

	private Material _defaultMaterial;

	/// <summary>
	/// Assigning the parent also decides whether icons are shown, through Unity's object-to-bool
	/// conversion: this is true only when iconAttachPoint is assigned and not destroyed.
	/// </summary>
	public Building Parent
	{
		get { return _parent; }
		set 
		{
			_parent = value;

			_showIcons = iconAttachPoint;
		}
	}

	public UIBuildingIconsContainer IconsContainer
	{
		// The container is looked up through the "GameUI" window on every access and is not
		// cached.
		get { return UIMainController.Instance.GetWindow<UIGameWindow>("GameUI").iconsContainer; }
	}


	public void AimCamera()
	{
		CameraController mainCam = MonoSingleton<GameController>.Instance.GetMainCamera();

		// Without an attach point there is no target, so the camera is left where it is.
		if(iconAttachPoint == null)
		{
			Debug.LogErrorFormat("IconAttachPoint is null in building object: {0}", buildingName);
			return;
		}

		mainCam.MoveCameraByTargetPosition(iconAttachPoint.position, mainCam.CutsceneLerpValue, CameraController.CommandPriority.Default);
	}

	public void OnBuildingPress(PointerEventData e)
	{
		if (Parent != null)
			Parent.OpenCustomizationWindow ();
		
	}

	public void OnBuildingClick(PointerEventData e)
	{
		if (Parent != null)
			Parent.OnBuildingClick ();
	}


	public virtual void UpdateSkin(string skinName, BuildingTransitionType transitionType, string prevSkinName)
	{
		string nameSkin = null;

		// Activates only the skin whose name matches and hides all others; a null entry is logged
		// and skipped.
		foreach(GameObject buildingSkin in this.buildingSkins)
		{
			if (buildingSkin == null)
			{
				Debug.LogError ("Error " + this.gameObject.name, gameObject);
				continue;
			}
			
			var skinIsActive = skinName.Equals(buildingSkin.name);
			if( skinIsActive )
				nameSkin = buildingSkin.name;

			buildingSkin.SetActive( skinIsActive );

			if (skinIsActive) 
			{
				BuildingSkinGameObject skinGameObject = buildingSkin.GetComponent<BuildingSkinGameObject> ();

				if (skinGameObject != null)
					skinGameObject.UpdateByState (Parent.CurrentState);
			}
		}

		// The shop is told only when a skin actually matched and only in play mode, so calls made
		// in the editor do not reach it.
		if (nameSkin != null && Application.isPlaying)
			MonoSingleton<GameController>.Instance.MyShop.ApplyBuildingSkin (buildingName, nameSkin);

		if (transitionType != BuildingTransitionType.Instantly)
			AnimateBuildingTransition(transitionType, Parent.CurrentState, skinName, prevSkinName);

		if (this._showIcons)
			UpdateIcon ();

		// This runs after skin activation so that InstantiateWorker only sees assets under the
		// newly active skin.
		if (Application.isPlaying)
			UpdateWorkers ();
	}


	public void UpdateIcon()
	{
		// The two legacy states only log an error; every other state removes this building's icon
		// from the container.
		switch(Parent.CurrentState)
		{
		case Building.State.Building:
			Debug.LogError ("STATE BUILDING NOT SUPPORTED ANYMORE !");
			break;
		case Building.State.WaitingForButton:
			Debug.LogError ("STATE WAITING FOR BUTTON NOT SUPPORTED ANYMORE !");
			break;
		default:
			IconsContainer.RemoveBuildingIcon(Parent);
			break;
		}
	}


	public void UpdateWorkers()
	{
		switch(Parent.CurrentState)
		{
		case Building.State.Building:
		case Building.State.WaitingForButton:
		case Building.State.Built:
			InstantiateWorker();
			break;
		}
	}


	private void InstantiateWorker()
	{
		LocationAsset[] locationAssets = GetComponentsInChildren<LocationAsset> ();

		foreach(LocationAsset workerAsset in locationAssets)
		{
			if (workerAsset.gameObject.activeInHierarchy) 
			{
				workerAsset.InstantiateObj ();
			}
		}
	}

	/// <summary>
	/// This editor context-menu helper rebuilds goTransitions from every
	/// BuildingTransitionAnimation below this object, inactive ones included.
	/// </summary>
	[ContextMenu("FillTransitions")]
	void FillTransitions()
	{
		BuildingTransitionAnimation[] animations = GetComponentsInChildren<BuildingTransitionAnimation>(true);

		goTransitions = new GameObject[animations.Length];

		if (animations != null)
		{		
			for(int i = 0; i <= animations.Length - 1; i++)
			{
				goTransitions[i] = animations[i].gameObject;
			}
		}
	}

	protected void AnimateBuildingTransition(BuildingTransitionType transitionType, Building.State newState, string newSkin, string prevSkin = null)
	{
		Debug.Log(string.Format("ANIMATE BUILDING TRANSITION {0} {1} {2} {3}", buildingName, newState, newSkin, transitionType), this.gameObject);

		// Null slots are skipped; for the others, each BuildingTransitionAnimation on the object
		// decides through ShouldPlay whether this transition, state and skin apply to it.
		for (int i = 0; i < goTransitions.Length; i++) 
		{
			if (goTransitions [i] == null) 
			{
				if (ResourceManager.GetGeneralSettings().DebugMode)
					Debug.Log(string.Format("ANIMATE BUILDING TRANSITION {0} NULL", buildingName));

				continue;
			}
			else
			{
				BuildingTransitionAnimation[] buildingInBuilding = goTransitions [i].GetComponents<BuildingTransitionAnimation> ();

				foreach (BuildingTransitionAnimation of in buildingInBuilding) 
				{
					if (of.ShouldPlay(transitionType, newState, newSkin, prevSkin))
					{
						of.PlayAnimation();
					}
				}
			}
		}
	}

    public void SetGlowingEnabled(bool isEnabled)
    {
		// Renderers are gathered once, on the first call, from all non-null skins including
		// inactive ones, and reused afterwards.
		if (_spriteRendererArr == null) 
		{
			_spriteRendererArr = new List<SpriteRenderer>();

			foreach( var skin in buildingSkins )
				if (skin != null)
					_spriteRendererArr.AddRange( skin.GetComponentsInChildren<SpriteRenderer>(true) );
		}
		
		if (isEnabled)
		{
			Material flashMaterial = ResourceManager.GetSceneSettings().SpriteFlashMat.GetSource();

			// The default is captured only while unset, so enabling twice does not overwrite it
			// with the flash material; the first renderer's material becomes the restore material
			// for all of them.
			if (_spriteRendererArr.Count > 0 && _defaultMaterial == null)
			{
				_defaultMaterial = _spriteRendererArr[0].material;
			}

			foreach (SpriteRenderer sp in _spriteRendererArr) 
			{
				sp.material = flashMaterial;
			}
		}
		else
		{
			// Disabling before any enable has nothing to restore, so the method returns.
			if(null == _defaultMaterial)
				return;

			foreach (SpriteRenderer sp in _spriteRendererArr) 
			{
				sp.material = _defaultMaterial;
			}
		}
    }
}
