/*
 * Holds a web server's IP, hostname, port text and server type, and orders servers by IP address,
 * compared part by part as numbers, then by hostname.
 */
using System;
using System.Collections.Generic;
using NetworkDetectiveHelper;

namespace NetworkAssessment.SQLite.Data
{
    public class SqlWebServer
    {
        public string ip = "";
        public string hostname = "";        
        public string portStr = "";
        public string serverType = "";
    }

    class SqlWebServerComparerByIp : IComparer<SqlWebServer>
    {
        public int Compare(SqlWebServer x, SqlWebServer y)
        {
            try
            {
                // An address with fewer than four dot-separated parts throws on indexing; the
                // empty catch lets the hostname comparison decide, as it also does for equal IPs.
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

            return String.Compare(x.hostname, y.hostname);
        }
    }

}
