using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Utility;
using WmiDispatcher;
using Xunit;

namespace WmiDispatcher.Tests
{
    public class DispatcherTests
    {
        [Fact]
        public void PushRunOverTargetsThatFailWmiWritesTheirStatus()
        {
            string workdir = Path.Combine(Path.GetTempPath(), "wmid-" + Path.GetRandomFileName());
            Directory.CreateDirectory(workdir);
            File.WriteAllLines(Path.Combine(workdir, "targets.txt"), new[] { "127.0.0.1", "127.0.0.2-127.0.0.3" });
            File.WriteAllLines(Path.Combine(workdir, "excludes.txt"), new[] { "127.0.0.3" });
            File.WriteAllText(Path.Combine(workdir, "dumpstatus.txt"), "");

            // Port 135 open on 127.0.0.1 only, so that target gets as far as WMI, which Mono lacks.
            TcpListener rpc = new TcpListener(IPAddress.Loopback, 135);
            rpc.Start();
            try
            {
                // As the inspector's push scan starts it: everything as one line on standard input.
                string exe = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Dispatcher).Assembly.CodeBase).LocalPath), "WmiDispatcherCmdLine.exe");
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\"");
                psi.UseShellExecute = false;
                psi.RedirectStandardInput = true;
                using (Process p = Process.Start(psi))
                {
                    p.StandardInput.WriteLine("-computers x -workdir \"" + workdir + "\" -targets \"" + Path.Combine(workdir, "targets.txt") + "\" -excludes \"" + Path.Combine(workdir, "excludes.txt") +
                        "\" selfExtractingExe=NetworkDetectiveDataCollectorNoRun.exe exeToRun=nacmdline.exe \"exeArgs=-pushtool\" remoteExtToCollect=*.zip workerThreads=50 ignoreSelf=false remotefoldername=NetworkDetective-1 wmiCred=admin=pw");
                    p.StandardInput.Close();
                    Assert.True(p.WaitForExit(60000));
                }
            }
            finally
            {
                rpc.Stop();
            }

            Assert.Equal("Computers: 2\r\nSuccess: 0\r\nFailed: 2\r\nRemaining: 0\r\n", File.ReadAllText(Path.Combine(workdir, "statusSummary.txt")));
            Assert.False(File.Exists(Path.Combine(workdir, "dumpstatus.txt")));
            string log = File.ReadAllText(Path.Combine(workdir, "logs", "mainLog.txt"));
            Assert.Contains("127.0.0.1 (127.0.0.1): WMI failed.", log);
            Assert.Contains("127.0.0.2 (127.0.0.2): Failed. Could not connect to port 135.", log);
            Assert.DoesNotContain("127.0.0.3", log);
            Directory.Delete(workdir, true);
        }

        [Fact]
        public void PushRunStartsTheProgramsOverWmiOnADescribedHost()
        {
            string workdir = Path.Combine(Path.GetTempPath(), "wmid-" + Path.GetRandomFileName());
            Directory.CreateDirectory(workdir);
            File.WriteAllText(Path.Combine(workdir, "targets.txt"), "127.0.0.1");
            File.WriteAllText(Path.Combine(workdir, "NetworkDetectiveDataCollectorNoRun.exe"), "");
            File.WriteAllText(Path.Combine(workdir, "hosts.json"), @"{ ""127.0.0.1"": { ""root\\cimv2"": {
                ""Win32_OperatingSystem"": [ { ""WindowsDirectory"": ""C:\\Windows"" } ], ""Win32_Process"": [],
                ""Win32_Process.Create"": [ { ""out"": { ""ReturnValue"": 0, ""ProcessId"": 4242 } } ] } } }");

            // Under Mono the share \\127.0.0.1\admin$ is the folder /127.0.0.1/admin$.
            string share = Path.Combine(Path.GetPathRoot(workdir), "127.0.0.1");
            bool shareWasThere = Directory.Exists(share);
            TcpListener rpc = new TcpListener(IPAddress.Loopback, 135);
            rpc.Start();
            try
            {
                string exe = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Dispatcher).Assembly.CodeBase).LocalPath), "WmiDispatcherCmdLine.exe");
                ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + exe + "\" -workdir \"" + workdir + "\" -targets \"" + Path.Combine(workdir, "targets.txt") +
                    "\" selfExtractingExe=NetworkDetectiveDataCollectorNoRun.exe exeToRun=nacmdline.exe ignoreSelf=false remotefoldername=NetworkDetective-1 wmiCred=admin=pw");
                psi.UseShellExecute = false;
                psi.RedirectStandardInput = true;
                psi.WorkingDirectory = workdir;
                psi.EnvironmentVariables["WMI_HOSTS_FILE"] = Path.Combine(workdir, "hosts.json");
                using (Process p = Process.Start(psi))
                {
                    p.StandardInput.Close();
                    Assert.True(p.WaitForExit(60000));
                }
            }
            finally
            {
                rpc.Stop();
            }

            // Copied to the share, started and waited for through WMI, and the share's folder removed again.
            Assert.Matches(@"127\.0\.0\.1 \(127\.0\.0\.1\): No files collected\. \r?\n", File.ReadAllText(Path.Combine(workdir, "logs", "mainLog.txt")));
            Assert.False(Directory.Exists(Path.Combine(share, "admin$", "NetworkDetective-1")));
            if (!shareWasThere) Directory.Delete(share, true);
            Directory.Delete(workdir, true);
        }

        [Fact]
        public void TargetsExpandRangesAndSubnetsOnce()
        {
            List<string> targets = Dispatcher.ExpandTargets(new List<string> { "10.0.0.254-10.0.1.1", "10.0.1.0", "192.168.5.9/30", "pc-01", "PC-01", "10.0.0.9-10.0.0.8" });
            Assert.Equal(new List<string> { "10.0.0.254", "10.0.0.255", "10.0.1.0", "10.0.1.1", "192.168.5.8", "192.168.5.9", "192.168.5.10", "192.168.5.11", "pc-01" }, targets);
        }

        [Fact]
        public void SettingsComeFromTheFileAndTheArguments()
        {
            string file = Path.GetTempFileName();
            File.WriteAllLines(file, new[] { "exeToRun=nddc.exe", "exeArgs=-local -x a=b", "remoteExtToCollect=*.sdf,*.wdf", "computertimeoutmins=180", "wmiCred=CORP\\admin=" + EncryptionUtil.EncryptFIPS("pw=1") });
            DispatcherSettings s = DispatcherSettings.Load(file, new[] { "-wmicred", "u=p", "wmiCred=.\\local", "ignoreSelf=false" });
            File.Delete(file);

            Assert.Equal("nddc.exe", s.exeToRun);
            Assert.Equal("-local -x a=b", s.exeArgs);
            Assert.Equal(new List<string> { "*.sdf", "*.wdf" }, s.remoteExtToCollect);
            Assert.Equal(180, s.computerTimeoutMins);
            Assert.False(s.ignoreSelf);
            Assert.Equal(2, s.wmiCreds.Count);
            Assert.Equal("CORP\\admin", s.wmiCreds[0].user);
            Assert.Equal("pw=1", s.wmiCreds[0].pwd);
            Assert.Equal(".\\local", s.wmiCreds[1].user);
            Assert.Equal("", s.wmiCreds[1].pwd);
        }
    }
}
