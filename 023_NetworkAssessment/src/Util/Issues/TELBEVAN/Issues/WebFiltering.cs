/*
 * Raises a web-filtering issue for computers whose URL tests reached at least one site in every
 * category tested. For each assessed computer with any URL results, it takes the distinct
 * categories. If any category has no URL with gotConnected set, the computer is not listed.
 * Otherwise its name is added. The base details and names are written only when at least one
 * computer is listed, and IsApplicable requires data.SA, which the loop reads unchecked.
 */
using NetworkAssessment.IL8N;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class WebFiltering : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.NetworkVulnerability;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.WebFiltering;
        }

        public override int GetIssueProbability()
        {
            return 65;
        }

        public override int GetIssueScore()
        {
            return 62;
        }

        public override int GetIssueSeverity()
        {
            return 65;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S32", "Lack of web filtering");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S79", "During security testing, we were able access potential and known malicious sites without restriction indicating a lack of web filtering. Web filtering is a technique used to restrict or control access to websites or web content based on predefined criteria. It involves using software or hardware-based tools to analyze web traffic and either block or allow access to websites based on criteria such as content type, URL category, user identity, and time of day. Web filtering can be used to enforce corporate policies, comply with legal or regulatory requirements, and protect against web-based threats such as malware and phishing attacks.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }

        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            return data.SA != null;
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool contains = false;

            List<string> list = new List<string>();

            foreach (ComputerSecurityAssessment computerSecurityAssessment in data.SA.ComputerList)
            {
                // Computers with no URL results are skipped entirely and never listed.
                if (computerSecurityAssessment.urlList.Any())
                {
                    // Distinct categories let each category be judged once, however many URLs it
                    // holds.
                    IEnumerable<string> enumerable = computerSecurityAssessment.urlList.Select((Url url) => url.category).Distinct();
                    bool flag = false;
                    foreach (string category in enumerable)
                    {
                        // A category is passed when at least one of its URLs connected. For
                        // example, malware with one connected URL passes, while phishing with none
                        // sets flag and stops the scan early.
                        bool flag2 = computerSecurityAssessment.urlList.Any((Url url) => url.category == category && url.gotConnected);
                        if (!flag2)
                        {
                            flag = true;
                            break;
                        }
                    }
                    // flag stays false only when every category had a connection, and only then is
                    // the computer named as lacking filtering.
                    if (!flag)
                    {
                        list.Add(computerSecurityAssessment.computerName);
                    }
                }
            }

            contains = list.Any();

            if (contains)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, list);
            }

            return contains;
        }
    }
}
