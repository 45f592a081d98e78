using System;
using System.Runtime.Serialization;

namespace NetworkAssessment
{
    /// <summary>A Windows service of a scanned computer (WMI Win32_Service, or sys.dm_server_services for SQL Server).</summary>
    [Serializable]
    [DataContract(Name = "WindowsService", Namespace = "http://www.evlatro.com")]
    public class WindowsService
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string DisplayName { get; set; }
        [DataMember]
        public string StartMode { get; set; }
        /// <summary>The account the service runs as.</summary>
        [DataMember]
        public string StartName { get; set; }
        [DataMember]
        public bool Started { get; set; }
        [DataMember]
        public string Status { get; set; }
        [DataMember]
        public DateTime LastStartupTime { get; set; }
        [DataMember]
        public string ServiceAccount { get; set; }
    }
}
