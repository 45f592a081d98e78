/*
 * Reports computers whose operating system the AD data returns from
 * GetComputersWithOsExtendedSupport. PopulateIssueDetail copies that result into a list and
 * includes the finding when the list has any computer. It then records each computer's id and name
 * through AddComputerToIssueDetail.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: SystemConfiguration*/
    public class OSExtendedSupport : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.OSExtendedSupport;
        }
        /// <summary>
        /// At probability 30, score 20 and severity 30, this has the lowest score in this group;
        /// the values go to the detail through SetBaseIssueDetails.
        /// </summary>
        public override int GetIssueProbability() 
        { 
            return 30;
        }
        public override int GetIssueScore() 
        { 
            return 20;
        }
        public override int GetIssueSeverity() 
        { 
            return 30;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S9", "Operating System in Extended Support");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S47", "An operating system in extended support is a security threat as it is approaching its End of Life. When an operating system reaches End of Life, it no longer receives regular security updates, making it vulnerable to known and unknown security vulnerabilities. It may also not be compatible with the latest security technologies, increasing the risk of security breaches. Upgrading to a newer, supported version of the operating system is highly recommended.");
        }
        public override string GetIssueRecommendation()         
        { 
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // Only AD must exist; PopulateIssueDetail relies on this and reads data.AD without
            // checking it.
            return data.AD != null;  
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool isIncluded = false;
            
            var computersInExtendedOSSupport = new List<Computer>();
            // Copying into a List lets Any and the later loop work on one materialized collection.
            // No filter or deduplication is applied, so a computer returned twice is recorded
            // twice.
            computersInExtendedOSSupport.AddRange(data.AD.GetComputersWithOsExtendedSupport());
            isIncluded = computersInExtendedOSSupport.Any();
            if (isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
                AddComputerToIssueDetail(issueDetail, computersInExtendedOSSupport);
            }
            return isIncluded;
        }
    }
}
