using UnityEngine;

namespace Match3Engine.Features
{
    /// <summary>A behaviour added to a board element; the element hands itself over on Awake.</summary>
    public abstract class FeatureBeh : MonoBehaviour
    {
        public abstract void Initialize(IElement iElement);
    }
}
