/*
 * Persistent singleton that talks to the game backend at the base URL plus "v2/". Init keeps it
 * across scene loads and makes sure the storage, social and connection singletons exist. Public
 * calls build JSON and go through Request. Request runs the Post coroutine, which adds a content
 * type and an HMAC signature header, or the Get coroutine, which polls with an optional timeout.
 * Both report (response, error) to the callback. CheckVersion may block startup with update
 * dialogs. DownloadBundleList stores the server bundle list, or falls back to the local copy and
 * otherwise asks the player to retry.
 */
using Assets.Scripts.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Server
{
    public class Server : MonoSingleton<Server>
    {
        private byte[] _bundleList;

        public bool IgnoreServerSave;

        protected override void Init()
        {
            base.Init();
            if (ResourceManager.GetGeneralSettings().DebugMode)
                Debug.Log("Server created");
            // Keeps this object's GameObject alive when scenes change.
            DontDestroyOnLoad(this);

            if (!MonoSingleton<StorageController>.HasInstance)
                MonoSingleton<StorageController>.CreateInstance();
            if (!MonoSingleton<SocialController>.HasInstance)
                MonoSingleton<SocialController>.CreateInstance();
            if (!MonoSingleton<ConnectionController>.HasInstance)
                MonoSingleton<ConnectionController>.CreateInstance();
        }

        /// <summary>
        /// Wraps the four payment values, all sent as strings, under "data" with action "payment"
        /// and posts them to the log endpoint. No response is read.
        /// </summary>
        public void SaveMoney(string id, string money, string code, string usd)
        {
            JSONObject jsonObject1 = new JSONObject();
            jsonObject1.AddField("action", "payment");
            JSONObject jsonObject2 = new JSONObject();
            jsonObject2.AddField("productId", id);
            jsonObject2.AddField("localizedPrice", money);
            jsonObject2.AddField("currencyCode", code);
            jsonObject2.AddField("inUsd", usd);
            jsonObject1.AddField("data", jsonObject2);
            StartCoroutine(SaveMoneyToServer(jsonObject1));
        }

        /// <summary>
        /// The callback runs after a failed request, after a parse exception, and when no update is
        /// needed. A recommended update calls it when its dialog closes, and a forced update never
        /// calls it.
        /// </summary>
        public void CheckVersion(Action callback)
        {
            Request("versions", (resp, error) =>
              {
                  if (error == null)
                  {
                      try
                      {
                          var versionsData = SimpleJSON.JSONNode.Parse(resp);
                          // The versions are read under "data" at the platform type key and at
                          // that key plus "Least". A value that fails to parse throws, the catch
                          // below logs it, and the callback still runs.
                          var serVersion = Convert.ToInt32((string) versionsData["data"][ConstantsNetwork.GetPlatformType()]);
                          var serLeastVersion = Convert.ToInt32((string) versionsData["data"][ConstantsNetwork.GetPlatformType() + "Least"]);
                          var appVersion = ResourceManager.GetGeneralSettings().GetBuildNumber();

                          // The forced check comes first, and a zero on either side skips a
                          // comparison. Example: with app 105, least 110 and latest 120 the forced
                          // dialog opens; with app 115 the recommended one opens instead.
                          if (appVersion > 0 && serLeastVersion > 0 && appVersion < serLeastVersion)
                          {
                              ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("ForcedUpdateDialog");
                              return;
                          }

                          if (appVersion > 0 && serVersion > 0 && appVersion < serVersion)
                          {
                              ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("RecommendedUpdateDialog", res => callback(), new object[] { });
                              return;
                          }
                      }
                      catch (Exception e)
                      {
                          if (ResourceManager.GetGeneralSettings().DebugMode)
                            Debug.Log(e);
                      }
                  }

                  callback();
              }, 4f);
        }

        public void GetBundleList(Action callback)
        {
            if (ResourceManager.GetGeneralSettings().DebugMode)
                Debug.Log("Downloading savefile from server");
            DownloadBundleList(callback);
        }

        /// <summary>
        /// Success is judged only by a non-empty response, and the error text is dropped. Post
        /// sends an empty response on error, so failures arrive as false.
        /// </summary>
        public void GetSpecialOffers(Action<bool, string> callback)
        {
            var data = new JSONObject();
            data.AddField("platform", ConstantsNetwork.GetPlatformType());
            data.AddField("gameversion", ResourceManager.GetGeneralSettings().MajorBundleVersionInt);
            data.AddField("version", MonoSingleton<AssetBundlesLoader>.Instance.GetServerBundleParams("uibundle").version);
            Request("offers.list", data, (resp, error) =>
                                        {
                                            callback(!string.IsNullOrEmpty(resp), resp);
                                        });
        }
        
        /// <summary>
        /// Only the values supplied are added; with neither, an empty JSON object is still signed
        /// and posted.
        /// </summary>
        public void GetEvents(Action<bool, string> callback, int? match3Level = null, int? dailyLogins= null)
        {
            var data = new JSONObject();
            if (match3Level != null)
            {
                data.AddField("m3", match3Level.Value);
            }

            if (dailyLogins != null)
            {
                // Passed as its value; the null check above ensures it has one.
                data.AddField("daily", dailyLogins.Value);
            }
            Request("events", data, (resp, error) =>
            {
                callback(!string.IsNullOrEmpty(resp), resp);
            });
        }

        public void GetAdvertising(Action<bool, string> callback)
        {
            var data = new JSONObject();
            Request("advertising", data, (resp, error) =>
            {
                callback(!string.IsNullOrEmpty(resp), resp);
            });
        }

        public void Request(string path, JSONObject json, Action<string, string> callBack = null)
        {
            // Each call gets a new header dictionary because Post adds keys to it, and adding the
            // same key twice would throw.
            StartCoroutine(Post(path, json, new Dictionary<string, string>(), callBack));
        }

        public void Request(string path, Action<string, string> callBack = null, float timeOut = -1f)
        {
            // A timeOut of zero or less means the request is waited on without limit.
            StartCoroutine(Get(path, callBack, timeOut));
        }

        private IEnumerator SaveMoneyToServer(JSONObject json)
        {
            // Posts to the log endpoint without the content type or signature headers that Post
            // adds.
            var url = ConstantsNetwork.GetBaseURL() + "v2/" + "log";
            var body = Encoding.UTF8.GetBytes(json.ToString());
            var www = new WWW(url, body);
            
            yield return www;
        }

        /// <summary>
        /// The streaming-assets JSON is read first, and then the server list is requested. A
        /// successful response is saved. On failure the local list is used unless it is invalid or
        /// the server bundles are outdated. In that case the lost-connection dialog retries the
        /// whole download, and callback waits until a later attempt succeeds.
        /// </summary>
        private void DownloadBundleList(Action callback)
        {
            var storageController = MonoSingleton<StorageController>.Instance;
            storageController.ReadStreamingAssetsJson();

            var majorBundleVersion = ResourceManager.GetGeneralSettings().MajorBundleVersionInt;
            var path = string.Format("{0}/{1}/{2}", "bundles/", ConstantsNetwork.GetBundleType(), majorBundleVersion);
            Request(path, (resp, error) =>
            {
                if (!string.IsNullOrEmpty(error))
                {
                    Debug.LogWarning("Bundle list download failed " + error);
                    
                    var isStreamingBundleListCorrect = storageController.ReadBundlesListFromFile();
                    if (!isStreamingBundleListCorrect || MonoSingleton<AssetBundlesLoader>.Instance.IsServerBundlesOutdated())
                    {
                        ShowLostConnectionPopup(() => DownloadBundleList(callback));
                        return;
                    }
                }
                else
                {
                    if (ResourceManager.GetGeneralSettings().DebugMode)
                        Debug.LogWarning("Bundle list downloaded!");
                    storageController.SaveBundlesList(resp);
                }
                
                if (callback != null)
                {
                    callback();
                }
            }, 4f);
        }

        private void ShowLostConnectionPopup(Action onReconnect)
        {
            ManagerLocator.Get<IDialogManager>().OpenFromRes<BaseDialog>("LostConnectionDialog", x => { onReconnect(); }, new[] { TypeMessage.FirstLoad });
        }

        private IEnumerator Post(string path, JSONObject json, Dictionary<string, string> headers, Action<string, string> callBack = null)
        {
            var url = ConstantsNetwork.GetBaseURL() + "v2/" + path;

            // A null json still sends "{}" but without an X-Signature header.
            byte[] body = json == null ? Encoding.UTF8.GetBytes("{}") : Encoding.UTF8.GetBytes(json.ToString());
            headers.Add("Content-Type", "application/json");
            if (json != null)
            {
                // The signature is an HMAC of these exact body bytes with the server key, so the
                // body must not change after this point.
                headers.Add("X-Signature", EncryptStringSample.StringCipher.ComputeHmac(body, ConstantsNetwork.GetServerKeyBytes()));
            }
            
            var www = new WWW(url, body, headers);
            yield return www;

            if (callBack != null)
            {
                var resp = string.Empty;
                // On error the callback gets an empty response together with the error text.
                if (www.error == null)
                {
                    resp = Encoding.UTF8.GetString(www.bytes);
                }
                callBack(resp, www.error);
            }
        }

        /// <summary>
        /// Polls once per frame instead of yielding the WWW, so the wait can end after timeOut
        /// seconds measured in Time.time, which follows Time.timeScale. The loop ends when the
        /// request is done or when the timeout sets an error.
        /// </summary>
        private IEnumerator Get(string path, Action<string, string> callBack = null, float timeOut = -1f)
        {
            var url = ConstantsNetwork.GetBaseURL() + "v2/" + path;
            var www = new WWW(url);
            string error = null;
            
            var startTime = Time.time;
            while (string.IsNullOrEmpty(error))
            {
                if (www.isDone)
                {
                    error = www.error;
                    break;
                }
                if (timeOut > 0 && Time.time > startTime + timeOut)
                {
                    error = "Timeout error";
                    if (ResourceManager.GetGeneralSettings().DebugMode)
                        Debug.LogError("Bundle list time out error !!!");
                }
                yield return null;
            }

            if (callBack != null)
            {
                var resp = string.Empty;
                if (string.IsNullOrEmpty(error))
                {
                    resp = Encoding.UTF8.GetString(www.bytes);
                }
                callBack(resp, error);
            }
        }

        public bool Cheat;
        public bool DontLoadServerSave;
    }
}
