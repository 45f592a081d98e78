/*
 * Raises a network-vulnerability issue when the security assessment data yields any protocols from
 * its control-port list. IsApplicable only checks that security assessment data (data.SA) exists.
 * PopulateIssueDetail then reads the protocol list, and only when the list is non-empty does it
 * fill issueDetail with the base details plus one item per protocol. The boolean result tells the
 * caller whether the issue was found. Title and text are looked up by key through IL8NHelper, with
 * the English strings here passed as fallbacks. Probability, severity and score are fixed values
 * for this issue type.
 */
using NetworkAssessment.IL8N;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Util.Issues.TELBEVAN.Issues
{
    public class UnrestrictedSystemControlPorts : TELBEVANIssue
    {
        public override TELBEVANIssueUtil.Category GetIssueCategory()
        {
            return TELBEVANIssueUtil.Category.NetworkVulnerability;
        }

        public override Issue.TELBEVANIssueType GetIssueType()
        {
            return Issue.TELBEVANIssueType.UnrestrictedSystemControlPorts;
        }

        public override int GetIssueProbability()
        {
            return 30;
        }

        public override int GetIssueScore()
        {
            return 45;
        }

        public override int GetIssueSeverity()
        {
            return 30;
        }

        public override string GetIssueTitle()
        {
            return IL8NHelper._getstring(CATEGORY, "S31", "Unrestricted System Control Protocols in Use");
        }

        public override string GetIssueText()
        {
            return IL8NHelper._getstring(CATEGORY, "S78", "During security testing, we were able to connect to unknown servers and send data via system control protocols. Unrestricted system control protocols are communication protocols that allow users to control or manage systems and devices without proper access control or monitoring. These protocols can include remote access protocols such as Telnet, SSH, and Remote Desktop, as well as system management protocols such as SNMP, WMI, and WinRM. If these protocols are left unrestricted and unmonitored, they can be exploited by attackers to gain unauthorized access to systems, execute malicious code, modify system settings, or disrupt system availability. It is important to limit the use of these protocols to authorized users and to implement access control and monitoring measures to reduce the risk of security incidents.");
        }

        public override string GetIssueRecommendation()
        {
            return "Issue Recommendation To Be Specified";
        }
        public override bool IsApplicable(TELBEVANIssueUtil.DataCollection data)
        {
            // PopulateIssueDetail dereferences data.SA with no check of its own, so IsApplicable
            // has to return true before it is called.
            bool isApplicable = data.SA != null;
            return isApplicable;
        }
        public override bool PopulateIssueDetail(TELBEVANIssueDetail issueDetail, TELBEVANIssueUtil.DataCollection data)
        {
            bool contains = false;
            List<String> protocolsFromControlPortList = data.SA.GetProtocolsFromControlPortList();
            contains = protocolsFromControlPortList.Any();

            // Base details are set only when a protocol was found, so with an empty list
            // issueDetail is left untouched and false is returned.
            if (contains)
            {
                SetBaseIssueDetails(issueDetail);
                AddItemsToIssueDetail(issueDetail, protocolsFromControlPortList);
            }

            return contains;
        }
    }
}
