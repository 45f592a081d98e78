/*
 * Builds the cloud issue list for a GRC report from a fixed set of Microsoft cloud issue types.
 * For each type, in array order, it creates a fresh detail and lets Issue.ShouldSkipIssue drop it.
 * It then looks up a detail of the same type from a previous issue list and keeps the new detail
 * only when Issue.HasIssue reports an issue.
 */
using static NetworkAssessment.Issue;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public static class GrcCloudIssueUtil
    {
        /// <summary>
        /// Only these types are evaluated, and their order here sets the order of the returned
        /// list.
        /// </summary>
        public static readonly MicrosoftCloudIssueType[] GrcCloudIssues = new[]
        {
            MicrosoftCloudIssueType.AdminMFAV2,
            MicrosoftCloudIssueType.BlockLegacyAuthentication,
            MicrosoftCloudIssueType.CustomerLockBoxEnabled,
            MicrosoftCloudIssueType.InactiveAccounts,
            MicrosoftCloudIssueType.MFARegistrationV2,
            MicrosoftCloudIssueType.ManyAdmins,
            MicrosoftCloudIssueType.OneAdmin,
            MicrosoftCloudIssueType.PWAgePolicyNew,
            MicrosoftCloudIssueType.SigninRiskPolicy,
            MicrosoftCloudIssueType.TLSDeprecation,
            MicrosoftCloudIssueType.UserRiskPolicy,
            MicrosoftCloudIssueType.AATP_DormantAccounts,
            MicrosoftCloudIssueType.AATP_LegacyProtocols,
            MicrosoftCloudIssueType.scid_30,
            MicrosoftCloudIssueType.scid_3010,
            MicrosoftCloudIssueType.scid_3011,
            MicrosoftCloudIssueType.scid_32,
            MicrosoftCloudIssueType.scid_33,
            MicrosoftCloudIssueType.scid_34,
            MicrosoftCloudIssueType.scid_35,
            MicrosoftCloudIssueType.scid_40,
            MicrosoftCloudIssueType.scid_53,
            MicrosoftCloudIssueType.scid_54,
        };


        /// <summary>
        /// A null oldIssueList means no previous detail is passed for any type.
        /// </summary>
        public static List<IssueDetail> GetIssueDetails(CloudData data, List<NetworkAssessment.Survey.Model.Survey> surveys, List<IssueDetail> oldIssueList, ReportParameterCollection reportParameterCollection)
        {
            // Below, entries that are not MicrosoftCloudIssueDetail are dropped by the as-cast and
            // null filter. ToDictionary throws if two remaining details share an IssueType.
            List<IssueDetail> issues = new List<IssueDetail>();

            // Grab old microsoft cloud data references
            var cloudIssueReference = oldIssueList != null
                ? oldIssueList.Select(id => id as MicrosoftCloudIssueDetail)
                    .Where(dsid => dsid != null)
                    .ToDictionary(dsid => dsid.IssueType)
                : new Dictionary<MicrosoftCloudIssueType, MicrosoftCloudIssueDetail>();

            foreach (MicrosoftCloudIssueType issueType in GrcCloudIssues)
            {
                MicrosoftCloudIssueDetail issueOut = new MicrosoftCloudIssueDetail();
                // IssueType is set first because ShouldSkipIssue receives this detail and decides
                // on it.
                issueOut.IssueType = issueType;

                if (Issue.ShouldSkipIssue(issueOut, data))
                    continue;

                MicrosoftCloudIssueDetail oldMCIssueRef = null;
                // Without an earlier detail for this type, oldMCIssueRef stays null.
                if (cloudIssueReference.ContainsKey(issueType))
                {
                    oldMCIssueRef = cloudIssueReference[issueType];
                }

                // issueOut is passed by ref, so HasIssue may fill or replace the detail that gets
                // added. The two nulls and true are passed for every type alike.
                bool hasIssue = Issue.HasIssue(reportParameterCollection, ref issueOut, data, surveys, null, null, oldMCIssueRef, true);
                if (hasIssue)
                {
                    issues.Add(issueOut);
                }
            }

            // The list is empty, never null, when every type is skipped or has no issue.
            return issues;
        }
    }
}
