using System;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Utility.UDP
{
    public static class UdpHelpers
    {
        /// <summary>Sends message (ASCII) as one datagram to host:port; returns "" or the error.</summary>
        public static string UdpSendToHostname(int port, string message, string host)
        {
            try
            {
                using (UdpClient client = new UdpClient())
                {
                    byte[] data = Encoding.ASCII.GetBytes(message);
                    client.Send(data, data.Length, host, port);
                }
                return "";
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }
}
