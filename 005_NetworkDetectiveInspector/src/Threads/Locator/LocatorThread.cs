/*
 * Runs a UDP discovery responder on a background thread. Start spawns a thread that opens its own
 * log, then retries binding the ask port once a second until it succeeds or running is cleared. It
 * then loops receiving datagrams. When a datagram's UTF-8 text is exactly "ndb", it replies with
 * "ndb-" plus the machine name to the sender's address on the answer port. Stop clears the shared
 * running flag and aborts the thread.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Net;
using System.Text;
using Utility;
using Utility.UDP;

namespace NetworkDetectiveInspector.Threads.Locator
{
    /// <summary>
    /// Listens for UDP messages on a port. Asks for PKI.
    /// </summary>
    public class LocatorThread
    {
        /// <summary>
        /// Both loops in StartThread poll this flag. Clearing it ends them after their current
        /// pass.
        /// </summary>
        public bool running = true;
        Thread thread;

        /// <summary>
        /// The port datagrams are received on. Replies go to the answer port on the requesting host
        /// instead.
        /// </summary>
        int udpPortAsk = 63828;
        int udpPortAnswer = 63829;

        Log log;

        public void Stop()
        {
            try
            {
                log.Write("Asked to stop running.");
                running = false;
                thread.Abort();
            }
            catch { }
        }

        public void Start()
        {
            thread = new Thread(StartThread);
            thread.Start();
        }

        public void StartThread()
        {
            log = new Log(Program.applicationPath + "\\log", "locator.dbg");
            log.PreviousDirectory = Program.applicationPath + "\\log\\previous";

            log.LogsToKeep = Work.config.logsToKeep;

            log.Open();

            log.Write("Version: " + Version.version);
            log.Write("Device ID: " + Work.deviceId);
            log.Write("Entering main flow...");

            UdpClient listener = null;

            log.Write("Attempting to get UDP port: " + udpPortAsk.ToString());

            // first - get the port, this waits for PKI app to shut it down
            while (running)
            {
                try
                {
                    // Binding throws while another socket holds the port, so the loop waits a
                    // second and tries again.
                    listener = new UdpClient(udpPortAsk);
                    break;
                }
                catch { }
                Thread.Sleep(1000);
            }

            log.Write("Got requested UDP port.");

            while (running)
            {
                try
                {
                    // Receive overwrites this endpoint with the sender's address, and that address
                    // becomes the reply target below.
                    IPEndPoint groupEP = new IPEndPoint(IPAddress.Any, udpPortAsk);
                    byte[] input = listener.Receive(ref groupEP);

                    string received_data = Encoding.UTF8.GetString(input);

                    string IpOfRequest = groupEP.Address.ToString();

                    if (received_data == "ndb")
                    {
                        string result = UdpHelpers.UdpSendToHostname(udpPortAnswer, "ndb-" + Environment.MachineName, IpOfRequest);
                        if (result != "")
                        {
                            log.Write("Result: " + result);
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Write("Exception: " + ex.Message);
                }
                // Waits briefly between receives, and also after an exception, before polling
                // running again.
                Thread.Sleep(250);
            }
        }

    }
}
