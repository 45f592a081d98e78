// Stand-in for Microsoft sign-in (OAuth2 v2.0 client-credentials token endpoint) and Microsoft Graph, for
// 015_AzureGraphUtil: an HTTP server on 127.0.0.1 at a free port. It issues a bearer token only for the client id and
// secret it was given, and answers Graph GETs (under /v1.0 or /beta, with that token) from the tenant data it was given:
// a JSON object whose keys are Graph paths ("users", "users/{id}/memberOf", "sites/root", "reports/getEmailActivityCounts"):
// an array is served as a collection in pages of $top (or the page size) with @odata.nextLink, an object as itself, a
// string as a CSV report (a report key without "(period='..')" serves every period). "{collection}/{id}" answers the item
// of that collection with that id; any other path under a known item is an empty collection; the rest is not found.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace GraphServer
{
    public class GraphStandIn : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _clientId;
        private readonly string _clientSecret;
        private readonly int _pageSize;
        private readonly Dictionary<string, JsonNode> _data;
        private readonly ConcurrentDictionary<string, string> _tokens = new ConcurrentDictionary<string, string>();

        /// <summary>Base address of both the sign-in and the Graph endpoints.</summary>
        public string BaseUrl { get; }

        public GraphStandIn(string clientId, string clientSecret, string tenantJson, int pageSize = 100)
        {
            _clientId = clientId;
            _clientSecret = clientSecret;
            _pageSize = pageSize;
            _data = JsonNode.Parse(tenantJson).AsObject()
                .ToDictionary(p => p.Key.Trim('/'), p => p.Value, StringComparer.OrdinalIgnoreCase);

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
            var path = Uri.UnescapeDataString(request.Url.AbsolutePath).Trim('/');
            var version = Regex.Match(path, "^(v1\\.0|beta)(/|$)", RegexOptions.IgnoreCase);
            var (status, type, body) = request.HttpMethod == "POST" && path.EndsWith("/oauth2/v2.0/token", StringComparison.OrdinalIgnoreCase)
                ? IssueToken(request)
                : !version.Success
                    ? (404, "application/json", Error("NotFound", $"'{path}' is no Graph or sign-in address."))
                    : !_tokens.ContainsKey((request.Headers["Authorization"] ?? "").Replace("Bearer ", ""))
                        ? (401, "application/json", Error("InvalidAuthenticationToken", "Access token is empty or invalid."))
                        : Get(request, path.Substring(version.Length));
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentType = type + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private (int, string, string) IssueToken(HttpListenerRequest request)
        {
            string text;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                text = reader.ReadToEnd();
            var form = text.Split('&').Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
            form.TryGetValue("grant_type", out var grantType);
            form.TryGetValue("client_id", out var clientId);
            form.TryGetValue("client_secret", out var secret);
            if (grantType != "client_credentials")
                return (400, "application/json", new JsonObject { ["error"] = "unsupported_grant_type" }.ToJsonString());
            if (clientId != _clientId || secret != _clientSecret)
                return (401, "application/json", new JsonObject { ["error"] = "invalid_client", ["error_description"] = "Invalid client id or secret." }.ToJsonString());

            var token = Guid.NewGuid().ToString("N");
            _tokens[token] = clientId;
            return (200, "application/json", new JsonObject
            {
                ["token_type"] = "Bearer",
                ["expires_in"] = 3599,
                ["ext_expires_in"] = 3599,
                ["access_token"] = token
            }.ToJsonString());
        }

        private (int, string, string) Get(HttpListenerRequest request, string path)
        {
            var node = Find(path) ?? Find(Regex.Replace(path, "\\(period='[^']*'\\)$", ""));
            if (node is JsonValue report && report.TryGetValue(out string csv))
                return (200, "text/csv", csv);
            if (node is JsonObject item)
                return (200, "application/json", Select(item, request.QueryString["$select"]).ToJsonString());
            if (node is JsonArray items)
                return (200, "application/json", Page(request, items).ToJsonString());

            var slash = path.LastIndexOf('/');
            if (slash > 0 && Find(path.Substring(0, slash)) is JsonObject)
                return (200, "application/json", new JsonObject { ["value"] = new JsonArray() }.ToJsonString());
            return (404, "application/json", Error("Request_ResourceNotFound", $"Resource '{path}' does not exist."));
        }

        // The data under that path, else the item with that id in the collection above it.
        private JsonNode Find(string path)
        {
            if (_data.TryGetValue(path, out var node))
                return node;
            var slash = path.LastIndexOf('/');
            if (slash <= 0 || !_data.TryGetValue(path.Substring(0, slash), out var collection) || !(collection is JsonArray items))
                return null;
            var id = path.Substring(slash + 1);
            return items.OfType<JsonObject>().FirstOrDefault(i => string.Equals((string)i["id"], id, StringComparison.OrdinalIgnoreCase));
        }

        private JsonObject Page(HttpListenerRequest request, JsonArray items)
        {
            int.TryParse(request.QueryString["$top"], out var top);
            top = top > 0 ? Math.Min(top, _pageSize) : _pageSize;
            int.TryParse(request.QueryString["$skiptoken"], out var skip);
            var select = request.QueryString["$select"];
            var page = new JsonObject
            {
                ["value"] = new JsonArray(items.Skip(skip).Take(top).Select(i => (JsonNode)Select((JsonObject)i, select)).ToArray())
            };
            if (skip + top < items.Count)
            {
                var query = string.Join("&", request.QueryString.AllKeys.Where(k => k != "$skiptoken")
                    .Select(k => k + "=" + Uri.EscapeDataString(request.QueryString[k])));
                page["@odata.nextLink"] = $"{BaseUrl}{request.Url.AbsolutePath}?{(query == "" ? "" : query + "&")}$skiptoken={skip + top}";
            }
            return page;
        }

        // The item with only the $select-ed properties (and its id and @odata annotations); without $select, all but
        // signInActivity, which Graph returns only when it is selected.
        private static JsonObject Select(JsonObject item, string select)
        {
            var names = select?.Split(',').Select(n => n.Trim()).ToList();
            return new JsonObject(item.Where(p => names == null ? p.Key != "signInActivity" : p.Key == "id" || p.Key.StartsWith("@odata.")
                    || names.Contains(p.Key, StringComparer.OrdinalIgnoreCase))
                .Select(p => new KeyValuePair<string, JsonNode>(p.Key, p.Value?.DeepClone())));
        }

        private static string Error(string code, string message)
        {
            return new JsonObject { ["error"] = new JsonObject { ["code"] = code, ["message"] = message } }.ToJsonString();
        }
    }
}
