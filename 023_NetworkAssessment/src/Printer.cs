/*
 * Describes a printer through state flags, port, address and descriptive strings, and gives the
 * Diffable base Name as its only match property.
 */
using System.Collections.Generic;

namespace NetworkAssessment
{
    public class Printer : Diffable
    {
        public uint attributes = 0;
        public bool isLocal = false;
        public bool isNetwork = false;
        public bool isDefault = false;
        /// <summary>
        /// Unlike the other flags this one defaults to true.
        /// </summary>
        public bool isPhysicallyAttached = true;
        public string portName = "";

        private List<string> alertList;
        /// <summary>
        /// Plain wrapper with no copy or check; the list stays null until assigned.
        /// </summary>
        public List<string> AlertList { get { return alertList; } set { alertList = value; } }

        private string ip;
        public string Ip { get { return ip; } set { ip = value; } }

        private string name;
        public string Name { get { return name; } set { name = value; } }

        private string server;
        public string Server { get { return server; } set { server = value; } }

        private string location;
        public string Location { get { return location; } set { location = value; } }

        private string comment;
        public string Comment { get { return comment; } set { comment = value; } }

        /// <summary>
        /// Builds a new one-element array on each call, so only Name is used for matching.
        /// </summary>
        public override string[] GetMatchProperties() { return new[] { "Name" }; }
    }
}
