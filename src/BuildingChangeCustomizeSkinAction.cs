/*
 * Quest action that makes a named building customizable and sets its customize skin to the
 * configured name, finishing at once. ForceFinish applies the same change. Unlike the
 * default-customize action, it runs on already customizable buildings too.
 */
using UnityEngine;
using Assets.Scripts.Actions;
using Assets.Scripts.Quests;

public class BuildingChangeCustomizeSkinAction : ScBuildingBase
{
    [SerializeField] private string _skinName;
    
    public override void Start ()
    {
        base.Start();
        Customize();
        Finish();
    }

    public override void Finish()
    {
        base.Finish();
    }

    public override void ForceFinish()
    {
        base.ForceFinish();
        Customize();
    }

    private void Customize()
    {
        var building = Building;

        if (building != null)
        {
            building.MakeCustomizeable();
            building.ChangeCustomizeSkin(_skinName, BuildingTransitionType.MakeCustomizable);
        }
    }
}
