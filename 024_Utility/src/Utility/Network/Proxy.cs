using System;
using System.IO;
using System.Net;

namespace Utility.Network
{
    /// <summary>
    /// The web proxy of the installed agent: proxy.settings holds key=value lines host, port,
    /// user and pwd, or epwd (the password through EncryptionUtil.Encrypt), as the installer
    /// writes them and the updaters read them.
    /// </summary>
    public static class Proxy
    {
        public static string settingsFile = "proxy.settings";

        /// <summary>Reads settingsFile into setting and makes it the default web proxy.</summary>
        public static void LoadProxySettings(ProxySetting setting)
        {
            if (!File.Exists(settingsFile)) return;
            string port = "";
            foreach (string line in File.ReadAllLines(settingsFile))
            {
                string k = MyUtility.GetStringBefore(line.Trim(), "=").ToLower();
                string v = MyUtility.GetStringAfter(line.Trim(), "=");
                if (k == "host") setting.host = v;
                else if (k == "port") port = v;
                else if (k == "user") setting.user = v;
                else if (k == "pwd") setting.pwd = v;
                else if (k == "epwd")
                {
                    try { setting.pwd = EncryptionUtil.Decrypt(v); } catch { }
                }
            }
            if (setting.host == "" || !int.TryParse(port, out setting.port)) return;
            setting.useProxy = true;
            WebProxy webProxy = new WebProxy(setting.host, setting.port);
            if (setting.user != "") webProxy.Credentials = new NetworkCredential(setting.user, setting.pwd);
            WebRequest.DefaultWebProxy = webProxy;
        }

        /// <summary>
        /// "-testproxy [url]": loads the proxy settings, fetches the url through them (the
        /// setting's value or "-url" gives it) and prints the proxy used and the outcome.
        /// </summary>
        public static void TestProxy(string[] args)
        {
            ProxySetting setting = new ProxySetting();
            LoadProxySettings(setting);
            Console.WriteLine(setting.useProxy ? "Proxy: " + setting.host + ":" + setting.port + (setting.user != "" ? " (user " + setting.user + ")" : "") : "No proxy settings found.");
            string url = MyUtility.ArgGetString(args, "-url", MyUtility.ArgGetString(args, "-testproxy", ""));
            if (!url.StartsWith("http")) return;
            string result = "";
            bool ok = MyUtility.GetUrl(url, 30000, ref result);
            Console.WriteLine(ok ? "Connected to " + url + "." : "Failed to connect to " + url + ": " + result);
        }
    }
}
