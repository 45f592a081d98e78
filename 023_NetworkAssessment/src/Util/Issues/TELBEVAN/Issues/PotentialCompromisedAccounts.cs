/*
 * Reports account credentials found by dark web collection, with each line reformatted so the
 * password part is shortened. IsApplicable only asks whether dark web result tables exist.
 * PopulateIssueDetail loads lines only when HasDwidOrIdAgentTable is true, so an applicable issue
 * can still come back empty. Every loaded line passes through ReformatItem before it reaches
 * issueDetail.
 */
using NetworkAssessment.IL8N;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class PotentialCompromisedAccounts : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.ExternalThreat;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.AccountCredentialsPotentiallyCompromised;
        }

        public override int GetIssueProbability()
        {
            return 100;
        }

        public override int GetIssueScore()
        {
            return 100;
        }

        public override int GetIssueSeverity()
        {
            return 100;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S36", "Potential compromised account credentials");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S83", "Compromised account credentials are user account details that have been found during a Dark Web scan. Attackers can use these credentials to access user accounts and perform malicious activities such as stealing data, modifying system settings, or launching further attacks. To mitigate this threat, passwords should be changed using strong, unique passwords, multi-factor authentication should be enabled, and suspicious account activity should be regularly monitored.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            bool isApplicable = false;
            
            // Null data or a null data.AD makes the issue inapplicable instead of throwing.
            if (data != null)
            {
                if (data.AD != null)
                {
                    // only display this issue when we have collected dark web results
                    bool bDwidTablePresent = data.AD.HasDwidTable();
                    bool bDwcCarnscTablePresent = data.AD.HasDarkWebForTelbevanNoSubscriptionCollectionDetailsTableOrHasDarkWebForTelbevanTableNonErrorValues();

                    // Either table check alone is enough.
                    if (bDwidTablePresent || bDwcCarnscTablePresent)
                    {
                        isApplicable = true;
                    }
                }
            }

            return isApplicable;
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool hasIssue = false;

            List<string> lineItems = new List<string>();
            
            // This table check differs from the ones in IsApplicable. When it fails, lineItems
            // stays empty and false is returned.
            if (data.AD.HasDwidOrIdAgentTable())
            {
                // load the dark web id results
                lineItems = DarkWebNA.GetCompromisedPasswordsIssueSamCmmcTelbevanLineItems(data.AD);
            }

            hasIssue = lineItems.Any();
            if (hasIssue)
            {
                SetBaseIssueDetails(issueDetail);
                // Each stored item is the ReformatItem form of a loaded line, not the raw line.
                AddItemsToIssueDetail(issueDetail, lineItems.Select(ReformatItem));
            }

            return hasIssue;
        }

        /// <summary>
        /// Splits a line at the localized password marker and rebuilds it as the prefix, then "
        /// pwd: ", then the masked password. For example, "acct1   password: ab*******" becomes
        /// "acct1 pwd: ab****".
        /// </summary>
        private static string ReformatItem(string dwidLine)
        {
            string sColNameForPassword = IL8NHelper._getstring("Issue", "S892", "   password: ");
            string[] cols = dwidLine.Split(new string[] { sColNameForPassword }, System.StringSplitOptions.None);
            // Without the marker, the whole trimmed line becomes the prefix and the password part
            // is empty, so the result ends in " pwd: ". Text after a second marker is dropped.
            string sUpToPassword = cols.Length > 0 ? cols[0].Trim() : "";
            string sPasswordHidden = cols.Length > 1 ? cols[1].Trim() : "";

            // shorten runs of five or more asterisks to four
            sPasswordHidden = Regex.Replace(sPasswordHidden, @"\*{5,}", "****");

            return sUpToPassword + " pwd: " + sPasswordHidden;
        }
    }
}
