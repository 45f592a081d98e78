/*
 * Builds the list of security issues for an assessment report and adjusts existing issue lists
 * against compensating-worksheet entries. GetIssueDetails walks each requested issue type, fills a
 * SecurityIssueDetail with the exception note and the earlier detail for that type, and keeps it
 * only when Issue.HasIssue reports the issue. The standard-based OS configuration type is expanded
 * into one detail per compliance standard instead. Two lookup helpers turn an exception worksheet
 * and an earlier issue list into dictionaries keyed by issue type. CalculateRiskScore and
 * HIPAAIssueConsolidation then work on a finished list together with SecurityCCW entries.
 */
using Independentsoft.Office.Word;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.ComplianceMonitor.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using Newtonsoft.Json;
using Utility;


namespace NetworkAssessment.Reports.SecurityAssessmentReports.Util
{
    public class SecurityIssueUtil
    {
        /// <summary>
        /// One worksheet entry for an issue code. Because it is a struct, List.Find returns a
        /// default value when nothing matches: resolved is false, and the text and subItems fields
        /// are null. CalculateRiskScore relies on this.
        /// </summary>
        public struct SecurityCCW
        {
            public string issueCodeId { get; set; }
            public bool resolved { get; set; }
            public string issueTitle { get; set; }
            public string blanketText { get; set; }
            public List<SecurityMitigates> subItems { get; set; }
        }

        /// <summary>
        /// HIPAAIssueConsolidation compares subItem with the text of a run and treats a non-null
        /// mitigatesText as a mitigation of that run.
        /// </summary>
        public struct SecurityMitigates
        {
            public string subItem { get; set; }
            public string mitigatesText { get; set; }
        }


        public struct SecurityConsolidated
        {
            public string issueIdTerm { get; set; }
            public string blanketIssueText { get; set; }
            public int sumTotal { get; set; }
            public int sumTotalException { get; set; }
            public string issueTitle { get; set; }
            public string issueIssue { get; set; }
            public string issueRecomendation { get; set; }
            public int issueScore { get; set; }
            public string issueCFR { get; set; }
        }

