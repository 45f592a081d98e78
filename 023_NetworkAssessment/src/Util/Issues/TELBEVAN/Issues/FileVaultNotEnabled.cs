/*
 * Describes the FileVault finding in the Encryption category: its type, constant scores and the
 * two texts fetched with _getstring, which SetBaseIssueDetails would copy onto a detail. Neither
 * IsApplicable nor PopulateIssueDetail reads its data argument.
 */
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: Encryption*/
    public class FileVaultNotEnabled : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.Encryption;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.FileVaultNotEnabled;
        }
        /// <summary>
        /// Probability 100 and severity 100 with score 90; these reach a detail only through
        /// SetBaseIssueDetails.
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
            return _getstring(CATEGORY, "S27", "File Vault not enabled on macOS computer");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S74","FileVault is a built-in encryption feature in macOS that helps protect data on a computer's hard drive from unauthorized access. Not enabling FileVault can become a security risk because if a computer is lost or stolen, an attacker could potentially access sensitive data on the hard drive. Enabling FileVault helps protect sensitive data on the hard drive, reducing the risk of security incidents.");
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
            // The flag starts false and nothing sets it, so the block below is skipped and
            // issueDetail keeps whatever it held when passed in.
            bool isIncluded = false;
            if (isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
            }
            return isIncluded;
        }
    }
}
