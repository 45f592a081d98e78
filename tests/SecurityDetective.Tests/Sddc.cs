using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using SdcServers;
using Xunit;

namespace SecurityDetective.Tests
{
    // Runs sddc.exe (012) as a user does, in its own process, and reads what it writes.
    public static class Sddc
    {
        public static readonly string ExeDir = AppDomain.CurrentDomain.BaseDirectory;

        public static string Run(params string[] args)
        {
            return RunWithWindir(null, args);
        }

        // windir names a folder that stands for the Windows folder the code looks into.
        public static string RunWithWindir(string windir, params string[] args)
        {
            // Under Mono a run's socket connects now and then stall with the runtime spinning; such a run is ended
            // and started once more.
            for (int attempt = 1; ; attempt++)
            {
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(ExeDir, "sddc.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
                psi.UseShellExecute = false;
                psi.RedirectStandardOutput = true;
                psi.EnvironmentVariables["MONO_IOMAP"] = "all";
                if (windir != null) psi.EnvironmentVariables["windir"] = windir;
                using (Process p = Process.Start(psi))
                {
                    var output = p.StandardOutput.ReadToEndAsync();
                    bool exited = p.WaitForExit(120000);
                    if (!exited) p.Kill();
                    if (!exited && attempt < 2) continue;
                    Assert.True(exited);
                    Assert.Equal(0, p.ExitCode);
                    return output.Result;
                }
            }
        }

        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "sdc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static XmlDocument ReadSdf(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Utility.EncryptionUtil.DecryptFIPS(File.ReadAllText(file)));
            return doc;
        }

        public static List<string> ZipEntries(string file)
        {
            using (ZipArchive zip = ZipFile.OpenRead(file)) return zip.Entries.Select(e => e.FullName).OrderBy(n => n).ToList();
        }

        public static string Text(XmlDocument doc, string xpath)
        {
            XmlNode node = doc.SelectSingleNode(xpath);
            Assert.NotNull(node);
            return node.InnerText;
        }

        // Distinct free ports: all are held until each is known.
        public static int[] FreeTcpPorts(int count)
        {
            List<TcpListener> listeners = Enumerable.Range(0, count).Select(i => new TcpListener(IPAddress.Loopback, 0)).ToList();
            listeners.ForEach(l => l.Start());
            int[] ports = listeners.Select(l => ((IPEndPoint)l.LocalEndpoint).Port).ToArray();
            listeners.ForEach(l => l.Stop());
            return ports;
        }

        public static int FreeUdpPort()
        {
            using (UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0))) return ((IPEndPoint)u.Client.LocalEndPoint).Port;
        }
    }

    // The local stand-ins for the port-test server and the category web sites.
    public sealed class Servers : IDisposable
    {
        public readonly int TcpOpen, TcpClosed, Http, Udp = Sddc.FreeUdpPort();
        private readonly PortEchoServer echo;
        private readonly UrlHttpServer http;

        public Servers()
        {
            int[] ports = Sddc.FreeTcpPorts(3);
            TcpOpen = ports[0];
            TcpClosed = ports[1];
            Http = ports[2];
            echo = new PortEchoServer(IPAddress.Loopback, new[] { TcpOpen }, new[] { Udp });
            http = new UrlHttpServer("127.0.0.1", Http);
        }

        public string[] PortArgs { get { return new[] { "-portserver", "127.0.0.1", "-tcpports", TcpOpen + "," + TcpClosed, "-udpports", "" + Udp }; } }

        public string Url(string path, string category) { return "http://127.0.0.1:" + Http + "/" + path + "|" + category; }

        public void Dispose()
        {
            echo.Dispose();
            http.Dispose();
        }
    }
}
