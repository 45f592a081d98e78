/*
 * Holds a static version string and two public, writable boolean flags, both initially true.
 */
using System;

namespace DataCollectorGui
{
    public static class Version
    {
        public static string version = "2.0.1117";
        public static bool allowVMware = true;
        public static bool allowIdAgent = true;
    }
}
