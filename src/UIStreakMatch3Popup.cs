/// <summary>
/// Streak popup with no additions; it uses the base's part lookup and Spine animation unchanged.
/// </summary>
public class UIStreakMatch3Popup : UIStreakPopup
{
}
