/*
 * On Awake, a screen whose width/height exceeds _specialAspectRatio, e.g. 2400x1080 = 2.22 against
 * 2.0, gets the CanvasScaler match set to _witdhMatchCoef.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICanvasScaler : MonoBehaviour {
    [SerializeField] private float _specialAspectRatio;
    [SerializeField] private float _witdhMatchCoef;

    void Awake() {
        var aspect = (float) Screen.width / (float) Screen.height;
        if (aspect > _specialAspectRatio) {
            GetComponent<CanvasScaler>().matchWidthOrHeight = _witdhMatchCoef;
        }
    }
}
