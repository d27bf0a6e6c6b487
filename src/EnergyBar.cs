/*
 * Drives an energy meter: Update mirrors a clamped Value into the liquid fill and starts or stops
 * bubble particles, while other methods play rainbow animations and swap the rainbow for the x3
 * score object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnergyBar : MonoBehaviour
{
    public RectTransform rainbow;
    public Image liquid;
    public ParticleSystem bubblesPS;
    public GameObject x3Score;
    
    public float Value;
    /// <summary>
    /// Starts at -1, outside the clamped range, so the first Update always applies Value.
    /// </summary>
    private float prevVal = -1f;

    private void Update()
    {
        if (Value != prevVal)
        {
            // Value is clamped in place and remembered, so out-of-range writes are corrected and
            // unchanged values skip this work on later frames.
            Value = prevVal = Mathf.Clamp01(Value);
            // At zero, bubbles stop and are cleared; a positive value restarts them only if they
            // are stopped, so a running system is left alone.
            if (Value == 0)
            {
                bubblesPS.Stop();
                bubblesPS.Clear();
            }
            else if(bubblesPS.isStopped)
                bubblesPS.Play();

            liquid.fillAmount = Value;
        }
    }

    public Vector3 GetChipBornPos()
    {
        return rainbow.position;
    }
    
    public void PlayFilledAnim()
    {
        var anim = rainbow.GetComponent<Animation>();
        anim.Play("Flashing");
    }
    
    public void StopFilledAnim()
    {
        var anim = rainbow.GetComponent<Animation>();
        anim.Stop();
    }
    
    public void PlayRefreshAnim()
    {
        // The coroutine runs up to its first yield right away, so Appear starts before ShowRainbow
        // activates the rainbow.
        StartCoroutine(PlayRefreshAnimRoutine());
        ShowRainbow();
    }
    
    private IEnumerator PlayRefreshAnimRoutine()
    {
        var anim = rainbow.GetComponent<Animation>();
        anim.Play("Appear");
        
        // Idle plays only after Appear has finished.
        WaitWhile wait = new WaitWhile(() => anim.isPlaying);
        yield return wait;
        anim.Play("Idle");
    }

    public void HideRainbow()
    {
        rainbow.gameObject.SetActive(false);
    }
    
    public void ShowRainbow()
    {
        rainbow.gameObject.SetActive(true);
    }
    
    private bool _isx3ScoreActive = false;

    /// <summary>
    /// Shows x3Score and hides the rainbow, or the reverse.
    /// </summary>
    public void SetX3Score(bool status)
    {
        _isx3ScoreActive = status;
        x3Score.SetActive(status);
        rainbow.gameObject.SetActive(!status);
    }

    /// <summary>
    /// The setter changes only the flag, not which object is shown; SetX3Score updates both.
    /// </summary>
    public bool IsX3ScoreActive
    {
        get => _isx3ScoreActive;
        set => _isx3ScoreActive = value;
    }
}
