/*
 * Holds one cached group record, with its members and nested groups, and orders such records by
 * name, then by OU.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    public class CachedGroup
    {
        public int id = -1;
        public string name = "";
        public string ou = "";
        public List<string> memberList = new List<string>();
        public List<string> groupList = new List<string>();
        public string description = "";
        public Boolean hasDescription = false;
    }

    class CachedGroupComparer : IComparer<CachedGroup>
    {
        /// <summary>
        /// Compares with String.Compare on name, then on ou. Any exception is swallowed, so that
        /// pair is reported as equal (0).
        /// </summary>
        public int Compare(CachedGroup x, CachedGroup y)
        {
            try
            {
                if (x.name != y.name)
                    return String.Compare(x.name, y.name);
                if (x.ou != y.ou)
                    return String.Compare(x.ou, y.ou);
            }
            catch
            {
                // do nothing
            }
            return 0;
        }
    }
}
