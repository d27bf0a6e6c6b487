/*
 * Asset that turns an audio clip into a per-object building animation. The clip plays after its
 * delay, scaled by the duration multiplier, and the asset reports a duration of zero.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Audio", menuName = "Scriptable Objects/Building Animations/Audio")]
public class AudioScriptableAnimation : ScriptableAnimation
{
    [SerializeField]
    private AssetBundleAudioClip _audioClip;
    [SerializeField]
    private float _delay;
    [SerializeField]
    private int _skipValue;

    public override float CalculateDuration()
    {
        return 0;
    }

    public override IBuildingAnimation CreateAnimation(CachedGameObject cgo, ScriptableAnimationParams animParams, float durationMultiplier = 1f)
    {
        // With a skip value of 2, only objects whose index is a multiple of 3 (0, 3, 6...) get
        // sound. Every other object receives an animation that does nothing.
        if (_skipValue > 0 && cgo.index % (_skipValue + 1) != 0)
        {
            return new MockBuildingAnimation();
        }

        var delay = _delay * durationMultiplier;

        return new BuildingAudioPlayer(_audioClip, delay);
    }

    public override void Reset(CachedGameObject cgo)
    {
    }
}