        /// <summary>
        /// Order of work: build the exception and old-issue lookups, evaluate each type, then apply
        /// compensating-worksheet mitigation to the whole list, then order it. A type goes into the
        /// result only when Issue.HasIssue returns true for it.
        /// </summary>
        public static List<IssueDetail> GetIssueDetails(SecurityAssessment sa, Issue.ReportParameterCollection reportParameterCollection, List<WifiScan> wifiScans, List<IssueDetail> oldIssueList, List<NetworkAssessment.Survey.Model.Survey> surveys, NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet, OpenVasBuilder openVasScan, List<OpenVas7Scan> internalScans, bool forNIST = false, CMoDeviceComplianceData cMoDeviceCompliance = null, List<Issue.SecurityIssueType> typesToGenerate = null)
        {
            var issueList = new List<IssueDetail>();
            var issuesWithExceptions = GetIssuesWithExceptionsDict(issueExceptionWorksheet); //key = issueType, value = mitigationReason
            var oldIssuesDictionary = GetIssueTypeIssueDetailDict(oldIssueList); //key = issueType, value = securityIssueDetail

            // Include all types that should be generated if not passed in (if types are passed in don't include)
            if (typesToGenerate == null)
            {
                // Only a null list means every enum value. An empty list evaluates no types, but
                // the worksheet mitigation and sorting below still run on the empty result.
                typesToGenerate = Enum.GetValues(typeof(Issue.SecurityIssueType)).Cast<Issue.SecurityIssueType>().ToList();
            }

            foreach (Issue.SecurityIssueType securityIssueType in typesToGenerate)
            {
                // This type can yield several details, one per compliance standard, so it bypasses
                // the one-detail-per-type path and its lookup dictionary.
                if (securityIssueType == Issue.SecurityIssueType.MisalignedOsConfigurationForSelectedStandard)
                {
                    // The old list is filtered again here because the dictionary keeps only the
                    // first detail per type, while this type can have one earlier detail per
                    // standard.
                    var oldIssues = oldIssueList?.OfType<SecurityIssueDetail>()
                        .Where(oi => oi.IssueType == securityIssueType)
                        .ToList();

                    var standardBasedIssues = GetCmoStandardBasedIssues(securityIssueType, sa, reportParameterCollection,
                        openVasScan, internalScans, wifiScans, issuesWithExceptions, oldIssues, forNIST,
                        cMoDeviceCompliance);

                    issueList.AddRange(standardBasedIssues);
                    continue;
                }

                SecurityIssueDetail sid = new SecurityIssueDetail();
                SecurityIssueDetail oldIssueDetail = null;

                // Sets sid.IssueType and any exception note, and puts the earlier detail of this
                // type into oldIssueDetail, which stays null when there is none.
                SetSecurityIssueDetailIssueTypeMitigationReasonSetOldIssueDetailUsingDict(
                    ref sid, ref oldIssueDetail,
                    securityIssueType, issuesWithExceptions, oldIssuesDictionary);

                if (oldIssueDetail != null)
                {
                    // HasIssue receives sid by ref and decides from the scans, the parameters and
                    // the earlier detail whether the issue exists.
                    bool hasIssue = Issue.HasIssue(ref sid, sa, reportParameterCollection, openVasScan, internalScans,
                        wifiScans, oldIssueDetail, forNIST);
                    if (hasIssue)
                        issueList.Add(sid);
                }
                else
                {
                    bool hasIssue =
                        Issue.HasIssue(ref sid, sa, reportParameterCollection, openVasScan, internalScans, wifiScans,
                            oldIssueDetail, forNIST);
                    if (hasIssue)
                        issueList.Add(sid);
                }
            }

            // Runs after every type has been evaluated, so standard-based details are matched
            // against the worksheet too.
            IssueUtil.SetMitigatedIssueDetailListUsingCcw(surveys, ref issueList, CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET);
            // Sorting with IssueDetailComparer and then reversing returns the list in the opposite
            // of the comparer's order.
            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();
            return issueList;
        }

        /// <summary>
        /// Returns an empty list when no compliance data or standards are given. Otherwise it
        /// returns one detail per standard for which HasIssue reports the issue.
        /// </summary>
        private static List<IssueDetail> GetCmoStandardBasedIssues(Issue.SecurityIssueType securityIssueType,
            SecurityAssessment sa,
            Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasScan,
            List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans, Dictionary<string, string> issuesWithExceptions,
            List<SecurityIssueDetail> oldIssues,
            bool forNIST,
            CMoDeviceComplianceData cMoDeviceCompliance)
        {
            var cmoStandardBasedIssues = new List<IssueDetail>();
            if (cMoDeviceCompliance?.Standards == null)
            {
                return cmoStandardBasedIssues;
            }

            foreach (var standard in cMoDeviceCompliance.Standards)
            {
                var sid = new SecurityIssueDetail { IssueType = securityIssueType };
                // The code id depends on the standard, so details of the same type stay distinct
                // per standard and can be matched to worksheet entries by IssueCodeId.
                sid.IssueCodeId = Issue.GetCodeIdByTypeAndStandard(securityIssueType, standard);
                // The match uses both type and code id, so each standard gets only its own earlier
                // detail. The result is null when no earlier detail matches.
                var oldIssueDetail = oldIssues?.Where(oi =>
                    oi.IssueType == securityIssueType && oi.IssueCodeId == sid.IssueCodeId)?.FirstOrDefault();

                // Unlike the general path, this call also passes the device reports and the
                // current standard to HasIssue.
                var hasIssue = Issue.HasIssue(ref sid, sa, reportParameterCollection, openVasScan, internalScans,
                    wifiScans,
                    oldIssueDetail,
                    forNIST, cMoDeviceCompliance.DeviceReports, standard);
                if (!hasIssue)
                {
                    continue;
                }

                cmoStandardBasedIssues.Add(sid);
            }

            return cmoStandardBasedIssues;
        }

