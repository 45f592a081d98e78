/*
 * Samples machine load on a background thread and reports it on demand. Start launches a thread
 * that opens its log, creates five read-only performance counters and then refreshes the static
 * windowsStats roughly every ten seconds through GetOngoingStats. GetStats copies that shared
 * snapshot under a lock, parses Linux figures from a stats.txt file and, unless called for a
 * status update, also gathers CPU, disk and per-process data. GetStatsString turns one full
 * GetStats result into a readable multi-line report.
 */
using NetworkDetectiveInspector.Threads.StatRunner;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Text.RegularExpressions;
using System.Threading;
using Utility;

namespace NetworkDetectiveInspector.Threads.CollectionRunner
{
	public class StatsThread
	{
		/// <summary>
		/// Created by Start; Stop aborts it.
		/// </summary>
		private Thread thread;
		private Utility.Log log;
		/// <summary>
		/// Checked by both loops in EnterFlow; clearing it ends the loop after the current sleep,
		/// even if the thread is not aborted.
		/// </summary>
		public bool running = true;

		private PerformanceCounter pcAvailRam = null;
		private PerformanceCounter pcCpu = null;
		private PerformanceCounter pcPageFaults = null;
		private PerformanceCounter pcTransitionFaults = null;
		private PerformanceCounter pcPageReads = null;

		/// <summary>
		/// Each sample is kept from the previous GetOngoingStats call so the next call can compute
		/// a rate over the interval between the two.
		/// </summary>
		private CounterSample csCpu;
		private CounterSample csMem;
		private CounterSample csPageFaults;
		private CounterSample csTransitionFaults;
		private CounterSample csPageReads;

		/// <summary>
		/// Shared between the collector thread and any GetStats caller; every read and write of its
		/// fields goes through lock (windowsStats).
		/// </summary>
		private static SystemStats windowsStats = new SystemStats();

		public void Stop()
		{
			try
			{
				log.Write("Asked to stop running.");
				this.running = false;
				this.thread.Abort();
			}
			catch { }
		}

		/// <summary>
		/// StartThread runs entirely on the new thread, so the log and counters exist only after
		/// that thread has started.
		/// </summary>
		public void Start()
		{
			this.thread = new Thread(new ThreadStart(StartThread));
			this.thread.Start();
		}

		public void StartThread()
		{
			this.log = new Log(Program.applicationPath + Path.DirectorySeparatorChar + "log", "stats.dbg");
			this.log.PreviousDirectory = Program.applicationPath + Path.DirectorySeparatorChar + "log" + Path.DirectorySeparatorChar + "previous";
			this.log.LogsToKeep = Work.config.logsToKeep;
			this.log.Open();

			try
			{
				this.log.Write("Version: " + Version.version);
				this.log.Write("Device ID: " + Work.deviceId);
				this.log.Write("Loading performance counters, if any of these fail stats collection will be disabled...");

				// Any constructor that throws jumps to the outer catch, which logs the error and
				// ends the thread, so collection stays off for the life of the process.
				this.pcAvailRam = new PerformanceCounter("Memory", "Available MBytes", true);
				this.pcCpu = new PerformanceCounter("Processor", "% Processor Time", "_Total", true);
				this.pcPageFaults = new PerformanceCounter("Memory", "Page faults/sec", "", true);
				this.pcTransitionFaults = new PerformanceCounter("Memory", "Transition faults/sec", "", true);
				this.pcPageReads = new PerformanceCounter("Memory", "Page Reads/sec", "", true);

				this.log.Write("Entering main flow...");

				try
				{
					this.pcCpu.NextSample();
					this.pcPageFaults.NextSample();
					this.pcTransitionFaults.NextSample();
					this.pcAvailRam.NextSample();
					this.pcPageReads.NextSample();
				}
				catch { }
				// This first call stores the baseline samples in the cs fields and puts a total
				// RAM figure into windowsStats before the loop begins; the memory percentage in
				// the next call divides by that stored total.
				GetOngoingStats();

				this.EnterFlow();
			}
			catch (Exception ex)
			{
				this.log.Write(ex.ToString());
				this.log.Write("Stats collection has been disabled.");
			}
		}

		private void EnterFlow()
		{
			DateTime nextRun = DateTime.UtcNow;

			while (this.running)
			{
				try
				{
					GetOngoingStats();
				}
				catch (Exception ex)
				{
					this.log.Write("FLOW EXCEPTION: " + ex.Message);
				}

				// The inner loop sleeps 10 s and then rechecks, so each cycle is the collection
				// time plus about ten seconds.
				nextRun = DateTime.UtcNow.AddSeconds(10);

				while (this.running)
				{
					if (DateTime.UtcNow >= nextRun)
					{
						break;
					}

					Thread.Sleep(10000);
				}
			}
		}

