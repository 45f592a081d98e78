using System.Net;

namespace Utility.Network
{
    /// <summary>A first and last IPv4 address.</summary>
    public class IpRange
    {
        public IPAddress Start;
        public IPAddress End;

        public IpRange(IPAddress start, IPAddress end)
        {
            Start = start;
            End = end;
        }
    }
}
