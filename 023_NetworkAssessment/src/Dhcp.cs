/*
 * Holds one DHCP server found in the assessment: its name, IP address, a processed flag and the
 * event log entries collected for it, and it takes part in diffing through Diffable.
 */
using System;
using System.Collections.Generic;

namespace NetworkAssessment
{
    public class Dhcp : Diffable
    {
        private bool processed;
        private String name;
        private String ip;
        private List<Event> eventlogEntries;

        public bool Processed
        {
            get { return processed; }
            set { processed = value; }
        }
        public String Name
        {
            get { return name; }
            set { name = value; }
        }
        public String Ip
        {
            get { return ip; }
            set { ip = value; }
        }
        internal List<Event> EventlogEntries
        {
            get { return eventlogEntries; }
            set { eventlogEntries = value; }
        }

        public Dhcp()
        {
            eventlogEntries = new List<Event>();
        }

        /// <summary>
        /// Diffable.Equals compares only Name, so two entries with the same Name are equal even if
        /// their Ip differs.
        /// </summary>
        public override string[] GetMatchProperties()
        {
            return new string[] { "Name" };
        }
    }
}
