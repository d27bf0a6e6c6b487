/*
 * Drives a building's interior toggle icon on the map. Clicking flips the open state, swaps the
 * sprite and tells the parent building to switch its interior view. Visibility follows the
 * building's condition list and is shown through icon alpha, not by deactivating the object.
 * AttachToBuilding must run before UpdateStatus or CheckConditions, because both read the
 * conditions it stores.
 */
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;
using UnityEngine.UI;

public class BuildingInteriorIcon : UIMapAttachedElement
{
	[SerializeField]
	private Sprite _openImage;
	[SerializeField]
	private Sprite _closeImage;
	[SerializeField]
	private Image _icon;
	
	private List<ConditionNode> Conditions;
	private bool _isOpen;

	public BuildingContainer ParentBuilding;
	public bool CanShow = true;

	private bool _fueWasShown = false;
	
	public float ScaleMultiplier;

	public void Init(RectTransform rect)
	{
		parentRectTransform = rect;
		ChangeIcon(_isOpen);
	}

	public void AttachToBuilding(BuildingContainer building)
	{
		ParentBuilding = building;
		SetTarget(ParentBuilding.IconAttachPoint.transform);
		Conditions = ParentBuilding.ConditionsData.conditions;
	}

	public void OnIconClick()
	{
		_isOpen = !_isOpen;
		ChangeState(_isOpen);
	}

	public void ChangeState(bool status)
	{
		_isOpen = status;
		ChangeIcon(_isOpen);
		ParentBuilding.SwitchInteriorView(_isOpen);
	}

	private void ChangeIcon(bool status)
	{
		if (status)
		{
			_icon.sprite = _openImage;
		}
		else
		{
			_icon.sprite = _closeImage;
		}
	}

	public bool CheckConditions()
	{
		// Every condition is refreshed before it is evaluated, and an empty list counts as met.
		Conditions.ForEach(x => x.Update());
		return Conditions.TrueForAll(x => x.GetState());
	}

	public void UpdateStatus(bool showFUE = false)
	{
		if (!CanShow)
		{
			return;
		}
		bool status = CheckConditions();
		SetActive(status);
		if (status)
		{
			if (showFUE)
			{
				TryShowIconFue();
			}
		}
	}

	public void SetActive(bool status)
	{
		var tempColor = _icon.color;
		tempColor.a = status ? 1 : 0;
		_icon.color = tempColor;
	}
	
	/// <summary>
	/// Показат ьфю для кнопки интерьера здания
	/// </summary>
	public void TryShowIconFue()
	{
		// The hint is requested at most once per icon instance, whatever the request does.
		if (!_fueWasShown)
		{
			MonoSingleton<GameController>.Instance.FUE.TryShowFUEConditionsByName("dc_inter_icon");
			_fueWasShown = true;
		}
	}
	
	protected override void UpdateState()
	{
		base.UpdateState();
		// The icon is rescaled by ScaleMultiplier after every base state update.
		UpdateScale(ScaleMultiplier);
	}
}
