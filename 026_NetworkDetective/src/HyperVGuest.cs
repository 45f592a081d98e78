/*
 * Holds one Hyper-V virtual machine's summary as filled by HyperVHost. Every value is kept as
 * text, with arrays already joined by commas, and each field starts empty so an unread value stays
 * an empty string.
 */
using System.Collections.Generic;
using System.Management;
using System.Xml.XPath;

namespace NetworkDetective
{
    /// <summary>
    /// An attempt to extract Hyper-V Host and guest information
    /// </summary>
    public class HyperVGuest
    {
        public string name = "";
        public string elementName = "";
        public string guestOperatingSystem = "";
        public string notes = "";
        public string enabledState = "";
        public string uptime = "";
        public string memoryUsage = "";
        public string memoryAvailable = "";
        public string processorLoad = "";
        public string creationTime = "";
        public string numberOfProcessors = "";
        public string heartbeat = "";
        public string processorLoadHistory = "";
        public string healthState = "";
        public string operationalStatus = "";
        public string statusDescriptions = "";

        /// <summary>
        /// Maps exchange item names to their data, kept sorted by name. A repeated name cannot be
        /// added.
        /// </summary>
        public SortedDictionary<string, string> guestIntrinsicExchangeItems = new SortedDictionary<string, string>();
    }
}
