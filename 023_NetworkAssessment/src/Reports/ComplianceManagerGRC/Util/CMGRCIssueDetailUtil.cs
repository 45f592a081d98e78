/*
 * Moves an issue's line items from its unresolved list to its resolved list, either because the
 * issue is mitigated or because matching vulnerability scan entries in a POAM are marked Complete.
 * MoveMitigatedUnresolvedToResolved hands each issue to the per-issue method. That method first
 * checks that both lists exist. If a mitigation reason is set, it moves everything. Otherwise it
 * reads every third Word run of the additional information, starting at index 1, and matches that
 * run against completed scan issues by name and IP. The lists are changed in place, and after any
 * move the resolved list is sorted again.
 */
using Independentsoft.Office.Word;
using NetworkAssessment.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.ComplianceManagerGRC.Util
{
    public class CMGRCIssueDetailUtil
    {
        /// <summary>
        /// A null list is ignored, and each issue is processed on its own.
        /// </summary>
        public static void MoveMitigatedUnresolvedToResolved(List<IssueDetail> issueDetails, POAM poam)
        {
            if (issueDetails == null)
                return;

            foreach (var issue in issueDetails)
                MoveMitigatedUnresolvedToResolvedForIssue(issue, poam);
        }
        internal static void MoveMitigatedUnresolvedToResolvedForIssue(IssueDetail issue, POAM poam)
        {
            if (!IsIssueValid(issue))
                return;

            // A mitigation reason skips the per-line scan matching entirely, because every
            // unresolved item has already been moved.
            if (MoveAllToResolvedIfMitigated(issue))
                return;

            // With fewer than three additional-information runs, the lists stay unchanged.
            if (!HasAtLeastThreeAdditionalInformationRuns(issue))
                return;

            var indexesToRemove = GetLineItemIndexesToRemove(issue, poam);
            MoveIndexesFromUnresolvedToResolved(issue, indexesToRemove);
        }
        internal static bool IsIssueValid(IssueDetail issue)
        {
            return issue != null && issue.LineItemsUnresolved != null && issue.LineItemsResolved != null;
        }
        internal static bool HasAtLeastThreeAdditionalInformationRuns(IssueDetail issue)
        {
            return issue.AdditionalInformationRuns != null && issue.AdditionalInformationRuns.Count >= 3;
        }
        internal static bool MoveAllToResolvedIfMitigated(IssueDetail issue)
        {
            if (string.IsNullOrEmpty(issue.MitigationReason))
                return false;

            // The method returns true even when nothing was unresolved, so the caller still stops.
            // Sort uses the default string comparison, so resolved items end up ordered by text
            // and not in their original order.
            if (issue.LineItemsUnresolved.Count > 0)
            {
                issue.LineItemsResolved.AddRange(issue.LineItemsUnresolved);
                issue.LineItemsUnresolved.Clear();
                issue.LineItemsResolved.Sort();
            }
            return true;
        }
        internal static List<int> GetLineItemIndexesToRemove(IssueDetail issue, POAM poam)
        {
            var indexesToRemove = new List<int>();
            if (issue?.AdditionalInformationRuns == null || issue.LineItemsUnresolved == null)
                return indexesToRemove;

            for (int i = 1; i < issue.AdditionalInformationRuns.Count; i += 3)
            {
                var run = issue.AdditionalInformationRuns[i];
                if (run == null)
                    continue;

                if (ShouldRemoveLineItem(issue, run, poam))
                {
                    int lineIndex = (i - 1) / 3;
                    if (lineIndex < issue.LineItemsUnresolved.Count)
                        indexesToRemove.Add(lineIndex);
                }
            }

            return indexesToRemove;
        }
        internal static bool ShouldRemoveLineItem(IssueDetail issue, Run run, POAM poam)
        {
            if (!IsVulScanIssue(issue))
                return false;

            if (poam?.VulScanIssues == null)
                return false;

            // Matching needs the escaped issue name followed by " /" and the IP to both appear
            // somewhere in the run's ToString text.
            string runText = run.ToString();

            // Only scan entries whose ImplementationStatus is exactly "Complete" can resolve a
            // line item. The first name-and-IP match ends the search.
            foreach (var vulScanIssue in poam.VulScanIssues.Where(x => x.ImplementationStatus == "Complete"))
            {
                // Only '<' is turned into &lt; before comparing; every other character is compared
                // as is.
                var issueNameEscaped = vulScanIssue.IssueName.Replace("<","&lt;");
                bool issueNameMatches = runText.Contains(issueNameEscaped + " /");
                bool ipMatches = runText.Contains(vulScanIssue.IP);

                if (issueNameMatches && ipMatches)
                    return true;
            }

            return false;
        }
        /// <summary>
        /// Only these four exact issue code ids take part in scan matching, and
        /// ShouldRemoveLineItem returns false for any other issue.
        /// </summary>
        internal static bool IsVulScanIssue(IssueDetail issue)
        {
            return issue.IssueCodeId == "SecurityIssueType.SecurityInternalVulCritical" ||
                     issue.IssueCodeId == "SecurityIssueType.SecurityInternalVulMedium" ||
                     issue.IssueCodeId == "SecurityIssueType.SecurityExternalVulCritical" ||
                     issue.IssueCodeId == "SecurityIssueType.SecurityExternalVulMedium";
        }
        /// <summary>
        /// Removes items by position and appends them to the resolved list. Null lists or an empty
        /// index list leave the issue unchanged.
        /// </summary>
        internal static void MoveIndexesFromUnresolvedToResolved(IssueDetail issue, List<int> indexes)
        {
            if (issue?.LineItemsUnresolved == null || issue.LineItemsResolved == null)
                return;

            if(indexes == null || indexes.Count == 0)
                return;

            int movedCount = 0;
            // Walks from the last index to the first so that RemoveAt does not shift items still
            // waiting to move, which relies on the indexes being ascending. For example, indexes
            // [0, 2] remove item 2 first and then item 0.
            for (int i = indexes.Count - 1; i >= 0; i--)
            {
                int index = indexes[i];
                // An out-of-range index is skipped instead of throwing.
                if (index < 0 || index >= issue.LineItemsUnresolved.Count)
                    continue;

                string lineItem = issue.LineItemsUnresolved[index];
                issue.LineItemsResolved.Add(lineItem);
                issue.LineItemsUnresolved.RemoveAt(index);
                movedCount++;
            }

            // The resolved list is sorted only when at least one item moved.
            if (movedCount > 0)
                issue.LineItemsResolved.Sort();
        }
    }

}
