/*
 * Persistent singleton that shares images through the Android share sheet and captures camera
 * screenshots to PNG files under the persistent data path. Share runs a coroutine that builds a
 * send intent with the saved image, text and subject and launches a chooser. It then waits until
 * the app regains focus, clears its busy flag and invokes the callback. GetScreenShot renders a
 * camera offscreen, writes a PNG and loads it back as a texture for the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;

public class SharingManager : MonoSingleton<SharingManager>
{
    public bool isProcessing;
    public bool isFocus;

    protected override void Init()
    {
        base.Init();
        // Kept across scene loads so a pending share and its focus wait survive scene changes.
        DontDestroyOnLoad(gameObject);
    }

    void OnApplicationFocus(bool focus)
    {
        isFocus = focus;
    }

    public void Share(string title = "", string subject = "", string body = "", string path = "", UnityEngine.Events.UnityAction onFocusBack = null)
    {
        StartCoroutine(SharingCoroutine(title, subject, body, path, onFocusBack));
    }

    private IEnumerator SharingCoroutine(string title, string subject, string body, string path, UnityAction onFocusBack)
    {        
        yield return new WaitForEndOfFrame();

        // A share started while another is pending skips the intent but still fires its own
        // onFocusBack.
        if(!isProcessing)
        {
            isProcessing = true;

            // In the editor no intent is built, and the wait below ends as soon as isFocus is
            // true.
            if(!Application.isEditor)
            {
                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaObject imageObject = new AndroidJavaObject("java.io.File", GetFullPath(path));
                bool isExist = imageObject.Call<bool>("exists");
                Debug.Log("File exist : " + isExist);
                // If the file is missing, nothing is launched and isFocus keeps its current value.
                if (isExist)
                {
                    AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", imageObject);
                    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
                    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body + "\n" + "https://share.example/app");
                    intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
                    intentObject.Call<AndroidJavaObject>("setType", "image/png");

                    AndroidJavaObject jChooser = intentObject.CallStatic<AndroidJavaObject>("createChooser", intentObject, title);

                    AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

                    currentActivity.Call("startActivity", jChooser);
                    // Cleared after launch so the wait lasts until the app regains focus from the
                    // share sheet.
                    isFocus = false;
                }
            }

            yield return new WaitUntil(() => isFocus);
            isProcessing = false;
        }

        EventHelper.SafeCall(onFocusBack);
    }

    public string GetFullPath(string path)
    {
        return Path.Combine(Application.persistentDataPath, path);
    }

    /// <summary>
    /// Must run as a coroutine; afterwards the camera is left disabled unless enableCamera is true.
    /// </summary>
    public IEnumerator GetScreenShot(string path, Camera camera, bool enableCamera = false, UnityAction<Texture2D> texture = null)
    {
        yield return new WaitForEndOfFrame();
        string fullpath = GetFullPath(path);
        
        if (File.Exists(fullpath))
        {
            File.Delete(fullpath);
        }

        RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
        camera.targetTexture = rt;
        camera.Render();
        // ReadPixels reads from the active render texture, so it is set before reading and reset
        // afterwards.
        RenderTexture.active = rt;

        Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        
        RenderTexture.active = null;
        camera.targetTexture = null;
        Destroy(rt);

        byte[] bytes = screenShot.EncodeToPNG();
        Destroy(screenShot);
        File.WriteAllBytes(fullpath, bytes);
        camera.enabled = enableCamera;

        // Reloads the written file so the callback receives the PNG as stored.
        yield return StartCoroutine(GetTexture(fullpath, texture));
    }

    public IEnumerator GetTexture(string path, UnityAction<Texture2D> texture)
    {
        WWW www = new WWW("file://" + path);
        yield return www;

        EventHelper.SafeCall(texture, www.texture);
    }
}
