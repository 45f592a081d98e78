/*
 * Flags computers whose wireless scans record a connection using an open or WEP authentication
 * algorithm. IsApplicable requires scans with connected events. PopulateIssueDetail then walks
 * each scan's connected-event entries, stops at the first weak one, and adds that scan's computer
 * name to a set. If the set is non-empty, the detail receives the fixed fields and the names.
 */
using System.Linq;
using static NetworkAssessment.IL8N.IL8NHelper;
using static NetworkAssessment.Util.Issues.TELBEVAN.TELBEVANIssueUtil;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: UserBehavior*/
    public class InsecureWirelessConnected : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.UserBehavior;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.InsecureWirelessConnected;
        }
        /// <summary>
        /// These constants are copied to the detail by SetBaseIssueDetails; they do not depend on
        /// how many computers were found.
        /// </summary>
        public override int GetIssueProbability() 
        { 
            return 30;
        }
        public override int GetIssueScore() 
        { 
            return 50;
        }
        public override int GetIssueSeverity() 
        { 
            return 30;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S33", "Connection to Insecure Wireless detected");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S80","Evidence was found of connection to insecure wireless networks. A connection to an insecure wireless network refers to a connection that does not use proper security protocols, such as WPA2, that encrypt wireless traffic to protect against eavesdropping, interception, and unauthorized access. An insecure wireless network can be exploited by attackers to intercept sensitive data, gain unauthorized access to systems, and launch other network-based attacks. It is important to always connect to secure wireless networks, and to avoid connecting to unsecured networks, particularly in public places such as coffee shops or airports.");
        }
        public override string GetIssueRecommendation() 
        { 
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            return data.WifiScans != null && WifiScansHasConnectedEvents(data.WifiScans);
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool isIncluded = false;
            
            // A set, so a computer covered by several scans is listed once.
            System.Collections.Generic.HashSet<string> affectedComputerNames = new System.Collections.Generic.HashSet<string>();
            foreach(var ws in data.WifiScans)
            {
                foreach(WifiConnectedEventEntry cee in ws.ssidConnectedEventEntries.Values)
                {
                    // Lowercasing makes the comparison case-insensitive, so values such as Open or
                    // WEP also match. Any other string is not flagged.
                    var authAlgo = cee.AuthenticationAlgorithm.ToLower();
                    if(authAlgo == "open" || authAlgo == "wep")
                    {
                        affectedComputerNames.Add(ws.computer);
                        // One weak entry is enough to flag the computer, so the rest of this
                        // scan's entries are skipped. The outer loop still moves on to the next
                        // scan.
                        break;
                    }
                }
            }
            
            isIncluded = affectedComputerNames.Any();
            if(isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, affectedComputerNames);
            }
            
            return isIncluded;
        }
    }
}
