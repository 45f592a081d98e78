using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace NetworkDetectiveInspector.com.evlatro.go
{
    /// <summary>
    /// Plain SOAP 1.1 over HTTP for the back-end clients: the call is posted to Url as
    /// &lt;Method xmlns=ns&gt;&lt;param&gt;value&lt;/param&gt;...&lt;/Method&gt;, each value written by
    /// XmlSerializer under its parameter name; the answer is &lt;MethodResponse&gt; holding
    /// &lt;MethodResult&gt; and, for ref parameters, elements of the same names.
    /// </summary>
    public class SoapClient
    {
        public const string Ns = "http://evlatro.com/";
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly Dictionary<string, XmlSerializer> serializers = new Dictionary<string, XmlSerializer>();

        public string Url { get; set; }
        public int Timeout { get; set; } = 100000;

        public SoapClient(string service)
        {
            Url = Work.GetBackendUrl(service);
        }

        static XmlSerializer Serializer(Type t, string name)
        {
            lock (serializers)
            {
                string key = t.FullName + "|" + name;
                if (!serializers.TryGetValue(key, out XmlSerializer s))
                {
                    s = new XmlSerializer(t, new XmlRootAttribute(name) { Namespace = Ns });
                    serializers[key] = s;
                }
                return s;
            }
        }

        static XElement ToXml(string name, object value)
        {
            StringWriter sw = new StringWriter();
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add("", Ns);
            Serializer(value.GetType(), name).Serialize(sw, value, ns);
            return XElement.Parse(sw.ToString());
        }

        static object FromXml(XElement e, Type t)
        {
            // A text reader: Mono's XElement reader can't read base64 content (byte[] results).
            using (XmlReader r = XmlReader.Create(new StringReader(e.ToString(SaveOptions.DisableFormatting))))
            {
                return Serializer(t, e.Name.LocalName).Deserialize(r);
            }
        }

        /// <summary>
        /// Posts the call and returns the response element; a SOAP fault or HTTP error throws.
        /// names and values alternate: "deviceId", id, "scan", scan, ...
        /// </summary>
        protected XElement Invoke(string method, params object[] namesAndValues)
        {
            XElement call = new XElement(XName.Get(method, Ns));
            for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
            {
                if (namesAndValues[i + 1] != null)
                    call.Add(ToXml((string)namesAndValues[i], namesAndValues[i + 1]));
            }
            XDocument env = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap.NamespaceName), new XElement(soap + "Body", call)));
            byte[] body = Encoding.UTF8.GetBytes(env.ToString(SaveOptions.DisableFormatting));

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(Url);
            req.Method = "POST";
            req.Timeout = Timeout;
            req.ContentType = "text/xml; charset=utf-8";
            req.Headers["SOAPAction"] = "\"" + Ns + method + "\"";
            using (Stream s = req.GetRequestStream()) s.Write(body, 0, body.Length);

            string text;
            try
            {
                using (WebResponse resp = req.GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream())) text = sr.ReadToEnd();
            }
            catch (WebException ex) when (ex.Response != null)
            {
                using (StreamReader sr = new StreamReader(ex.Response.GetResponseStream())) text = sr.ReadToEnd();
                XElement fault = null;
                try { fault = XDocument.Parse(text).Descendants("faultstring").FirstOrDefault(); } catch { }
                throw new WebException(fault != null ? fault.Value : ex.Message, ex);
            }
            XElement bodyEl = XDocument.Parse(text).Root.Element(soap + "Body");
            XElement result = bodyEl.Element(XName.Get(method + "Response", Ns));
            if (result == null) throw new WebException("Unexpected answer to " + method + ".");
            return result;
        }

        protected static T Get<T>(XElement response, string name)
        {
            XElement e = response.Element(XName.Get(name, Ns));
            if (e == null) return default(T);
            return (T)FromXml(e, typeof(T));
        }
    }
}
