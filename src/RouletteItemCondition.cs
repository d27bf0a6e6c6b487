/*
 * Base for roulette item conditions, each reading its target from _conditionValue.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class RouletteItemCondition
{
	[SerializeField]
	protected string _conditionValue;

	[SerializeField]
	private bool _check;

	protected abstract bool CheckCondition();

	public bool Check()
	{
		// With _check off, the condition passes without calling CheckCondition.
		return !_check || CheckCondition();
	}
}
