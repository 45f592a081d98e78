/*
 * Holds one target computer's state for a push deployment: runtime flags, a status check time and
 * text status fields. Clone returns a memberwise copy; every member is a value type or a string,
 * so the copy does not share mutable state with the original.
 */
using System;

namespace DataCollectorGuiV2.Analyzer.PushDeploy
{
    public class PushDeployComputer : ICloneable
    {
        // RUNTIME DATA
        public long id = -1;
        public bool complete = false;
        public bool running = false;
        public bool dnsChecked = false;
        public bool changed = true;
        public bool success = false;
        public string canceleStatus = "";
        public long nextStatusCheck = 0;

        public string name { get; set; }
        public string ip { get; set; }
        public string adminAccess { get; set; }
        public string wmiAccess { get; set; }
        public string status { get; set; }
        public string dotNetInstalled { get; set; }
        public string inAd { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Returns the job-related fields to a queued state. The id, name, ip, dnsChecked and inAd
        /// values are kept, so the machine can be requeued without rediscovery.
        /// </summary>
        public void Reset()
        {
            adminAccess = "";
            wmiAccess = "";
            status = "Queued";
            complete = false;
            running = false;
            changed = true;
            success = false;
            dotNetInstalled = "";
            canceleStatus = "";
            nextStatusCheck = 0;
        }

    }
}
