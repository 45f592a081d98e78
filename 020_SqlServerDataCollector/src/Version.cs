/*
 * Holds the application's version string in a single public static field.
 */
using System;

namespace SqlServerDataCollector
{
    public static class Version
    {
        public static string version = "1.101";
    }
}
