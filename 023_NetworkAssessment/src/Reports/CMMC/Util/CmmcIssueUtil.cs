/*
 * Builds the CMMC issue lists for levels 1, 2 and 3. Each method runs every value of that level's
 * issue-type enum through Issue.HasIssueLevel1, 2 or 3. An earlier issue list is indexed by type,
 * so the check for each type can receive the previous result for that type. Issues are kept only
 * if their Planned flag matches the caller's needPlanned. Mitigations from the Compensating
 * Control Worksheet are then applied, and the list is sorted with IssueDetailComparer and
 * reversed. The three methods differ only in the enum, the type property they set and the
 * arguments passed to the check.
 */
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.CMMC.Util
{

    public class CmmcIssueUtil
    {
        /// <summary>
        /// Returns the level-1 issues found by HasIssueLevel1, filtered by needPlanned.
        /// savedServices is passed on to the check only at this level. issueExceptionWorksheet is
        /// accepted but not read in this body.
        /// </summary>
        public static List<IssueDetail> GetIssueDetailsLevel1(
            AssessmentData data,
            SecurityAssessment sa,
            List<WifiScan> wifiScan,
            List<NetworkAssessment.Survey.Model.Survey> surveys,
            Survey.Model.Survey issueExceptionWorksheet,
            Openvas.OpenVasBuilder openVasScan,
            List<IssueDetail> networkIssues,
            List<IssueDetail> securityIssues,
            string[] savedServices,
            List<IssueDetail> oldIssueList = null,
            bool needPlanned = false,
            bool isForSnapshotBrivolorReport = false)
        {
            List<IssueDetail> retVal = new List<IssueDetail>();
            List<IssueDetail> customList = new List<IssueDetail>();
            Dictionary<string, string> customItemList = new Dictionary<string, string>();

            Dictionary<Issue.CMMCLevel1IssueType, CmmcIssueDetail> oldIssueListLookup =
                new Dictionary<Issue.CMMCLevel1IssueType, CmmcIssueDetail>();

            // Only CmmcIssueDetail entries from the earlier list are used, and only the first
            // entry for each level-1 type is kept. Later duplicates of a type are ignored.
            if (oldIssueList != null)
            {
                foreach (IssueDetail tempI in oldIssueList)
                {
                    if (!(tempI is CmmcIssueDetail))
                        continue;

                    CmmcIssueDetail cmmcData = (CmmcIssueDetail)tempI;

                    if (!oldIssueListLookup.ContainsKey(cmmcData.IssueLevel1Type))
                        oldIssueListLookup.Add(cmmcData.IssueLevel1Type, cmmcData);
                }
            }

            // Every defined value of the enum is checked in declaration order, so a newly added
            // issue type is evaluated without changes here.
            foreach (Issue.CMMCLevel1IssueType issueType in Enum.GetValues(typeof(Issue.CMMCLevel1IssueType)))
            {
                CmmcIssueDetail issue = new CmmcIssueDetail();
                issue.IssueLevel1Type = issueType;
                // MitigationReason is preset from customItemList, which is keyed by the enum
                // value's name.
                if (customItemList.ContainsKey(issue.IssueLevel1Type.ToString()))
                {
                    issue.MitigationReason = customItemList[issue.IssueLevel1Type.ToString()];
                }

                CmmcIssueDetail oldIssue = null;
                if (oldIssueListLookup.ContainsKey(issue.IssueLevel1Type))
                {
                    oldIssue = oldIssueListLookup[issue.IssueLevel1Type];
                }

                // With an earlier issue, the check gets it in the old-issue slot; otherwise that
                // slot is null. Both branches pass true for the flag that follows it.
                if (oldIssue != null)
                {
                    bool hasIssue = Issue.HasIssueLevel1(
                        ref issue, data, sa,
                        wifiScan, surveys, openVasScan,
                        networkIssues, securityIssues, null, null,
                        savedServices, oldIssue, true, isForSnapshotBrivolorReport);

                    // Planned issues are kept only when needPlanned is true, and unplanned ones
                    // only when it is false. For example, a planned issue requested with
                    // needPlanned false is dropped.
                    if (hasIssue)
                    {
                        if (issue.Planned && needPlanned)
                            retVal.Add(issue);
                        else if (!issue.Planned && !needPlanned)
                            retVal.Add(issue);
                    }
                }
                else
                {
                    bool hasIssue = Issue.HasIssueLevel1(
                        ref issue, data, sa,
                        wifiScan, surveys, openVasScan,
                        networkIssues, securityIssues, null, null, savedServices, null, true, isForSnapshotBrivolorReport);

                    if (hasIssue)
                    {
                        if(issue.Planned && needPlanned)
                            retVal.Add(issue);
                        else if (!issue.Planned && !needPlanned)
                            retVal.Add(issue);
                    }
                }
            }

            // Mitigation from the survey titled "Compensating Control Worksheet" is applied
            // through a ref to the already filtered list, so filtered-out issues are never
            // changed.
            NetworkAssessment.Reports.Util.IssueUtil.SetMitigatedIssueDetailListUsingCcw(surveys, ref retVal,
                "Compensating Control Worksheet");

            // Sorting and then reversing returns the issues in the opposite of
            // IssueDetailComparer's order.
            retVal.Sort(new IssueDetailComparer());
            retVal.Reverse();

            return retVal;
        }

        /// <summary>
        /// Returns the level-2 issues found by HasIssueLevel2, with the same earlier-list lookup,
        /// planned filter, mitigation and ordering as level 1. There is no savedServices argument.
        /// </summary>
        public static List<IssueDetail> GetIssueDetailsLevel2(
            AssessmentData data,
            SecurityAssessment sa,
            List<WifiScan> wifiScan,
            List<NetworkAssessment.Survey.Model.Survey> surveys,
            Survey.Model.Survey issueExceptionWorksheet,
            Openvas.OpenVasBuilder openVasScan,
            List<IssueDetail> networkIssues,
            List<IssueDetail> securityIssues,
            List<IssueDetail> oldIssueList = null,
            bool needPlanned = false,
            bool isForSnapshotBrivolorReport = false)
        {
            List<IssueDetail> retVal = new List<IssueDetail>();
            List<IssueDetail> customList = new List<IssueDetail>();
            Dictionary<string, string> customItemList = new Dictionary<string, string>();

            Dictionary<Issue.CMMCLevel2IssueType, CmmcIssueDetail> oldIssueListLookup =
                new Dictionary<Issue.CMMCLevel2IssueType, CmmcIssueDetail>();

            // Earlier entries are indexed by IssueLevel2Type, and the first entry for each type
            // wins.
            if (oldIssueList != null)
            {
                foreach (IssueDetail tempI in oldIssueList)
                {
                    if (!(tempI is CmmcIssueDetail))
                        continue;

                    CmmcIssueDetail cmmcData = (CmmcIssueDetail)tempI;

                    if (!oldIssueListLookup.ContainsKey(cmmcData.IssueLevel2Type))
                        oldIssueListLookup.Add(cmmcData.IssueLevel2Type, cmmcData);
                }
            }

            foreach (Issue.CMMCLevel2IssueType issueType in Enum.GetValues(typeof(Issue.CMMCLevel2IssueType)))
            {
                CmmcIssueDetail issue = new CmmcIssueDetail();
                issue.IssueLevel2Type = issueType;
                if (customItemList.ContainsKey(issue.IssueLevel1Type.ToString()))
                {
                    issue.MitigationReason = customItemList[issue.IssueLevel1Type.ToString()];
                }

                CmmcIssueDetail oldIssue = null;
                if (oldIssueListLookup.ContainsKey(issue.IssueLevel2Type))
                {
                    oldIssue = oldIssueListLookup[issue.IssueLevel2Type];
                }

                // The level-2 check takes four extra arguments after the old issue: true, null,
                // false, and the snapshot flag, in that order.
                if (oldIssue != null)
                {
                    bool hasIssue = Issue.HasIssueLevel2(
                        ref issue, data, sa,
                        wifiScan, surveys, openVasScan,
                        networkIssues, securityIssues, null, null,
                        oldIssue, true,null,false, isForSnapshotBrivolorReport);

                    // The same planned filter as level 1 applies: the issue's Planned flag must
                    // equal needPlanned.
                    if (hasIssue)
                    {
                        if (issue.Planned && needPlanned)
                            retVal.Add(issue);
                        else if (!issue.Planned && !needPlanned)
                            retVal.Add(issue);
                    }
                }
                else
                {
                    bool hasIssue = Issue.HasIssueLevel2(
                        ref issue, data, sa,
                        wifiScan, surveys, openVasScan,
                        networkIssues, securityIssues, null, null, null, true, null, false, isForSnapshotBrivolorReport);

                    if (hasIssue)
                    {
                        if (issue.Planned && needPlanned)
                            retVal.Add(issue);
                        else if (!issue.Planned && !needPlanned)
                            retVal.Add(issue);
                    }
                }
            }

            // Compensating Control Worksheet mitigations are applied after filtering, as for level
            // 1.
            NetworkAssessment.Reports.Util.IssueUtil.SetMitigatedIssueDetailListUsingCcw(surveys, ref retVal,
                "Compensating Control Worksheet");

            retVal.Sort(new IssueDetailComparer());
            retVal.Reverse();

            return retVal;
        }

        /// <summary>
        /// Returns the level-3 issues found by HasIssueLevel3, following the same steps as the
        /// other levels. Here the old issue is followed only by true and the snapshot flag.
        /// </summary>
        public static List<IssueDetail> GetIssueDetailsLevel3(
            AssessmentData data,
            SecurityAssessment sa,
            List<WifiScan> wifiScan,
            List<NetworkAssessment.Survey.Model.Survey> surveys,
            Survey.Model.Survey issueExceptionWorksheet,
            Openvas.OpenVasBuilder openVasScan,
            List<IssueDetail> networkIssues,
            List<IssueDetail> securityIssues,
            List<IssueDetail> oldIssueList = null,
            bool needPlanned = false,
            bool isForSnapshotBrivolorReport = false)
        {
            List<IssueDetail> retVal = new List<IssueDetail>();
            List<IssueDetail> customList = new List<IssueDetail>();
            Dictionary<string, string> customItemList = new Dictionary<string, string>();

            Dictionary<Issue.CMMCLevel3IssueType, CmmcIssueDetail> oldIssueListLookup =
                new Dictionary<Issue.CMMCLevel3IssueType, CmmcIssueDetail>();

            // Earlier CmmcIssueDetail entries are indexed by IssueLevel3Type, keeping the first
            // entry for each type.
            if (oldIssueList != null)
            {
                foreach (IssueDetail tempI in oldIssueList)
                {
                    if (!(tempI is CmmcIssueDetail))
                        continue;

                    CmmcIssueDetail cmmcData = (CmmcIssueDetail)tempI;

                    if (!oldIssueListLookup.ContainsKey(cmmcData.IssueLevel3Type))
                        oldIssueListLookup.Add(cmmcData.IssueLevel3Type, cmmcData);
                }
            }

            foreach (Issue.CMMCLevel3IssueType issueType in Enum.GetValues(typeof(Issue.CMMCLevel3IssueType)))
            {
                CmmcIssueDetail issue = new CmmcIssueDetail();
                issue.IssueLevel3Type = issueType;
                // The level-3 custom lookup uses the name of the level-3 enum value as its key.
                if (customItemList.ContainsKey(issue.IssueLevel3Type.ToString()))
                {
                    issue.MitigationReason = customItemList[issue.IssueLevel3Type.ToString()];
                }

                CmmcIssueDetail oldIssue = null;
                if (oldIssueListLookup.ContainsKey(issue.IssueLevel3Type))
                {
                    oldIssue = oldIssueListLookup[issue.IssueLevel3Type];
                }

                // The earlier level-3 result for this type, if any, goes into the old-issue slot;
                // otherwise null is passed.
                if (oldIssue != null)
                {
                    bool hasIssue = Issue.HasIssueLevel3(
                        ref issue, data, sa,
                        wifiScan, surveys, openVasScan,
                        networkIssues, securityIssues, null, null,
                        oldIssue, true, isForSnapshotBrivolorReport);

                    if (hasIssue)
                    {
                        if (issue.Planned && needPlanned)
                            retVal.Add(issue);
                        else if (!issue.Planned && !needPlanned)
                            retVal.Add(issue);
                    }
                }
                else
                {
                    bool hasIssue = Issue.HasIssueLevel3(
                        ref issue, data, sa,
                        wifiScan, surveys, openVasScan,
                        networkIssues, securityIssues, null, null, null, true, isForSnapshotBrivolorReport);

                    // Only issues whose Planned flag equals needPlanned are kept.
                    if (hasIssue)
                    {
                        if (issue.Planned && needPlanned)
                            retVal.Add(issue);
                        else if (!issue.Planned && !needPlanned)
                            retVal.Add(issue);
                    }
                }
            }

            // Mitigation, sorting and reversal then finish the level-3 list in the same way as the
            // other two levels.
            NetworkAssessment.Reports.Util.IssueUtil.SetMitigatedIssueDetailListUsingCcw(surveys, ref retVal,
                "Compensating Control Worksheet");

            retVal.Sort(new IssueDetailComparer());
            retVal.Reverse();

            return retVal;
        }
    }
}
