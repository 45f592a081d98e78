/*
 * Collects missing Linux package patches per computer and turns them into Msba records.
 * LinuxCompPkgPatchData holds one computer's ID, IP, name and issue list, and AddIssue maps each
 * patch level to a score and result text. LinuxCompPkgPatchDataAdapter then copies each holder
 * into a new Msba with an empty Assessment.
 */
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;

namespace NetworkAssessment.linux
{
    public class LinuxCompPkgPatchData
    {
        public readonly string computerId;
        public readonly string ip;
        public readonly string compName;
        public readonly string applicationName;
        public List<MbsaIssue> issues;

        public LinuxCompPkgPatchData(string aComputerId, string anIp, string aCompName)
        {
            this.computerId = aComputerId;
            this.ip = anIp;
            this.compName = aCompName;
            this.issues = new List<MbsaIssue>();
        }

        public const string FAILED_CRITICAL_SECURITY = "Failed (critical, security)";
        public const string FAILED_CRITICAL = "Failed (critical)";
        public const string FAILED_NONCRITICAL = "Failed (non-critical)";

        /// <summary>
        /// Each call records one missing package, which is why every result text says "1".
        /// </summary>
        public void AddIssue(string applicationName, LinuxPatchLevels patchType)
        {
            MbsaIssue issue = new MbsaIssue();
            MapPatchLvlInfoToMsbaIssue(issue, patchType);
            issue.Issue = applicationName;
            this.issues.Add(issue);
        }

        /// <summary>
        /// Security maps to "Failed (critical, security)" and Update to "Failed (critical)".
        /// Bugfix, Backport, Other and any value outside the enum all give "Failed (non-critical)"
        /// with "1 update is missing". These score strings match the text that MacPatchDataAdapter
        /// builds for Mac patches.
        /// </summary>
        private void MapPatchLvlInfoToMsbaIssue(MbsaIssue issue, LinuxPatchLevels patchType)
        {
            if (patchType == LinuxPatchLevels.Security)
            {
                issue.Score = FAILED_CRITICAL_SECURITY;
                issue.Result = "1 critical security update missing";
            }
            else
			if (patchType == LinuxPatchLevels.Update)
            {
                issue.Score = FAILED_CRITICAL;
                issue.Result = "1 critical update missing";
            }
            else
			if (patchType == LinuxPatchLevels.Bugfix)
            {
                issue.Score = FAILED_NONCRITICAL;
                issue.Result = "1 update is missing";
            }
            else
			if (patchType == LinuxPatchLevels.Backport)
            {
                issue.Score = FAILED_NONCRITICAL;
                issue.Result = "1 update is missing";
            }
            else
			if (patchType == LinuxPatchLevels.Other)
            {
                issue.Score = FAILED_NONCRITICAL;
                issue.Result = "1 update is missing";
            }
            else //use this if the enum is set incorrectly
			{
                issue.Score = FAILED_NONCRITICAL;
                issue.Result = "1 update is missing";
            }
        }
    }

    public static class LinuxCompPkgPatchDataAdapter
    {
        public static Msba ToMbsa(LinuxCompPkgPatchData dataObject)
        {
            Msba mbsa = new Msba();
            mbsa.Ip = dataObject.ip;
            mbsa.Computer = dataObject.compName;
            mbsa.IssueList = dataObject.issues;
            mbsa.Assessment = "";

            return mbsa;
        }

        /// <summary>
        /// Produces one Msba per holder, in list order. Holders are not merged, so two holders for
        /// the same computer give two records, whereas MacPatchDataAdapter groups by ComputerId.
        /// </summary>
        public static List<Msba> ToMsbaCollection(List<LinuxCompPkgPatchData> dataObjects)
        {
            List<Msba> msbaCollection = new List<Msba>();

            foreach (LinuxCompPkgPatchData dataObject in dataObjects)
            {
                msbaCollection.Add(ToMbsa(dataObject));
            }
            return msbaCollection;
        }
    }
}
