using System;
using UnityEngine;
using ScriptableAnimationDictionary =
    ScriptableObjectResourcesDictionary<ScriptableAnimation, ScriptableAnimationDictionaryElement>;
#if UNITY_EDITOR
using UnityEditor;
#endif

public interface ISpecialTweenTarget
{
}

[Serializable]
public class CachedGameObject : ISpecialTweenTarget
{
    public GameObject gameObject;
    public Vector3 startPosition;
    public Vector3 startScale;
    public SpriteRenderer spriteRenderer;
    public Color startColor;
    public ParticleSystem particleSystem;
    public Vector3 localRotation;
    public ParticleInfo particleInfo;
    [HideInInspector] public bool haveParticles;


    [NonSerialized] public int index; //cause otherwise Unity crashes by recursion on save

    public static CachedGameObject CreateCachedGameObject(GameObject go)
    {
        if (go == null)
        {
            Debug.LogWarning("CreateCachedGameObject have null input parameter");
            return null;
        }

        var res = new CachedGameObject
        {
            gameObject = go,
            startPosition = go.transform.localPosition,
            startScale = go.transform.localScale,
            localRotation = go.transform.localRotation.eulerAngles
        };

        var sRend = go.GetComponent<SpriteRenderer>();
        res.spriteRenderer = sRend;
        if (sRend != null)
        {
            res.startColor = sRend.color;
        }

        var ps = go.GetComponentInChildren<ParticleSystem>(true);

        if (ps != null)
        {
            var trans = ps.transform;
            res.particleInfo = new ParticleInfo
            {
                parentObj = trans.parent,
                pos = trans.localPosition,
                rot = trans.localEulerAngles,
                scale = trans.localScale
            };

            res.haveParticles = true;
            res.particleSystem = null;
        }

        return res;
    }
}
