namespace Utility.Network
{
    /// <summary>The web proxy read from proxy.settings (host, port, user, pwd or epwd lines).</summary>
    public class ProxySetting
    {
        public bool useProxy = false;
        public string host = "";
        public int port = 0;
        public string user = "";
        public string pwd = "";
    }
}
