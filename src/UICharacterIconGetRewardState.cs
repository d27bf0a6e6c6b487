using Assets.Scripts.Core.Types;

/// <summary>
/// The icon over a character with a reward to take: a tap hands the click to the character.
/// </summary>
public class UICharacterIconGetRewardState : UICharactersIconBase
{
    public override EatState GetIconType()
    {
        return EatState.GetReward;
    }

    public void OnIconClick()
    {
        _character.OnBuildingClick(EatState.GetReward);
    }
}
