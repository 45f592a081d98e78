namespace NetworkAssessment
{
    /// <summary>A network adapter of a scanned computer (WMI Win32_NetworkAdapterConfiguration).</summary>
    public class Nic : Diffable
    {
        public string Caption { get; set; }
        /// <summary>The adapter's addresses, comma separated.</summary>
        public string IpAddresses { get; set; }
        public string MacAddress { get; set; }
        public string ServiceName { get; set; }
        public string Gateway { get; set; }
        public string AdapterTypeId { get; set; }
        public string DhcpEnabled { get; set; }
        public string DhcpLeaseExpires { get; set; }
        public string DhcpLeaseObtained { get; set; }
        public string DhcpServer { get; set; }
        public string DnsDomain { get; set; }
        public string DnsServerSearchOrder { get; set; }
        public string NetConnectionId { get; set; }
        public string Netmask { get; set; }
        public string Speed { get; set; }

        public override string[] GetMatchProperties()
        {
            return new string[] { "MacAddress", "IpAddresses", "ServiceName" };
        }
    }
}
