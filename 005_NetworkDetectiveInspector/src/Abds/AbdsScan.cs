using System.Collections.Generic;

namespace NetworkDetectiveInspector.Abds
{
    /// <summary>One ABDS scan as the back end reports it (row of abdsScans); hosts become abdsHosts.</summary>
    public class AbdsScan
    {
        public string abdsId = "";
        public string siteId = "";
        public string state = "";
        public string stateSetAt = "";
        public string createdAt = "";
        public List<AbdsHost> hosts = new List<AbdsHost>();
    }
}
