/*
 * Sets which levels show user feedback. A seed is kept inside the min to max range, and feedback
 * shows at the seed and then every range-width levels.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "UsersFeedbackSettings", menuName = "Scriptable Objects/UsersFeedbackSettings")]
public class UsersFeedbackSettings : ScriptableObject
{
    [SerializeField]
    private int _minLevelSeed = 0;

    [SerializeField]
    private int _maxLevelSeed = 0;

    [SerializeField]
    private int _minDelayInSeconds;

    public int MinDelayInSeconds => _minDelayInSeconds;

    public int GetRandomSeed(int seed)
    {
        if (seed < _minLevelSeed || seed > _maxLevelSeed)
        {
            // Random.Range excludes an int maximum, hence the +1 to include max.
            return UnityEngine.Random.Range(_minLevelSeed, _maxLevelSeed + 1);
        }

        return seed;
    }

    public bool ShouldDisplay(int level, int seed)
    {
        if (level < seed)
        {
            return false;
        }

        // With min 3 and max 7 the step is 5, so seed 4 shows at levels 4, 9 and 14.
        int step = _maxLevelSeed - _minLevelSeed + 1;
        return (level - seed) % step == 0;
    }
}
