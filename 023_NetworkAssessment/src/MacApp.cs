/*
 * Describes an installed Mac application by name, version and location, with a comparer ordering
 * apps by name then version.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    public class MacApp:Diffable
    {
        public string name = "";
        public string version = "";
        public string location = "";
    }

    class MacAppComparerNameThenVersion : IComparer<MacApp>
    {
        public int Compare(MacApp x, MacApp y)
        {
            try
            {
                if (x.name != y.name) return String.Compare(x.name, y.name);
            }
            catch{};

            // Versions compare as text, so "10.1" sorts before "9.0".
            return String.Compare(x.version, y.version);
        }
    }
}
