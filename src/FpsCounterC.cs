/*
The script is to attach to an object on a scene.
It counts FPS and render it in the specified Text component.
*/
using TMPro;
using UnityEngine;

public class FpsCounterC : MonoBehaviour
{
    private float accum;              // FPS accumulated over the interval
    private float frames;             // Frames drawn over the interval
    private float timeleft;           // Left time for current interval
    public TMP_Text Text;           // TMP_Text which should display FPS
    public float updateInterval = 0.5f; // FPS is calculated over this interval
    private bool isEnable;

    void Start()
    {
        timeleft = updateInterval;
        // Debug mode is read once at start; changing it later has no effect until the next start.
        isEnable = ResourceManager.GetGeneralSettings().DebugMode;
        
    }

    void Update()
    {
        if (isEnable)
        {
            timeleft -= Time.deltaTime;
            // Sums the FPS of each frame, scaled by timeScale, so a paused game (timeScale 0) adds
            // 0.
            accum += Time.timeScale / Time.deltaTime;
            ++frames;

            // Interval ended - update GUI text and start new interval
            if (timeleft <= 0.0)
            {
                // Shows the mean of the per-frame values. For example, 30 frames summing to 1800
                // show "FPS - 60.00".
                Text.text = "FPS - " + (accum / frames).ToString("f2");
                timeleft = updateInterval;
                accum = 0.0F;
                frames = 0;
            }
        }
        else
        {
            // Outside debug mode the text is hidden on every frame and no counting is done.
            Text.enabled = false;
        }
    }
}
