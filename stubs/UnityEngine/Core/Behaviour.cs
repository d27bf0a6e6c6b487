// Stand-in for Unity (not the engine): UnityEngine.Behaviour - enabled, with OnEnable/OnDisable sent as it changes.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [System.NonSerialized] internal bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && !_gameObject._isAsset && _gameObject.activeInHierarchy)
                {
                    if (value) EngineLoop.Activate(mb);
                    else EngineLoop.Deactivate(mb, false);
                }
            }
        }

        public bool isActiveAndEnabled => _enabled && _gameObject.activeInHierarchy;
    }
}