		public static void GetStats(ref Stats myStats, bool forStatusUpdate)
		{
			// Only the four values are copied under the lock, so the caller receives a consistent
			// snapshot from a single GetOngoingStats run.
			lock (windowsStats)
			{
				myStats.windowsStats.cpuPct = windowsStats.cpuPct;
				myStats.windowsStats.hardFaultValue = windowsStats.hardFaultValue;
				myStats.windowsStats.memUsedPct = windowsStats.memUsedPct;
				myStats.windowsStats.totalRam = windowsStats.totalRam;
			}

			try
			{
				string rfshareStatsFile = Work.rfshareBase + "stats.txt";

				if (File.Exists(rfshareStatsFile))
				{
					// Removing carriage returns lets the file be split on '\n' whether it uses
					// Unix or Windows line endings.
					string rfshareStats = File.ReadAllText(rfshareStatsFile).Replace("\r", "");

					try
					{
						string rfshareVmstat = MyUtility.GetStringBetween(rfshareStats, "## vmstat", "###").Trim();
						string[] rfshareVmstatLines = rfshareVmstat.Split('\n');
						Regex reText = new Regex("[ ]{2,}", RegexOptions.None);
						// Runs of two or more spaces collapse to one so the columns can be split
						// by single spaces; only the last line, the most recent vmstat row, is
						// used.
						string rfshareVmstatLastLineCleaned = reText.Replace(rfshareVmstatLines[rfshareVmstatLines.Length - 1].Trim(), " ");
						string[] rfshareVmstatLastLineArray = rfshareVmstatLastLineCleaned.Split(' ');

						int hardFaultValueInt = 0;
						int hardFaultValueInt2 = 0;

						// In the standard vmstat column layout, indexes 6 and 7 are swap-in and
						// swap-out; their sum is the Linux hard fault value. A field that fails to
						// parse counts as 0.
						int.TryParse(rfshareVmstatLastLineArray[6], out hardFaultValueInt);
						int.TryParse(rfshareVmstatLastLineArray[7], out hardFaultValueInt2);

						myStats.linuxStats.hardFaultValue = hardFaultValueInt + hardFaultValueInt2;

						int cpuIdleInt = 0;

						int.TryParse(rfshareVmstatLastLineArray[14], out cpuIdleInt);

						// Index 14 is the idle percentage, so idle 93 gives cpuPct 7; an
						// unparsable idle field gives 100.
						myStats.linuxStats.cpuPct = 100 - cpuIdleInt;
					}
					catch { }

					try
					{
						string rfshareFreeM = MyUtility.GetStringBetween(rfshareStats, "## free", "###").Trim();
						string[] rfshareFreeMLines = rfshareFreeM.Split('\n');

						for (int i = 0; i < rfshareFreeMLines.Length; i++)
						{
							string currentLine = rfshareFreeMLines[i].Trim();

							// Only the first line beginning with "Mem" is read; the loop breaks
							// after it even if the total is zero.
							if (currentLine.StartsWith("Mem"))
							{
								Regex reText = new Regex("[ ]{2,}", RegexOptions.None);
								string cleanedString = reText.Replace(rfshareFreeMLines[i].Trim(), " ");
								string[] lineSections = cleanedString.Split(' ');

								long totalMemoryLong = 0;
								long memoryUsedLong = 0;

								long.TryParse(lineSections[1], out totalMemoryLong);
								long.TryParse(lineSections[2], out memoryUsedLong);

								if (totalMemoryLong != 0)
								{
									// Used divided by total, e.g. used 4000 of 16000 gives 25%;
									// totalRam keeps whatever unit the file uses.
									myStats.linuxStats.memUsedPct = (((float)memoryUsedLong / (float)totalMemoryLong) * 100);
									myStats.linuxStats.totalRam = totalMemoryLong;
								}

								break;
							}
						}
					}
					catch { }
				}
			}
			catch { }

			if (!forStatusUpdate)
			{
				// Reset before counting, because the loop below adds to these values for every
				// processor instance found.
				myStats.cpuCount = 0;
				myStats.coreCount = 0;
				myStats.logicalProcessorsCount = 0;
				myStats.cpu = "Unknown";

				try
				{
					ManagementClass cimobject1 = new ManagementClass("Win32_Processor");
					ManagementObjectCollection moc1 = cimobject1.GetInstances();

					foreach (ManagementObject mo in moc1)
					{
						myStats.cpuCount++;

						// With several processors, the name from the last instance is the one
						// kept.
						try { myStats.cpu = (string)mo.Properties["Name"].Value; }
						catch { }

						try
						{
							uint logicalProcessCount = (uint)mo.Properties["numberoflogicalprocessors"].Value;
							int logicalProcessCountConverted = System.Convert.ToInt16(logicalProcessCount);
							myStats.logicalProcessorsCount += logicalProcessCountConverted;
						}
						catch { }

						try
						{
							uint coreCount = (uint)mo.Properties["NumberOfCores"].Value;
							int numCorCountConverted = System.Convert.ToInt16(coreCount);
							myStats.coreCount += numCorCountConverted;
						}
						catch { }
					}
				}
				catch { }

				// Both lists are refilled from scratch, so passing the same Stats object again
				// does not duplicate entries.
				myStats.diskList.Clear();
				myStats.processStats.Clear();

				try
				{
					foreach (DriveInfo drive in DriveInfo.GetDrives())
					{
						try
						{
							// A drive whose size cannot be read, such as an empty removable drive,
							// throws here and is skipped.
							Disk disk = new Disk();
							disk.drive = drive.Name;
							disk.totalBytes = drive.TotalSize;
							disk.availBytes = drive.AvailableFreeSpace;
							myStats.diskList.Add(disk);
						}
						catch { }
					}

					try
					{
						Process[] processList = Process.GetProcesses();

						foreach (Process process in processList)
						{
							if (process.ProcessName.ToLower() == "idle")
							{
								continue;
							}

							ProcessStat processStat = new ProcessStat();
							processStat.name = process.ProcessName;
							processStat.mem = process.WorkingSet64;
							processStat.id = process.Id;
							// The counter instance is chosen by process name. The first NextValue
							// only sets a baseline, and the 2 s sleep below gives the second read
							// an interval to measure.
							processStat.cpuCounter = new PerformanceCounter("Process", "% Processor Time", process.ProcessName);
							processStat.cpuCounter.NextValue();
							myStats.processStats.Add(processStat);
						}

						//Required for getting the CPU Numbers for the Processes...
						Thread.Sleep(2 * 1000);

						foreach (ProcessStat processStat in myStats.processStats)
						{
							try
							{
								// A process that exits during the sleep makes its counter throw;
								// its cpu keeps its default value.
								processStat.cpu = Math.Round(processStat.cpuCounter.NextValue(), 2);
							}
							catch { }
						}
					}
					catch { }
				}
				catch { }
			}
		}

