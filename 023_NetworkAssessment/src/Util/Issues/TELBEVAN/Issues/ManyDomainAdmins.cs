/*
 * Describes the finding for a high number of domain administrators, with fixed scores and texts.
 * PopulateIssueDetail passes the AD data and the constants 10, 30 and 1 to
 * General.TooManyDomainAdmins. It includes the finding when that call returns any element.
 */
using System.Linq;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: SystemConfiguration*/
    public class ManyDomainAdmins : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.ManyDomainAdmins;
        }
        /// <summary>
        /// Probability 65, score 35 and severity 30 are copied to the detail as they are by
        /// SetBaseIssueDetails.
        /// </summary>
        public override int GetIssueProbability() 
        { 
            return 65;
        }
        public override int GetIssueScore() 
        { 
            return 35;
        }
        public override int GetIssueSeverity() 
        { 
            return 30;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S8", "Significantly high number of Domain Administrators");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S46","Having a high number of Domain Administrators is a security threat as each administrator account can make changes to the entire domain, leading to mistakes or malicious activities. Too many Domain Administrators increase the risk of insider threats, so access should be limited to a small group of trusted individuals who require this level of access to perform their job responsibilities. Proper documentation and access monitoring should be maintained, and regular security audits can help identify potential weaknesses.");
        }
        public override string GetIssueRecommendation() 
        { 
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // Returns false whatever data holds, including null, because the argument is never
            // read.
            return false;
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool isIncluded = false;
            // The meaning of 10, 30 and 1 is defined by General.TooManyDomainAdmins; data.AD is
            // passed without a null check here.
            var tooManyDomainAdmins = General.TooManyDomainAdmins(data.AD, 10, 30, 1);
            isIncluded = tooManyDomainAdmins.Any();
            if(isIncluded)
            {
                // Only the shared fields are set; the elements returned by TooManyDomainAdmins are
                // not added to AffectedItems or ComputerIds.
                SetBaseIssueDetails(issueDetail);
            }
            return isIncluded;
        }
    }
}
