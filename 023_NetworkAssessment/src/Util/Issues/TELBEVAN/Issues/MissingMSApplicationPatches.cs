/*
 * Holds the fixed description of the missing Microsoft application patches finding: Application
 * category, probability 100, score 90, severity 100 and two texts fetched with _getstring. Neither
 * IsApplicable nor PopulateIssueDetail reads its data argument.
 */
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: Application*/
    public class MissingMSApplicationPatches : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.Application;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.MissingMSApplicationPatches;
        }
        /// <summary>
        /// These constants reach a detail only through SetBaseIssueDetails.
        /// </summary>
        public override int GetIssueProbability() 
        { 
            return 100;
        }
        public override int GetIssueScore() 
        { 
            return 90;
        }
        public override int GetIssueSeverity() 
        { 
            return 100;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S16", "Missing Microsoft Application patches");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S54","Missing Microsoft application patches are a significant security threat, as they often address known security vulnerabilities that can be exploited by attackers to gain unauthorized access or compromise the network. Regularly checking for software updates and applying them promptly is important to reduce the risk of security breaches. Organizations should implement a patch management policy and employee training to ensure timely updates of critical software.");
        }
        public override string GetIssueRecommendation() 
        { 
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // Null data is accepted, because the argument is never read.
            return false;
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            // The flag stays false, so the block below is skipped and issueDetail keeps whatever
            // it held.
            bool isIncluded = false;
            if (isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
            }
            return isIncluded;
        }
    }
}
