// Stand-in only (no Unity counterpart): sends the requests of WWW and UnityWebRequest through HttpClient; file:// URLs
// are read from disk.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class HttpResult
    {
        public long ResponseCode;
        public byte[] Data = new byte[0];
        public string Error;
        public bool NetworkError;
        public string StatusText;
    }

    internal static class HttpTransport
    {
        private static readonly HttpClient s_client = new HttpClient();

        public static async Task<HttpResult> Send(string method, string url, byte[] body, IDictionary<string, string> headers)
        {
            var result = new HttpResult();
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    result.Data = await File.ReadAllBytesAsync(new Uri(url).LocalPath).ConfigureAwait(false);
                    return result;
                }
                using var request = new HttpRequestMessage(new HttpMethod(method), url);
                if (body != null) request.Content = new ByteArrayContent(body);
                if (headers != null)
                {
                    foreach (var h in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                if (request.Content != null && request.Content.Headers.ContentType == null)
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                using HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false);
                result.ResponseCode = (long)response.StatusCode;
                result.StatusText = response.ReasonPhrase;
                result.Data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
            }
            catch (Exception e)
            {
                result.NetworkError = true;
                result.Error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message;
            }
            return result;
        }
    }
}
