using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

// talrato.exe (014) and lordenia.exe (016) run as programs against a local server on 127.0.0.1.
public class DownloadTests
{
    const string Eicar = @"X5O!P%@AP[4\PZX54(P^)7CC)7}$EICAR-STANDARD-ANTIVIRUS-TEST-FILE!$H+H*";

    static int FreePort()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    // Serves the given files by name; any other path gets 404.
    static HttpListener Serve(int port, Dictionary<string, string> files)
    {
        var h = new HttpListener();
        h.Prefixes.Add("http://127.0.0.1:" + port + "/");
        h.Start();
        AsyncCallback serve = null;
        serve = ar =>
        {
            try
            {
                var c = h.EndGetContext(ar);
                h.BeginGetContext(serve, null);
                string body;
                if (files.TryGetValue(c.Request.Url.AbsolutePath.TrimStart('/'), out body))
                {
                    byte[] b = Encoding.ASCII.GetBytes(body);
                    c.Response.OutputStream.Write(b, 0, b.Length);
                }
                else c.Response.StatusCode = 404;
                c.Response.Close();
            }
            catch { }
        };
        h.BeginGetContext(serve, null);
        return h;
    }

    // Starts the program beside the tests (as shipped, talrato.exe beside lordenia.exe) and returns its output.
    static string Run(string exe, string args)
    {
        var psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe), args)
        {
            UseShellExecute = false,
            RedirectStandardOutput = true
        };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (var p = Process.Start(psi))
        {
            string o = p.StandardOutput.ReadToEnd().Trim();
            p.WaitForExit();
            Assert.Equal(0, p.ExitCode);
            return o;
        }
    }

    static string TempDir()
    {
        string d = Path.Combine(Path.GetTempPath(), "dltest" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(d);
        return d;
    }

    [Theory]
    [InlineData("talrato.exe")]
    [InlineData("lordenia.exe")]
    public void PrintsVersion(string exe)
    {
        Assert.Equal("2022.04.18.01", Run(exe, "-v"));
    }

    [Fact]
    public void Talrato_DownloadsUrlToFile()
    {
        int port = FreePort();
        string outfile = Path.Combine(TempDir(), "a.txt");
        var h = Serve(port, new Dictionary<string, string> { { "a.txt", "hello" } });
        try
        {
            Assert.Equal("SUCCESS", Run("talrato.exe", "-url http://127.0.0.1:" + port + "/a.txt -outfile \"" + outfile + "\""));
            Assert.Equal("hello", File.ReadAllText(outfile));
        }
        finally { h.Close(); }
    }

    [Fact]
    public void Talrato_FailsOnClosedPort()
    {
        string r = Run("talrato.exe", "-url http://127.0.0.1:" + FreePort() + "/a.txt -outfile \"" + Path.Combine(TempDir(), "a.txt") + "\"");
        Assert.StartsWith("FAILED: ", r);
        Assert.DoesNotContain("timed out", r);
    }

    [Fact]
    public void Talrato_TimesOutOnSilentServer()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        try
        {
            string url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/a.txt";
            Assert.Equal("FAILED: Download timed out.", Run("talrato.exe", "-url " + url + " -outfile \"" + Path.Combine(TempDir(), "a.txt") + "\" -timeout 500"));
        }
        finally { l.Stop(); }
    }

    [Fact]
    public void Lordenia_ChecksDownloadedFilesAndWritesResults()
    {
        int port = FreePort();
        string wd = TempDir();
        string baseUrl = "http://127.0.0.1:" + port + "/";
        // eicar.com matches its checksum; eicar_com.zip has other content; eicarcom2.zip is not served.
        var h = Serve(port, new Dictionary<string, string> { { "eicar.com", Eicar }, { "eicar_com.zip", "not the test file" } });
        try
        {
            Run("lordenia.exe", "-delay 0 -downloadtimeout 10000 -workdir \"" + wd + "\" -baseurl " + baseUrl);
        }
        finally { h.Close(); }
        string[] results = File.ReadAllLines(Path.Combine(wd, "results.txt"));
        Assert.Equal(3, results.Length);
        Assert.Equal(baseUrl + "eicar.com|FAILED - Checksums matched", results[0]);
        Assert.Equal(baseUrl + "eicar_com.zip|PASSED - File downloaded, but checksums did not match", results[1]);
        Assert.StartsWith(baseUrl + "eicarcom2.zip|PASSED", results[2]);
        Assert.False(Directory.Exists(Path.Combine(wd, "tmpdl")));
        Assert.Contains("Checksums match - FAILED", File.ReadAllText(Path.Combine(wd, "lordenia.log")));
    }
}