        /// <summary>
        /// Reads exception notes from a worksheet survey. A null worksheet gives an empty
        /// dictionary. The keys are tag strings that callers later compare with an issue type's
        /// enum name.
        /// </summary>
        public static Dictionary<string, string> GetIssuesWithExceptionsDict(NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet)
        {
            Dictionary<string, string> issuesWithExceptions = new Dictionary<string, string>();

            if (issueExceptionWorksheet != null)
            {
                foreach (Category cat in issueExceptionWorksheet.Categories)
                {
                    // The category name comparison is exact and case-sensitive, so topics in any
                    // other category are ignored.
                    if (cat.Name == "Security Assessment")
                    {
                        foreach (Topic topic in cat.Topics)
                        {
                            // A topic counts only if it has at least one tag and a non-empty note.
                            // Only its first tag becomes the key.
                            if (topic.Tags.Count() > 0 && !string.IsNullOrEmpty(topic.GetNote()))
                            {
                                var issueType = topic.Tags[0];
                                // When two topics share a first tag, the first note found is kept
                                // and later ones are dropped.
                                if (!issuesWithExceptions.ContainsKey(issueType))
                                {
                                    issuesWithExceptions.Add(issueType, topic.GetNote());
                                }
                            }
                        }
                    }
                }
            }

            return issuesWithExceptions;
        }

        /// <summary>
        /// Maps issue type to an earlier SecurityIssueDetail. A null list gives an empty
        /// dictionary.
        /// </summary>
        public static Dictionary<Issue.SecurityIssueType, SecurityIssueDetail> GetIssueTypeIssueDetailDict(List<IssueDetail> issueList)
        {
            Dictionary<Issue.SecurityIssueType, SecurityIssueDetail> oldIssuesDictionary = new Dictionary<Issue.SecurityIssueType, SecurityIssueDetail>();

            if (issueList != null)
            {
                foreach (IssueDetail issueDetail in issueList)
                {
                    // Issue details of other kinds in the list are skipped.
                    if (!(issueDetail is SecurityIssueDetail))
                    {
                        continue;
                    }

                    SecurityIssueDetail securityIssueDetail = (SecurityIssueDetail)issueDetail;

                    // For duplicate types the first detail in list order wins. For example, two
                    // earlier details of the same type keep the one that appears first.
                    if (!oldIssuesDictionary.ContainsKey(securityIssueDetail.IssueType))
                    {
                        oldIssuesDictionary.Add(securityIssueDetail.IssueType, securityIssueDetail);
                    }
                }
            }

            return oldIssuesDictionary;
        }

        /// <summary>
        /// Evaluates every enum value through the one-detail path, including the standard-based
        /// type, without a standard. It uses the default NIST flag and does no worksheet mitigation
        /// or sorting, so the order is enum order.
        /// </summary>
        public static List<IssueDetail> GetIssueDetailsUsingIssuesWithExceptionsDictOldIssuesDict(
            Dictionary<string, string> issuesWithExceptions,
            Dictionary<Issue.SecurityIssueType, SecurityIssueDetail> oldIssuesDictionary, SecurityAssessment data,
            Issue.ReportParameterCollection reportParameterCollection, List<WifiScan> wifiScans,
            OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans)
        {
            var issueList = new List<IssueDetail>();

            foreach (Issue.SecurityIssueType securityIssueType in Enum.GetValues(typeof(Issue.SecurityIssueType)))
            {
                SecurityIssueDetail sid = new SecurityIssueDetail();
                SecurityIssueDetail oldIssueDetail = null;

                SetSecurityIssueDetailIssueTypeMitigationReasonSetOldIssueDetailUsingDict(
                    ref sid, ref oldIssueDetail,
                    securityIssueType, issuesWithExceptions, oldIssuesDictionary);

                if (Issue.HasIssue(ref sid, data, reportParameterCollection, openVasBuilder, internalScans, wifiScans,
                    oldIssueDetail))
                {
                    issueList.Add(sid);
                }
            }

            return issueList;
        }

