/*
 * Reports the browser-password finding. When the AD data has scans, PopulateIssueDetail asks it
 * for crackable browser usernames. If it gets any, SetBaseIssueDetails copies this class's fixed
 * category, type, scores and texts onto the detail, and the strings are then appended as affected
 * items. The boolean it returns says whether the finding goes into the report.
 */
using System.Linq;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.IL8N.IL8NHelper;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: SensitiveData*/
    public class BrowserPasswords : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SensitiveData;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.BrowserPasswords;
        }
        /// <summary>
        /// Probability, score and severity are constants here. SetBaseIssueDetails copies them onto
        /// the detail unchanged, so changing one changes every detail produced for this finding.
        /// </summary>
        public override int GetIssueProbability() 
        { 
            return 100;
        }
        public override int GetIssueScore() 
        {
            return 97;
        }
        public override int GetIssueSeverity() 
        { 
            return 100;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S29", "Able to crack passwords found in browser");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S76","The ability to crack passwords found in a browser can become a security risk as it can be used by an attacker to obtain passwords and gain access to sensitive accounts. Password cracking tools are readily available and easy to use. To minimize risk, users should avoid storing credentials in browsers.");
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
            
            // The strings go onto the detail exactly as they come back, with no Distinct, so a
            // repeated name stays repeated in AffectedItems.
            var foundBrowserPasswords = data.AD.GetCrackableBrowserUsernames();
            isIncluded = foundBrowserPasswords.Any();
            if(isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, foundBrowserPasswords);
            }
            
            return isIncluded;
        }
    }
}
