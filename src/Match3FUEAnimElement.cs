/*
 * Animation card content that can cycle through a queue of clips. The queue is built only when the
 * card has no static image and the dialog set canSpamAdditional. Start then fills it with this
 * object's own Animation plus copies of additionalAnims placed under parentObj. It shows one entry
 * at a time and schedules PlayNext after each clip's length, wrapping back to the first entry with
 * no end.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Network;
using Assets.Scripts.Network.DTOs;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using Match3Engine;
using DG.Tweening;

public class Match3FUEAnimElement : MonoBehaviour
{
    public string titleKey;
    public string overviewKey;
    public Sprite iconName;
    public string imageName;
    public List<string> mechanicNames;
    [Tooltip("Дополнительные анимации которые будут проиграны по очереди после данной")]
    public List<Animation> additionalAnims;
    /// <summary>
    /// parentObj, canSpamAdditional, fixedPosition and scaleToSet are assigned by the dialog right
    /// after Instantiate, which is before Start reads them.
    /// </summary>
    [HideInInspector] public RectTransform parentObj;
    [HideInInspector] public bool canSpamAdditional;
    [HideInInspector] public Vector3 fixedPosition;
    
    private List<Animation> _spamedAnims = new List<Animation>();
    [HideInInspector] public float scaleToSet = 1;
    
    /// <summary>
    /// Index into _spamedAnims of the entry that is currently visible and playing.
    /// </summary>
    private int _queueIndex = 0;
    private void Start()
    {
        if (!string.IsNullOrEmpty(imageName))
        {
            return;
        }
        // Each queue entry is stopped and hidden first, so only the entry at _queueIndex is
        // visible. This object is hidden too and is shown again as entry 0.
        if (canSpamAdditional && additionalAnims != null && additionalAnims.Count > 0)
        {
            var mainAnim = GetComponent<Animation>();
            // Without an Animation component on this object, the queue holds only the copies.
            if (mainAnim)
            {
                mainAnim.playAutomatically = false;
                mainAnim.Stop();
                gameObject.SetActive(false);
                _spamedAnims.Add(mainAnim);
            }
            for (int i = 0; i < additionalAnims.Count; i++)
            {
                var copiedAnim = Instantiate(additionalAnims[i], parentObj, false);
                copiedAnim.transform.localScale = new Vector3(scaleToSet, scaleToSet, scaleToSet);
                copiedAnim.transform.localPosition = fixedPosition;
                copiedAnim.playAutomatically = false;
                copiedAnim.Stop();
                copiedAnim.gameObject.SetActive(false);
                _spamedAnims.Add(copiedAnim);
            }
            _spamedAnims[_queueIndex].gameObject.SetActive(true);
            _spamedAnims[_queueIndex].Play();
            InvokeHelper.Invoke(PlayNext, _spamedAnims[_queueIndex].clip.length);
        }
    }

    private void PlayNext()
    {
        // Stops the cycle once the current entry has been destroyed, because Unity objects compare
        // equal to null after Destroy.
        if (_spamedAnims[_queueIndex] == null)
        {
            return;
        }
        _spamedAnims[_queueIndex].Stop();
        _spamedAnims[_queueIndex].gameObject.SetActive(false);
        // Wraps around: with the main clip plus two copies, the order is 0, 1, 2, 0 and so on.
        _queueIndex = _queueIndex + 1 < _spamedAnims.Count ? _queueIndex + 1 : 0;
        _spamedAnims[_queueIndex].gameObject.SetActive(true);
        _spamedAnims[_queueIndex].Play();
        InvokeHelper.Invoke(PlayNext, _spamedAnims[_queueIndex].clip.length);
    }
}
