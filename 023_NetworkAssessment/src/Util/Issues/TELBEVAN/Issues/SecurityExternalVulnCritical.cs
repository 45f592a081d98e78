/*
 * Reports each scanned test result with high-severity findings across the external scans held by
 * data.openVasBuilder. Scans are read through OpenVas7Builder.GetScans and filtered by their high
 * issue total. Every result with a nonzero high count becomes one line naming the test, its CVSS
 * and the scan IP.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Openvas;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class SecurityExternalVulnCritical : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.ExternalThreat;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.SecurityExternalVulCritical;
        }

        public override int GetIssueProbability()
        {
            return 100;
        }

        public override int GetIssueScore()
        {
            return 95;
        }

        public override int GetIssueSeverity()
        {
            return 100;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S37", "Critical External Vulnerabilities Detected");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S84", "An External Vulnerability Scan of your company's firewall and potentially other public-facing IPs found one or more Critical Vulnerabilities that can be exploited by external attackers to gain unauthorized access to systems or data. Critical external vulnerabilities pose a significant risk to organizations and can result in severe consequences such as data breaches, financial losses, or reputational damage. Prompt identification and remediation of these vulnerabilities is critical to minimize risk exposure.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // Only the builder's presence is tested here; whether it holds scans is checked in
            // PopulateIssueDetail.
            return data.openVasBuilder != null;
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool hasIssue = false;
            List<string> lineItems = new List<string>();

            // When HasScans is false, lineItems stays empty and the method returns false.
            if (data.openVasBuilder != null && data.openVasBuilder.HasScans())
            {
                // The cast requires the builder to be an OpenVas7Builder; any other type throws
                // InvalidCastException here.
                List<OpenVas7Scan> scanInfo = ((OpenVas7Builder)data.openVasBuilder).GetScans();

                foreach (OpenVas7Scan scan in scanInfo)
                {
                    // The scan-wide high total skips scans without high findings before their nvt
                    // lists are walked.
                    if (scan.totalIssuesHigh > 0)
                    {
                        foreach (OpenVas7Nvt nvt in scan.nvtList)
                        {
                            // A line reads "Name: <nvtName> / CVSS: <highestCvss> / IP: <scan
                            // ip>". The same test found on two scans yields two lines.
                            if (nvt.issuesHigh > 0)
                                lineItems.Add("Name: " + nvt.nvtName + " / CVSS: " + nvt.highestCvss + " / IP: " + scan.ip);
                        }
                    }
                }
            }

            // Any line at all makes the issue hold and fills issueDetail.
            hasIssue = lineItems.Any();
            if (hasIssue)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, lineItems);
            }

            return hasIssue;
        }
    }
}
