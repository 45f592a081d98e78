// Stand-in for the IT Glue REST API (not the real service). A small HTTP server on 127.0.0.1 that keeps in memory
// every resource it is given (Add) or that a client writes, and answers them as JSON:API the way ITGlueUtil reads them:
// paths "coll", "coll/id", "parent/pid/relationships/coll[/id]"; GET with filter[..], page[size]/page[number] and
// include=..; POST/PATCH/DELETE of {"data": ...}; POST /batch_requests runs its requests against the same store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ITGlueServer
{
    public class StandInServer : IDisposable
    {
        // The client reads a single document folder as a one-item list.
        private static readonly string[] ListShowCollections = { "document_folders" };

        private readonly Dictionary<string, List<JObject>> store = new Dictionary<string, List<JObject>>();
        private readonly HttpListener listener = new HttpListener();
        private readonly string apiKey;
        private long nextId = 1;

        public string Endpoint { get; private set; }

        /// <summary>Requests must carry this key as "x-api-key" or as "Authorization: Bearer".</summary>
        public StandInServer(string apiKey)
        {
            this.apiKey = apiKey;
        }

        public StandInServer Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Endpoint = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(Endpoint + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return this;
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        /// <summary>Stores a resource with these attributes in a collection (e.g. "organizations") and returns its id.</summary>
        public long Add(string collection, object attributes)
        {
            lock (store)
            {
                var data = new JObject { ["attributes"] = JObject.FromObject(attributes) };
                return long.Parse(Create(collection, data, null, null)["id"].ToString());
            }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception) { try { ctx.Response.Abort(); } catch (Exception) { } }
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string body;
            using (var reader = new StreamReader(req.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            JObject result;
            int status;
            if (req.Headers["x-api-key"] != apiKey && req.Headers["Authorization"] != "Bearer " + apiKey)
            {
                status = 401;
                result = Error(status, "Invalid API key");
            }
            else
            {
                string[] parts = req.RawUrl.Split(new[] { '?' }, 2);
                try
                {
                    lock (store) status = Handle(req.HttpMethod, parts[0], ParseQuery(parts.Length > 1 ? parts[1] : ""), body, out result);
                }
                catch (Exception ex)
                {
                    status = 500;
                    result = Error(status, ex.Message);
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(result.ToString(Formatting.None));
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/vnd.api+json";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private int Handle(string method, string path, Dictionary<string, string> query, string body, out JObject result)
        {
            string[] seg = path.Trim('/').Split('/').Select(Uri.UnescapeDataString).ToArray();
            string coll, id = null, fkName = null, fkValue = null;
            if (seg.Length >= 4 && seg.Length <= 5 && seg[2] == "relationships")
            {
                if (Find(seg[0], seg[1]) == null) { result = Error(404, "Record not found"); return 404; }
                fkName = Singular(seg[0]) + "-id";
                fkValue = seg[1];
                coll = seg[3];
                if (seg.Length == 5) id = seg[4];
            }
            else if (seg.Length >= 1 && seg.Length <= 2 && seg[0].Length > 0)
            {
                coll = seg[0];
                if (seg.Length == 2) id = seg[1];
            }
            else { result = Error(404, "No route"); return 404; }

            JToken data = null;
            if (!string.IsNullOrWhiteSpace(body))
            {
                try { data = JObject.Parse(body)["data"]; }
                catch (JsonException) { result = Error(400, "Body is not JSON"); return 400; }
            }
            string[] include = query.ContainsKey("include") ? query["include"].Split(',') : new string[0];

            if (method == "GET" && id == null)
            {
                result = List(coll, fkName, fkValue, query, include);
                return 200;
            }
            if (method == "POST" && id == null)
            {
                if (!(data is JObject) && !(data is JArray)) { result = Error(422, "data is missing"); return 422; }
                if (coll == "batch_requests") { result = new JObject { ["data"] = Batch((JObject)data) }; return 200; }
                var created = new JArray(Each(data).Select(d => Render(coll, Create(coll, (JObject)d, fkName, fkValue), include)));
                result = new JObject { ["data"] = data is JArray ? (JToken)created : created[0] };
                return 200;
            }

            var items = Each(data);
            var rendered = new JArray();
            foreach (var d in items)
            {
                string itemId = id ?? (d is JValue ? d.ToString() : (string)(d?["id"] ?? d?["attributes"]?["id"]));
                JObject item = itemId == null ? null : Find(coll, itemId);
                if (item == null || (fkName != null && Attr(item, fkName) != fkValue)) { result = Error(404, "Record not found"); return 404; }
                if (method == "PATCH")
                {
                    foreach (var p in Normalize(d?["attributes"] as JObject).Properties().Where(p => p.Name != "id"))
                        item["attributes"][p.Name] = p.Value;
                }
                else if (method == "DELETE") store[coll].Remove(item);
                else if (method != "GET") { result = Error(405, "Method not allowed"); return 405; }
                rendered.Add(Render(coll, item, include));
            }
            bool asList = data is JArray || (method == "GET" && ListShowCollections.Contains(coll));
            result = new JObject { ["data"] = asList ? (JToken)rendered : rendered[0] };
            if (method == "GET" && include.Length > 0) result["included"] = Included(coll, id, include);
            return 200;
        }

        private JObject List(string coll, string fkName, string fkValue, Dictionary<string, string> query, string[] include)
        {
            IEnumerable<JObject> items = Items(coll);
            if (fkName != null) items = items.Where(i => Attr(i, fkName) == fkValue);
            foreach (var f in query.Where(q => q.Key.StartsWith("filter[")))
            {
                string name = Hyphen(f.Key.Substring(7).TrimEnd(']'));
                items = items.Where(i => string.Equals(name == "id" ? i["id"].ToString() : Attr(i, name), f.Value, StringComparison.OrdinalIgnoreCase));
            }
            var all = items.ToList();
            int size = query.ContainsKey("page[size]") ? Math.Max(1, int.Parse(query["page[size]"])) : Math.Max(1, all.Count);
            int number = query.ContainsKey("page[number]") ? int.Parse(query["page[number]"]) : 1;
            int pages = Math.Max(1, (all.Count + size - 1) / size);
            var page = new JArray(all.Skip((number - 1) * size).Take(size).Select(i => Render(coll, i, include)));
            var result = new JObject
            {
                ["data"] = page,
                ["meta"] = new JObject { ["current-page"] = number, ["total-pages"] = pages, ["total-count"] = all.Count }
            };
            if (include.Length > 0)
                result["included"] = new JArray(page.SelectMany(i => Included(coll, i["id"].ToString(), include)));
            return result;
        }

        private JObject Batch(JObject data)
        {
            JObject batch = Create("batch_requests", data, null, null);
            string batchId = batch["id"].ToString();
            int failed = 0;
            foreach (var request in Items("requests").Where(r => Attr(r, "batch-request-id") == batchId).ToList())
            {
                var a = (JObject)request["attributes"];
                int status = Handle(a["request-method"].ToString().ToUpperInvariant(), a["path"].ToString(),
                    new Dictionary<string, string>(), a["payload"]?.ToString(Formatting.None), out JObject response);
                a["status-code"] = status;
                if (status >= 400) failed++;
            }
            batch["attributes"]["status"] = "complete";
            batch["attributes"]["failed-requests"] = failed;
            return Render("batch_requests", batch, new string[0]);
        }

        private JObject Create(string coll, JObject data, string fkName, string fkValue)
        {
            JObject attributes = Normalize(data["attributes"] as JObject);
            if (fkName != null) attributes[fkName] = long.TryParse(fkValue, out long n) ? (JToken)n : fkValue;
            string id = (nextId++).ToString();
            var item = new JObject { ["id"] = id, ["attributes"] = attributes };
            Items(coll).Add(item);
            foreach (var rel in (data["relationships"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                foreach (var child in (rel.Value["data"] as JArray)?.OfType<JObject>().Where(c => c["attributes"] != null) ?? Enumerable.Empty<JObject>())
                    Create(Underscore(rel.Name), child, Singular(coll) + "-id", id);
            return item;
        }

        // Resource as the API shows it: names beside "*-id" references, folder ancestors, and the related children.
        private JObject Render(string coll, JObject item, string[] include)
        {
            string id = item["id"].ToString();
            var attributes = (JObject)item["attributes"].DeepClone();
            foreach (var p in attributes.Properties().Where(p => p.Name.EndsWith("-id") && p.Value.Type != JTokenType.Null).ToList())
            {
                string prefix = p.Name.Substring(0, p.Name.Length - 3);
                JObject referenced = store.ContainsKey(Plural(Underscore(prefix))) ? Find(Plural(Underscore(prefix)), p.Value.ToString()) : null;
                if (referenced?["attributes"]["name"] != null && attributes[prefix + "-name"] == null)
                    attributes[prefix + "-name"] = referenced["attributes"]["name"];
            }
            if (attributes["parent-id"] != null)
            {
                var ancestors = new List<long>();
                for (JObject parent = Find(coll, Attr(item, "parent-id")); parent != null && ancestors.Count < 100; parent = Find(coll, Attr(parent, "parent-id")))
                    ancestors.Insert(0, long.Parse(parent["id"].ToString()));
                attributes["ancestor-ids"] = new JArray(ancestors);
            }
            var relationships = new JObject();
            string fk = Singular(coll) + "-id";
            foreach (var other in store.Where(s => s.Key != coll))
            {
                var children = other.Value.Where(c => Attr(c, fk) == id).ToList();
                if (children.Count > 0)
                    relationships[Hyphen(other.Key)] = new JObject { ["data"] = new JArray(children.Select(c => new JObject { ["type"] = Hyphen(other.Key), ["id"] = c["id"] })) };
            }
            return new JObject { ["id"] = id, ["type"] = Hyphen(coll), ["attributes"] = attributes, ["relationships"] = relationships };
        }

        private JArray Included(string coll, string id, string[] include)
        {
            string fk = Singular(coll) + "-id";
            return new JArray(include.SelectMany(x => Items(Underscore(x)).Where(c => Attr(c, fk) == id).Select(c => Render(Underscore(x), c, new string[0]))).ToList());
        }

        private List<JObject> Items(string coll)
        {
            if (!store.ContainsKey(coll)) store[coll] = new List<JObject>();
            return store[coll];
        }

        private JObject Find(string coll, string id)
        {
            return id == null || !store.ContainsKey(coll) ? null : store[coll].FirstOrDefault(i => i["id"].ToString() == id);
        }

        // Attribute as a string; a contact's primary e-mail is read from its list of e-mails.
        private static string Attr(JObject item, string name)
        {
            JToken value = item["attributes"][name];
            if (value == null && name == "primary-email")
                value = (item["attributes"]["contact-emails"] as JArray)?.FirstOrDefault(e => (bool?)e["primary"] == true)?["value"];
            return value == null || value.Type == JTokenType.Null ? null : value.ToString();
        }

        private static JObject Normalize(JObject attributes)
        {
            var result = new JObject();
            foreach (var p in attributes?.Properties() ?? Enumerable.Empty<JProperty>()) result[Hyphen(p.Name)] = p.Value.DeepClone();
            return result;
        }

        private static Dictionary<string, string> ParseQuery(string query)
        {
            var result = new Dictionary<string, string>();
            foreach (var pair in query.Split('&').Where(p => p.Length > 0))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                result[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
            }
            return result;
        }

        private static JObject Error(int status, string title)
        {
            return new JObject { ["errors"] = new JArray(new JObject { ["status"] = status.ToString(), ["title"] = title }) };
        }

        private static List<JToken> Each(JToken data) { return data is JArray a ? a.ToList() : new List<JToken> { data }; }
        private static string Hyphen(string name) { return name.Replace('_', '-'); }
        private static string Underscore(string name) { return name.Replace('-', '_'); }
        private static string Singular(string coll) { return Hyphen(coll.EndsWith("ies") ? coll.Substring(0, coll.Length - 3) + "y" : coll.TrimEnd('s')); }
        private static string Plural(string name) { return name.EndsWith("y") ? name.Substring(0, name.Length - 1) + "ies" : name + "s"; }
    }
}
