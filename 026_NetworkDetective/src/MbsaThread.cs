using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace NetworkDetective
{
    /// <summary>
    /// A worker of the MBSA loop: takes the next address of the IP ranges and runs mbsacli.exe on
    /// it, its report written to mbsa\&lt;ip&gt;.mbsa in the work folder, until no address is left.
    /// </summary>
    public class MbsaThread
    {
        private readonly int threadId;
        private bool stopWork = false;
        private Process process = null;
        private ManualResetEvent doneEvent = new ManualResetEvent(false);

        public ManualResetEvent DoneEvent
        {
            get { return doneEvent; }
        }

        public MbsaThread(int id)
        {
            threadId = id;
        }

        public void StopWork()
        {
            lock (this)
            {
                stopWork = true;
                try { if (process != null && !process.HasExited) process.Kill(); } catch { }
            }
        }

        public void StartThread()
        {
            try
            {
                string outDir = Path.Combine(DataCollection.workdir, "mbsa");
                Utility.MyUtility.CreateDir(outDir);
                while (true)
                {
                    lock (this) { if (stopWork) break; }
                    string ip = "", range = "";
                    MbsaLoop.GetNextIP(ref ip, ref range);
                    if (ip == "") break;

                    string args = "/target " + ip + " " + MbsaLoop.mbsaPasswordFlags + " /o \"" + Path.Combine(outDir, ip + ".mbsa") + "\"";
                    if (DataCollection.mbsaUser != "") args += " /u \"" + DataCollection.mbsaUser + "\" /p \"" + DataCollection.mbsaPwd + "\"";
                    try
                    {
                        Process p = new Process();
                        p.StartInfo.UseShellExecute = false;
                        p.StartInfo.CreateNoWindow = true;
                        p.StartInfo.FileName = MbsaLoop.mbsaExe;
                        p.StartInfo.Arguments = args;
                        lock (this) { process = p; }
                        p.Start();
                        p.WaitForExit();
                    }
                    catch (Exception e)
                    {
                        DataCollection.WriteToMainLog("MBSA (" + ip + "): " + e.Message, 0, true, true);
                    }
                    MbsaLoop.UpdateGui();
                }
            }
            catch (Exception e)
            {
                DataCollection.WriteToMainLog("MBSA thread " + threadId + ": " + e.Message, 0, true, true);
            }
            DataCollection.SafeSet(doneEvent);
        }
    }
}
