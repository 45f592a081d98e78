/*
 * Describes missing macOS patches and converts them for reporting. A MacPatch is critical when
 * Recommend is "yes" in any letter case, and a security patch when AppName contains "security
 * update". MacPatchStatus summarises one computer, either from its patches or as an empty record.
 * MacPatchDataAdapter groups patches by ComputerId into one Msba per computer, with one issue per
 * patch.
 */
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.macos
{
    public class MacPatch
    {
        public string AppName = "";
        public string Version = "";
        public string Recommend = "";
        public string ComputerName = "";
        public string ComputerIps = "";
        public int ComputerId;

        public bool IsCriticalPatch()
        {
            // With a null Recommend the left side is null, so the comparison gives false.
            return Recommend?.ToLower() == "yes";
        }

        public bool IsSecurityPatch()
        {
            // Comparing with true turns the null result from a null AppName into false.
            return AppName?.ToLower().Contains("security update") == true;
        }

        public string IpV4()
        {
            // Returns the first address that AssessmentData keeps as IPv4 from the ComputerIps
            // text, or null when none remain.
            return AssessmentData.GetOnlyIpV4AddressesAsList(this.ComputerIps).FirstOrDefault();
        }
    }

    public class MacPatchStatus
    {
        public int ComputerId { get; set; }

        public string ComputerName { get; set; }

        public string ComputerIps { get; set; }

        public List<MacPatch> MissingPatches { get; set; }

        public bool WasScanned { get; set; }

        /// <summary>
        /// The sequence must be non-empty, because the first patch alone supplies the computer's
        /// ID, name and IPs; every patch is then kept as missing, and WasScanned is set to true.
        /// </summary>
        public MacPatchStatus(IEnumerable<MacPatch> patchesForComputer)
        {
            MacPatch myPatch = patchesForComputer.FirstOrDefault();
            ComputerId = myPatch.ComputerId;
            ComputerName = myPatch.ComputerName;
            ComputerIps = myPatch.ComputerIps;
            MissingPatches = patchesForComputer.ToList();
            WasScanned = true;
        }

        /// <summary>
        /// Starts with no missing patches and stores the scanned flag as the caller gives it.
        /// </summary>
        public MacPatchStatus(int computerId, string computerName, string ips, bool wasScanned)
        {
            ComputerId = computerId;
            ComputerName = computerName;
            ComputerIps = ips;
            MissingPatches = new List<MacPatch>();
            WasScanned = wasScanned;
        }

        public string FirstIpV4()
        {
            return AssessmentData.GetOnlyIpV4AddressesAsList(this.ComputerIps).FirstOrDefault();
        }
    }

    public class MacPatchDataAdapter
    {
        /// <summary>
        /// The first patch seen for a computer sets the Msba's IP text and name, and later patches
        /// only add issues. Example: Recommend "YES" with AppName "Security Update 2" scores
        /// "Failed (critical, security)" with result "1 critical update missing". Recommend "no" on
        /// a non-security app gives "Failed (non-critical)".
        /// </summary>
        public static List<Msba> ToMsbaCollection(List<MacPatch> patches)
        {
            Dictionary<int, Msba> msbaDict = new Dictionary<int, Msba>();

            foreach (MacPatch patch in patches)
            {
                Msba msba = null;
                if (msbaDict.ContainsKey(patch.ComputerId))
                {
                    msba = msbaDict[patch.ComputerId];
                }
                else
                {
                    msba = new Msba();
                    // Ip receives the whole ComputerIps text, not just its first IPv4 address.
                    msba.Ip = patch.ComputerIps;
                    msba.Computer = patch.ComputerName;
                    msba.Assessment = "";
                    msbaDict.Add(patch.ComputerId, msba);
                }

                MbsaIssue issue = new MbsaIssue();

                bool isCritical = patch.IsCriticalPatch();
                bool isSecurity = patch.IsSecurityPatch();

                if (isCritical)
                {
                    issue.Result = "1 critical update missing";
                }
                else
                {
                    issue.Result = "1 update is missing";
                }
                issue.Score = "Failed (" + (isCritical ? "critical" : "non-critical") + (isSecurity ? ", security" : "") + ")";
                issue.Issue = patch.AppName;
                msba.IssueList.Add(issue);
            }

            // The output follows Dictionary enumeration order, which the library does not
            // guarantee to match input order.
            List<Msba> mbsaList = msbaDict.Values.ToList();
            return mbsaList;
        }
    }
}
