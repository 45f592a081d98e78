using System;
using System.Collections.Generic;

namespace NetworkAssessment.macos
{
    public class MacDatabase : Diffable
    {
        /// <summary>
        /// A match is made on the pair of computer name and database name.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "ComputerName", "Name" };
        }

        public string Name = "";
        public string Version = "";
        public bool IsActive;
        public string ComputerName = "";
        public string IpAddress = "";
    } //end of class

    //a sorting class that compares two matching entries against each other 
    //sorting them by parsing, then comparing their ip addresses (not using alphabetical since 10.0.0.1 comes before 9.0.0.1) and then hostname
    public class MacDatabaseIpComparer : IComparer<MacDatabase>
    {
        /// <summary>
        /// Compares IPv4 octets numerically, then falls back to ComputerName when they are equal or
        /// the address cannot be split into four parts.
        /// </summary>
        public int Compare(MacDatabase x, MacDatabase y)
        {
            try
            {
                //sort by ip address, not alphabetically
                string[] xOctets = x.IpAddress.Split('.');
                string[] yOctets = y.IpAddress.Split('.');

                for (int i = 0; i < 4; i++)
                {
                    int xOctet = 0;
                    int yOctet = 0;
                    int.TryParse(xOctets[i], out xOctet);
                    int.TryParse(yOctets[i], out yOctet);
                    if (xOctet != yOctet)
                        return xOctet - yOctet;
                }
            }
            catch { }
            return string.Compare(x.ComputerName, y.ComputerName);
        }
    } //end of sorting class
}
