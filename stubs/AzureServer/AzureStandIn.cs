// Stand-in for Azure sign-in (OAuth2 client-credentials token endpoint) and Azure Resource Manager, for
// 017_AzureDiscovery: an HTTP server on 127.0.0.1 at a free port. It issues a bearer token only for the client id and
// secret it was given, and serves the resources it was given (a JSON array of objects, each carrying its ARM "id"):
// GET <id> answers that resource (with $expand of referenced resources), GET <collection> answers {"value":[...]} with
// the resources directly under it, and every ARM request needs a token it issued.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace AzureServer
{
    public class AzureStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly List<JsonObject> _resources;
        private readonly ConcurrentDictionary<string, string> _tokens = new ConcurrentDictionary<string, string>();

        /// <summary>Base address of both the sign-in and the Resource Manager endpoints.</summary>
        public string BaseUrl { get; }

        public AzureStandIn(string clientId, string clientSecret, string resourcesJson)
        {
            _clientId = clientId;
            _clientSecret = clientSecret;
            _resources = JsonNode.Parse(resourcesJson, new JsonNodeOptions { PropertyNameCaseInsensitive = true })
                .AsArray().Select(n => n.AsObject()).ToList();

            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = "http://127.0.0.1:" + port;
            _listener.Prefixes.Add(BaseUrl + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimEnd('/');
            var (status, body) = request.HttpMethod == "POST" && path.EndsWith("/oauth2/token", StringComparison.OrdinalIgnoreCase)
                ? IssueToken(request)
                : !_tokens.ContainsKey((request.Headers["Authorization"] ?? "").Replace("Bearer ", ""))
                    ? (401, Error("InvalidAuthenticationToken", "The access token is missing or invalid."))
                    : Get(path, request.QueryString["$expand"]);
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private (int, string) IssueToken(HttpListenerRequest request)
        {
            string text;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                text = reader.ReadToEnd();
            var form = text.Split('&').Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
            form.TryGetValue("grant_type", out var grantType);
            form.TryGetValue("client_id", out var clientId);
            form.TryGetValue("client_secret", out var secret);
            form.TryGetValue("resource", out var resource);
            if (grantType != "client_credentials")
                return (400, new JsonObject { ["error"] = "unsupported_grant_type" }.ToJsonString());
            if (clientId != _clientId || secret != _clientSecret)
                return (401, new JsonObject { ["error"] = "invalid_client", ["error_description"] = "Invalid client id or secret." }.ToJsonString());

            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = clientId;
            var expiresOn = DateTimeOffset.UtcNow.AddSeconds(3599).ToUnixTimeSeconds();
            return (200, new JsonObject
            {
                ["token_type"] = "Bearer",
                ["expires_in"] = "3599",
                ["expires_on"] = expiresOn.ToString(),
                ["resource"] = resource,
                ["access_token"] = token
            }.ToJsonString());
        }

        private (int, string) Get(string path, string expand)
        {
            var resource = Find(path);
            if (resource != null)
                return (200, (expand == null ? resource.DeepClone() : Expand(resource.DeepClone(), expand.Split('/'))).ToJsonString());

            var children = _resources.Where(r => Same(Parent(Id(r)), path)).Select(r => r.DeepClone()).ToArray();
            if (children.Length > 0 || Same(path, "/subscriptions")
                || _resources.Any(r => path.StartsWith(Id(r) + "/", StringComparison.OrdinalIgnoreCase)))
                return (200, new JsonObject { ["value"] = new JsonArray(children) }.ToJsonString());

            return (404, Error("ResourceNotFound", $"The resource '{path}' was not found."));
        }

        // Replaces a reference ({"id": ...}) at the property path (through "properties" and arrays) by the resource.
        private JsonNode Expand(JsonNode node, string[] steps)
        {
            if (steps.Length == 0)
                return Find((string)node?["id"])?.DeepClone() ?? node;
            if (!(node?["properties"] is JsonObject properties) || properties[steps[0]] == null)
                return node;
            var rest = steps.Skip(1).ToArray();
            if (properties[steps[0]] is JsonArray array)
                properties[steps[0]] = new JsonArray(array.Select(item => Expand(item.DeepClone(), rest)).ToArray());
            else
                properties[steps[0]] = Expand(properties[steps[0]].DeepClone(), rest);
            return node;
        }

        // A resource given at the top level, else a child resource held inside one (a load balancer's rules, ...).
        private JsonObject Find(string id)
        {
            if (id == null) return null;
            return _resources.FirstOrDefault(r => Same(Id(r), id.TrimEnd('/')))
                ?? _resources.Select(r => FindInside(r, id.TrimEnd('/'))).FirstOrDefault(r => r != null);
        }

        private static JsonObject FindInside(JsonNode node, string id)
        {
            if (node is JsonArray array)
                return array.Select(item => FindInside(item, id)).FirstOrDefault(r => r != null);
            if (!(node is JsonObject obj)) return null;
            if (obj["id"] is JsonValue value && value.TryGetValue(out string own) && Same(own.TrimEnd('/'), id) && obj.Count > 1)
                return obj;
            return obj.Select(p => FindInside(p.Value, id)).FirstOrDefault(r => r != null);
        }

        private static string Id(JsonObject resource) => ((string)resource["id"] ?? "").TrimEnd('/');

        private static string Parent(string id) => id.Substring(0, Math.Max(0, id.LastIndexOf('/')));

        private static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        private static string Error(string code, string message)
        {
            return new JsonObject { ["error"] = new JsonObject { ["code"] = code, ["message"] = message } }.ToJsonString();
        }
    }
}
