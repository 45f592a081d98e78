/*
 * Describes a printer through string fields and a list of alert texts, and supplies two orderings
 * for printer lists: by IP address, or by where the printer was accessed from and then by IP. Both
 * comparers compare the first four dot-separated parts as numbers and fall back to hostname and
 * then printer name.
 */
using System;
using System.Collections.Generic;
using NetworkDetectiveHelper;

namespace NetworkAssessment.SQLite.Data
{
    public class SqlPrinter : Diffable
    {
        public string ip = "";
        public string name = "";
        public string accessedFrom = "";
        public string location = "";
        public string comment = "";
        public string hostname = "";
        public string description = "";
        public List<string> alerts = new List<string>();

        /// <summary>
        /// Property wrapper over name; GetMatchProperties refers to the printer by this property
        /// name, Name.
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public override string[] GetMatchProperties()
        {
            string[] array = new string[1];
            array[0] = "Name";
            return array;
        }
    }

    public class SqlPrinterComparerByIp : IComparer<SqlPrinter>
    {
        public int Compare(SqlPrinter x, SqlPrinter y)
        {
            try
            {
                // Parts that are not numbers count as 0; an address with fewer than four parts
                // throws on indexing, the empty catch swallows it, and the hostname and name
                // comparison decides.
                string[] xs = x.ip.Split(new char[] { '.' });
                string[] ys = y.ip.Split(new char[] { '.' });

                for (int i = 0; i < 4; i++)
                {
                    int xn = 0, yn = 0;
                    Int32.TryParse(xs[i], out xn);
                    Int32.TryParse(ys[i], out yn);

                    if (xn != yn)
                        return xn - yn;

                }
            }
            catch
            {
            }

            // Hostnames that differ only in letter case count as equal here and are ordered by
            // printer name instead.
            if ( x.hostname.ToLower() != y.hostname.ToLower() )
                return String.Compare(x.hostname, y.hostname);
            else
                return String.Compare(x.name, y.name);
        }
    }

    public class SqlPrinterComparerByAccessedFrom : IComparer<SqlPrinter>
    {
        public int Compare(SqlPrinter x, SqlPrinter y)
        {
            try
            {
                // Differing accessedFrom values decide the order before any IP comparison; only
                // equal ones go on to the IP parts.
                if ( x.accessedFrom != y.accessedFrom )
                    return String.Compare(x.accessedFrom, y.accessedFrom);

                string[] xs = x.ip.Split(new char[] { '.' });
                string[] ys = y.ip.Split(new char[] { '.' });

                for (int i = 0; i < 4; i++)
                {
                    int xn = 0, yn = 0;
                    Int32.TryParse(xs[i], out xn);
                    Int32.TryParse(ys[i], out yn);

                    if (xn != yn)
                        return xn - yn;

                }
            }
            catch
            {
            }

            if (x.hostname.ToLower() != y.hostname.ToLower())
                return String.Compare(x.hostname, y.hostname);
            else
                return String.Compare(x.name, y.name);
        }
    }


}
