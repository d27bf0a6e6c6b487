// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (not the engine): a real HTTP request through HttpClient;
// the operation SendWebRequest returns is done when the response has arrived.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private readonly string _url, _method;
        private volatile HttpResult _result;

        public UnityWebRequest(string url, string method)
        {
            _url = url;
            _method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandler() };

        public DownloadHandler downloadHandler { get; set; }
        public long responseCode => _result?.ResponseCode ?? 0;
        public bool isNetworkError => _result != null && _result.NetworkError;
        private bool isHttpError => _result != null && !_result.NetworkError && _result.ResponseCode >= 400;

        /// <summary>Null on success; the network error, or "HTTP/1.1 " and the status, as Unity reports them.</summary>
        public string error => isNetworkError ? _result.Error : isHttpError ? "HTTP/1.1 " + _result.ResponseCode + " " + _result.StatusText : null;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            HttpTransport.Send(_method, _url, null, null).ContinueWith(t =>
            {
                if (downloadHandler != null) downloadHandler._data = t.Result.Data;
                _result = t.Result;
                op.progress = 1f;
                op.isDone = true;
            });
            return op;
        }
    }
}
