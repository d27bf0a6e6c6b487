// Stand-in for the game's server (not the server): a plain HTTP listener at the serverUrl of each
// Resources/Environments setting (this machine) that answers the requests the game makes at start - versions, the bundle list (the folders of Resources/Bundles),
// device login - each as {"status": "ok", "ts": ms, "data": ...}; any other path is 404.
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
    private readonly HttpListener _listener = new HttpListener();
    private readonly Dictionary<string, string> _accounts = new Dictionary<string, string>();

    public LocalGameServer()
    {
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", "Environments"), "*.json"))
        {
            string url = (string)JObject.Parse(File.ReadAllText(file))["serverUrl"];
            if (!_listener.Prefixes.Contains(url))
            {
                _listener.Prefixes.Add(url);
            }
        }
        try
        {
            _listener.Start();
        }
        catch (HttpListenerException)
        {
            // Another player on this machine already serves the address.
            return;
        }
        Task.Run(Serve);
    }

    private async Task Serve()
    {
        while (_listener.IsListening)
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

    public void Dispose() => _listener.Close();
}
