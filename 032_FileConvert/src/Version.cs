/*
 * Holds the version string that Program prints for -v.
 */
using System;

namespace FileConvert
{
    public static class Version
    {
        public static string version = "2023.11.16.01";
    }
}
