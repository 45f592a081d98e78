// Stand-in for the appliance back end (not the real service). A small HTTP server on 127.0.0.1 that answers the
// SOAP 1.1 calls the agent's clients post (fmit_na_ws.asmx, ScanTransfer.svc, LogTransfer.svc, ZoneScanTransfer.svc,
// ConnectorStorage.svc, and under remotewcf/ ConnectorTransfer.svc in MTOM, IndocService.svc, ReporterTransfer.svc)
// and the JSON calls under remotewcf/<service>/v1/ (scanuploaded, usertaskcomplete): it hands out the tasks it is
// given, keeps every call and everything the agent sends (command results, statuses, parameters, logs, uploads),
// and serves the files it is given for download and for the reporter's file keys.
// A registration code it is given registers a device; the Windows product key is always refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ApplianceBackend
{
    /// <summary>One call as received: service path, operation and parameters (element name → inner XML or text).</summary>
    public class Call
    {
        public string Service;
        public string Method;
        public Dictionary<string, XElement> Parameters = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);

        public string Get(string name) => Parameters.TryGetValue(name, out XElement e) ? e.Value : null;
        public byte[] GetBytes(string name) => Parameters.TryGetValue(name, out XElement e) && e.Value != "" ? Convert.FromBase64String(e.Value) : null;
    }

    /// <summary>A queued task: name, site, parameters and site parameters.</summary>
    public class BackendTask
    {
        public int Id;
        public string Name;
        public string SiteName = "";
        public Dictionary<string, string> Parameters = new Dictionary<string, string>();
        public Dictionary<string, string> SiteParameters = new Dictionary<string, string>();
    }

    public class BackendServer : IDisposable
    {
        public static readonly XNamespace Ns = "http://evlatro.com/";
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener listener = new HttpListener();
        private readonly Queue<BackendTask> tasks = new Queue<BackendTask>();
        private readonly List<Call> calls = new List<Call>();

        /// <summary>Registration codes accepted by AddOrangeId.</summary>
        public HashSet<string> RegistrationCodes = new HashSet<string>();
        /// <summary>Files GetScan serves, by id.</summary>
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        /// <summary>Files the reporter may fetch, by key "&lt;site&gt;/scans/&lt;name&gt;" or "&lt;site&gt;/forms/&lt;name&gt;".</summary>
        public Dictionary<string, byte[]> ReporterFiles = new Dictionary<string, byte[]>();
        /// <summary>Add-on codes answered to GetAddonsForAppliance, connectors per site, and the available agent version ("" = none).</summary>
        public List<string> Addons = new List<string>();
        public Dictionary<string, List<string>> Connectors = new Dictionary<string, List<string>>();
        public string AvailableVersion = "";
        /// <summary>Where uploads are also written (logs, scans, command results); null keeps them in memory only.</summary>
        public string OutputFolder = null;

        public string Endpoint { get; private set; }

        public BackendServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Endpoint = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Endpoint);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            return this;
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
        }

        public void AddTask(BackendTask task)
        {
            lock (tasks) tasks.Enqueue(task);
        }

        /// <summary>The calls received so far (a copy).</summary>
        public List<Call> Calls
        {
            get { lock (calls) return calls.ToList(); }
        }

        /// <summary>Waits up to timeoutMs for a call matching the test; null when none came.</summary>
        public Call WaitFor(Func<Call, bool> test, int timeoutMs)
        {
            DateTime end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (DateTime.UtcNow < end)
            {
                Call c = Calls.FirstOrDefault(test);
                if (c != null) return c;
                Thread.Sleep(200);
            }
            return null;
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try { Answer(ctx); }
                    catch (Exception) { try { ctx.Response.Abort(); } catch (Exception) { } }
                });
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            byte[] body;
            using (var ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); body = ms.ToArray(); }
            string path = ctx.Request.Url.AbsolutePath.Trim('/');
            if (path.Contains("/v1/"))
            {
                AnswerJson(ctx, path, body);
                return;
            }
            bool mtom = (ctx.Request.ContentType ?? "").StartsWith("multipart/related");
            XElement envelope = mtom ? ReadMtom(body, ctx.Request.ContentType) : XDocument.Parse(Encoding.UTF8.GetString(body)).Root;
            XElement op = envelope.Element(Soap + "Body").Elements().First();
            // The operation is the SOAPAction's last part (a message contract's body is named for its class), else the body's element.
            string action = (ctx.Request.Headers["SOAPAction"] ?? "").Trim('"');
            Call call = new Call { Service = path.Substring(path.LastIndexOf('/') + 1), Method = action != "" ? action.Substring(action.LastIndexOf('/') + 1) : op.Name.LocalName };
            foreach (XElement p in op.Elements().Concat(envelope.Element(Soap + "Header")?.Elements() ?? new XElement[0])) call.Parameters[p.Name.LocalName] = p;
            Record(call);

            XElement response = new XElement(Ns + (call.Method + "Response"));
            string fault = Handle(call, response, ctx.Request.RemoteEndPoint.Address.ToString());
            XElement content = fault == null ? response
                : new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", fault));
            string xml = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", content))).ToString(SaveOptions.DisableFormatting);
            string contentType = "text/xml; charset=utf-8";
            if (mtom)
            {
                // as the request came: a multipart/related package whose root part is the envelope
                xml = "--part\r\nContent-ID: <root>\r\nContent-Transfer-Encoding: 8bit\r\nContent-Type: application/xop+xml;charset=utf-8;type=\"text/xml\"\r\n\r\n" + xml + "\r\n--part--\r\n";
                contentType = "multipart/related;type=\"application/xop+xml\";boundary=\"part\";start=\"<root>\";start-info=\"text/xml\"";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            ctx.Response.StatusCode = fault == null ? 200 : 500;
            ctx.Response.ContentType = contentType;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        private void Record(Call call)
        {
            lock (calls) calls.Add(call);
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + call.Service + " " + call.Method);
        }

        /// <summary>
        /// The JSON calls under remotewcf/&lt;service&gt;/v1/&lt;method&gt;[/values...]: the query, the path's values
        /// ("path") and the JSON body's properties are recorded as parameters; the answer is "true".
        /// </summary>
        private void AnswerJson(HttpListenerContext ctx, string path, byte[] body)
        {
            string service = path.Substring(0, path.IndexOf("/v1/"));
            string[] rest = path.Substring(path.IndexOf("/v1/") + 4).Split('/');
            Call call = new Call { Service = service.Substring(service.LastIndexOf('/') + 1), Method = rest[0] };
            call.Parameters["path"] = new XElement("path", string.Join("/", rest.Skip(1)));
            foreach (string key in ctx.Request.QueryString.AllKeys) call.Parameters[key] = new XElement(key, ctx.Request.QueryString[key]);
            if (body.Length > 0)
                foreach (var p in Newtonsoft.Json.Linq.JObject.Parse(Encoding.UTF8.GetString(body)).Properties()) call.Parameters[p.Name] = new XElement(p.Name, p.Value.ToString());
            Record(call);
            byte[] bytes = Encoding.UTF8.GetBytes("true");
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>
        /// The envelope of an MTOM (multipart/related) request, each xop:Include replaced by its part's bytes in base64.
        /// The boundary is in the content type, or in the MIME header the package starts with.
        /// </summary>
        private static XElement ReadMtom(byte[] body, string contentType)
        {
            string text = Encoding.GetEncoding(28591).GetString(body);
            string boundary = Between(contentType, "boundary=", ";").Trim('"');
            if (boundary == "") boundary = Between(text, "boundary=\"", "\"");
            Dictionary<string, string> parts = new Dictionary<string, string>();
            string root = null;
            foreach (string part in text.Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int split = part.IndexOf("\r\n\r\n");
                if (split < 0 || !part.Contains("Content-ID:")) continue;
                string content = part.Substring(split + 4);
                if (content.EndsWith("\r\n")) content = content.Substring(0, content.Length - 2);
                if (part.Substring(0, split).Contains("application/xop+xml")) root = content;
                else parts[Between(part, "Content-ID: <", ">")] = content;
            }
            XElement envelope = XElement.Parse(Encoding.UTF8.GetString(Encoding.GetEncoding(28591).GetBytes(root)));
            foreach (XElement include in envelope.Descendants(XName.Get("Include", "http://www.w3.org/2004/08/xop/include")).ToList())
                include.Parent.Value = Convert.ToBase64String(Encoding.GetEncoding(28591).GetBytes(parts[((string)include.Attribute("href")).Substring(4)]));
            return envelope;
        }

        private static string Between(string s, string a, string b)
        {
            int i = s.IndexOf(a);
            if (i < 0) return "";
            int j = s.IndexOf(b, i + a.Length);
            return j < 0 ? s.Substring(i + a.Length) : s.Substring(i + a.Length, j - i - a.Length);
        }

        /// <summary>Fills the response for one call; returns a fault text instead when the call fails.</summary>
        private string Handle(Call call, XElement r, string remoteIp)
        {
            string result = call.Method + "Result";
            switch (call.Method)
            {
                case "CanConnect": r.Add(new XElement(Ns + result, "true")); break;
                case "GetRequestorIp": r.Add(new XElement(Ns + result, remoteIp)); break;
                case "GetAvailableVersion": r.Add(new XElement(Ns + result, AvailableVersion)); break;
                case "GetAddonsForAppliance": r.Add(StringArray(result, Addons)); break;
                case "GetConnectorsForRobotSite":
                    List<string> ids;
                    Connectors.TryGetValue(call.Get("siteName") ?? "", out ids);
                    r.Add(new XElement(Ns + result, (ids ?? new List<string>()).Select(id => new XElement(Ns + "Connector", new XElement(Ns + "ConnectorId", id)))));
                    break;
                case "GetScanFileKeysForReporter":
                case "GetFormFileKeysForReporter":
                    string prefix = (call.Get("siteName") ?? "") + (call.Method.StartsWith("GetScan") ? "/scans/" : "/forms/");
                    lock (ReporterFiles) r.Add(StringArray(result, ReporterFiles.Keys.Where(k => k.StartsWith(prefix)).ToList()));
                    break;
                case "GetFile":
                    byte[] reporterFile;
                    lock (ReporterFiles) ReporterFiles.TryGetValue(call.Get("key") ?? "", out reporterFile);
                    if (reporterFile == null) return "No file with that key.";
                    if (!call.Parameters.ContainsKey("Contents")) r.Add(new XElement(Ns + result, Convert.ToBase64String(reporterFile)));
                    else
                    {
                        // the message-contract form (ReporterFileRequest): the file comes back as the response's Contents
                        r.Name = Ns + "ReporterFileResponse";
                        r.Add(new XElement(Ns + "Contents", Convert.ToBase64String(reporterFile)));
                    }
                    break;
                case "PutConnectorData":
                    XElement request = call.Parameters["request"];
                    Save("connector-" + (string)request.Element(Ns + "ConnectorId") + "-" + (string)request.Element(Ns + "Name"), Convert.FromBase64String((string)request.Element(Ns + "Contents") ?? ""));
                    r.Add(new XElement(Ns + result, new XElement(Ns + "Message", ""), new XElement(Ns + "Success", "true")));
                    break;
                case "PutIndocData":
                    Save("indoc-" + call.Get("AccountId") + "-" + call.Get("SiteName") + "-" + call.Get("FileName"), call.GetBytes("Contents"));
                    r.Name = Ns + "IndocResponse";
                    break;
                case "AddOrangeId":
                    if (!RegistrationCodes.Contains(call.Get("registrationCode") ?? "")) return "Unknown registration code.";
                    r.Add(new XElement(Ns + result, Guid.NewGuid().ToString("N").Substring(0, 16).ToUpper()));
                    break;
                case "GetApplianceKey": return "No product key is available for this device.";
                case "GetNextTask":
                    BackendTask t = null;
                    lock (tasks) if (tasks.Count > 0) t = tasks.Dequeue();
                    if (t != null)
                    {
                        r.Add(new XElement(Ns + result, new XElement(Ns + "Id", t.Id), new XElement(Ns + "Name", t.Name), new XElement(Ns + "SiteName", t.SiteName),
                            Parameters("Parameters", t.Parameters), Parameters("SiteParameters", t.SiteParameters)));
                    }
                    break;
                case "GetScan":
                    string id = call.Get("id") ?? "";
                    byte[] file;
                    lock (Files) Files.TryGetValue(id, out file);
                    r.Add(new XElement(Ns + "id", id));
                    if (file != null) r.Add(new XElement(Ns + "contents", Convert.ToBase64String(file)));
                    break;
                case "PutScan":
                    r.Add(new XElement(Ns + "id", call.Get("id")));
                    Save(call.Service.Replace(".svc", "") + "-" + call.Get("id") + ".zip", call.GetBytes("contents"));
                    break;
                case "PutLog": Save("log-" + call.Get("deviceId") + "-" + calls.Count + ".zip", call.GetBytes("contents")); break;
                case "PutFile": Save("connector-" + call.Get("connectorId") + "-" + call.Get("name"), call.GetBytes("contents")); break;
                case "PutGlueScan": Save("glue-" + call.Get("jobKey") + "-" + call.Get("name"), call.GetBytes("contents")); break;
                case "SetInternalScan":
                    XElement scan = call.Parameters["scan"];
                    string bin = (string)scan.Element(Ns + "BinaryResults");
                    Save("result-" + (string)scan.Element(Ns + "Id") + ".txt", string.IsNullOrEmpty(bin) ? new byte[0] : Convert.FromBase64String(bin));
                    break;
                case "SendEmail": Save("email-" + calls.Count + "-" + call.Get("attachmentName"), call.GetBytes("attachment")); break;
                case "RemoveOrangeId":
                case "SetInternalScanStatus":
                case "SetScan":
                case "SaveOrangeParameters":
                case "Audit2":
                case "SendCancellationEmail":
                case "SetApplianceLicenseSuccess":
                    break;
                case "GetAbdsSite":
                case "GetAbdsScan":
                case "CloseAbdsScan":
                    return "No ABDS data for this device.";
                default:
                    return "Unknown operation " + call.Method + ".";
            }
            return null;
        }

        private static XElement StringArray(string name, IEnumerable<string> items)
        {
            return new XElement(Ns + name, items.Select(s => new XElement(Ns + "string", s)));
        }

        private static XElement Parameters(string name, Dictionary<string, string> values)
        {
            return new XElement(Ns + name, values.Select(kv => new XElement(Ns + "CommandParameter", new XElement(Ns + "Name", kv.Key), new XElement(Ns + "Value", kv.Value))));
        }

        private void Save(string name, byte[] data)
        {
            if (OutputFolder == null || data == null) return;
            Directory.CreateDirectory(OutputFolder);
            File.WriteAllBytes(Path.Combine(OutputFolder, name), data);
        }
    }
}
