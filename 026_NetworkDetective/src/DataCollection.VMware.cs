using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace NetworkDetective
{
    public static partial class DataCollection
    {
        /// <summary>
        /// Tests a VMware host or vCenter through its vSphere web services (https://host/sdk):
        /// RetrieveServiceContent, then SessionManager Login with the user and password, then Logout.
        /// Returns "" when the login worked, else the fault or error text. sso: a single sign-on
        /// token login is not made here; the user/password login is tried either way.
        /// </summary>
        public static string TestVMwareFromGui(string host, string user, string pwd, bool sso)
        {
            try
            {
                string url = "https://" + host + "/sdk";
                CookieContainer cookies = new CookieContainer();
                XmlDocument content = VimCall(url, cookies, "<RetrieveServiceContent xmlns=\"urn:vim25\"><_this type=\"ServiceInstance\">ServiceInstance</_this></RetrieveServiceContent>");
                XmlNode sessionManager = content.SelectSingleNode("//*[local-name()='sessionManager']");
                if (sessionManager == null) return "The server at " + url + " did not name its session manager.";
                string manager = "<_this type=\"SessionManager\">" + SecurityElement.Escape(sessionManager.InnerText) + "</_this>";
                VimCall(url, cookies, "<Login xmlns=\"urn:vim25\">" + manager + "<userName>" + SecurityElement.Escape(user) + "</userName><password>"
                    + SecurityElement.Escape(pwd) + "</password></Login>");
                try
                {
                    VimCall(url, cookies, "<Logout xmlns=\"urn:vim25\">" + manager + "</Logout>");
                }
                catch
                {
                }
                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }

        /// <summary>Posts one vim25 request; a SOAP fault is thrown with its fault string.</summary>
        private static XmlDocument VimCall(string url, CookieContainer cookies, string body)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", "urn:vim25/5.0");
            request.CookieContainer = cookies;
            request.Timeout = 30000;
            byte[] data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body>"
                + body + "</soapenv:Body></soapenv:Envelope>");
            using (Stream s = request.GetRequestStream()) s.Write(data, 0, data.Length);

            string text;
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    text = reader.ReadToEnd();
            }
            catch (WebException e)
            {
                if (e.Response == null) throw;
                using (StreamReader reader = new StreamReader(e.Response.GetResponseStream()))
                    text = reader.ReadToEnd();
                e.Response.Close();
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(text);
            XmlNode fault = doc.SelectSingleNode("//*[local-name()='Fault']");
            if (fault != null)
            {
                XmlNode faultString = fault.SelectSingleNode("*[local-name()='faultstring']");
                throw new Exception(faultString != null ? faultString.InnerText : fault.InnerText);
            }
            return doc;
        }
    }
}
