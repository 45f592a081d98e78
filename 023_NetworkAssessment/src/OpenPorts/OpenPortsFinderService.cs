using NetworkAssessment.OpenPorts.Interfaces;
using NetworkAssessment.OpenPorts.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.OpenPorts
{
    public class OpenPortsFinderService : IOpenPortsFinderService
    {
        /// <summary>
        /// Parses nmap grepable lines of the form "Host: ip (...) Ports: 22/open/tcp//ssh,...",
        /// merging all lines for the same IP into one record.
        /// </summary>
        public List<OpenPortsData> GetOpenPortsData(string openPortsDataString, string applianceId)
        {
            List<OpenPortsData> result = new List<OpenPortsData>();

            // If the string was empty return the empty result list
            if (string.IsNullOrEmpty(openPortsDataString))
            {
                return result;
            }

            // Split the string into lines
            string[] lines = openPortsDataString.Replace("\r", "").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            // Loop through all of the lines
            foreach (string line in lines)
            {
                try
                {
                    // The correct lines are the lines with a host followed by a ports
                    if (!line.Contains("Ports:"))
                    {
                        continue;
                    }

                    // Get the IP and trim it
                    string ip = Utility.GetStringBetween(line, "Host: ", " ").Trim();

                    // "()" is what remains when the host field is missing.
                    if (ip == "" || ip == "()")
                    {
                        continue;
                    }

                    OpenPortsData currentOpenPortsData = null;

                    // If the result does not already contain the IP start a new data entry
                    if (!result.Exists(o => o.Ip == ip))
                    {
                        currentOpenPortsData = new OpenPortsData();
                        currentOpenPortsData.OpenPorts = new OpenPort();
                        currentOpenPortsData.OpenPorts.TcpPortsWithServices = new List<KeyValuePair<int, string>>();
                        currentOpenPortsData.OpenPorts.UdpPortsWithServices = new List<KeyValuePair<int, string>>();
                        currentOpenPortsData.Ip = ip;
                        currentOpenPortsData.ApplianceId = applianceId;
                        result.Add(currentOpenPortsData);
                    }
                    else
                    {
                        // If it does exist already, grab it so we can append more ports to it.
                        currentOpenPortsData = result.Find(o => o.Ip == ip);
                    }

                    // Get the ports sections and trim it, 
                    string ports = Utility.GetStringAfter(line, "Ports:").Trim();

                    // Split it into ports
                    string[] portArray = ports.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                    // Loop through all of the ports
                    foreach (string port in portArray)
                    {
                        try
                        {
                            // Split it into ports
                            string[] portDetail = port.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);

                            // Check if the tag and everything is there
                            if (portDetail.Length > 2)
                            {
                                int portNumberInt = 0;

                                //try to parse the port number; if not a number, skip this port
                                if (int.TryParse(portDetail[0], out portNumberInt) == false)
                                    continue;

                                var state = portDetail[1].ToLower();

                                // if it's not in the open state, no need to continue
                                if (state !=  "open")
                                    continue;

                                var type = portDetail[2].ToLower();

                                string service = null;

                                if (portDetail.Length > 3) service = portDetail[3].ToLower();

                                // Check if its a tcp port or an udp port and add it to the open ports port list
                                if (type  ==  "tcp")
                                {
                                    // Duplicate port entries are not removed, so a port listed
                                    // twice is stored twice.
                                    currentOpenPortsData.OpenPorts.TcpPortsWithServices.Add(new KeyValuePair<int, string>(portNumberInt, service));
                                }
                                else if (type  ==  "udp")
                                {
                                    currentOpenPortsData.OpenPorts.UdpPortsWithServices.Add(new KeyValuePair<int, string>(portNumberInt, service));
                                }
                            }
                        }
                        catch { }
                    }
                }
                catch { }
            }

            return result;
        }
    }
}
