using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace UnitrendsUtil
{
    /// <summary>
    /// Reads backups and restores from a Unitrends backup appliance's REST API: logs in with the
    /// user and password at url (POST api/login, answer auth_token), then GETs api/backups or
    /// api/restores with that token. The last answer, or the last error, stays on the object.
    /// </summary>
    public class UnitrendsHelper
    {
        private readonly string user;
        private readonly string pwd;
        private readonly string url;
        private string token = "";

        public string LastErrorMessage = "";
        public string LastErrorFull = "";
        public JToken LastJsonObject = null;

        public UnitrendsHelper(string user, string pwd, string url)
        {
            this.user = user;
            this.pwd = pwd;
            this.url = url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? url.TrimEnd('/') : "https://" + url.TrimEnd('/');
        }

        public void GetBackups() => Get("api/backups");
        public void GetRestores() => Get("api/restores");

        void Get(string path)
        {
            LastErrorMessage = "";
            LastErrorFull = "";
            LastJsonObject = null;
            try
            {
                if (token == "")
                {
                    JObject login = JObject.Parse(Send("POST", "api/login", new JObject { ["username"] = user, ["password"] = pwd }.ToString()));
                    token = (string)login["auth_token"] ?? "";
                    if (token == "") throw new Exception("The appliance returned no auth token.");
                }
                LastJsonObject = JToken.Parse(Send("GET", path, null));
            }
            catch (Exception ex)
            {
                LastErrorMessage = ex.Message;
                LastErrorFull = ex.ToString();
            }
        }

        string Send(string method, string path, string body)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url + "/" + path);
            req.Method = method;
            req.Accept = "application/json";
            req.Timeout = 60000;
            if (token != "") req.Headers["AuthToken"] = token;
            if (body != null)
            {
                byte[] b = Encoding.UTF8.GetBytes(body);
                req.ContentType = "application/json";
                using (Stream s = req.GetRequestStream()) s.Write(b, 0, b.Length);
            }
            using (WebResponse resp = req.GetResponse())
            using (StreamReader sr = new StreamReader(resp.GetResponseStream())) return sr.ReadToEnd();
        }
    }
}
