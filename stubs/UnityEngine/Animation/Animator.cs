// Stand-in for Unity's UnityEngine.Animator (not the engine): keeps its parameters and the state last played. No state
// machine runs: triggers stay set, a state lasts no time, and parameters lists the parameters set so far.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Parameters are created the first time a value is set to them, where Unity's Animator logs a
    /// warning for a name its controller lacks and changes nothing.
    /// </summary>
    public class Animator : Behaviour
    {
        private const string BaseLayer = "Base Layer";
        private static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

        [SerializeField] private RuntimeAnimatorController m_Controller;
        private readonly Dictionary<string, AnimatorControllerParameter> _parameters = new Dictionary<string, AnimatorControllerParameter>();
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private string _state;
        private AnimationClip _clip;

        public bool isInitialized => m_Controller != null && isActiveAndEnabled;
        public AnimatorControllerParameter[] parameters => _parameters.Values.ToArray();

        /// <summary>CRC-32 of the name, as Unity hashes state and parameter names.</summary>
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (char ch in name)
            {
                crc ^= (byte)ch;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            int hash = (int)~crc;
            s_names[hash] = name;
            return hash;
        }

        private void Set(string name, AnimatorControllerParameterType type, object value)
        {
            if (!_parameters.ContainsKey(name)) _parameters[name] = new AnimatorControllerParameter { name = name, type = type };
            _values[name] = value;
        }

        public void SetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, true);
        public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value);
        public bool GetBool(string name) => _values.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
        public void SetInteger(string name, int value) => Set(name, AnimatorControllerParameterType.Int, value);

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            _state = stateName.StartsWith(BaseLayer + ".") ? stateName.Substring(BaseLayer.Length + 1) : stateName;
            _clip = null;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0f)
        {
            // A hash plays a state only if StringToHash has hashed that name earlier in this
            // process, unlike Unity, which looks the hash up among the controller's states.
            if (s_names.TryGetValue(stateNameHash, out string stateName)) Play(stateName, layer, normalizedTime);
            else Debug.LogWarning("Animator.Play: state could not be found");
        }

        // A clip played through a PlayableGraph becomes the current state.
        internal void PlayClip(AnimationClip clip)
        {
            Play(clip.name);
            _clip = clip;
        }

        public string GetLayerName(int layerIndex) => layerIndex == 0 ? BaseLayer : null;

        // The controller's clip named after the state, else a blank clip of that name.
        private AnimationClip StateClip() =>
            _clip ?? m_Controller?.animationClips.FirstOrDefault(c => c != null && c.name == _state) ?? new AnimationClip { name = _state };

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => _state == null
            ? default
            : new AnimatorStateInfo(StringToHash(BaseLayer + "." + _state), StringToHash(_state), StateClip().length);

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            _state == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo(StateClip()) };
    }
}
