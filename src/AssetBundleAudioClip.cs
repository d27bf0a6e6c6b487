/*
 * Audio clip bundle reference that also carries an animation name and a volume scale defaulting to
 * 1.
 */
using System;
using UnityEngine;

[Serializable]
public class AssetBundleAudioClip : AssetBundleObject<AudioClip>
{
    #region Public Properties
    [SerializeField]
    public string animationName;
    public float volumeScale = 1.0f;
    #endregion
}
