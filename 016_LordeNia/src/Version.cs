/*
 * Holds the version string that Program logs at start and prints for -v.
 */
using System;

namespace LordeNia
{
    public static class Version
    {
        public static string version = "2022.04.18.01";
    } 
}
