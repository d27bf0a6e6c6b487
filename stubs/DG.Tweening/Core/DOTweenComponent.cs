// Stand-in for DOTween's DOTweenComponent (not the real package): the hidden object whose Update steps every tween by the engine's frame time.
using UnityEngine;

namespace DG.Tweening.Core
{
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
