/*
 * Decides whether a computer record holds anything worth reporting, and finds the Msba entry that
 * matches one of its IP addresses. computerHasData runs through hardware and OS text fields, DNS
 * and IP strings, an Msba match found by GetMsbaForComputer, and disk, printer, share and
 * application lists.
 */
using System;
using System.Collections.Generic;
using Utility;

namespace NetworkAssessment
{
    public class AssetDetailDocx
    {
        public static bool computerHasData(Computer computer, Dictionary<string, Msba> msbaDictionary)
        {
            // Each check can only set retValue to true and none clears it, so the result is true
            // if any single check succeeds.
            bool retValue = false;
            if (!String.IsNullOrEmpty(computer.Cpu) || !String.IsNullOrEmpty(computer.Os.Caption) || !String.IsNullOrEmpty(computer.MakeModel) || !String.IsNullOrEmpty(computer.Ram))
            {
                retValue = true;
            }

            if (!String.IsNullOrEmpty(computer.DnsEntries) || !String.IsNullOrEmpty(computer.IpAddresses))
            {
                retValue = true;
            }

            // A matching Msba entry counts as data even when every other field is empty.
            Msba msba = GetMsbaForComputer(computer, msbaDictionary);
            if (msba != null)
            {
                retValue = true; 
            }
            if (computer.Disks != null && computer.Disks.Count > 0) {retValue = true;}
            if (computer.Printers != null && computer.Printers.Count > 0) { retValue = true; }            
            if (computer.Shares != null && computer.Shares.Count > 0) { retValue = true; }
            if (computer.Applications != null && computer.Applications.Count > 0) { retValue = true; }

            return retValue;
        }

        public static Msba GetMsbaForComputer(Computer computer, Dictionary<string, Msba> msbaDictionary)
        {
            Msba msba = null;
            foreach (Nic nic in computer.Nics)
            {
                string[] ipList = nic.IpAddresses.Split(new char[] { ',', ';' });
                foreach (string ip in ipList)
                {
                    if (msbaDictionary.ContainsKey(ip))
                    {
                        msba = msbaDictionary[ip];
                        return msba;
                    }
                }
            }

            return msba;
        }
    }
}
