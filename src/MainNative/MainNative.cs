/*
 * Shows a native Android dialog through a Java class and routes the button press back to C#.
 * AndroidResultCallback implements the Java callback interface named in its constructor, reporting
 * 1 for the first button and 0 for the second.
 */
using System;
using UnityEngine;

namespace MainNative
{
    public class AndroidResultCallback : AndroidJavaProxy
    {
        private Action<int> onGetResult;

        public AndroidResultCallback(Action<int> onGetResult) : base("com.braredex.suncity.mainnative.IShowNativeWindowCallback")
        {
            this.onGetResult = onGetResult;
        }

        /// <summary>
        /// These method names must match the Java interface's methods, since the proxy is invoked
        /// by name.
        /// </summary>
        public void onFirstButtonClick()
        {
            if (onGetResult != null)
                onGetResult(1);
        }

        public void onSecondButtonClick()
        {
            if (onGetResult != null)
                onGetResult(0);
        }
    }

    public static class MainNativeController
    {
        public static void ShowDialog(string title, string body, string acceptButton, string cancelButton, Action<int> resultCallback)
        {
            // A null resultCallback is allowed, because both button handlers check for null before
            // invoking it.
            AndroidResultCallback resultCallbackObject = new AndroidResultCallback(resultCallback);

            AndroidJavaObject currentActivity = new AndroidJavaObject("com.braredex.suncity.mainnative.MainNative");
            currentActivity.Call("showDialog", title, body, cancelButton, acceptButton, resultCallbackObject);
        }
    }

}
