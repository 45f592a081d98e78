using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;
using NetworkDetectiveHelper.Service.ReporterTransfer.Interfaces;

namespace NetworkDetectiveHelper.Service.ReporterTransfer
{
    /// <summary>
    /// IReporterTransfer as plain SOAP 1.1 over HTTP: &lt;Operation xmlns="http://evlatro.com/"&gt;
    /// with one element per parameter, answered by &lt;OperationResponse&gt;&lt;OperationResult&gt;.
    /// </summary>
    public class ReporterTransferSoapClient : IReporterTransfer
    {
        static readonly XNamespace Ns = "http://evlatro.com/";
        static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly string url;

        public ReporterTransferSoapClient(string url)
        {
            this.url = url;
        }

        public ReporterFileInfo[] ListConnectorFiles(string cipher, string domain, string user, string pwd, string connectorId, int daysBack)
        {
            XElement result = Invoke("ListConnectorFiles", "cipher", cipher, "domain", domain, "user", user, "pwd", pwd, "connectorId", connectorId, "daysBack", daysBack.ToString());
            List<ReporterFileInfo> files = new List<ReporterFileInfo>();
            foreach (XElement f in result.Elements(Ns + "ReporterFileInfo"))
            {
                files.Add(new ReporterFileInfo
                {
                    Key = (string)f.Element(Ns + "Key") ?? "",
                    Size = (long?)f.Element(Ns + "Size") ?? 0,
                    Label = (string)f.Element(Ns + "Label") ?? "",
                    DeviceId = (string)f.Element(Ns + "DeviceId") ?? "",
                    LastModifiedUtc = (DateTime?)f.Element(Ns + "LastModifiedUtc") ?? DateTime.MinValue,
                });
            }
            return files.ToArray();
        }

        public byte[] GetFile(string cipher, string domain, string user, string pwd, string key)
        {
            XElement result = Invoke("GetFile", "cipher", cipher, "domain", domain, "user", user, "pwd", pwd, "key", key);
            return result.Value == "" ? null : Convert.FromBase64String(result.Value);
        }

        XElement Invoke(string method, params string[] namesAndValues)
        {
            XElement call = new XElement(Ns + method);
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2) call.Add(new XElement(Ns + namesAndValues[i], namesAndValues[i + 1] ?? ""));
            byte[] body = Encoding.UTF8.GetBytes(new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", call))).ToString(SaveOptions.DisableFormatting));
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = "text/xml; charset=utf-8";
            req.Headers["SOAPAction"] = "\"" + Ns.NamespaceName + method + "\"";
            using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);
            using (WebResponse resp = req.GetResponse())
            using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
            {
                XElement response = XDocument.Parse(sr.ReadToEnd()).Root.Element(Soap + "Body").Element(Ns + (method + "Response"));
                return response?.Element(Ns + (method + "Result")) ?? new XElement(Ns + (method + "Result"));
            }
        }
    }
}
