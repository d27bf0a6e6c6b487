/*
 * Eat states: none, or get the reward.
 */
namespace Assets.Scripts.Core.Types
{
    public enum EatState
    {
        None,
        GetReward
    }
}
