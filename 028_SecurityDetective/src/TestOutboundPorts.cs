/*
 * Tests outbound reachability of TCP and UDP ports by sending a message to
 * DataCollection.externalServer and counting a port as connected only if the same text comes back.
 * GetData opens a dedicated log, lists the configured ports and calls DoWorkWithThreads. That
 * method builds a queue of "port / PROTOCOL" strings and blocks until every PortCheckThread
 * signals DoneEvent. GetNextPort hands out queue entries and UpdateStatus files results, both
 * under a lock on _portsToCheck, which guards the shared static lists. AddXml reports those lists
 * and closes the log, so it belongs after GetData.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

using Utility;

namespace SecurityDetective {
  static class TestOutboundPorts {
    private static Log log;

    public static void GetData() {
      try {
        log = new Log(DataCollection.workdir, "securityDetectivePorts", "log");
        log.Open();

        log.Write("Start of Log", 0, true, true);

        log.Write("External Server: " + DataCollection.externalServer,0,true,true);

        log.Write("TCP Ports to Check: ",0,true,true);
        foreach (int p in DataCollection.outboundTcpList) log.Write("   " + p,0,true,true);

        log.Write("UDP Ports to Check: ",0,true,true);
        foreach (int p in DataCollection.outboundUdpList) log.Write("   " + p,0,true,true);

        DoWorkWithThreads();
        log.Write("End of Log",0,true,true);
      } catch (Exception e) {
        log.Write("EXCEPTION: " + e.ToString(),0,true,true);
      }
    }

    public static void WriteToLog(String msg) {
      log.Write(msg,0,true,true);
    }

    /// <summary>
    /// Waits up to DataCollection.outboundPortTimeout seconds for the connection. A reply counts
    /// only if a single Read of at most 256 bytes returns exactly the sent ASCII message. A reply
    /// that is split across reads, or a message longer than 256 bytes, is therefore reported as not
    /// connected.
    /// </summary>
    public static bool CheckTcpPort(String server, int port, String message) {
      bool isConnected = false;

      log.Write(port + " / TCP: Connecting...",0,true,true);

      try {
        using (TcpClient client = new TcpClient()) {
          IAsyncResult result = client.BeginConnect(server, port, null, null);
          WaitHandle wait = result.AsyncWaitHandle;

          try {
            // WaitOne returns false when the timeout passes first. Closing the client abandons the
            // pending connect.
            if (!result.AsyncWaitHandle.WaitOne( TimeSpan.FromSeconds(DataCollection.outboundPortTimeout),false)) {
              client.Close();
              log.Write(port + " / TCP: TIMED OUT",0,true,true);
            } else if (client.Connected) {
              client.ReceiveTimeout = 30000;  //30 seconds
              client.SendTimeout = 30000;  //30 seconds

              log.Write(port + " / TCP: Sending data...",0,true,true);
              Byte[] input = System.Text.Encoding.ASCII.GetBytes(message);
              NetworkStream stream = client.GetStream();
              stream.Write(input, 0, input.Length);

              log.Write(port + " / TCP: Receiving data...",0,true,true);
              input = new Byte[256];
              String responseData = String.Empty;
              int bytes = stream.Read(input, 0, input.Length);
              responseData = System.Text.Encoding.ASCII.GetString(input, 0, bytes);
              stream.Close();
              client.Close();

              if (responseData == message) {
                log.Write(port + " / TCP: Is Connected",0,true,true);
                isConnected = true;
              } else log.Write(port + " / TCP: NOT Connected",0,true,true);
            } else {
              log.Write(port + " / TCP: FAILED TO CONNECT",0,true,true);
            }
          } catch (Exception e) {
            log.Write(port + " / TCP: EXCEPTION 1 - " + e.Message,0,true,true);
          } finally {
            wait.Close();
          }

          // this will catch any exceptions...
          try {
            // Completes the asynchronous connect so that its outcome is observed. Any exception it
            // raises, for example after a timeout or a refused connection, is swallowed here.
            client.EndConnect(result);
          } catch {
          }
        }
      } catch (Exception e) {
          log.Write(port + " / TCP: EXCEPTION 2 - " + e.Message,0,true,true);
      }

      return isConnected;
    }

    /// <summary>
    /// Adds an outboundPorts element with the server and four comma-separated port lists, for
    /// example "22, 80". An empty list gives an empty element. The log is closed afterwards even if
    /// building the XML failed, so no later logging can follow.
    /// </summary>
    public static void AddXml(ref XmlDocument xmlDoc, XmlElement parentNode) {
      try {
        XmlElement node = xmlDoc.CreateElement("outboundPorts");
        parentNode.AppendChild(node);

        XmlElement child = xmlDoc.CreateElement("externalServer");
        node.AppendChild(child);
        XmlText val = xmlDoc.CreateTextNode(DataCollection.externalServer);
        child.AppendChild(val);

        List<String> tmp;
        String data;

        tmp = tcpPortsConnected.ConvertAll<String>(delegate(int i) { return i.ToString(); });
        data = String.Join(", ", tmp.ToArray());
        child = xmlDoc.CreateElement("tcpPortsConnected");
        node.AppendChild(child);
        val = xmlDoc.CreateTextNode(data);
        child.AppendChild(val);

        tmp = tcpPortsNotConnected.ConvertAll<String>(delegate(int i) { return i.ToString(); });
        data = String.Join(", ", tmp.ToArray());
        child = xmlDoc.CreateElement("tcpPortsNotConnected");
        node.AppendChild(child);
        val = xmlDoc.CreateTextNode(data);
        child.AppendChild(val);

        tmp = udpPortsConnected.ConvertAll<String>(delegate(int i) { return i.ToString(); });
        data = String.Join(", ", tmp.ToArray());
        child = xmlDoc.CreateElement("udpPortsConnected");
        node.AppendChild(child);
        val = xmlDoc.CreateTextNode(data);
        child.AppendChild(val);

        tmp = udpPortsNotConnected.ConvertAll<String>(delegate(int i) { return i.ToString(); });
        data = String.Join(", ", tmp.ToArray());
        child = xmlDoc.CreateElement("udpPortsNotConnected");
        node.AppendChild(child);
        val = xmlDoc.CreateTextNode(data);
        child.AppendChild(val);
      } catch (Exception e) {
        log.Write(e.ToString(),0,true,true);
      }

      log.Close();
    }

    /// <summary>
    /// The endpoint comes from DataCollection.externalServer through IPAddress.Parse, so a host
    /// name instead of a literal IP address throws. That exception is logged and the method returns
    /// false.
    /// </summary>
    public static bool CheckUdpPort(String server, int port, String message) {
      bool isConnected = false;

      log.Write(port + " / UDP: Sending packet...",0,true,true);

      try {
        Byte[] recBuffer = new byte[1024];

        int len;
        IPEndPoint ep = new IPEndPoint(IPAddress.Parse(DataCollection.externalServer), port);
        Socket skt = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

        try {
          int curTimeout = (int)skt.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout);
          skt.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, DataCollection.outboundPortTimeout);
          curTimeout = (int)skt.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout);

          recBuffer = System.Text.Encoding.ASCII.GetBytes(message);
          skt.SendTo(recBuffer, recBuffer.Length, SocketFlags.None, ep);

          IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
          EndPoint Remote = (EndPoint)(RemoteIpEndPoint);

          recBuffer = new byte[1024];
          // ReceiveFrom blocks until a datagram arrives or the receive timeout set above expires.
          // A timeout throws a SocketException, which the outer catch logs as a failure. The
          // socket is closed in the finally block either way.
          len = skt.ReceiveFrom(recBuffer, ref Remote);
          String responseData = System.Text.Encoding.ASCII.GetString(recBuffer, 0, len);
          if (responseData == message) {
            log.Write(port + " / UDP: Is Connected",0,true,true);
            isConnected = true;
          } else log.Write(port + " / UDP: Bad Data - " + responseData,0,true,true);
        } finally {
            skt.Close();
        }
      } catch (Exception e) {
          log.Write(port + " / UDP: EXCEPTION - " + e.Message,0,true,true);
      }

      return isConnected;
    }

    /// <summary>
    /// _portsToCheck is both the work queue and the lock object for all of the shared lists below.
    /// _nextIndex only moves forward.
    /// </summary>
    private static List<String> _portsToCheck = new List<String>();
    private static int _nextIndex = 0;

    private static List<int> tcpPortsConnected = new List<int>();
    private static List<int> tcpPortsNotConnected = new List<int>();
    private static List<int> udpPortsConnected = new List<int>();
    private static List<int> udpPortsNotConnected = new List<int>();

    /// <summary>
    /// Sets port to "" when collection is cancelled or the queue is used up. Otherwise the lock
    /// ensures each entry is handed out exactly once.
    /// </summary>
    public static void GetNextPort(ref String port) {
      port = "";
      if (DataCollection.cancelCollection) return;

      lock (_portsToCheck) {
        if (_nextIndex < _portsToCheck.Count) port = _portsToCheck[_nextIndex++];
      }
    }

    private static List<PortCheckThread> _threadPool = new List<PortCheckThread>();

    /// <summary>
    /// Duplicate ports are dropped, and TCP entries are queued before UDP ones. The threads are
    /// background threads, so they do not keep the process alive. If portThreads is 0, no thread
    /// starts and the method returns at once.
    /// </summary>
    public static void DoWorkWithThreads() {
      log.Write("Port Threads: " + DataCollection.portThreads,0,true,true);
      foreach (int p in DataCollection.outboundTcpList) {
        String port = p + " / TCP";
        if (!_portsToCheck.Contains(port)) _portsToCheck.Add(port);
      }
      foreach (int p in DataCollection.outboundUdpList) {
        String port = p + " / UDP";
        if (!_portsToCheck.Contains(port)) _portsToCheck.Add(port);
      }

      for (int i = 0; i < DataCollection.portThreads; i++) {
          PortCheckThread pct = new PortCheckThread(i+1);
          System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(pct.StartThread));
          thread.IsBackground = true;
          pct.mtThread = thread;
          thread.Start();
          _threadPool.Add(pct);
      }
      foreach (PortCheckThread pct in _threadPool) pct.DoneEvent.WaitOne(Timeout.Infinite, false);
    }

    /// <summary>
    /// Only "TCP", in any case, counts as TCP; every other protocol string is filed as UDP.
    /// DataCollection.UpdatePorts runs inside the same lock.
    /// </summary>
    public static void UpdateStatus(int port, String protocol, bool isConnected) {
      lock (_portsToCheck) {
        if (protocol.ToUpper() == "TCP") {
          if (isConnected) tcpPortsConnected.Add(port); else tcpPortsNotConnected.Add(port);
        } else {
          if (isConnected) udpPortsConnected.Add(port); else udpPortsNotConnected.Add(port);
        }

        DataCollection.UpdatePorts();
      }
    }

    /// <summary>
    /// Asks every started worker to stop and ignores any exception each one raises.
    /// </summary>
    public static void StopEverything() {
      foreach (PortCheckThread pct in _threadPool) {
        try {
          pct.StopWork();
        } catch {
        }
      }
    }
  }
}
