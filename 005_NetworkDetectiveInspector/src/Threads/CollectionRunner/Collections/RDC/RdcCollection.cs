using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Utility;
using Task = NetworkDetectiveInspector.Threads.Tasks.Task;

namespace NetworkDetectiveInspector.Threads.CollectionRunner.Collections.RDC
{
    /// <summary>
    /// rdcscan (remote data collector and discovery agent): runs the network collector
    /// (collectors\ndc\nddc.exe, arguments on stdin) with the task's flags in tmp\rdc and zips the
    /// work folder to rdcscan-&lt;id&gt;.zip, which the collection runner uploads to the connector.
    /// </summary>
    static class RdcCollection
    {
        public static void Run(Task task, CollectionRunnerThread parentThread)
        {
            string prefix = "rdcscan-" + task.id.ToString();
            string workdir = Environment.CurrentDirectory + @"\tmp\rdc";
            CollectionRunnerThread.StartCollectionCommonTasks(workdir, task, parentThread.log);
            task.resultFile = workdir + @"\" + prefix + ".zip";

            List<string> flags = CollectionRunnerThread.GetFlagListFromTask(task);
            flags.RemoveAll(f => f == "");
            flags.Add("-outbase");
            flags.Add(prefix);
            flags.Add("-workdir");
            flags.Add("\"" + workdir + "\"");

            Stopwatch stopwatch = Stopwatch.StartNew();
            try
            {
                Process p = new Process();
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.FileName = Path.Combine(Work.cwd, "collectors", "ndc", "nddc.exe");
                p.StartInfo.WorkingDirectory = Work.cwd + @"\collectors\ndc";
                parentThread.log.Write("Starting NDDC for RDC collection...");
                p.Start();
                p.StandardInput.WriteLine(string.Join(" ", flags.ToArray()));
                p.StandardInput.Close();

                while (!p.WaitForExit(1000))
                {
                    if (CollectionRunnerThread.collectionCanceled) break;
                    if (stopwatch.Elapsed > Work.defaultScanTimeout)
                    {
                        Work.CancelScans(task.id);
                        CollectionRunnerThread.collectionCanceled = true;
                        CollectionRunnerThread.collectionTimedOut = true;
                        parentThread.log.Write("Scan run time has passed its allowed time. Forcing collection cancel...");
                        break;
                    }
                }
                if (!p.HasExited) p.Kill();
                parentThread.log.Write("NDDC finished (elapsed " + CollectionRunnerThread.GetElapsedTime(stopwatch) + ").");
            }
            catch (Exception ex)
            {
                parentThread.log.Write("RDC collection failed: " + ex.Message);
                File.WriteAllText(workdir + @"\failed-results.txt", ex.Message + Environment.NewLine);
            }

            if (CollectionRunnerThread.collectionCanceled) File.WriteAllText(workdir + @"\collectionWasCanceled.txt", "COLLECTION WAS CANCELED");
            List<string> toZip = new List<string>(Directory.GetFiles(workdir));
            toZip.Remove(task.resultFile);
            Zip.Compress(task.resultFile, toZip, workdir + @"\ziptmp");
            CollectionRunnerThread.EndCollectionWrapperGeneric(task);
        }
    }
}
