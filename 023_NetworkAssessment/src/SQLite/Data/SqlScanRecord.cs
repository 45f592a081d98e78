/*
 * Holds one scanned host: its IP, hostname, system description fields, web server type and
 * listening ports as strings, plus helpers that turn the port list into display text. Two
 * comparers order records either by IP address, compared part by part as numbers, or by hostname
 * with the IP as tie-break.
 */
using System;
using System.Collections.Generic;
using NetworkDetectiveHelper;


namespace NetworkAssessment.SQLite.Data
{
    public class SqlScanRecord : Diffable
    {
        public int id = -1;
        public string ip = "";
        public string hostname = "";
        public string sysDescr = "";
        public string sysObjectId = "";
        public string webServerType = "";
        public List<string> listeningPorts = new List<string>();


        /// <summary>
        /// Property wrapper over ip, the name GetMatchProperties returns.
        /// </summary>
        public string Ip
        {
            get
            {
                return ip;
            }
            set
            {
                ip = value;
            }
        }

        /// <summary>
        /// Keeps only ports 80, 8080 and 443 in list order, e.g. ["22","443","80"] gives "443/TCP,
        /// 80/TCP"; with no web port the result is an empty string.
        /// </summary>
        public string GetWebPortListeningStatus()
        {
            string status = string.Empty;
            foreach (var listeningPort in listeningPorts)
            {
                if (listeningPort == "80" || listeningPort == "8080" || listeningPort == "443")
                {
                    // The separator goes only before the second and later entries, so the text
                    // never starts with a comma.
                    if (status.Length > 0)
                    {
                        status += ", ";
                    }

                    status += listeningPort + "/TCP";
                }
            }
            return status;
        }

        /// <summary>
        /// Joins the description of every listed port; a port GetDescription does not know still
        /// gets its separator, so ["22","9999"] gives "SSH (22/TCP), ".
        /// </summary>
        public string GetPortListeningStatus()
        {
            string status = string.Empty;
            foreach (var listeningPort in listeningPorts)
            {
                if (status.Length > 0)
                {
                    status += ", ";
                }

                status += GetDescription(listeningPort);
            }
            return status;
        }

        /// <summary>
        /// Compares the exact port text with a fixed set of well-known ports; any other text,
        /// including one with spaces or a leading zero, returns an empty string.
        /// </summary>
        public string GetDescription(string number)
        {
            string description = string.Empty;
            if (number == "21")
            {
                description = "FTP (21/TCP)";
            }
            else if (number == "22")
            {
                description = "SSH (22/TCP)";
            }
            else if (number == "23")
            {
                description = "Telnet (23/TCP)";
            }
            else if (number == "25")
            {
                description = "SMTP (25/TCP)";
            }
            else if (number == "53")
            {
                description = "DNS (53/TCP)";
            }
            else if (number == "67")
            {
                description = "DHCP (67/TCP)";
            }
            else if (number == "80")
            {
                description = "HTTP (80/TCP)";
            }
            else if ( number == "8080" )
            {
                description = "HTTP (8080/TCP)";
            }
            else if (number == "443")
            {
                description = "HTTPS (443/TCP)";
            }
            else if (number == "110")
            {
                description = "POP (110/TCP)";
            }
            else if (number == "115")
            {
                description = "SFTP (115/TCP)";
            }
            else if (number == "143")
            {
                description = "IMAP (143/TCP)";
            }
            else if (number == "1433")
            {
                description = "SQLServer (1433/TCP)";
            }
            else if (number == "1521")
            {
                description = "Oracle (1521/TCP)";
            }
            else if (number == "3306")
            {
                description = "MySQL (3306/TCP)";
            }
            else if (number == "3389")
            {
                description = "RDP (3389/TCP)";
            }
            else if (number == "5900")
            {
                description = "VNC (5900/TCP)";
            }
            else if (number == "39720")
            {
                description = "LimeWire (39720/TCP)";
            }

            return description;
        }

        /// <summary>
        /// Exact ordinal text match against the list, so "080" does not match "80"; an empty list
        /// gives false.
        /// </summary>
        public bool IsPortUp(string portNumber)
        {
            bool state = false;
            foreach (var listeningPort in listeningPorts)
            {
                if (listeningPort == portNumber)
                {
                    state = true;
                    break;
                }
            }
            return state;
        }

        /// <summary>
        /// Names Ip as the only match property returned to the Diffable base.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            string[] array = new string[1];
            array[0] = "Ip";
            return array;
        }
    }

    class SqlScanRecordComparerByIp : IComparer<SqlScanRecord>
    {
        public int Compare( SqlScanRecord x, SqlScanRecord y )
        {
            try
            {
                // Parts are compared as numbers with unparseable parts as 0; fewer than four parts
                // throws inside the try, the catch swallows it, and the hostname comparison
                // decides.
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
        
            // Also reached when all four parts are equal, so records with identical IPs are
            // ordered by hostname.
            return String.Compare( x.hostname, y.hostname );
        }
    }

    class SqlScanRecordComparerByHostname : IComparer<SqlScanRecord>
    {
        public int Compare(SqlScanRecord x, SqlScanRecord y)
        {
            try
            {
                // A record with an empty hostname sorts before any record that has one; two empty
                // hostnames count as equal and go on to the IP comparison.
                if ( x.hostname != "" && y.hostname == "" )
                {
                    return 1;
                }
                else if ( y.hostname != "" && x.hostname == "" )
                {
                    return -1;
                }
                else if ( x.hostname == y.hostname )
                {
                    // Only equal hostnames reach this IP tie-break; equal IPs, or a short address
                    // that throws, fall through to the final compare, which returns 0 for equal
                    // hostnames.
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
            }
            catch
            {
            }

            // Different non-empty hostnames are ordered by culture-sensitive String.Compare.
            return String.Compare(x.hostname, y.hostname);
        }
    }
    
}
