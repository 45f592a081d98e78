using System;
using System.Net;
using System.Net.Sockets;

namespace NetworkDetectiveHelper.Util
{
    public static class NetUtil
    {
        /// <summary>
        /// True for an IPv4 address that is not routed on the internet: private (10/8, 172.16/12,
        /// 192.168/16), loopback, link-local, carrier-grade NAT (100.64/10), "this network" (0/8),
        /// multicast and reserved (224/3). Text that is no IPv4 address gives false.
        /// </summary>
        public static bool IsNonRoutableIpAddress(string ip)
        {
            IPAddress address;
            if (!IPAddress.TryParse((ip ?? "").Trim(), out address) || address.AddressFamily != AddressFamily.InterNetwork)
                return false;
            byte[] b = address.GetAddressBytes();
            if (b[0] == 10 || b[0] == 127 || b[0] == 0 || b[0] >= 224) return true;
            if (b[0] == 172 && b[1] >= 16 && b[1] <= 31) return true;
            if (b[0] == 192 && b[1] == 168) return true;
            if (b[0] == 169 && b[1] == 254) return true;
            if (b[0] == 100 && b[1] >= 64 && b[1] <= 127) return true;
            return false;
        }
    }
}
