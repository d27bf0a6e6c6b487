// Stand-in for the game's server (not the server): a plain HTTP listener at the serverUrl of each
// Resources/Environments setting (this machine) that answers the requests the game makes at start -
// versions, the bundle list (the folders of Resources/Bundles), device login - each as
// {"status": "ok", "ts": ms, "data": ...}; any other path is 404.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public sealed class LocalGameServer : IDisposable
{
    private readonly List<string> _urls;
    private readonly Dictionary<string, string> _accounts = new Dictionary<string, string>();
    private HttpListener _listener;
    private volatile bool _disposed;

    public LocalGameServer()
    {
        _urls = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Environments"), "*.json")
            .Select(file => (string)JObject.Parse(File.ReadAllText(file))["serverUrl"]).Distinct().ToList();
        bool listening = TryListen();
        Task.Run(() => Serve(listening));
    }

    private bool TryListen()
    {
        _listener = new HttpListener();
        _urls.ForEach(_listener.Prefixes.Add);
        try
        {
            _listener.Start();
            return true;
        }
        catch (HttpListenerException)
        {
            return false;
        }
    }

    private async Task Serve(bool listening)
    {
        // Another player on this machine may hold the address: it is taken over once free.
        while (!listening && !_disposed)
        {
            await Task.Delay(100);
            listening = !_disposed && TryListen();
        }
        while (!_disposed && _listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync();
            }
            catch (Exception)
            {
                return;
            }
            string body = new StreamReader(context.Request.InputStream).ReadToEnd();
            JToken data = Answer(context.Request.Url.AbsolutePath.TrimStart('/'), body);
            string reply = data == null ? "" : JsonConvert.SerializeObject(new { status = "ok", ts = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), data });
            context.Response.StatusCode = data == null ? 404 : 200;
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    private JToken Answer(string path, string body)
    {
        if (path == "v2/versions")
        {
            return new JObject();
        }
        if (path.StartsWith("v2/bundles/"))
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", "Bundles");
            return new JObject(Directory.GetDirectories(dir).Select(d => new JProperty(Path.GetFileName(d), 1)));
        }
        if (path == "v2/login")
        {
            string device = (string)JObject.Parse(body)["device_id"] ?? "";
            lock (_accounts)
            {
                if (!_accounts.ContainsKey(device))
                {
                    _accounts[device] = (_accounts.Count + 1).ToString();
                }
                return new JObject { ["id"] = _accounts[device], ["token"] = "token" + _accounts[device], ["session"] = "", ["ab"] = new JArray() };
            }
        }
        return null;
    }

    public void Dispose()
    {
        _disposed = true;
        _listener.Close();
    }
}
