/*
 * Builds the cyber liability insurance issue list for an assessment by testing each
 * Issue.CyberInsuranceIssueType value through Issue.HasIssue against the assessment data, surveys,
 * OpenVAS scan and the given network and security issue lists. When a prior issue list is
 * supplied, its matching detail for each type is passed to that check. Found issues then receive
 * compensating-worksheet mitigation and are ordered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Openvas;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Survey.Builders.CyberLiability;
using NetworkAssessment.Reports.Util;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports.Util
{
    public class CyberInsuranceIssueUtil
    {
        public static List<IssueDetail> GetIssueDetails(AssessmentData data, SecurityAssessment sa, List<Survey.Model.Survey> surveys, Survey.Model.Survey issueExceptionWorksheet, OpenVasBuilder openVasScan,
            List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, List<IssueDetail> oldIssueList = null)
        {
            List<IssueDetail> cyberInsuranceList = new List<IssueDetail>();
            List<IssueDetail> inspectedIssueList = new List<IssueDetail>();

            Dictionary<string, string> ccwDictionary = new Dictionary<string, string>();
            // Maps each issue type to its detail from the prior list, so each type's check can
            // find its earlier result by type.
            Dictionary<Issue.CyberInsuranceIssueType, CyberInsuranceIssueDetail> oldIssueDict = new Dictionary<Issue.CyberInsuranceIssueType, CyberInsuranceIssueDetail>();

            if(oldIssueList != null)
            {
                foreach(IssueDetail issueDetail in oldIssueList)
                {
                    if(!(issueDetail is CyberInsuranceIssueDetail))
                        continue;
                    CyberInsuranceIssueDetail cyberInsuranceIssueDetail = (CyberInsuranceIssueDetail)issueDetail;
                    // Non-cyber details were skipped above; if two prior details share a type,
                    // only the first is kept.
                    if(!oldIssueDict.ContainsKey(cyberInsuranceIssueDetail.IssueType))
                    {
                        oldIssueDict.Add(cyberInsuranceIssueDetail.IssueType, cyberInsuranceIssueDetail);
                    }
                }
            }

            // Each enum value gets a fresh detail and is added at most once, so the result holds
            // no more than one entry per value.
            foreach(Issue.CyberInsuranceIssueType issueType in Enum.GetValues(typeof(Issue.CyberInsuranceIssueType)))
            {
                CyberInsuranceIssueDetail issueDetail = new CyberInsuranceIssueDetail();
                issueDetail.IssueType = issueType;
                if(ccwDictionary.ContainsKey(issueDetail.IssueType.ToString()))
                {
                    issueDetail.MitigationReason = ccwDictionary[issueDetail.IssueType.ToString()];
                }

                CyberInsuranceIssueDetail oldIssueDetail = null;

                if (oldIssueDict.ContainsKey(issueDetail.IssueType))
                {
                    oldIssueDetail = oldIssueDict[issueDetail.IssueType];
                }

                if(oldIssueDetail != null)
                {
                    // HasIssue takes the detail by ref, so the object added below is whatever the
                    // variable refers to after the call.
                    bool hasIssue = Issue.HasIssue(ref issueDetail, data, sa, surveys, openVasScan, networkIssues, securityIssues, null, null, oldIssueDetail, true);
                    if(hasIssue)
                        cyberInsuranceList.Add(issueDetail);
                } else
                {
                    bool hasIssue = Issue.HasIssue(ref issueDetail, data, sa, surveys, openVasScan, networkIssues, securityIssues, null, null, null, true);
                    if(hasIssue)
                        cyberInsuranceList.Add(issueDetail);
                }
                

            }

            // Mitigation is applied after detection, so it only touches issues that were found.
            IssueUtil.SetMitigatedIssueDetailListUsingCcw(surveys, ref cyberInsuranceList, CyberLiabilityConstants.TITLE_COMPENSATINGWORKSHEET);
            cyberInsuranceList.Sort(new IssueDetailComparer());
             // Reversing after the sort leaves the list in the opposite of IssueDetailComparer's
             // order.
             cyberInsuranceList.Reverse();

            return cyberInsuranceList;
        }
    }
}
