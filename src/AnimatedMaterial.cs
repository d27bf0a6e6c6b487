/*
 * Drives one float parameter of the sibling Image's material from _from to _to over _duration
 * seconds, then holds _from for _delay seconds, repeating on the global clock.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimatedMaterial : MonoBehaviour
{
    [SerializeField]
    private string _paramName;
    [SerializeField]
    private float _from;
    [SerializeField]
    private float _to;

    [SerializeField]
    private float _duration;
    [SerializeField]
    private float _delay;

    private Image _targetImage;

	void Start ()
    {
        _targetImage = GetComponent<Image>();
	}
	
	void Update ()
    {
        // With duration 2 and delay 1, time 4.5 gives 1.5, three quarters of the way to _to.
        float val = Time.time % (_delay + _duration);
        float value = val < _duration ? Mathf.Lerp(_from, _to,val / _duration) : _from;

       _targetImage.material.SetFloat(_paramName, value);
    }
}
