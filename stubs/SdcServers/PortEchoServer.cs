// Stand-in for the port-test server of 028's outbound port test (its address is a redacted placeholder): on each TCP and
// UDP port it is given it sends back what it receives.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SdcServers
{
    public class PortEchoServer : IDisposable
    {
        private readonly List<TcpListener> tcpListeners = new List<TcpListener>();
        private readonly List<UdpClient> udpClients = new List<UdpClient>();

        public PortEchoServer(IPAddress address, IEnumerable<int> tcpPorts, IEnumerable<int> udpPorts)
        {
            foreach (int port in tcpPorts)
            {
                TcpListener listener = new TcpListener(address, port);
                listener.Start();
                tcpListeners.Add(listener);
                new Thread(() => AcceptLoop(listener)) { IsBackground = true }.Start();
            }
            foreach (int port in udpPorts)
            {
                UdpClient udp = new UdpClient(new IPEndPoint(address, port));
                udpClients.Add(udp);
                new Thread(() => UdpLoop(udp)) { IsBackground = true }.Start();
            }
        }

        private static void AcceptLoop(TcpListener listener)
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Echo(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private static void Echo(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    byte[] buffer = new byte[4096];
                    int n;
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0) stream.Write(buffer, 0, n);
                }
            }
            catch (Exception) { }
        }

        private static void UdpLoop(UdpClient udp)
        {
            try
            {
                while (true)
                {
                    IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = udp.Receive(ref remote);
                    udp.Send(data, data.Length, remote);
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        public void Dispose()
        {
            foreach (TcpListener listener in tcpListeners) listener.Stop();
            foreach (UdpClient udp in udpClients) udp.Close();
        }
    }
}
