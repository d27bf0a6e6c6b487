/*
 * Bridges a native dialog result into managed code: Create spawns a named GameObject carrying the
 * callback, and OnDialogCallback parses the button index, invokes the callback, then destroys that
 * GameObject.
 */
using System;
using UnityEngine;

namespace MainNative
{
    public class IOSResultCallback : MonoBehaviour
    {
        private Action<int> onGetResult;

        public static void Create(Action<int> onGetResult)
        {
            var go = new GameObject();
            go.name = "IOSResultCallback";
            var callback = go.AddComponent<IOSResultCallback>();
            callback.onGetResult = onGetResult;
        }

        public void OnDialogCallback(string buttonIndex)
        {
            if (onGetResult != null)
                onGetResult(Convert.ToInt16(buttonIndex));
            Destroy(gameObject);
        }
    }
}
