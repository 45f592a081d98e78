/*
 * Holds data containers for one sample of machine statistics: disks, per-process CPU and memory,
 * system-wide figures for Windows and Linux, and CPU counts. A value of -1 means not yet measured.
 * Two comparers sort process lists in descending order by CPU or by memory, breaking ties by name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using System.Security.Cryptography.X509Certificates;

namespace NetworkDetectiveInspector.Threads.StatRunner
{
    public class Disk
    {
        public string drive = "";
        public Int64 totalBytes = -1;
        public Int64 availBytes = -1;
    }

    public class ProcessStat
    {
        public string name = "";
        public int id = -1;
        public double cpu = -1;
        public Int64 mem = -1;
        /// <summary>
        /// Holds a PerformanceCounter tied to this process, kept alongside its readings.
        /// </summary>
        public PerformanceCounter cpuCounter = null;
    }

    class ProcessStatCpuComparer : IComparer<ProcessStat>
    {
        public int Compare(ProcessStat x, ProcessStat y)
        {
            try
            {
                // Returns -1 when x uses more CPU, so a process at 12.5 sorts before one at 3.0. A
                // null argument yields 0.
                if (x.cpu > y.cpu) return -1;
                if (x.cpu < y.cpu) return 1;
                return String.Compare(x.name, y.name);
            } catch { }
            return 0;
        }
    }
    class ProcessStatMemoryComparer : IComparer<ProcessStat>
    {
        public int Compare(ProcessStat x, ProcessStat y)
        {
            try
            {
                // Uses the same descending order as the CPU comparer, but on mem: the larger
                // working figure comes first.
                if (x.mem > y.mem) return -1;
                if (x.mem < y.mem) return 1;
                return String.Compare(x.name, y.name);
            }
            catch { }
            return 0;
        }
    }

    public class SystemStats
    {
        public float cpuPct = -1;
        public Int64 totalRam = -1;
        public float memUsedPct = -1;
        public float hardFaultValue = -1;
    }

    public class Stats
    {
        public SystemStats windowsStats = new SystemStats();
        public SystemStats linuxStats = new SystemStats();

        public List<Disk> diskList = new List<Disk>();
        public List<ProcessStat> processStats = new List<ProcessStat>();
        public int cpuCount = 0;
        public int coreCount = 0;
        public int logicalProcessorsCount = 0;
        public string cpu = "Unknown";
    }
}
