/*
 * Reports computers from data.SA whose secured screen saver timeout exceeds 900. Each
 * ComputerSecurityAssessment is tested on its own fields with no policy lookup. Names are
 * collected without duplicates before being written to issueDetail.
 */
using NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class ScreenLockoutTooLong : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.SystemConfiguration;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.ScreenLockoutTooLong;
        }

        public override int GetIssueProbability()
        {
            return 65;
        }

        public override int GetIssueScore()
        {
            return 72;
        }

        public override int GetIssueSeverity()
        {
            return 65;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S14", "Screen lock timeout set too high");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S52", "Screen lockout times are a critical security feature that helps protect sensitive information from unauthorized access. If the screen lockout time is set too high, it increases the risk of unauthorized access when an authorized user is away from their computer. To reduce the risk of unauthorized access, it is recommended to set screen lockout times to a reasonable duration (less than 15 minutes) and educate employees on the importance of locking their screen when they step away from their computer.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // PopulateIssueDetail walks data.SA.ComputerList without a null check, so this
            // condition must hold first.
            return data.SA != null;
        }

        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool hasIssue = false;

            List<string> lineItems = new List<string>();

            foreach (ComputerSecurityAssessment computerAssessment in data.SA.ComputerList)
            {
                // Both conditions are required. A computer whose screen saver is not secure is
                // never reported here, however long its timeout. A timeout of exactly 900 passes,
                // while 901 is reported.
                if (computerAssessment.isScreenSaverSecure && computerAssessment.screenSaverTimeout > 900)
                {
                    // Contains keeps each name once even if several assessments share it; each
                    // check scans the whole list.
                    if (!lineItems.Contains(computerAssessment.computerName))
                    {
                        lineItems.Add(computerAssessment.computerName);
                    }
                }
            }

            // No listed computer gives false and leaves issueDetail unchanged.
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
