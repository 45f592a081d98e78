using System.Collections.Generic;

namespace NetworkAssessment
{
    /// <summary>A layer 2/3 device: the scan record that stands for it and every IP address found on it.</summary>
    public class NetworkDevice
    {
        public ScanRecord scanRecord;
        public List<string> ipList = new List<string>();
        public bool hadConnection;
    }
}
