/*
 * Runs the external scan agent found in the program's start directory, passing the site key and
 * scan id as arguments, and logs the agent's PID, standard output and standard error to the abds
 * log. GetData arms a one-shot timer before starting the process. OnTimedEvent, raised on a timer
 * thread, shares the static process, timer and timedOut flag with GetData.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Timers;
using Utility;

namespace SecurityDetective
{
	public static class AbdsUtil
	{
		private static Log log;
		private static string exe = "mivozoscan.exe";
		private static Process p;
		private static bool timedOut = false;
		private static Timer timer = new Timer();

		public static void GetData()
		{
			try
			{
				log = new Log(DataCollection.workdir, "abds", "log");
				log.Open();
				log.Write("Start of Log", 0, true, true);
				
				exe = DataCollection.cwd + "\\" + exe;
				if (!File.Exists(exe))
				{
					log.Write("ABDS exe is missing.", 0, true, true);
					return;
				}
				
				//if the agent doesn't stop then kill it after 30 mins
				timer.Elapsed += OnTimedEvent;
				timer.Interval = 1800000;
				timer.Enabled = true;
				// With AutoReset off the timer fires at most once per arming.
				timer.AutoReset = false;
				
				p = new Process();
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.RedirectStandardOutput = true;
				p.StartInfo.RedirectStandardError = true;
				p.StartInfo.CreateNoWindow = true;
				p.StartInfo.FileName = exe;
				p.StartInfo.Arguments = DataCollection.abdsSiteKey + " " + DataCollection.abdsScanId;
				p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
				log.Write("Starting ABDS Agent...", 0, true, true);
				
				p.Start();
				
				System.Threading.Thread.Sleep(2000);
				
				log.Write("PID: " + p.Id.ToString(), 0, true, true);
				
				log.Write("Waiting on process to finish...", 0, true, true);
				// ReadToEnd blocks until the agent closes its output, so this line is where the
				// wait for the agent happens; a kill from OnTimedEvent also ends it.
				string output = p.StandardOutput.ReadToEnd().Trim();
				string errout = p.StandardError.ReadToEnd().Trim();
				
				// Disarming here keeps the timer from trying to kill a process that has already
				// finished.
				timer.Enabled = false;
				if (timedOut)
				{
					log.Write("ABDS agent timed out.", 0, true, true);
				}
				
				log.Write("StdOut: " + output, 0, true, true);
				log.Write("StdErr: " + errout, 0, true, true);
				
				log.Write("Finished.", 0, true, true);
			}
			catch(Exception ex)
			{
				log.Write(ex.ToString(), 0, true, true);
			}
			try { log.Close(); } catch{}
		}

		private static void OnTimedEvent(Object source, ElapsedEventArgs e)
		{
			// Sets timedOut before the kill so GetData sees the flag when its reads return; kill
			// errors, such as a process that has already exited, are ignored.
			timer.Enabled = false;
			timedOut = true;
			try { p.Kill(); } catch{}
		}
	}
}
