/*
 * Reports the computers that the AD scan data returns from
 * GetMaliciousFileDownloadedComputerNames. PopulateIssueDetail rechecks the same conditions as
 * IsApplicable and fetches that list of names. When the list is non-empty, it fills the detail's
 * fixed fields and appends the names.
 */
using System.Collections.Generic;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: EndpointProtection*/
    public class MaliciousFileDownload : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.EndpointProtection;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.MaliciousFileDownload;
        }
        /// <summary>
        /// Probability 100, score 95 and severity 100 place this among the highest-rated findings
        /// in this group; only BrowserPasswords has a higher score, at 97.
        /// </summary>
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
            return _getstring(CATEGORY, "S20", "Verified lack of protection against malicious file download");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S58","We tested system security by downloading a benign, anti-malware test file that should have been blocked by your firewall and/or endpoint protection. This is a security threat because it allows attackers to introduce malware into systems and networks that can compromise system security, introduce ransomware, steal sensitive information, modify or delete files, or use the system as a gateway to launch further attacks. To mitigate the risk of security breaches, organizations should implement effective security measures, including using up-to-date firewalls and antivirus software.");
        }
        public override string GetIssueRecommendation() 
        { 
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            return data.AD != null && data.AD.HasTELBEVANScans();
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool isIncluded = false;
            
            List<string> malwareDownloadedList = new List<string>();
            
            // The three nested checks mirror IsApplicable. Calling this method directly with null
            // data, null AD or no scans returns false and leaves the detail unchanged.
            if (data != null)
            {
                if (data.AD != null)
                {
                    if (data.AD.HasTELBEVANScans())
                    {
                        malwareDownloadedList = data.AD.GetMaliciousFileDownloadedComputerNames();
                        // An empty list keeps isIncluded false, so nothing below is written.
                        if (malwareDownloadedList.Count > 0)
                        {
                            isIncluded = true;
                        }
                    }
                }
            }
            
            if(isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
                // Names are appended as returned, with no deduplication here.
                AddItemsToIssueDetail(issueDetail, malwareDownloadedList);                
            }
            
            return isIncluded;
        }
    }
}
