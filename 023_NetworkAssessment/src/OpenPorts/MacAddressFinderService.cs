/*
 * Fills in MAC addresses on open-port entries by walking nmap standard output line by line as a
 * small state machine. A line containing "report for" selects the entry whose Ip equals the line's
 * last word, and the next "MAC Address" line writes to that entry and then clears the selection.
 * Entries never reported, or reported without a MAC line, keep their default empty MacAddress.
 * Each line has its own try, so one malformed line is skipped while the rest are still read.
 */
using NetworkAssessment.OpenPorts.Interfaces;
using NetworkAssessment.OpenPorts.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.OpenPorts
{
    public class MacAddressFinderService : IMacAddressFinderService
    {
        public void SetMacAddress(List<OpenPortsData> openPortsDataList, string macAddressDataString)
        {
            if (string.IsNullOrEmpty(macAddressDataString))
            {
                return;
            }

            try
            {
                // The split is on '\n' only; any '\r' left at a line end is removed by the Trim
                // below.
                string[] nmapLines = macAddressDataString.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                OpenPortsData currentOpenPortsDataObject = null;

                foreach (string lineOrig in nmapLines)
                {
                    try
                    {
                        string line = lineOrig.Trim();

                        // The split already dropped empty entries, so this catches lines that were
                        // only whitespace, such as a lone '\r', and ends the selected host's
                        // block.
                        if (line == "")
                        {
                            currentOpenPortsDataObject = null;
                            continue;
                        }

                        //this is the start of things
                        if (line.Contains("report for"))
                        {
                            //find the object for the report
                            string[] chunks = line.Split(new char[] {  ' ' });
                            string ip = chunks[chunks.Length - 1];
                            //if the ip exists
                            if (openPortsDataList.Exists(o => o.Ip == ip))
                            {
                                currentOpenPortsDataObject = openPortsDataList.Find(o => o.Ip == ip);
                            }
                        }
                        else if(currentOpenPortsDataObject != null && line.Contains("MAC Address"))
                        {
                            //this is the mac address line, set the macaddress
                            string mac = Utility.GetStringAfter(line, ":").Trim();
                            if(line.Contains("("))
                            {
                                // Nmap prints the vendor in parentheses after the address, as in
                                // "MAC Address: AA:BB:CC:DD:EE:FF (Vendor)"; only the text before
                                // "(" is kept, then trimmed.
                                currentOpenPortsDataObject.MacAddress = Utility.GetStringBefore(mac, "(").Trim();
                            }
                            else
                            {
                                currentOpenPortsDataObject.MacAddress = mac;
                            }
                            //this was the end of the data, unset the current data object
                            currentOpenPortsDataObject = null;
                        }

                    }
                    catch { }
                }
            }
            catch { }
        }
    }
}
