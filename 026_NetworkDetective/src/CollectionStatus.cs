/*
 * Keeps one free-text status string for each of ten collection areas. StatusChanged compares this
 * instance with a previous snapshot, and UpdateStatus copies another instance's values into this
 * one. A caller can therefore keep a snapshot, test it for changes, and then bring it up to date.
 * GetLogLines turns the values into log lines, and whether the PUSH and NMAP lines appear depends
 * on global DataCollection flags.
 */
using System.Collections.Generic;

namespace NetworkDetective
{
    public class CollectionStatus
    {
        public string ActiveDirectory = "";

        public string Eventlogs = "";

        public string SQL = "";

        public string Internet = "";

        public string DHCP = "";

        public string Network = "";

        public string MBSA = "";

        public string VMWARE = "";

        public string PUSH = "";

        public string NMAP = "";

        /// <summary>
        /// Sets all ten area strings back to empty, the same state a new instance starts in.
        /// </summary>
        public void Reset() {
            ActiveDirectory = "";
            Eventlogs = "";
            SQL = "";
            Internet = "";
            DHCP = "";
            Network = "";
            MBSA = "";
            VMWARE = "";
            PUSH = "";
            NMAP = "";
        }

        /// <summary>
        /// Checks the areas one by one with a case-insensitive string.Compare and returns true at
        /// the first difference. For example, "Done" against "DONE" counts as unchanged. If
        /// prevStatus is null, the exception from reading its first field is caught and the method
        /// returns false.
        /// </summary>
        public bool StatusChanged(CollectionStatus prevStatus) {
            try {
                if (string.Compare(this.ActiveDirectory, prevStatus.ActiveDirectory, true) != 0) {
                    return true;
                }
                if (string.Compare(this.Eventlogs, prevStatus.Eventlogs, true) != 0) {
                    return true;
                }
                if (string.Compare(this.SQL, prevStatus.SQL, true) != 0) {
                    return true;
                }
                if (string.Compare(this.Internet, prevStatus.Internet, true) != 0) {
                    return true;
                }
                if (string.Compare(this.DHCP, prevStatus.DHCP, true) != 0) {
                    return true;
                }
                if (string.Compare(this.Network, prevStatus.Network, true) != 0) {
                    return true;
                }
                if (string.Compare(this.MBSA, prevStatus.MBSA, true) != 0) {
                    return true;
                }
                if (string.Compare(this.VMWARE, prevStatus.VMWARE, true) != 0) {
                    return true;
                }
                if (string.Compare(this.PUSH, prevStatus.PUSH, true) != 0) {
                    return true;
                }
                if (string.Compare(this.NMAP, prevStatus.NMAP, true) != 0) {
                    return true;
                }
            } catch {
            }
            return false;
        }

        /// <summary>
        /// Copies the string references field by field. If status is null, the first read throws,
        /// the exception is caught, and no field is changed.
        /// </summary>
        public void UpdateStatus(CollectionStatus status) {
            try {
                this.ActiveDirectory = status.ActiveDirectory;
                this.Eventlogs = status.Eventlogs;
                this.SQL = status.SQL;
                this.Internet = status.Internet;
                this.DHCP = status.DHCP;
                this.Network = status.Network;
                this.MBSA = status.MBSA;
                this.VMWARE = status.VMWARE;
                this.PUSH = status.PUSH;
                this.NMAP = status.NMAP;
            } catch {
            }
        }

        /// <summary>
        /// Always returns seven lines in a fixed order, starting with Active Directory and ending
        /// with VMware. A PUSH line is added when DataCollection.withPush is set, and an NMAP line
        /// when DataCollection.forPrirabex is set, so the list holds seven to nine entries.
        /// </summary>
        public List<string> GetLogLines() {
            List<string> outData = new List<string>();
            outData.Add("Active Directory: " + this.ActiveDirectory);
            outData.Add("Eventlogs: " + this.Eventlogs);
            outData.Add("SQL Servers: " + this.SQL);
            outData.Add("Internet: " + this.Internet);
            outData.Add("DHCP: " + this.DHCP);
            outData.Add("Network: " + this.Network);
            outData.Add("VMware: " + this.VMWARE);
            if (DataCollection.withPush == true) {
                outData.Add("PUSH: " + this.PUSH);
            }
            if (DataCollection.forPrirabex == true) {
                outData.Add("NMAP: " + this.NMAP);
            }
            return outData;
        }
    }
}
