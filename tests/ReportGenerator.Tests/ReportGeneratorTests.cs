using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ApplianceBackend;
using Ionic.Zip;
using Xunit;

namespace ReportGenerator.Tests
{
    // J005.23: reporter\ReportGenerator.exe over a site's scans, run as the agent runs it (a process of its own), and
    // the agent's reporter thread running it for a report task from the back end and delivering what it wrote.
    public class ReportGeneratorTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rgtest-" + Guid.NewGuid().ToString("N"));

        public ReportGeneratorTests() => Directory.CreateDirectory(dir);

        public void Dispose()
        {
            try { Directory.Delete(dir, true); } catch { }
        }

        private static Process Start(string workdir, string file, string args)
        {
            var psi = new ProcessStartInfo(file, args) { WorkingDirectory = workdir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }

        [Fact]
        public void Generator_WritesTheNamedReports_SkipsMissingScansAndUnknownNames()
        {
            Site.WriteScans(Path.Combine(dir, "scans"));
            Directory.CreateDirectory(Path.Combine(dir, "prev"));
            File.WriteAllText(Path.Combine(dir, "task.config"), Site.Task);
            string outdir = Path.Combine(dir, "out"), log = Path.Combine(dir, "gen.log");
            using (Process p = Start(AppDomain.CurrentDomain.BaseDirectory, "mono", "ReportGenerator.exe -xml " + Path.Combine(dir, "task.config") +
                " -ndz " + Path.Combine(dir, "scans") + " -ndzp " + Path.Combine(dir, "prev") + " -outdir " + outdir + " -log " + log))
            {
                p.StandardOutput.ReadToEnd();
                Assert.True(p.WaitForExit(300000));
            }

            string logText = File.ReadAllText(log);
            Assert.Equal(new[] { "BdrNeedsAnalysisReport2.docx", "HIPAARiskAnalysis2.docx", "NetworkClientRiskReport2.docx", "SecurityClientRiskReport2.docx" },
                Directory.GetFiles(outdir, "*.docx").Select(Path.GetFileName).OrderBy(f => f).ToArray());
            Assert.Contains("Windows 10 Pro", Site.Text(Path.Combine(outdir, "NetworkClientRiskReport2.docx")));
            Assert.Contains("Unrestricted Outbound System Traffic", Site.Text(Path.Combine(outdir, "SecurityClientRiskReport2.docx")));
            Assert.Contains("Risk Score", Site.Text(Path.Combine(outdir, "HIPAARiskAnalysis2.docx")));
            Assert.Matches(@"Total Computers\|+2\|", Site.Text(Path.Combine(outdir, "BdrNeedsAnalysisReport2.docx")));
            Assert.Contains("ExchangeClientRiskReport2: skipped, no Exchange scan (.edf) in the scans", logText);
            Assert.Contains("Unknown report: NoSuchReport (skipped)", logText);
        }

        [Fact]
        public void Agent_RunsTheGeneratorForAReportTask_AndMailsTheReports()
        {
            // 005's output as built, with the generator in reporter\ and the blank scan database in collectors\ndc\.
            string agentBin = AppDomain.CurrentDomain.BaseDirectory.Replace(Path.Combine("tests", "ReportGenerator.Tests"), "005_NetworkDetectiveInspector");
            foreach (string f in Directory.GetFiles(agentBin)) File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            foreach (string sub in new[] { "reporter", Path.Combine("collectors", "ndc") })
            {
                Directory.CreateDirectory(Path.Combine(dir, sub));
                foreach (string f in Directory.GetFiles(Path.Combine(agentBin, sub))) File.Copy(f, Path.Combine(dir, sub, Path.GetFileName(f)));
            }
            Site.WriteScans(Path.Combine(dir, "repository", "site1", "scans", "current"));
            File.WriteAllText(Path.Combine(dir, "repository", "site1", "site.cfg"), "sitename: site1\nmergetype: PrimaryDomain\nspecifieddomain: \n");

            using var server = new BackendServer().Start();
            File.WriteAllText(Path.Combine(dir, "main.cfg"), "deviceid=DEV1\nbackendurl=" + server.Endpoint + "\ntaskpollsecs=1\n");
            server.Files["41"] = System.Text.Encoding.UTF8.GetBytes(Site.Task);
            server.AddTask(new BackendTask { Id = 41, Name = "cmd", SiteName = "site1",
                Parameters = { ["opcode"] = "filetoinspector", ["filename"] = "reportschedule.config", ["sitename"] = "site1" } });

            Process agent = Start(dir, "mono-service", "--no-daemon -l:" + Path.Combine(dir, "agent.lock") + " NetworkDetectiveInspector.exe");
            Call mail;
            try
            {
                mail = server.WaitFor(x => x.Method == "SendEmail", 240000);
            }
            finally
            {
                agent.Kill();
                agent.WaitForExit(10000);
            }
            Assert.NotNull(mail);
            Assert.Equal("it@example.com", mail.Get("to"));
            using (var zip = ZipFile.Read(new MemoryStream(mail.GetBytes("attachment"))))
                Assert.Equal(new[] { "BdrNeedsAnalysisReport2.docx", "HIPAARiskAnalysis2.docx", "NetworkClientRiskReport2.docx", "SecurityClientRiskReport2.docx" },
                    zip.EntryFileNames.OrderBy(f => f).ToArray());
        }
    }
}
