/*
 * Quest action that, for a building not yet customizable, makes it customizable, applies the
 * default customize skin and grants that skin for free. It then finishes at once, and ForceFinish
 * applies the same change.
 */
using UnityEngine;
using Assets.Scripts.Actions;

namespace Assets.Scripts.Actions
{
    public class BuildingDefaultCustomizeAction : ScBuildingBase
    {
        public override void Start()
        {
            base.Start();
            CustomizeByDefault();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            CustomizeByDefault();
        }

        void CustomizeByDefault()
        {
            var building = Building;

            if (building != null)
            {
                // Already customizable buildings are left untouched, so running the change a
                // second time has no further effect.
                if (!building.IsCustomizable())
                {
                    building.MakeCustomizeable();
                    building.ChangeCustomizeSkin(GetDefaultCustomizeSkin().Name, BuildingTransitionType.MakeCustomizable);
                    building.GetFreeCustomization(building.GetDefaultCustomizeSkin());
                }            
            }
        }

        private BuildingSkinOption GetDefaultCustomizeSkin()
        {
            return Building.GetDefaultCustomizeSkin();
        }
    }
}
