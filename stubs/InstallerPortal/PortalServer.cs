// Stand-in for the portal web service (fmit_na_ws.asmx) that the Remote Data Collector installer (013)
// calls, which can't be reached from here. A small HTTP server on 127.0.0.1 answering the installer's
// SOAP calls (ValidateUser, GetConnectorsForUser, AddOrangeId) from an account file that the run gives
// it; wrong credentials are refused. Not the vendor's service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Linq;
using System.Xml.Linq;

namespace InstallerPortal
{
    public class PortalServer
    {
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace ns = "http://evlatro.com/";

        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, string> passwords = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, List<string[]>> connectors = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The service address, e.g. http://127.0.0.1:5123/remotews3/fmit_na_ws.asmx.</summary>
        public string Url { get; private set; }

        /// <summary>
        /// accountFile lines: user|password, then any number of |connectorId|connector name pairs.
        /// port 0 takes a free port.
        /// </summary>
        public static PortalServer Start(string accountFile, int port)
        {
            PortalServer server = new PortalServer();
            foreach (string line in File.ReadAllLines(accountFile))
            {
                string[] f = line.Split('|');
                if (f.Length < 2 || line.TrimStart().StartsWith("#")) continue;
                server.passwords[f[0].Trim()] = f[1];
                List<string[]> list = new List<string[]>();
                for (int i = 2; i + 1 < f.Length; i += 2)
                    list.Add(new string[] { f[i].Trim(), f[i + 1].Trim() });
                server.connectors[f[0].Trim()] = list;
            }

            if (port == 0)
            {
                var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.listener.Start();
            server.Url = "http://127.0.0.1:" + port + "/remotews3/fmit_na_ws.asmx";
            new Thread(server.Serve) { IsBackground = true }.Start();
            return server;
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch { return; }

                XElement answer;
                int status = 200;
                try
                {
                    XElement call;
                    using (StreamReader sr = new StreamReader(ctx.Request.InputStream))
                        call = XDocument.Parse(sr.ReadToEnd()).Root.Element(soap + "Body").Elements().First();
                    answer = new XElement(ns + (call.Name.LocalName + "Response"), new XElement(ns + (call.Name.LocalName + "Result"), Answer(call)));
                }
                catch (Exception ex)
                {
                    status = 500;
                    answer = new XElement(soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", ex.Message));
                }

                byte[] body = Encoding.UTF8.GetBytes(new XDocument(new XDeclaration("1.0", "utf-8", null),
                    new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName), new XElement(soap + "Body", answer))).ToString());
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "text/xml; charset=utf-8";
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        object Answer(XElement call)
        {
            string Arg(string name) => (string)call.Element(ns + name) ?? "";
            switch (call.Name.LocalName)
            {
                case "ValidateUser":
                    return LoginOk(Arg("user"), Arg("pwd")) ? "true" : "false";
                case "GetConnectorsForUser":
                    if (!LoginOk(Arg("user"), Arg("pwd")))
                        throw new Exception("Invalid user name or password.");
                    List<XElement> list = new List<XElement>();
                    foreach (string[] c in connectors[Arg("user")])
                        list.Add(new XElement(ns + "Connector", new XElement(ns + "ConnectorId", c[0]), new XElement(ns + "Name", c[1])));
                    return list;
                case "AddOrangeId":
                    foreach (List<string[]> cs in connectors.Values)
                        foreach (string[] c in cs)
                            if (c[0] == Arg("registrationCode"))
                            {
                                string deviceId = Guid.NewGuid().ToString("N").ToUpper();
                                Console.WriteLine("Registered " + Arg("machineName") + " under connector " + c[0] + " as device " + deviceId);
                                return deviceId;
                            }
                    throw new Exception("Unknown registration code.");
            }
            throw new Exception("Unknown operation " + call.Name.LocalName + ".");
        }

        bool LoginOk(string user, string pwd)
        {
            string expected;
            return passwords.TryGetValue(user, out expected) && expected == pwd;
        }
    }
}