        /// <summary>
        /// Builds both lookups from the worksheet and the optional earlier list and passes them on.
        /// The result is therefore unsorted and not mitigated by the worksheet.
        /// </summary>
        public static List<IssueDetail> GetIssueDetailsClientRiskHealthPowerpointManagementPlan(
            SecurityAssessment data, Issue.ReportParameterCollection reportParameterCollection,
            OpenVasBuilder openVasBuilder, List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans,
            NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet, List<IssueDetail> oldIssueList = null)
        {
            var issuesWithExceptions = GetIssuesWithExceptionsDict(issueExceptionWorksheet); //key = issueType, value = mitigationReason
            var oldIssuesDictionary = GetIssueTypeIssueDetailDict(oldIssueList); //key = issueType, value = securityIssueDetail

            var issueDetails =
                GetIssueDetailsUsingIssuesWithExceptionsDictOldIssuesDict(
                    issuesWithExceptions, oldIssuesDictionary, data, reportParameterCollection, wifiScans,
                    openVasBuilder, internalScans);

            return issueDetails;
        }

        /// <summary>
        /// Called by other methods in this class to fill up "standard" data for s SecurityIssueDetail
        /// </summary>
        public static void SetSecurityIssueDetailIssueTypeMitigationReasonSetOldIssueDetailUsingDict(ref SecurityIssueDetail sid, ref SecurityIssueDetail oldIssueDetail, Issue.SecurityIssueType securityIssueType, Dictionary<string, string> issuesWithExceptions, Dictionary<Issue.SecurityIssueType, SecurityIssueDetail> oldIssuesDictionary)
        {
            sid.IssueType = securityIssueType;

            // The key is the enum name from ToString, so a worksheet tag must spell the type name
            // exactly to attach its note.
            if (issuesWithExceptions.ContainsKey(sid.IssueType.ToString()))
            {
                sid.MitigationReason = issuesWithExceptions[sid.IssueType.ToString()];
            }

            // When the type has no earlier detail, oldIssueDetail keeps whatever the caller passed
            // in; both callers here pass null.
            if (oldIssuesDictionary.ContainsKey(sid.IssueType))
            {
                oldIssueDetail = oldIssuesDictionary[sid.IssueType];
            }
        }

        /// <summary>
        /// Evaluates every issue type without exception notes or earlier details, in enum order.
        /// </summary>
        public static List<IssueDetail> GetSecurityIssueDetails(SecurityAssessment sa,
            Issue.ReportParameterCollection reportParameterCollection, OpenVasBuilder openVasBuilder,
            List<OpenVas7Scan> internalScans, List<WifiScan> wifiScans)
        {
            try
            {
                List<IssueDetail> issueList = new List<IssueDetail>();
                foreach (Issue.SecurityIssueType issueType in Enum.GetValues(typeof(Issue.SecurityIssueType)))
                {
                    SecurityIssueDetail sid = new SecurityIssueDetail();
                    sid.IssueType = issueType;

                    if (Issue.HasIssue(ref sid, sa, reportParameterCollection, openVasBuilder, internalScans, wifiScans))
                    {
                        issueList.Add(sid);
                    }
                }

                return issueList;
            }
            catch (Exception)
            {
                // Any exception from the loop is replaced by a new Exception with this fixed
                // message, so the first exception's type and message are not passed on.
                throw new Exception("GetSecurityIssueDetails failure");
            }
        }

