using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Utility.Network
{
    /// <summary>Local addresses and subnets, IPv4 arithmetic and ping.</summary>
    public static class NetUtilities
    {
        /// <summary>The address as a number, most significant byte first.</summary>
        public static uint IpToUint(byte[] ip)
        {
            return ((uint)ip[0] << 24) | ((uint)ip[1] << 16) | ((uint)ip[2] << 8) | ip[3];
        }

        static IPAddress UintToIp(uint n)
        {
            return new IPAddress(new byte[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n });
        }

        public static bool IsValidIP(string ip)
        {
            return MyUtility.IsValidIP(ip);
        }

        /// <summary>The IPv4 addresses of the adapters that are up, loopback included.</summary>
        public static List<string> GetLocalIPAddresses()
        {
            List<string> result = new List<string>();
            foreach (IpData d in GetIpDataForLocalMachine()) MyUtility.AddToUniqueList(result, d.ip);
            return result;
        }

        /// <summary>Each IPv4 address of the adapters that are up, with its netmask and subnet range.</summary>
        public static List<IpData> GetIpDataForLocalMachine()
        {
            List<IpData> result = new List<IpData>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up) continue;
                foreach (UnicastIPAddressInformation ua in nic.GetIPProperties().UnicastAddresses)
                {
                    if (ua.Address.AddressFamily != AddressFamily.InterNetwork) continue;
                    IpData d = new IpData();
                    d.ip = ua.Address.ToString();
                    IPAddress mask = null;
                    try { mask = ua.IPv4Mask; } catch { }
                    if (mask != null && !mask.Equals(IPAddress.Any))
                    {
                        d.netmask = mask.ToString();
                        uint ip = IpToUint(ua.Address.GetAddressBytes());
                        uint m = IpToUint(mask.GetAddressBytes());
                        uint network = ip & m;
                        uint broadcast = network | ~m;
                        // The usable hosts: network and broadcast addresses left out when the subnet has hosts.
                        if (broadcast - network > 1) d.iprange = new IpRange(UintToIp(network + 1), UintToIp(broadcast - 1));
                        else d.iprange = new IpRange(UintToIp(network), UintToIp(broadcast));
                    }
                    result.Add(d);
                }
            }
            return result;
        }

        /// <summary>The subnet ranges of the local adapters, without repeats.</summary>
        public static List<IpRange> BuildIpRangeList()
        {
            List<IpRange> result = new List<IpRange>();
            List<string> seen = new List<string>();
            foreach (IpData d in GetIpDataForLocalMachine())
            {
                if (d.iprange == null) continue;
                string key = d.iprange.Start + "-" + d.iprange.End;
                if (seen.Contains(key)) continue;
                seen.Add(key);
                result.Add(d.iprange);
            }
            return result;
        }

        /// <summary>Round trip in ms, or -1 when the host doesn't answer within timeoutMs.</summary>
        public static long Ping(string host, int timeoutMs)
        {
            try
            {
                using (System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping())
                {
                    PingReply reply = p.Send(host, timeoutMs);
                    if (reply != null && reply.Status == IPStatus.Success) return reply.RoundtripTime;
                }
            }
            catch { }
            return -1;
        }
    }
}
