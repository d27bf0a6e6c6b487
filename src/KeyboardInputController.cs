/*
 * Turns the arrow keys into movement flags and the scroll wheel direction into zoom flags on each
 * physics step.
 */
using UnityEngine;

public class KeyboardInputController : BaseInputController
{
    void FixedUpdate()
    {
        MovingDown = Input.GetKey(KeyCode.DownArrow);
        MovingUp = Input.GetKey(KeyCode.UpArrow);
        MovingRight = Input.GetKey(KeyCode.RightArrow);
        MovingLeft = Input.GetKey(KeyCode.LeftArrow);
        // Positive scroll zooms in, negative scroll zooms out, and zero sets both flags to false.
        ZoomIn = Input.GetAxis("Mouse ScrollWheel") > 0.0f;
        ZoomOut = Input.GetAxis("Mouse ScrollWheel") < 0.0f;
        
    }
}
