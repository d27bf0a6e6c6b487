// Stand-in for Unity's UnityEngine.WWW (not the engine): a real HTTP request (GET, or POST when there is post data)
// sent through HttpClient; isDone turns true when the response has arrived, and a coroutine yielding it waits until then.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private volatile HttpResult _result;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            HttpTransport.Send(postData == null ? "GET" : "POST", url, postData, headers).ContinueWith(t => _result = t.Result);
        }

        public bool isDone => _result != null;
        public override bool keepWaiting => !isDone;
        public byte[] bytes => _result?.Data ?? new byte[0];
        public string text => isDone ? Encoding.UTF8.GetString(bytes) : "";

        /// <summary>Null on success; the network error, or the HTTP status such as "404 Not Found".</summary>
        public string error
        {
            get
            {
                HttpResult r = _result;
                if (r == null) return null;
                if (r.NetworkError) return r.Error;
                return r.ResponseCode >= 400 ? r.ResponseCode + " " + r.StatusText : null;
            }
        }

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public static string UnEscapeURL(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
