/*
 * Shows a status message for three seconds, then fades it out and clears it. Awake registers the
 * panel as the static Instance. Each new message stops the running fade and starts the timer again
 * at full opacity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace M3Creator
{
    public class DebugPanel : MonoBehaviour
    {
        [SerializeField] private Text _debugText;

        private Coroutine _hideRoutine;

        public static DebugPanel Instance { get; private set; }

        private DebugPanel()
        {
        }

        private void Awake()
        {
            Instance = this;
        }

        public void LogToPanel(string text)
        {
            if (_hideRoutine != null)
            {
                StopCoroutine(_hideRoutine);
            }
            _debugText.text = text;
            _debugText.color = Color.white;
            _hideRoutine = StartCoroutine(HideText());
        }

        IEnumerator HideText()
        {
            yield return new WaitForSeconds(3);

            WaitForSeconds waitStep = new WaitForSeconds(0.02f);
            // Alpha drops by 0.01 every 0.02 s, so fully opaque text fades in about 100 steps,
            // roughly two seconds.
            float step = 0.01f;
            var tempColor = _debugText.color;
            while (_debugText.color.a > 0)
            {
                tempColor.a = tempColor.a - step;
                _debugText.color = tempColor;
                yield return waitStep;
            }

            _debugText.text = string.Empty;
        }
    }
}
