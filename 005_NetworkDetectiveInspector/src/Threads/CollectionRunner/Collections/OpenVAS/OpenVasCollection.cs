using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Utility;
using Task = NetworkDetectiveInspector.Threads.Tasks.Task;

namespace NetworkDetectiveInspector.Threads.CollectionRunner.Collections.OpenVAS
{
    /// <summary>
    /// openvasscan (internal vulnerability scan): drives the appliance's OpenVAS/GVM manager with
    /// GMP through gvm-cli (its socket; user and password from the -gvmuser/-gvmpwd flags): creates
    /// a target of the task's -iprange, a task with the "Full and fast" config, starts it, waits
    /// for it to end, and stores the XML report with id.txt in tmp\openvas\scanresults.zip.
    /// </summary>
    static class OpenVasCollection
    {
        public static string gvmCli = "gvm-cli";
        const string fullAndFastConfig = "daba56c8-73ec-11df-a475-002264764cea";
        const string openVasScanner = "08b69003-5fc2-4037-a479-93b440211c73";
        const string xmlReportFormat = "a994b278-1f62-11e1-96ac-406186ea4fc5";

        public static void Run(Task task, CollectionRunnerThread parentThread)
        {
            string workdir = Environment.CurrentDirectory + @"\tmp\openvas";
            CollectionRunnerThread.StartCollectionCommonTasks(workdir, task, parentThread.log);
            task.resultFile = workdir + @"\scanresults.zip";
            File.WriteAllText(workdir + @"\id.txt", task.id.ToString());

            List<string> flags = CollectionRunnerThread.GetFlagListFromTask(task);
            string targets = MyUtility.ArgGetString(flags, "-iprange", MyUtility.ArgGetString(flags, "-targets", ""));
            string user = MyUtility.ArgGetString(flags, "-gvmuser", "admin");
            string pwd = MyUtility.ArgGetString(flags, "-gvmpwd", "");
            Log log = parentThread.log;
            try
            {
                string name = "nda-" + task.id.ToString();
                string targetId = Gmp(user, pwd, new XElement("create_target", new XElement("name", name), new XElement("hosts", targets), new XElement("port_range", "T:1-65535"))).Attribute("id").Value;
                string taskId = Gmp(user, pwd, new XElement("create_task", new XElement("name", name), new XElement("config", new XAttribute("id", fullAndFastConfig)),
                    new XElement("target", new XAttribute("id", targetId)), new XElement("scanner", new XAttribute("id", openVasScanner)))).Attribute("id").Value;
                string reportId = Gmp(user, pwd, new XElement("start_task", new XAttribute("task_id", taskId))).Element("report_id").Value;
                log.Write("OpenVAS task " + taskId + " started for " + targets + ".");

                Stopwatch sw = Stopwatch.StartNew();
                string status = "";
                while (!CollectionRunnerThread.collectionCanceled)
                {
                    Thread.Sleep(30000);
                    status = Gmp(user, pwd, new XElement("get_tasks", new XAttribute("task_id", taskId))).Element("task").Element("status").Value;
                    if (status == "Done" || status == "Stopped" || status == "Interrupted") break;
                    if (sw.Elapsed > Work.defaultScanTimeout)
                    {
                        CollectionRunnerThread.collectionCanceled = true;
                        CollectionRunnerThread.collectionTimedOut = true;
                    }
                }
                if (CollectionRunnerThread.collectionCanceled) Gmp(user, pwd, new XElement("stop_task", new XAttribute("task_id", taskId)));
                log.Write("OpenVAS task ended: " + status);
                XElement report = Gmp(user, pwd, new XElement("get_reports", new XAttribute("report_id", reportId), new XAttribute("format_id", xmlReportFormat), new XAttribute("details", "1")));
                report.Save(workdir + @"\report.xml");
            }
            catch (Exception ex)
            {
                log.Write("OpenVAS scan failed: " + ex.Message);
                File.WriteAllText(workdir + @"\failed-results.txt", ex.Message + Environment.NewLine);
            }

            List<string> toZip = new List<string>(Directory.GetFiles(workdir));
            toZip.Remove(task.resultFile);
            Zip.Compress(task.resultFile, toZip, workdir + @"\ziptmp");
            CollectionRunnerThread.EndCollectionWrapperGeneric(task);
        }

        /// <summary>One GMP command through gvm-cli; the answer's root element, or an exception when its status is not 2xx.</summary>
        static XElement Gmp(string user, string pwd, XElement command)
        {
            Process p = new Process();
            p.StartInfo.FileName = gvmCli;
            p.StartInfo.Arguments = "--gmp-username \"" + user + "\" --gmp-password \"" + pwd + "\" socket --xml -";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            p.StandardInput.Write(command.ToString(SaveOptions.DisableFormatting));
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            XElement answer = XElement.Parse(output);
            string status = (string)answer.Attribute("status") ?? "";
            if (!status.StartsWith("2")) throw new Exception(command.Name + ": " + (string)answer.Attribute("status_text"));
            return answer;
        }
    }
}
