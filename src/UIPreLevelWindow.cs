/*
 * Base for windows shown before a level. It holds a booster purchase panel, a complexity star and
 * an infinity icon that subclasses use, and the setters let code assign them instead of the
 * inspector.
 */
using UnityEngine;

public class UIPreLevelWindow : UIBaseWindow
{
    [SerializeField] protected UIBuyBoostersPanel _buyBoostersPanel;
    
    [SerializeField] protected GameObject _complexityStarElement;
    [SerializeField] protected GameObject _infinityIcon;

    public void SetBoosterPanel(UIBuyBoostersPanel value)
    {
        _buyBoostersPanel = value;
    }

	public new void SetComplexityElement(GameObject value)
	{
		_complexityStarElement = value;
	}
	
	public void SetInfinityIcon(GameObject value)
	{
		_infinityIcon = value;
	}
}
