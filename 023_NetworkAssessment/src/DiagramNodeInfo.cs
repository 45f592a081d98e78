/*
 * Gathers what a network diagram needs for one node: the drawn node object, its scan record,
 * labelled IP strings and links to other nodes.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    public class DiagramNodeInfo
    {
        public void Reset()
        {
            // Reset clears the lists in place, so any held reference to ipList or linkToList sees
            // them emptied.
            node = null;
            linkToList.Clear();
            scanRecord = null;
            ipList.Clear();
        }
        public void AddIp(string ip, string port, string portType)
        {
            string item = ip;
            if (port != "")
            {
                item += " (port " + port;
                if (portType == "161") item += ", trunk";
                item += ")";
            }
            ipList.Add(item);
        }
        public Object node = null;
        public ScanRecord scanRecord = null;
        public List<string> ipList = new List<string>();
        public List<KeyValuePair<int, Object>> linkToList = new List<KeyValuePair<int, Object>>();
    }
}
