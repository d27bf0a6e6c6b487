/*
 * Marked obsolete without the error flag, so any use compiles with a warning.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Obsolete]
public class UIWaitingWindow : UIBaseWindow {
}