		public static string GetStatsString()
		{
			string statsString = "";

			try
			{
				Stats myStats = new Stats();
				// false requests the full collection, including the two-second per-process CPU
				// measurement.
				GetStats(ref myStats, false);

				statsString = "UTC Date: " + DateTime.UtcNow.ToString() + Environment.NewLine + Environment.NewLine;

				statsString += "Windows:" + Environment.NewLine;
				statsString += "  Total Memory: " + myStats.windowsStats.totalRam.ToString() + " Bytes" + Environment.NewLine;
				statsString += "  Memory Used: " + (Math.Round(myStats.windowsStats.memUsedPct, 2)).ToString() + "%" + Environment.NewLine;
				statsString += "  CPU Used: " + (Math.Round(myStats.windowsStats.cpuPct, 2)).ToString() + "%" + Environment.NewLine;
				statsString += "  Hard Fault Value: " + myStats.windowsStats.hardFaultValue.ToString() + Environment.NewLine;

				statsString += Environment.NewLine + "  Disks:" + Environment.NewLine;

				foreach (Disk disk in myStats.diskList)
				{
					// Bytes are divided by 1048576 and rounded to whole megabytes, so used is the
					// difference of two rounded values.
					long totalMb = (long)Math.Round((disk.totalBytes / 1048576.0), 0);
					long availMb = (long)Math.Round((disk.availBytes / 1048576.0), 0);
					long usedMb = totalMb - availMb;

					statsString += "    Drive: " + disk.drive + Environment.NewLine;
					statsString += "      Total: " + totalMb.ToString() + " MB" + Environment.NewLine;
					statsString += "      Used: " + usedMb.ToString() + " MB" + Environment.NewLine;
					statsString += "      Available: " + availMb.ToString() + " MB" + Environment.NewLine;
				}

				int count = 10;

				ProcessStatMemoryComparer compatator1 = new ProcessStatMemoryComparer();
				// The comparers define the order; the loops below report the first ten entries
				// after each sort.
				myStats.processStats.Sort(compatator1);

				statsString += Environment.NewLine + "  Top " + count.ToString() + " Processes by Memory" + Environment.NewLine;

				// The loop always indexes ten entries. With fewer processes it throws, and the
				// outer catch returns the report built up to that point.
				for (int i = 0; i < count; i++)
				{
					ProcessStat processStat = myStats.processStats[i];
					statsString += "    " + processStat.name + " (" + processStat.id.ToString() + "): " + (Math.Round(processStat.mem / 1048576.0, 2)).ToString() + " MB" + Environment.NewLine;
				}

				ProcessStatCpuComparer compatator = new ProcessStatCpuComparer();
				myStats.processStats.Sort(compatator);

				statsString += Environment.NewLine + "  Top " + count.ToString() + " Processes by CPU" + Environment.NewLine;

				for (int i = 0; i < count; i++)
				{
					ProcessStat processStat = myStats.processStats[i];
					statsString += "    " + processStat.name + " (" + processStat.id.ToString() + "): " + (processStat.cpu).ToString() + Environment.NewLine;
				}

				// The Linux section is written only when none of these four Work flags is set.
				if (!Work.forEvlaTroServer && !Work.forRemoteDataCollector && !Work.forNetworkGlueCollector && !Work.forDiscoveryAgent)
				{
					statsString += Environment.NewLine;

					statsString += "Linux:" + Environment.NewLine;
					statsString += "  Total Memory: " + myStats.linuxStats.totalRam.ToString() + " Bytes" + Environment.NewLine;
					statsString += "  Memory Used: " + (Math.Round(myStats.linuxStats.memUsedPct, 2)).ToString() + "%" + Environment.NewLine;
					statsString += "  CPU Used: " + (Math.Round(myStats.linuxStats.cpuPct, 2)).ToString() + "%" + Environment.NewLine;
					statsString += "  Hard Fault Value: " + myStats.linuxStats.hardFaultValue.ToString() + Environment.NewLine;
				}
			}
			catch { }

			return statsString;
		}

