using System;
using System.Diagnostics;
using System.IO;

namespace Utility
{
    public static class ProcessCheck
    {
        /// <summary>
        /// True when p is the program exeName (without ".exe"): by its process name, or, under Mono, where the
        /// process name is "mono", by the first .exe on its command line.
        /// </summary>
        public static bool IsExe(Process p, string exeName)
        {
            return String.Compare(p.ProcessName, exeName, true) == 0 || IsExe(p.Id, exeName);
        }

        /// <summary>True when the first .exe on the command line of process pid is exeName (under Mono).</summary>
        public static bool IsExe(int pid, string exeName)
        {
            string cmdline = "/proc/" + pid + "/cmdline";
            if (!File.Exists(cmdline)) return false;
            foreach (string arg in File.ReadAllText(cmdline).Split('\0'))
            {
                if (arg.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)) return String.Compare(Path.GetFileNameWithoutExtension(arg), exeName, true) == 0;
            }
            return false;
        }
    }
}
