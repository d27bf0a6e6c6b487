/*
 * Drives a character's Animator from its MovementController. Each frame the current speed goes
 * into either the "forward" or the "backward" float parameter, depending on the movement
 * direction. Bool and trigger playback are also exposed; each call first checks that the parameter
 * exists and otherwise does nothing. PlayTriggerAnimation sets isSetAnimationEnd to false until
 * AnimationEnd is called, while a missing trigger reports the animation as ended at once.
 */
using UnityEngine;
using System.Linq;

namespace CharacterSystem
{
    public class CharacterAnimatorController : MonoBehaviour
    {
        public  Vector3	    moveVector;
        public  float       magnitude;
        public  float       horizontalAngle;
        public  Vector2		directAgent;
        public  bool        isSetAnimationEnd = false;

        [SerializeField]
        private string[] _animationObjectsReseters;


        public float cameraLerpValue = 3f;

        private Animator _animator;
        private MovementController _movementAgent;
        private bool _isWaitEndAnimation = false;
        private bool _isAnimatorContainsBackwardParam = false;
        private bool _canAnim;
        private bool _isBoolAnim;
        private string _currentBoolParameter;

        private string _forward = "forward";
        private string _backward = "backward";

        public string GetCurrentBoolParameter()
        {
            return _currentBoolParameter;
        }



        private void Awake()
        {
            _movementAgent = GetComponent<MovementController>();

            // If this object has no Animator, the first Animator found anywhere under the root
            // transform is used.
            _animator = GetComponent<Animator>() ?? transform.root.GetComponentInChildren<Animator>();

            // _canAnim is computed once in Awake, so components added later are never picked up by
            // Update.
            _canAnim = _movementAgent != null && _animator != null;

            // The backward parameter is optional and written only if it exists; the forward
            // parameter is written whenever _canAnim is true.
            _isAnimatorContainsBackwardParam = _animator != null && ContainsParam(_backward);
        }

        public void Update()
        {
            if (_canAnim)
            {
                var speed = _movementAgent.GetCurrentSpeed();
                if (!string.IsNullOrEmpty(_forward))
                {
                    // For example, at speed 2 moving backward the values are forward=0 and
                    // backward=2; moving forward they are forward=2 and backward=0.
                    _animator.SetFloat(_forward, _movementAgent.BackwardMovingOn ? 0f : speed);
                }

                if (_isAnimatorContainsBackwardParam)
                {
                    _animator.SetFloat(_backward, !_movementAgent.BackwardMovingOn ? 0f : speed);
                }
            }
        }

        public void PlayBoolAnimation(string animName, bool isPlay)
        {
            var isAnimatorContainsAnimation = _animator != null && _animator.parameters.Any(param => param.name == animName);
            if (isAnimatorContainsAnimation)
            {
                _animator.SetBool(animName, isPlay);
                // Any bool call on an existing parameter clears the tracked name, so turning a
                // bool off also forgets whichever bool was tracked.
                _currentBoolParameter = string.Empty;
                if (isPlay)
                {
                    _currentBoolParameter = animName;                
                }
            }
        }
        public void PlayTriggerAnimation(string animName, bool reverse = false)
        {
            var isAnimatorContainsAnimation = _animator != null && _animator.parameters.Any(param => param.name == animName);
            if (isAnimatorContainsAnimation) {
                // Starts the end-of-animation handshake: isSetAnimationEnd stays false until
                // AnimationEnd runs.
                _isWaitEndAnimation = true;
                isSetAnimationEnd = false;
                _animator.SetTrigger(animName);
                _currentBoolParameter = string.Empty;

                if (_animator != null && _animationObjectsReseters.Contains(animName))
                {
                    var oResetter = _animator.gameObject.GetComponent<AnimationObjectsActivator>();
                    if (oResetter != null)
                    {
                        oResetter.DeactivateAll();
                    }
                }
            }
            else
            {
                // When the trigger does not exist, the animation is reported as ended at once.
                isSetAnimationEnd = true;
            }

        }

        public void AnimationEnd()
        {
            // Only a pending trigger is completed, so extra calls leave isSetAnimationEnd
            // unchanged.
            if (_isWaitEndAnimation)
            {
                _isWaitEndAnimation = false;
                isSetAnimationEnd = true;
            }
        }

        public void AnimatorActivate(bool enable)
        {
            if (_animator == null)
            {
                return;
            }
            _animator.enabled = enable;
            // Turning the animator on or off also completes any pending trigger wait.
            AnimationEnd();
        }

        public void PlaySoundFromAnim(string clipName)
        {
            // Loads the clip from the "audioresources" bundle and plays it as a UI sound; a
            // missing clip is ignored.
            var clip = MonoSingleton<AssetBundlesLoader>.Instance.GetBundleAssetByName<AudioClip>("audioresources", clipName);
            if (clip)
            {
                MonoSingleton<AudioManager>.Instance.PlayUISound(clip);
            }
        }

        public bool ContainsParam(string paramName)
        {
            // Requires a non-null _animator; Awake checks for that before calling this method.
            foreach (var param in _animator.parameters)
            {
                if (param.name == paramName) return true;
            }
            return false;
        }
    }
}
