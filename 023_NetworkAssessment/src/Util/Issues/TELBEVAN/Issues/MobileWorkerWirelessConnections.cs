/*
 * Flags computers whose wireless scans hold more than ten connected-event entries. IsApplicable
 * requires scans with connected events. PopulateIssueDetail counts each scan's entries and gathers
 * the qualifying computer names into a set. When any are found, it writes the fixed fields and
 * appends the names.
 */
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.IL8N.IL8NHelper;
using static NetworkAssessment.Util.Issues.TELBEVAN.TELBEVANIssueUtil;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    /* Category: UserBehavior*/
    public class MobileWorkerWirelessConnections : TELBEVANIssue
    {

        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.UserBehavior;
        }
        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.MobileWorkerWirelessConnections;
        }
        /// <summary>
        /// Probability 65, score 60 and severity 65 are fixed and do not scale with the number of
        /// entries found.
        /// </summary>
        public override int GetIssueProbability() 
        { 
            return 65;
        }
        public override int GetIssueScore() 
        { 
            return 60;
        }
        public override int GetIssueSeverity() 
        { 
            return 65;
        }
        public override string GetIssueTitle() 
        { 
            return _getstring(CATEGORY, "S34", "Potential mobile worker connection to significant number of wireless connections");
        }
        public override string GetIssueText() 
        { 
            return _getstring(CATEGORY, "S81","Mobile workers connected to many wireless connections may pose a security problem because each wireless network may have different security protocols, leading to difficulties in ensuring all connections are secure. Connecting to unknown or untrusted wireless networks increases the vulnerability to attacks such as man-in-the-middle attacks and increases the attack surface. Mobile workers should be aware of the risks, use secure wireless connections, take steps to protect sensitive data transmitted over wireless networks, and regularly update devices with security patches.");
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
            
            // The set keeps one name per computer when several scans belong to the same computer.
            HashSet<string> computersWithManyConnections = new System.Collections.Generic.HashSet<string>();
            foreach (WifiScan ws in data.WifiScans)
            {
                // The threshold is strict: a scan with exactly 10 entries is not flagged, while
                // one with 11 is. Each scan is judged alone, so two scans of 6 entries for the
                // same computer do not add up.
                if (ws.ssidConnectedEventEntries.Count > 10)
                {
                    computersWithManyConnections.Add(ws.computer);
                }
            }
            
            isIncluded = computersWithManyConnections.Any();
            if(isIncluded)
            {
                SetBaseIssueDetails(issueDetail);
                // Only names are appended; no computer ids are recorded for this finding.
                AddItemsToIssueDetail(issueDetail, computersWithManyConnections);
            }
            
            return isIncluded;
        }
    }
}