		private void GetOngoingStats()
		{
			try
			{
				double windowsTotalRam = 0;

				float cpu = 0;
				float windowsPageFaults = 0;
				float windowsTransitionFaults = 0;
				float windowsAvailableRam = 0;
				float windowsPageReads = 0;

				try
				{
					// Capacity is summed over all memory modules to give total RAM in bytes. If
					// the query fails or times out after 30 s, the total stays 0.
					ObjectQuery query1 = new ObjectQuery("SELECT * FROM  Win32_PhysicalMemory");
					ManagementObjectSearcher searcher1 = new ManagementObjectSearcher(query1);
					searcher1.Options.Timeout = new TimeSpan(0, 0, 30);
					ManagementObjectCollection moc1 = searcher1.Get();
					List<int> speedList = new List<int>();

					foreach (ManagementObject mo in moc1)
					{
						windowsTotalRam += System.Convert.ToDouble(mo["Capacity"]);
					}
				}
				catch { }

				CounterSample cpuSample = this.pcCpu.NextSample();
				CounterSample availRamSample = this.pcAvailRam.NextSample();
				CounterSample pageFaultSample = this.pcPageFaults.NextSample();
				CounterSample transitionFaultSample = this.pcTransitionFaults.NextSample();
				CounterSample pageReadsSample = this.pcPageReads.NextSample();

				// Calculate turns each pair of raw samples into the counter's value over the
				// interval between them.
				cpu = CounterSample.Calculate(this.csCpu, cpuSample);
				windowsAvailableRam = CounterSample.Calculate(this.csMem, availRamSample);
				windowsPageFaults = CounterSample.Calculate(this.csPageFaults, pageFaultSample);
				windowsTransitionFaults = CounterSample.Calculate(this.csTransitionFaults, transitionFaultSample);
				windowsPageReads = CounterSample.Calculate(this.csPageReads, pageReadsSample);

				this.csCpu = cpuSample;
				this.csMem = availRamSample;
				this.csPageFaults = pageFaultSample;
				this.csTransitionFaults = transitionFaultSample;
				this.csPageReads = pageReadsSample;

				float windowsPageFaultsValue = windowsPageFaults - windowsTransitionFaults;
				// Available MBytes is converted to bytes to match totalRam. For example, 2048 MB
				// against 8589934592 bytes gives 1 − 0.25 = 0.75, which becomes 75%.
				windowsAvailableRam *= 1024 * 1024;
				// The divisor is the total stored by the previous run, because
				// windowsStats.totalRam is only updated inside the lock below.
				float windowsMemUsed = (1.0f - ((float)windowsAvailableRam / (float)windowsStats.totalRam));
				windowsMemUsed *= 100;

				lock (windowsStats)
				{
					windowsStats.cpuPct = cpu;
					// The published hard fault value is the page reads rate.
					windowsStats.hardFaultValue = windowsPageReads;
					windowsStats.memUsedPct = windowsMemUsed;
					windowsStats.totalRam = (long)windowsTotalRam;
				}
			}
			catch { }
		}
	}
}
