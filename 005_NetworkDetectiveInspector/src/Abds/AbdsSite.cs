/*
 * Plain data holders for a host and the footholds found on it: each AbdsHost owns a list of
 * AbdsFoothold entries, and every string field starts as an empty string rather than null.
 */
using System.Collections.Generic;


namespace NetworkDetectiveInspector.Abds
{
    public class AbdsFoothold
    {
        public string category = "";        // server,                  workstation
        public string categoryFamily = "";  // windows_server           windows_client     
        public string classification = "";  // os-production,           os-production
        public string type = "";            // operating-system         operating-system
        public string subtype = "";         // os-server2012x64         os-windows7x64

        /// <summary>
        /// Free-form key/value extras for one foothold; it starts empty, never null.
        /// </summary>
        public Dictionary<string, string> details = new Dictionary<string, string>();
    }


    public class AbdsHost
    {
        public string hostname = "";
        public string ips = "";
        public List<AbdsFoothold> footholds = new List<AbdsFoothold>();
    }
}
