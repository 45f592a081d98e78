/*
 * Builds NIST issue lists and antivirus host lists from assessment data and survey worksheets.
 * GetIssueDetails indexes any earlier NIST issues by type and runs Issue.HasIssue once for every
 * NistIssueType value, passing the earlier issue of that type when one exists. It keeps the ones
 * HasIssue reports, applies compensating-control mitigation, and returns them sorted then
 * reversed. GetComputersWithoutAntivirusFromWorksheet reads the table rows of an antivirus
 * worksheet and edits a caller-owned list of host labels in place. The two methods share no state.
 */
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NetworkAssessment.Reports.NIST.Util
{
    public class NistIssueUtil
    {
        /// <summary>
        /// Queries the specified assessment data and gets the issues.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="sa">The sa.</param>
        /// <param name="issueExceptionWorksheet">The issue exception worksheet.</param>
        /// <returns></returns>
        public static List<IssueDetail> GetIssueDetails(AssessmentData data, SecurityAssessment sa, List<NetworkAssessment.Survey.Model.Survey> surveys, NetworkAssessment.Survey.Model.Survey issueExceptionWorksheet, OpenVasBuilder openVasScan, List<IssueDetail> networkIssues, List<IssueDetail> securityIssues, List<IssueDetail> oldIssueList = null)
        {
            List<IssueDetail> issueList = new List<IssueDetail>();
            List<IssueDetail> excpetionIssueList = new List<IssueDetail>();

            Dictionary<string, string> issueExceptionData = new Dictionary<string, string>();
       
            // Earlier NIST issues keyed by type so each new detail can be paired with its
            // predecessor; entries of oldIssueList that are not NistIssueDetail are skipped, and
            // when two share a type the first one seen is kept.
            Dictionary<Issue.NistIssueType, NistIssueDetail> oldIssueListData = new Dictionary<Issue.NistIssueType, NistIssueDetail>();

            if (oldIssueList != null)
            {
                foreach (IssueDetail issueDetail in oldIssueList)
                {
                    if (!(issueDetail is NistIssueDetail))
                    {
                        continue;
                    }
                    NistIssueDetail iSSue = (NistIssueDetail)issueDetail;

                    if (!oldIssueListData.ContainsKey(iSSue.IssueType))
                    {
                        oldIssueListData.Add(iSSue.IssueType, iSSue);
                    }
                }
            }

            // Every NistIssueType value gets a fresh detail, so the result holds at most one entry
            // per type, in enum order until the sort below.
            foreach (Issue.NistIssueType issueType in Enum.GetValues(typeof(Issue.NistIssueType)))
            {
                NistIssueDetail issue = new NistIssueDetail();
                issue.IssueType = issueType;

                if (issueExceptionData.ContainsKey(issue.IssueType.ToString()))
                    issue.MitigationReason = issueExceptionData[issue.IssueType.ToString()];
               
                NistIssueDetail priorIssue = null;

                if (oldIssueListData.ContainsKey(issue.IssueType))
                {
                    priorIssue = oldIssueListData[issue.IssueType];
                }

                // Both calls differ only in the prior-issue argument, the indexed earlier issue or
                // null; the detail is passed by ref so HasIssue can fill or replace it before it
                // is added.
                if (priorIssue != null)
                {
                    bool hasIssue = Issue.HasIssue(ref issue, data, sa,surveys, openVasScan, networkIssues, securityIssues, null, null, priorIssue, true);

                    if (hasIssue)
                        issueList.Add(issue);
                }
                else
                {
                    bool hasIssue = Issue.HasIssue(ref issue, data, sa,surveys, openVasScan, networkIssues, securityIssues, null, null, null, true);

                    if (hasIssue)
                        issueList.Add(issue);
                }
            }
            
            // Runs after every type is checked so mitigation sees the whole list; it looks among
            // the surveys for the worksheet named "Compensating Control Worksheet" and may change
            // issueList through the ref parameter.
            IssueUtil.SetMitigatedIssueDetailListUsingCcw(surveys, ref issueList, "Compensating Control Worksheet");

            // Sorting with IssueDetailComparer and then reversing gives the comparer's order
            // backwards, e.g. a comparer ranking A before B before C yields C, B, A.
            issueList.Sort(new IssueDetailComparer());

            issueList.Reverse();

            return issueList;
        }

        /// <summary>
        /// Nothing is returned; the caller's list is changed in place. A null worksheet, null
        /// categories or null topics leave it unchanged.
        /// </summary>
        public static void GetComputersWithoutAntivirusFromWorksheet(List<string> computersWithoutAntivirus, Survey.Model.Survey antivirusWorksheet)
        {
            List<string> removeAv = new List<string>();

            if (antivirusWorksheet != null)
            {
                if (antivirusWorksheet.Categories != null)
                {
                    foreach (var category in antivirusWorksheet.Categories)
                    {
                        if (category.Topics != null)
                        {
                            foreach (var topic in category.Topics)
                            {
                                if (topic != null)
                                {
                                    //Fill Tables
                                    if (topic.Style == Survey.Util.SurveyHelper.TopicStyle.Table)
                                    {
                                        foreach (var row in topic.Table.Rows)
                                        {
                                            if (row != null)
                                            {
                                                // Rows need at least five cells, read as hostname,
                                                // IP address, MAC, computer type and verification;
                                                // shorter rows are ignored and null cell values
                                                // become empty strings.
                                                if (row.Cells.Count > 4)
                                                {
                                                    string hostname = row.Cells[0].Value?.ToString() ?? "";
                                                    string ipAddress = row.Cells[1].Value?.ToString() ?? "";
                                                    string macAdd = row.Cells[2].Value?.ToString() ?? "";
                                                    string computerType = row.Cells[3].Value?.ToString() ?? "";
                                                    string verificationValue = row.Cells[4].Value?.ToString() ?? "";

                                                    if (!String.IsNullOrEmpty(verificationValue))
                                                    {
                                                        // Exact, case-sensitive match; any other
                                                        // verification text leaves the host untouched.
                                                        if (verificationValue.Equals("Verified Not Present"))
                                                        {
                                                            string[] ipAddressArray = ipAddress.Split(',');
                                                            string ipv4Address = ipAddressArray.Where(s => s.Contains('.')).FirstOrDefault();
                                                            string computerGui = "";
                                                            if (!String.IsNullOrEmpty(ipv4Address))
                                                            {
                                                                computerGui = "Computer: " + hostname + Environment.NewLine + "IP Address: " + ipv4Address;
                                                            }
                                                            else
                                                            {
                                                                computerGui = "Computer: " + hostname + Environment.NewLine + "IP Address: " + ipAddress;
                                                            }
                                                            // The label string is the host's identity, so the
                                                            // same hostname and address are added only once.
                                                            if (!computersWithoutAntivirus.Contains(computerGui))
                                                            {
                                                                computersWithoutAntivirus.Add(computerGui);
                                                            }
                                                        }
                                                        else if (verificationValue.Equals("Verified Present"))
                                                        {
                                                            // Built the same way as above so it can match a
                                                            // label already in the list; a host is marked for
                                                            // removal only if that exact label is present when
                                                            // this row is read, so a present row read before the
                                                            // host's not-present row removes nothing.
                                                            string[] ipAddressArray = ipAddress.Split(',');
                                                            string ipv4Address = ipAddressArray.Where(s => s.Contains('.')).FirstOrDefault();
                                                            string computerGui = "";
                                                            if (!String.IsNullOrEmpty(ipv4Address))
                                                            {
                                                                computerGui = "Computer: " + hostname + Environment.NewLine + "IP Address: " + ipv4Address;
                                                            }
                                                            else
                                                            {
                                                                computerGui = "Computer: " + hostname + Environment.NewLine + "IP Address: " + ipAddress;
                                                            }
                                                            if (computersWithoutAntivirus.Contains(computerGui))
                                                            {
                                                                removeAv.Add(computerGui);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Removals wait until every row is read; List.Remove drops the first equal label,
            // which removes the host entirely since this method never adds a duplicate.
            foreach (string av in removeAv)
            {
                computersWithoutAntivirus.Remove(av);
            }
        }
    }
}
