using System;
using System.Linq;
using UnityEngine;
using ScriptableAnimationDictionary =
    ScriptableObjectResourcesDictionary<ScriptableAnimation, ScriptableAnimationDictionaryElement>;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class BuildingTemplateTransitionAnimation : BuildingTransitionAnimation
{
    [SerializeField] private float _delay;

    [Header("Delay curves:")] [SerializeField]
    private bool _useDelayControlCurve;

    [SerializeField] private AnimationCurve _delayControlCurve;

    [Header("Duration curves:")]
    [SerializeField]
    private bool _useDurationControlCurve;

    [SerializeField] private AnimationCurve _durationControlCurve;

    [Header("Objects & Animations:")] [SerializeField]
    public GameObject[] _gameObjects;

    [SerializeField] private CachedGameObject[] _cachedGameObjects;
    [SerializeField] public ScriptableAnimation[] _templateAnimations;

    [Header("Additional:")] [SerializeField]
    private bool _disableOnComplete;

    [SerializeField] private BuildingTemplateTransitionAnimation _waitForOther;

    public GameObject particlePrefab;


    public void FillForward()
    {
        _gameObjects = new GameObject[gameObject.transform.childCount];
        for (int i = 0; i < _gameObjects.Length; i++)
        {
            _gameObjects[i] = gameObject.transform.GetChild(i).gameObject;
        }
    }

    public void FillBackward()
    {
        _gameObjects = new GameObject[gameObject.transform.childCount];
        for (int i = 0; i < _gameObjects.Length; i++)
        {
            _gameObjects[_gameObjects.Length - i - 1] = gameObject.transform.GetChild(i).gameObject;
        }
    }

    public void FillOnlyWithSpriteRenderersForward()
    {
    }

    public void FillOnlyWithSpriteRenderersBackward()
    {
    }

    public override void PlayAnimation()
    {
        gameObject.SetActive(true);

        ScriptableAnimationParams animParams
            = new ScriptableAnimationParams()
            {
                particle = particlePrefab
            };

        var timer = GetGlobalDelay();
        for (var i = 0; i < _cachedGameObjects.Length; i++)
        {
            var go = _cachedGameObjects[i];
            go.index = i;
            for (var j = 0; j < _templateAnimations.Length; j++)
            {
                CreateAnimationAndReset(go, _templateAnimations[j], animParams, EvaluateDurationMultiplier(i), timer);
            }

            timer += EvaluateDelayValue(i);
        }

        if (_disableOnComplete)
        {
            InvokeHelper.Invoke(() => { gameObject.SetActive(false); }, CalculateDuration() + GetGlobalDelay());
        }
        }

        private float CalculateDuration()
        {
            float res = 0;
            for (int i = 0; i < _cachedGameObjects.Length - 1; i++)
            {
                res += EvaluateDelayValue(i);
            }

            float gameObjectsDurationMultiplier = 0;
            for (int i = 0; i < _cachedGameObjects.Length; i++)
            {
                gameObjectsDurationMultiplier = Math.Max(gameObjectsDurationMultiplier,
                    EvaluateDurationMultiplier(i));
            }

            res += gameObjectsDurationMultiplier * _templateAnimations.Max(x => x.CalculateDuration());

            return res;
        }

        private float GetGlobalDelay()
        {
            return _waitForOther == null ? 0 : _waitForOther.CalculateDuration() + _waitForOther.GetGlobalDelay();
        }

        [ContextMenu("Fill Cached Game Objects")]
        public void CreateCachedGameObjects()
        {
            _cachedGameObjects =
                _gameObjects.Select(CachedGameObject.CreateCachedGameObject).ToArray();
        }

        /// <summary>
        ///using only for editor
        /// </summary>
        public void DestroyParticles()
        {
            if (particlePrefab != null)
            {
                foreach (var go in _gameObjects)
                {
                    if (go != null)
                    {
                        var ps = go.GetComponentsInChildren<ParticleSystem>(true);
                        foreach (var particle in ps)
                        {
                            if (particle != null)
                            {
                                DestroyImmediate(particle.gameObject);
                            }
                        }
                    }
                }
            }
        }

        public GameObject[] GetGameObjects()
        {
            return _gameObjects;
        }

        public CachedGameObject[] GetCachedGameObjects()
        {
            return _cachedGameObjects;
        }

        [Obsolete("USE CreateAnimationAndReset with delay parameter")]
        private IBuildingAnimation CreateAnimationAndReset(CachedGameObject go, ScriptableAnimation tmplAnimation,
            float durationMultiplier)
        {
            tmplAnimation.Reset(go);
            var animation = tmplAnimation.CreateAnimation(go, new ScriptableAnimationParams()
            {
                particle = particlePrefab
            }, durationMultiplier);
            return animation;
        }

        private void CreateAnimationAndReset(CachedGameObject go, ScriptableAnimation tmplAnimation,
            ScriptableAnimationParams animParams,
            float durationMultiplier, float delay)
        {
            tmplAnimation.Reset(go);
            tmplAnimation.AddAnimation(go, animParams, durationMultiplier, delay);
        }

        private float EvaluateDelayValue(int index)
        {
            if (_useDelayControlCurve && _cachedGameObjects.Length > 2)
            {
                return _delay * _delayControlCurve.Evaluate(index / (_cachedGameObjects.Length - 2f));
            }

            return _delay;
        }

        private float EvaluateDurationMultiplier(int index)
        {
            if (_useDurationControlCurve && _cachedGameObjects.Length > 1)
            {
                return _durationControlCurve.Evaluate(index / (_cachedGameObjects.Length - 1f));
            }

            return 1;
        }
    }
