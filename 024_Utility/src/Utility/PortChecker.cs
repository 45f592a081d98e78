/*
 * Starts a number of asynchronous TCP connection attempts to one host and port, spaced 250 ms
 * apart, then waits until every attempt's callback has run or a deadline passes. Each callback
 * runs under a shared lock, sets the public connected flag when its attempt succeeded and then
 * closes every attempt. DoCheck closes all clients again before returning, so callers read
 * connected after DoCheck returns.
 */
using System.Net.Sockets;
using System.Diagnostics;
using System.Threading;
using System.Net;
using System.Collections.Generic;

namespace Utility
{
    public class PortChecker
    {
        /*Description of Class: PortChecker
         Tries the specified port of the specified TCP host sweepCount times and sets connected if one connects within the given time
         */

        // Constructor parameters:
        // checkHost: HostName or Ip Address of the Remote Machine
        // checkPort: Port to Check
        // timeoutMs: Port Check Timeout
        // sweepCount: Number of Sweeps Per Check
        private int timeout = 30;
        private int port = 0;
        private int sweeps = 0;
        private string host = "";
        public bool connected = false;
        /// <summary>
        /// Counts callbacks that have finished; DoCheck sets it to 0 and waits for it to equal
        /// sweeps, e.g. sweeps 3 means waiting for three callbacks.
        /// </summary>
        private int completed = -1;
        /// <summary>
        /// Serialises callbacks so connected, completed and the closing of all clients are changed
        /// by one thread at a time.
        /// </summary>
        private object mylock = new object();
        /// <summary>
        /// Pairs each client with its pending BeginConnect result so every attempt can later be
        /// ended and closed.
        /// </summary>
        private Dictionary<TcpClient, System.IAsyncResult> tcpPortObjects = new Dictionary<TcpClient, System.IAsyncResult>();
        public PortChecker(string checkHost, int checkPort, int timeoutMs, int sweepCount)
        {
            host = checkHost;
            port = checkPort;
            timeout = timeoutMs;
            sweeps = sweepCount;
        }

        /// <summary>
        /// DoCheck passes the TcpClient as the async state, which is cast back here to inspect that
        /// attempt.
        /// </summary>
        public void TcpPortConnectCallback(System.IAsyncResult ar)
        {
            lock (mylock)
            {
                // After one attempt has connected, later callbacks only count themselves.
                if (!connected)
                {
                    try
                    {
                        TcpClient tcp = (TcpClient)ar.AsyncState;

                        if (tcp.Client != null && tcp.Client.RemoteEndPoint != null && tcp.Connected)
                        {
                            IPEndPoint ep = (tcp.Client.RemoteEndPoint as IPEndPoint);
                            int p = ep.Port;
                            if (tcp.Connected)
                            {
                                connected = true;
                            }
                            // Exceptions from this or the checks above fall to the empty catch, so
                            // the callback still reaches the counter.
                            tcp.EndConnect(ar);
                            //Shut down other connections since one already connected
                            this.CloseTcpConnections();
                        }
                    }
                    catch { }
                }
                //increment after close since could be getting close call back
                completed++;
            }
        }

        /// <summary>
        /// Each step per client has its own try, so one failing client does not stop the others
        /// from being closed.
        /// </summary>
        private void CloseTcpConnections()
        {
            foreach (KeyValuePair<TcpClient, System.IAsyncResult> k in this.tcpPortObjects)
            {
                try
                {
                    k.Key.EndConnect(k.Value);
                }
                catch { }
                try
                {
                    NetworkStream ns = k.Key.GetStream();
                    if (ns != null)
                    {
                        k.Key.GetStream().Close();
                    }
                }
                catch { }

                try
                {
                    k.Key.Close();
                }
                catch { };
                
            }
        }

        public void DoCheck()
        {
            Stopwatch watch = new Stopwatch();
            watch.Start();
            try
            {
                #region Checks
                try
                {
                    // Clearing and zeroing here let the same instance run DoCheck again.
                    tcpPortObjects.Clear();
                    this.completed = 0;
                    for (int i = 0; i < sweeps; i++)
                    {
                        if(i > 0)
                        {
                            // Spaces attempts 250 ms apart; sweeps 4 adds about 750 ms before
                            // waiting starts.
                            Thread.Sleep(250);
                        }
                        TcpClient tcp = new TcpClient();
                        System.IAsyncResult state = tcp.BeginConnect(host, this.port, new System.AsyncCallback(TcpPortConnectCallback), tcp);
                        tcpPortObjects.Add(tcp, state);
                    }
                }
                catch { }
                #endregion //Checks
                // The deadline starts after all attempts are launched, so timeoutMs 1000 with
                // sweeps 3 can take about 1500 ms in all.
                System.DateTime exitTime = System.DateTime.UtcNow + new System.TimeSpan(0, 0, 0, 0, this.timeout);
                bool timedOut = false;
                // Polls every 10 ms until all callbacks have counted or the deadline is passed.
                while (this.completed != this.sweeps)
                {
                    Thread.Sleep(10);
                    if (!timedOut && System.DateTime.UtcNow > exitTime)
                    {
                        timedOut = true;
                        break;
                    }
                }
            }
            catch
            {
            }
            // Runs whether the wait ended by completion or by the deadline.
            CloseTcpConnections();
            watch.Stop();

        }
       
    }
}
