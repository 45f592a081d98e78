/*
 * Holds the program version string that the collector prints with -v and records in its logs and
 * output.
 */
using System;

namespace SqlServerDataCollector
{
    public static class Version
    {
        public static string version = "1.101";
    }
}
