using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Xml;

namespace SecurityDetective
{
    // WLAN AutoConfig events of the last days, read from the local event log for the .wdf.
    static class WifiEvents
    {
        private static string elog = "Microsoft-Windows-WLAN-AutoConfig/Operational";
        private static int days = 30;
        public static List<WifiEventEntry> eventList = new List<WifiEventEntry>();

        public static void GetData()
        {
            try
            {
                ReadEvents();
            }
            catch (Exception ex)
            {
                DataCollection.log.Write("Wifi Events Ex: " + ex.ToString(), 0, true, true);
            }
        }

        // Kept apart from GetData so that a runtime without the event log types fails inside GetData's catch.
        private static void ReadEvents()
        {
            string ts = DateTime.Now.AddDays(-days).ToUniversalTime().ToString("o");
            EventLogQuery logQuery = new EventLogQuery(elog, PathType.LogName, "*[System[TimeCreated[@SystemTime >= '" + ts + "']]]");
            EventLogReader logReader = new EventLogReader(logQuery);

            EventRecord eventInstance = logReader.ReadEvent();
            while (eventInstance != null)
            {
                try
                {
                    XmlDocument xdoc = new XmlDocument();
                    xdoc.LoadXml(eventInstance.ToXml());
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(xdoc.NameTable);
                    nsmgr.AddNamespace("Me", xdoc.DocumentElement.Attributes["xmlns"].Value);

                    Dictionary<string, string> data = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    foreach (XmlNode node in xdoc.SelectNodes("/Me:Event/Me:EventData/Me:Data", nsmgr))
                    {
                        if (node.Attributes["Name"] != null) data[node.Attributes["Name"].Value] = node.InnerText.Trim();
                    }

                    WifiEventEntry entry = new WifiEventEntry();
                    entry.eventId = eventInstance.Id.ToString();
                    if (eventInstance.TimeCreated.HasValue) entry.utctime = LoginEvents.ToUnixTime(eventInstance.TimeCreated.Value.ToUniversalTime()).ToString();
                    entry.interfaceGuid = LoginEvents.GetDictionaryValue(data, "InterfaceGuid", "");
                    entry.interfaceDescription = LoginEvents.GetDictionaryValue(data, "InterfaceDescription", "");
                    entry.connectionMode = LoginEvents.GetDictionaryValue(data, "ConnectionMode", "");
                    entry.profileName = LoginEvents.GetDictionaryValue(data, "ProfileName", "");
                    entry.bbsType = LoginEvents.GetDictionaryValue(data, "BSSType", "");
                    entry.ssid = LoginEvents.GetDictionaryValue(data, "SSID", "");
                    entry.connectionId = LoginEvents.GetDictionaryValue(data, "ConnectionId", "");
                    entry.phyType = LoginEvents.GetDictionaryValue(data, "PHYType", "");
                    entry.authenticationAlgorithm = LoginEvents.GetDictionaryValue(data, "AuthenticationAlgorithm", "");
                    entry.cipherAlgorithm = LoginEvents.GetDictionaryValue(data, "CipherAlgorithm", "");
                    entry.onexEnabled = LoginEvents.GetDictionaryValue(data, "OnexEnabled", "");
                    entry.nonBroadcast = LoginEvents.GetDictionaryValue(data, "NonBroadcast", "");
                    eventList.Add(entry);
                }
                catch { }
                eventInstance = logReader.ReadEvent();
            }
        }

        public static void AddXml(ref XmlDocument xmlDoc, XmlElement parentNode)
        {
            try
            {
                XmlElement eventsNode = xmlDoc.CreateElement("wifiEvents");
                parentNode.AppendChild(eventsNode);

                foreach (WifiEventEntry entry in eventList)
                {
                    XmlElement eventNode = xmlDoc.CreateElement("event");
                    eventsNode.AppendChild(eventNode);

                    foreach (System.Reflection.FieldInfo fi in typeof(WifiEventEntry).GetFields())
                    {
                        XmlElement valueNode = xmlDoc.CreateElement(fi.Name);
                        eventNode.AppendChild(valueNode);
                        valueNode.AppendChild(xmlDoc.CreateTextNode(Utility.MyUtility.CleanInvalidXmlChars((string)fi.GetValue(entry))));
                    }
                }
            }
            catch { }
        }
    }
}
