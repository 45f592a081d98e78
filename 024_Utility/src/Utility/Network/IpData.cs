namespace Utility.Network
{
    /// <summary>One IPv4 address of a local adapter, its netmask and the subnet's range.</summary>
    public class IpData
    {
        public string ip = "";
        public string netmask = "";
        public IpRange iprange = null;
    }
}
