/*
 * Network helpers that run on a singleton. One coroutine checks a connection by polling a web
 * request until it finishes or a timeout in seconds runs out. Another downloads a square profile
 * picture by id and turns it into a Sprite. AvatarImage pairs an integer key with a bundled sprite
 * for serialized settings.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class NetworkUtilities : MonoSingleton<NetworkUtilities>
{ 
    /// <summary>
    /// Polls once per frame, and the timeout is in seconds because it is compared with Time.time.
    /// Example: started at 10 with timeout 5, it gives up after 15.
    /// </summary>
    private IEnumerator CheckInternetConnectionCoroutine(string url, int timeout, System.Action<bool> callback)
    {
        float startTime = Time.time;

        WWW www = new WWW(url);

        while (!www.isDone && Time.time < startTime + timeout)
        {
            yield return null;
        }

        if (ResourceManager.GetGeneralSettings().DebugMode && !string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("DOWNLOAD FROM https://m.facebook.com/ FAILED " + www.error);
        }

        // True only if the download finished with no error, so a timeout reports false.
        callback(www.isDone && www.error == null);
    }

    public static void CheckFBInternetConnection(System.Action<bool> callback)
    {
        // Gets an instance through CreateInstance so the coroutine has a MonoBehaviour to run on.
        var instance = CreateInstance(true);
        instance.CheckInternetConnection("https://m.facebook.com/", 5, callback);
    }

    public void CheckInternetConnection(string url, int timeout, System.Action<bool> callback)
    {
        StartCoroutine(CheckInternetConnectionCoroutine(url, timeout, callback));
    }

    /// <summary>
    /// Must be run as a coroutine. The callback fires only on success, never on a network error or
    /// a 403 or 404 response.
    /// </summary>
    public static IEnumerator LoadFBAvatar(int imageSize, string fbId, System.Action<Sprite> callback)
    {
        const string avatarUrlFormat = "http://graph.facebook.com/{0}/picture?type=square&height={1}&width={2}";
        string avatarUrl = string.Format(avatarUrlFormat, fbId, imageSize, imageSize);

        UnityWebRequest req = UnityWebRequest.Get(avatarUrl);
        yield return req.SendWebRequest();

        if (!req.isNetworkError)
        {
            if (req.responseCode == 404 || req.responseCode == 403)
            {
                Debug.LogFormat("Error: {0}", req.responseCode);
                yield break;
            }

            Texture2D texture = new Texture2D(imageSize, imageSize, TextureFormat.DXT1, false);
            // LoadImage replaces the placeholder size and format with those of the downloaded
            // image, so the sprite rect below uses the real dimensions.
            texture.LoadImage(req.downloadHandler.data);

            Sprite avatarImageSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
            callback.Invoke(avatarImageSprite);
        }
        else
        {
            Debug.LogFormat("Error: {0}", req.error);
        }
    }
}

namespace Assets.Scripts.Settings
{
    [System.Serializable]
    public class AvatarImage
    {
        public int key;
        public AssetBundleSprite assetBundleSprite;
    }
}