        /// <summary>
        /// Returns the highest score among issues not masked by a resolved worksheet entry. For
        /// example, with scores 5, 8 and 3 where the 8's code id has a resolved entry, the result
        /// is 5.
        /// </summary>
        public static int CalculateRiskScore(List<IssueDetail> securityIssueDetails,
            List<SecurityCCW> securityCCW)
        {
            var issueRiskScores = new List<int>();
            foreach (IssueDetail issueDetail in securityIssueDetails)
            {
                // The predicate requires resolved, so an entry with the same code id that is
                // unresolved is not found. In that case, and when no entry matches, Find returns
                // the default struct, whose resolved is false.
                var mask = securityCCW.Find(x => x.issueCodeId == issueDetail.IssueCodeId && x.resolved);
                if (mask.resolved) continue;
                issueRiskScores.Add(issueDetail.Score);
            }

            // If the input is empty or every issue is masked, Max runs on an empty list and throws
            // InvalidOperationException.
            return issueRiskScores.Max();
        }

        /// <summary>
        /// Returns every input detail in the same order and changes matched details in place. It
        /// sets their mitigation reason and clears strikethrough on selected runs of
        /// AdditionalInformationRuns.
        /// </summary>
        public static List<IssueDetail> HIPAAIssueConsolidation(List<IssueDetail> securityIssueDetails,
            List<SecurityCCW> securityCCW)
        {
            var issues = new List<IssueDetail>();

            foreach (IssueDetail issueDetail in securityIssueDetails)
            {
                // Exists is checked first because Find on a struct list cannot signal a missing
                // match. When there are several entries with the same code id, the first one is
                // used.
                var x = securityCCW.Exists(c => c.issueCodeId == issueDetail.IssueCodeId);
                var ccw = new SecurityCCW();
                if (x)
                    ccw = securityCCW.Find(c => c.issueCodeId == issueDetail.IssueCodeId);

                // A blanket text takes precedence over the resolved flag: the issue is treated as
                // fully mitigated, whether or not the entry is resolved.
                if (x && ccw.blanketText != null)
                {
                    issueDetail.MitigationReason = "See Security Exception Worksheet";

                    var count = 0;
                    // The counter cycles 0, 1, 2. Only runs seen while it is 1 are changed, which
                    // are the runs at index 1, 4, 7 and so on, every third run starting with the
                    // second.
                    foreach (Run r in issueDetail.AdditionalInformationRuns)
                    {
                        if (count == 1)
                        {
                            r.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.False;
                            count++;
                        }
                        else if (count == 2)
                            count = 0;
                        else
                            count++;
                    }

                    issues.Add(issueDetail);
                }
                else if (x && ccw.resolved)
                {
                    issueDetail.MitigationReason = "See Security Exception Worksheet";
                    var count = 0;
                    foreach (Run r in issueDetail.AdditionalInformationRuns)
                    {
                        if (count == 1)
                        {
                            r.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.False;
                            count++;
                        }
                        else if (count == 2)
                            count = 0;
                        else
                            count++;
                    }

                    issues.Add(issueDetail);
                }
                else if (x && !ccw.resolved)
                {
                    issueDetail.MitigationReason = "See Security Exception Worksheet";
                    var count = 0;
                    foreach (Run r in issueDetail.AdditionalInformationRuns)
                    {
                        if (count == 1)
                        {
                            var text = OfficeWordAPIUtil.TextFromRun(r);
                            // The text comparison is exact. A run at a cleared position whose text
                            // has no sub-item, or whose sub-item has no mitigating text, keeps its
                            // strikethrough.
                            var removeStrikethrough = ccw.subItems
                                .Exists(m => (m.subItem.Equals(text)) && m.mitigatesText != null);
                            if (removeStrikethrough)
                                r.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.False;
                            count++;
                        }
                        else if (count == 2)
                            count = 0;
                        else
                            count++;
                    }

                    issues.Add(issueDetail);
                }
                else
                {
                    // Issues with no entry for their code id are added unchanged, with their
                    // mitigation reason left as it was.
                    issues.Add(issueDetail);
                }
            }

            return issues;
        }
    }
}
