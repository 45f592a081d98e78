/*
 * Builds a PCI compensating-controls worksheet as a new Survey. It draws on earlier questionnaire
 * surveys, assessment-database records, security-policy rows and OpenVAS scan results, looking for
 * requirements that were not met. Generate is the entry point: it calls one Get...Category builder
 * per requirement, and each builder returns a fresh Category whose topics ask the reviewer to
 * describe compensating controls for one finding. Most topics carry Tags naming the asset, user,
 * port or setting behind the finding, so answers can be tied back to the source data. Categories
 * that found nothing are dropped, and the order of calls in Generate is the order the worksheet
 * shows.
 */
using System;
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using System.Text;
using Utility;
using NetworkAssessment.Openvas.OpenVas7;
using NLog;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Security.SQLite.Data;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.PCI
{
    using Survey = NetworkAssessment.Survey.Model.Survey;

    /// <summary>
    /// Has no fields and every member is static, so calls share nothing but the objects passed in.
    /// Each builder creates its own Category and Topic objects, which Generate then collects.
    /// </summary>
    public class CompensatingControlsWorksheetBuilder
    {
        /// <summary>
        /// Returns the 1.1.4 category. It holds two mandatory free-form topics only when the
        /// pre-questionnaire's FW_REQ choice reads NO in any letter case; otherwise the category
        /// comes back empty and AddCategory later drops it.
        /// </summary>
        private static Category GetFirewallCategory(List<Survey> surveys)
        {
            Category firewallCategory1 = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirement 1.1.4",
                Id = "ccw1_1_4",
                Instructions =
                    "Requirements for a firewall at each Internet connection and between any demilitarized zone (DMZ) and the internal network zone."
            };
            // Only the first survey with the pre-questionnaire title is consulted; when there is
            // none, the category stays empty.
            Survey preSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            if (preSurvey != null)
            {
                string response = SurveyHelper.GetSelectedChoiceForTopicWithId(preSurvey, "FW_REQ");
                // The selected choice is upper-cased without a null check, so the helper must
                // return a string here or this line throws. "No", "no" and "NO" all match, while
                // "N" or "Not sure" do not.
                if (response.ToUpper() == "NO")
                {
                    var firewallCategoryTopic1 = new Topic
                    {
                        Enabled = true,
                        Id = "CCW_1_1_4",
                        Name =
                            "One or more Internet connections are not secured as required to protect the Cardholder Data Environment from malicious attacks.",
                        Instructions =
                            "Describe any compensating controls to mitigate this issue.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    var firewallCategoryTopic2 = new Topic
                    {
                        Enabled = true,
                        Id = "CCW_1_1_4b",
                        Name =
                            "The current network diagram is not consistent with the firewall configuration standards.",
                        Instructions =
                            "Describe any compensating controls to mitigate this issue.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    firewallCategoryTopic1.IsMandatory = true;
                    firewallCategoryTopic2.IsMandatory = true;
                    // Both topics are added together, so a NO answer always produces the pair;
                    // there is no way to get only one of them from this check.
                    firewallCategory1.Topics.Add(firewallCategoryTopic1);
                    firewallCategory1.Topics.Add(firewallCategoryTopic2);
                }
            }
            return firewallCategory1;
        }

        /// <summary>
        /// Searches the verification survey's CDEFWCFG-STATEFUL topics, follow-up topics included,
        /// and emits at most one 1.3.6 topic. The loop breaks on the first NO answer, so further NO
        /// answers for other devices add nothing more.
        /// </summary>
        private static Category GetStatefulCategory(List<Survey> surveys)
        {
            Category statefulCategory = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirement 1.3.6",
                Id = "ccw1_3_6",
                Instructions = "Restrict inbound and outbound traffic to that which is necessary for the cardholder data environment, and specifically deny all other traffic."
            };
            Survey verifySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            if (verifySurvey != null)
            {
                foreach (Topic t in SurveyHelper.GetTopicOrFollowupTopicWithId(verifySurvey, "CDEFWCFG-STATEFUL"))
                {
                    // Unanswered topics are skipped rather than counted as failures, unlike the
                    // change-detection checks, where an empty response counts as a missing
                    // control.
                    if (t.Response != null)
                    {
                        if (t.Response.ToUpper() == "NO")
                        {
                            var statefulCategoryTopic = new Topic
                            {
                                Enabled = true,
                                Id = "CCW_1_3_6",
                                IsMandatory = true,
                                Name =
                                    "One or more router and/or firewall configurations have been identified as allowing connections without performing stateful packet inspections necessary to deter malicious traffic.",
                                Instructions = "Describe any compensating controls to mitigate this issue.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            // The new topic takes the tags of the topic that was answered NO,
                            // which points the finding back at the device that failed the check.
                            statefulCategoryTopic.Tags = t.Tags;
                            statefulCategory.Topics.Add(statefulCategoryTopic);
                            break;
                        }
                    }
                }
            }
            return statefulCategory;
        }

        /// <summary>
        /// Handles each CDEFWCFG topic answered YES by reading the first choice's first two
        /// follow-up topics. Index 0 is the explicit deny-outbound question and index 1 the
        /// deny-inbound question. Each of these answered NO, with at least one tag, adds a
        /// mandatory topic named after its first tag, so one firewall can yield both an _a and a _b
        /// topic.
        /// </summary>
        private static Category GetInboundOutboundTrafficCategory(List<Survey> surveys)
        {
            Category inboundOutboundTrafficCategory = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirement 1.2.1",
                Id = "ccw1_2_1",
                Instructions = "Restrict inbound and outbound traffic to that which is necessary for the cardholder data environment, and specifically deny all other traffic."
            };
            Survey verifySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            if (verifySurvey != null)
            {
                foreach (Topic t in SurveyHelper.GetTopicWithId(verifySurvey, "CDEFWCFG"))
                {
                    // t.Response is upper-cased without a null check, so every CDEFWCFG topic
                    // returned by the helper must carry a response by the time this runs.
                    if (t.Response.ToUpper() == "YES")
                    {
                        // The indexing needs the YES topic to have at least one choice with at
                        // least two follow-up topics. With fewer, the list indexer throws
                        // ArgumentOutOfRangeException, and nothing in this method catches it.
                        Topic t2 = t.Choices[0].FollowUpTopics[0];
                        Topic t3 =t.Choices[0].FollowUpTopics[1];
                        if (t2.Response != null && t2.Response.ToUpper() == "NO" && t2.Tags.Count > 0)
                        {
                            // The first tag is used as the firewall model label. For example, a
                            // tag "Model X" yields the name "Model X - Missing Explicit Deny
                            // Outbound Rule".
                            string firewallModel = t2.Tags[0];
                            var topic = new Topic
                            {
                                Enabled = true,
                                Id = "CCW_1_2_1_a",
                                IsMandatory = true,
                                Name = firewallModel + " - Missing Explicit Deny Outbound Rule",
                                Instructions =
                                    "Describe any compensating controls to mitigate this issue.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            // Only the model string becomes the new topic's tag; the rest of the
                            // follow-up topic's tag list is not carried over.
                            topic.Tags = new List<string> { firewallModel };
                            inboundOutboundTrafficCategory.Topics.Add(topic);
                        }

                        // Tested independently of the outbound follow-up, so a device missing both
                        // rules gets two topics with different Ids.
                        if (t3.Response != null && t3.Response.ToUpper() == "NO" && t3.Tags.Count > 0)
                        {
                            string firewallModel = t3.Tags[0];
                            var topic = new Topic
                            {
                                Enabled = true,
                                Id = "CCW_1_2_1_b",
                                IsMandatory = true,
                                Name = firewallModel + " - Missing Explicit Deny Inbound Rule",
                                Instructions =
                                    "Describe any compensating controls to mitigate this issue.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            topic.Tags = new List<string> { firewallModel };
                            inboundOutboundTrafficCategory.Topics.Add(topic);
                        }
                    }
                }
            }
            return inboundOutboundTrafficCategory;
        }

        /// <summary>
        /// Maps "port / PROTOCOL" strings to display names for the outbound-traffic topics. Keys
        /// must keep exactly this spacing and upper case, because
        /// GetUnauthorizedOutboundTrafficCategory looks them up with the same strings it passes to
        /// GetComputersWithListeningPort. A new dictionary is built on every call, so a caller may
        /// change its copy freely. Adding a duplicate key here would make Dictionary.Add throw
        /// ArgumentException on every call.
        /// </summary>
        public static Dictionary<string, string> GetProtocolCommonNames()
        {
            var dict = new Dictionary<string, string>();
            dict.Add("21 / TCP", "FTP");
            dict.Add("25 / TCP", "SMTP");
            dict.Add("53 / TCP", "DNS");
            dict.Add("69 / UDP", "Trivial File Transfer Protocol (TFTP)");
            dict.Add("80 / TCP", "HTTP");
            dict.Add("123 / TCP", "NTP");
            // Ports 135 to 139 appear once for TCP and once for UDP, because the protocol is part
            // of the key and each pair is looked up separately.
            dict.Add("135 / TCP", "MS RPC");
            dict.Add("135 / UDP", "MS RPC");
            dict.Add("137 / TCP", "NetBIOS/IP");
            dict.Add("137 / UDP", "NetBIOS/IP");
            dict.Add("138 / TCP", "NetBIOS/IP");
            dict.Add("138 / UDP", "NetBIOS/IP");
            dict.Add("139 / TCP", "NetBIOS/IP");
            dict.Add("139 / UDP", "NetBIOS/IP");
            dict.Add("161 / UDP", "Simple Network Management Protocol (SNMP)");
            dict.Add("162 / UDP", "Simple Network Management Protocol (SNMP)");
            dict.Add("443 / TCP", "HTTPS");
            dict.Add("445 / TCP", "SMB/IP");
            dict.Add("514 / UDP", "Syslog");
            dict.Add("6660 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6661 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6662 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6663 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6664 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6665 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6666 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6667 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6668 / TCP", "Internet Relay Chat (IRC)");
            dict.Add("6669 / TCP", "Internet Relay Chat (IRC)");
            return dict;
        }

        /// <summary>
        /// Produces three kinds of topics. There is one SYSLEAK topic per NetBIOS, SMB or IRC port
        /// on which any computer listens, and one SYSMGMT topic per TFTP, SNMP or syslog port in
        /// use. A single WEB topic is added when any tested URL connected. Topics of one kind share
        /// an Id and differ only by name and by their port tag.
        /// </summary>
        private static Category GetUnauthorizedOutboundTrafficCategory(SecurityAssessment sa)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirement 1.3.4",
                Id = "ccw1_3_5",
                Instructions = "Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet."
            };
            // Every port in both lists below has an entry in this table, so with the current lists
            // the empty-name fallback after a failed lookup is not reached.
            Dictionary<string, string> dict = GetProtocolCommonNames();
            // First pass: ports whose presence on any computer yields an "allowed outbound" topic.
            List<string> endpointAttackVectors = new List<string>();
            endpointAttackVectors.Add("135 / TCP");
            endpointAttackVectors.Add("135 / UDP");
            endpointAttackVectors.Add("137 / TCP");
            endpointAttackVectors.Add("137 / UDP");
            endpointAttackVectors.Add("138 / TCP");
            endpointAttackVectors.Add("138 / UDP");
            endpointAttackVectors.Add("139 / TCP");
            endpointAttackVectors.Add("139 / UDP");
            endpointAttackVectors.Add("445 / TCP");
            endpointAttackVectors.Add("6660 / TCP");
            endpointAttackVectors.Add("6661 / TCP");
            endpointAttackVectors.Add("6662 / TCP");
            endpointAttackVectors.Add("6663 / TCP");
            endpointAttackVectors.Add("6664 / TCP");
            endpointAttackVectors.Add("6665 / TCP");
            endpointAttackVectors.Add("6666 / TCP");
            endpointAttackVectors.Add("6667 / TCP");
            endpointAttackVectors.Add("6668 / TCP");
            endpointAttackVectors.Add("6669 / TCP");
            foreach (string p in endpointAttackVectors)
            {
                // The port string is passed exactly as listed, such as "445 / TCP". Only whether
                // the count is above zero matters; which computers matched is not recorded in the
                // topic.
                List<ComputerSecurityAssessment> computerList = sa.GetComputersWithListeningPort(p);
                if (computerList.Count > 0)
                {
                    // Stays empty if the lookup throws KeyNotFoundException. That gives a name
                    // with a leading space, such as " (9999 / TCP) allowed outbound".
                    string serviceName = "";
                    try
                    {
                        serviceName = dict[p];
                    }
                    catch (Exception e)
                    {
                    }
                    var topic = new Topic
                    {
                        Enabled = true,
                        Id = "CCW_1_3_5_SYSLEAK",
                        IsMandatory = true,
                        Name = serviceName + " (" + p + ") allowed outbound",
                        Instructions = "Describe any compensating controls to mitigate this issue.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    // The port string is the topic's only tag, so an answer can be matched back to
                    // the port it covers.
                    topic.Tags = new List<string> { p ?? "" };
                    category.Topics.Add(topic);
                }
            }
            // The same list object is reused for the management ports. Clearing it first stops the
            // first pass's ports from being checked a second time under the SYSMGMT Id.
            endpointAttackVectors.Clear();
            endpointAttackVectors.Add("69 / UDP");
            endpointAttackVectors.Add("161 / UDP");
            endpointAttackVectors.Add("162 / UDP");
            endpointAttackVectors.Add("514 / UDP");
            foreach (string p in endpointAttackVectors)
            {
                List<ComputerSecurityAssessment> computerList = sa.GetComputersWithListeningPort(p);
                if (computerList.Count > 0)
                {
                    string serviceName = "";
                    try
                    {
                        serviceName = dict[p];
                    }
                    catch (Exception e)
                    {
                    }
                    var topic = new Topic
                    {
                        Enabled = true,
                        Id = "CCW_1_3_5_SYSMGMT",
                        IsMandatory = true,
                        Name = serviceName + " (" + p + ") unrestricted outbound",
                        Instructions = "Describe any compensating controls to mitigate this issue.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    topic.Tags = new List<string> { p ?? "" };
                    category.Topics.Add(topic);
                }
            }
            // URLs the security assessment tested that connected. A null or empty list adds no web
            // topic, and all URLs share one topic instead of one each.
            List<Url> urlList = sa.GetAllUrlsTestedThatConnected();
            if (urlList != null && urlList.Count > 0)
            {
                var rcTopic1 = new Topic
                {
                    Enabled = true,
                    Id = "CCW_1_3_5_WEB",
                    IsMandatory = true,
                    Name = "Web access to potentially harmful sites",
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                foreach (Url url in urlList)
                {
                    // String concatenation in C# treats a null Note as empty, so the note ends up
                    // as each URL location followed by a newline. Two URLs give two lines, each
                    // with its trailing newline.
                    rcTopic1.Note = rcTopic1.Note + url.location + Environment.NewLine;
                }
                category.Topics.Add(rcTopic1);
            }
            return category;
        }

        /// <summary>
        /// Loads the tested computer for each NAT test in the assessment database. It adds a
        /// multiple-choice topic when the test result string is found in that computer's
        /// IpAddresses, meaning the address seen in the test is one the computer itself holds.
        /// Topics are tagged with the computer id and the observed address, and the four choices
        /// let the reviewer pick the control in place.
        /// </summary>
        private static Category GetLackOfNatCategory(AssessmentData ad)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirement 1.3.8 Lack of NAT",
                Id = "ccw1",
                Instructions =
                    "The following servers were found to allow Internet access, but not using Network Address Translation to mask internal IP addresses."
            };

            List<NatTest> natTests = ad.GetNatTests();
            foreach (NatTest ntest in natTests)
            {
                // Only the Base part of the computer is loaded. That is enough here, since only
                // the name, id and address field are read.
                Computer c = ad.GetComputerDetails(ntest.ComputerId, AssessmentData.ComputerParts.Base);
                // The null check guards the Contains call; a computer with no recorded addresses
                // is skipped instead of throwing.
                if (c.IpAddresses != null && c.IpAddresses.Contains(ntest.Result))
                {
                    Topic rcTopic1 = new Topic
                    {
                        Name = c.Name + Environment.NewLine + "(" + c.IpAddresses + ")",
                        Id = "CCW_NAT1000",
                        Instructions = "Are there additional compensating controls to address the lack of NAT?",
                        Style = SurveyHelper.TopicStyle.MultipleChoice
                    };

                    Choice rcChoice1 = new Choice { Label = "No" };
                    Choice rcChoice2 = new Choice {Label = "Proxy Server/Firewalls between Server and Internet"};
                    Choice rcChoice3 = new Choice {Label = "Removal or Filtering of Route Advertisement"};
                    Choice rcChoice4 = new Choice {Label = "Other (Describe in Notes)"};
                    rcTopic1.Choices.AddRange(new List<Choice> { rcChoice1, rcChoice2, rcChoice3, rcChoice4 });
                    // c.Id + "" turns the numeric id into a string tag; the NAT test result is
                    // kept as the second tag.
                    rcTopic1.Tags = new List<string> { c.Id + "", ntest.Result };
                    category.Topics.Add(rcTopic1);
                }
            }
            return category;
        }

        /// <summary>
        /// Applies the same NAT-test match as GetLackOfNatCategory to the same data, so each
        /// computer matched there is matched here too, but it asks a No/Yes question. A free-form
        /// follow-up asking for a description is attached to one choice, and it carries the same
        /// two tags as its parent topic.
        /// </summary>
        private static Category GetPrivateIpCategory(AssessmentData ad)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI 1.3.7 Private Address IP Disclosure",
                Id = "ccw3",
                Instructions =
                    "Do not disclose private IP addresses and routing information to unauthorized parties. The following servers were found to allow disclosure of private IP addresses during automated testing. Please note any compensating controls for this issue."
            };

            List<NatTest> natTests = ad.GetNatTests();
            foreach (NatTest ntest in natTests)
            {
                Computer c = ad.GetComputerDetails(ntest.ComputerId, AssessmentData.ComputerParts.Base);
                if (c.IpAddresses != null &&c.IpAddresses.Contains(ntest.Result))
                {
                    // Both this topic and its follow-up are given the same two-line name, so the
                    // follow-up identifies the same computer when shown on its own.
                    Topic rcTopic1 = new Topic
                    {
                        Name = c.Name+ Environment.NewLine + "(" + c.IpAddresses + ")",
                        Id = "PRIVIP_DISCLOSURE",
                        Instructions = "Are there additional compensating controls to address private IP disclosure?",
                        Style = SurveyHelper.TopicStyle.MultipleChoice
                    };

                    Choice rcChoice1 = new Choice {Label = "No"};
                    Choice rcChoice2 = new Choice {Label = "Yes"};
                    rcTopic1.Choices.AddRange(new List<Choice> {rcChoice1, rcChoice2});
                    rcTopic1.Tags = new List<string> {c.Id + "", ntest.Result};

                    Topic rcTopic2 = new Topic
                    {
                        Name = c.Name + Environment.NewLine + "(" + c.IpAddresses + ")",
                        Id = "PRIVIP_DISCLOSURE_YES",
                        Instructions = "Describe the compensating controls in the response.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };

                    // The follow-up is attached to rcChoice1, the choice labelled "No"; the "Yes"
                    // choice has no follow-up topic.
                    rcChoice1.FollowUpTopics.Add(rcTopic2);
                    rcTopic2.Tags = new List<string> {c.Id + "", ntest.Result};

                    category.Topics.Add(rcTopic1);
                }
            }
            return category;
        }

        /// <summary>
        /// Walks every computer with an id above zero and every IPv4 address the database holds for
        /// it. It adds a multiple-choice topic for each address for which
        /// Utility.IsNonRoutableIpAddress returns false. A computer with two such addresses yields
        /// two topics with the same Id, told apart by the address in the name and in the second
        /// tag.
        /// </summary>
        private static Category GetNonRfc1918Category(AssessmentData ad)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "CDE Server Outbound - PCI 1.3.8 - Non-RFC 1918 IP",
                Id = "ccw2",
                Instructions =
                    "The following servers were found to have some network connections that use non-RFC 1918 compliant IP addresses (Internal IP)."
            };

            // "id > 0" is passed on as a query condition and selects every stored computer with a
            // positive id.
            List<int> computerIds = ad.GetComputerIds("id > 0");
            foreach (int rcid in computerIds)
            {
                Computer c = ad.GetComputerDetails(rcid, AssessmentData.ComputerParts.Base);
                // The address lookup takes the id as a string; a null result skips the computer,
                // while an empty list simply adds nothing.
                List<string> cips = ad.GetAllIpV4AddressesFromComputer(c.Id + "");
                if (cips != null)
                {
                    foreach (string cip in cips)
                    {
                        // The test runs on each address on its own, so a computer that has both
                        // kinds of address is reported only for the addresses that fail the check.
                        if (!(Utility.IsNonRoutableIpAddress(cip)))
                        {
                            Topic rcTopic1 = new Topic
                            {
                                Name = c.Name + Environment.NewLine + "(" + cip + ")",
                                Id = "CCW_NAT1001",
                                Instructions = "Are there additional compensating controls to address having non-RFC 1918 IP Addresses?",
                                Style = SurveyHelper.TopicStyle.MultipleChoice
                            };

                            Choice rcChoice1 = new Choice { Label = "No" };
                            Choice rcChoice2 = new Choice { Label = "Proxy Server/Firewalls between Server and Internet" };
                            Choice rcChoice3 = new Choice { Label = "Removal or Filtering of Route Advertisement" };
                            Choice rcChoice4 = new Choice { Label = "Other (Describe in Notes)" };
                            rcTopic1.Choices.AddRange(new List<Choice> { rcChoice1, rcChoice2, rcChoice3, rcChoice4 });
                            rcTopic1.Tags = new List<string> { c.Id + "", cip };
                            category.Topics.Add(rcTopic1);
                        }
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Decides whether an account looks generic. It does so when the name is "administrator" or
        /// "admin" in any case, or when the display name has fewer than two space-separated words
        /// or repeats its first word. If first and last names are both present, they then override
        /// a generic result, keeping it only when the two are equal. For example, ("jsmith","Jane
        /// Doe",null,null) gives false, ("svc","Scanner",null,null) gives true, and ("Admin","Admin
        /// Account","John","Smith") gives false.
        /// </summary>
        public static bool IsGeneric(string name, string displayName, string firstName, string lastName)
        {
            bool isGeneric = false;
            // A missing name or display name returns false, so this test never reports accounts
            // lacking either field. It is the only case that skips the first/last-name override.
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(displayName))
            {
                return isGeneric;
            }
            if (name.ToUpper() == "ADMINISTRATOR")
                isGeneric = true;
            else if (name.ToUpper() == "ADMIN")
                isGeneric = true;
            else
            {
                // Splits on single spaces only. "Jane  Doe" with two spaces gives three parts, the
                // second empty, which counts as not generic, while "Test Test" matches the
                // repeated-word rule.
                string[] parts = displayName.Split(new char[] { ' ' });
                if (parts.Length < 2)
                    isGeneric = true;
                else if (parts[0] == parts[1])
                    isGeneric = true;
            }
            // The override only runs on an account already judged generic; a non-generic account
            // stays non-generic whatever its first and last names are.
            if (isGeneric && !string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName))
            {
                isGeneric = (firstName == lastName);
            }
            return isGeneric;
        }

        /// <summary>
        /// Applies the same admin-name rule and first/last-name override as IsGeneric, but has no
        /// display-name rule. So only the names "administrator" and "admin" can ever yield true.
        /// For example, ("admin",null,"Ops","Ops") gives true, ("admin",null,"Ops","Team") gives
        /// false, and ("backup",null,null,null) gives false.
        /// </summary>
        public static bool IsGenericNoDisplayName(string name, string firstName, string lastName)
        {
            bool isGeneric = false;
            if (string.IsNullOrEmpty(name))
            {
                return isGeneric;
            }
            if (name.ToUpper() == "ADMINISTRATOR")
                isGeneric = true;
            else if (name.ToUpper() == "ADMIN")
                isGeneric = true;
            if (isGeneric && !string.IsNullOrEmpty(firstName) && !string.IsNullOrEmpty(lastName))
            {
                isGeneric = (firstName == lastName);
            }
            return isGeneric;
        }

        /// <summary>
        /// Adds a single 6.4.5 topic when the first PATCH_BESTPRACTICE topic found is unanswered or
        /// answered anything other than YES. The pre-questionnaire only gates the check. The topic
        /// search itself runs over the whole survey list passed in, so the topic can come from any
        /// survey that has that id.
        /// </summary>
        private static Category GetChangeControlCategory(List<Survey> surveys)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 6.4.5",
                Instructions =
                    "Follow industry best practices, change control processes, and procedures to control, document, and authorize changes to the system components.",
                Id = "ccw_6_4_5"
            };
            // Starts false, so no topic is added when there is no pre-questionnaire or no
            // PATCH_BESTPRACTICE topic at all.
            bool lackingBPC = false;
            Survey preSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            if (preSurvey != null)
            {
                foreach (Topic t in SurveyHelper.GetTopicWithId(surveys, "PATCH_BESTPRACTICE"))
                {
                    if (t.Response != null && t.Response.ToUpper() == "YES")
                    {
                        lackingBPC = false;
                    }
                    else
                    {
                        lackingBPC = true;
                    }
                    // The break leaves the loop after the first topic returned, whichever branch
                    // ran, so later topics with the same id have no effect.
                    break;
                }
            }
            if (lackingBPC)
            {
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_6_4_5",
                    Name =
                        "Change control procedures for the implementation of security patches and software modifications did not include a) Documentation of impact, b) Documented change approval by authorized parties, c) Functionality testing to verify that the change does not adversely impact the security of the system, or d) Back-out procedures.",
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add(topic);
            }
            return category;
        }

        private static Category GetPotentialGenericAccounts(AssessmentData ad, List<Survey> surveys)
        {
            Survey userSurvey = null;
            // The loop with break keeps only the first survey with the worksheet title. With none,
            // no user is examined and the category stays empty.
            foreach (Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                userSurvey = s;
                break;
            }
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirement 8.1.1/8.5",
                Instructions =
                    "Assign all users a unique ID before allowing them to access system components or cardholder data. Do not use group, shared, or generic IDs, passwords, or other authentication methods. The following contains a list of potential generic users.",
                Id = "c1"
            };
            if (userSurvey != null)
            {
                //
                // set up a list of service accounts and Generic Users
                //
                List<int> serviceAccounts = new List<int>();
                List<int> genericAccounts = new List<int>();
                foreach (Topic t in SurveyHelper.GetTopicWithId(userSurvey, "USERIDENTIFICATION"))
                {
                    // Compares exactly and case-sensitively with the choice label. Tags[0] must
                    // hold the user's numeric id, since Convert.ToInt32 throws FormatException on
                    // anything else and this method does not catch it.
                    if (t.Response == ("Service Account")
                        && t.Tags.Count > 0)
                    {
                        int tag = Convert.ToInt32(t.Tags[0]);
                        // The Contains check keeps each id once, so repeated answers for the same
                        // user do no harm.
                        if (!(serviceAccounts.Contains(tag)))
                        {
                            serviceAccounts.Add(tag);
                        }
                    }

                    if (t.Response == ("Generic Account")
                        && t.Tags.Count > 0)
                    {
                        int tag = Convert.ToInt32(t.Tags[0]);
                        if (!(genericAccounts.Contains(tag)))
                        {
                            genericAccounts.Add(tag);
                        }
                    }
                }

                // Every domain in the assessment data is walked. A user's id is matched against
                // the worksheet ids regardless of domain, so ids must be unique across domains for
                // the lists to mean the same user.
                foreach (SqlDomain d in ad.GetDomains())
                {
                    List<User> rcUser = ad.GetEnabledUsersForDomain(d.id);
                    if (rcUser.Count > 0)
                    {
                        foreach (var user in rcUser)
                        {
                            // Service-account status takes priority over both generic tests. A
                            // user the worksheet marks as a service account is never reported,
                            // even if its name is "Administrator".
                            if (serviceAccounts.Contains(user.Id))
                            {
                                continue;
                            }
                            // Either signal is enough: a worksheet answer of "Generic Account"
                            // reports the user even when IsGeneric returns false.
                            if ((IsGeneric(user.UserName, user.DisplayName, user.FirstName, user.LastName))
                                || (genericAccounts.Contains(user.Id)))
                            {
                                // Key example: domain "CORP" and user "admin" give "CORP\admin".
                                string rcKey = d.name + "\\" + user.UserName;
                                var rcTopic1 = new Topic
                                {
                                    Name = rcKey,
                                    Id = "GENERIC",
                                    Instructions = "Describe any compensating controls to mitigate this issue.",
                                    Checked = false,
                                    Style = SurveyHelper.TopicStyle.FreeForm
                                };
                                // The note shows each label on its own line followed by the value;
                                // a null first or last name leaves that value line empty.
                                rcTopic1.Note = "First Name:" + Environment.NewLine + user.FirstName +
                                                Environment.NewLine +
                                                "Last Name:" + Environment.NewLine + user.LastName;
                                // The user id as a string, the same form as the ids read from the
                                // worksheet tags.
                                List<string> tags = new List<string> {user.Id + ""};
                                rcTopic1.Tags = tags;
                                category.Topics.Add(rcTopic1);
                            }
                        }
                    }
                }
            }
            return category;
        }
        
        /// <summary>
        /// Lists every enabled, non-service user in every domain whose best last login plus 30 days
        /// falls before the assessment run date, or whose last login cannot be read. Unlike the
        /// employee and vendor variants, it does not filter by worksheet role, and it sets no
        /// category instructions.
        /// </summary>
        private static Category GetPotentialFormerEnabledUserCategory(AssessmentData ad, List<Survey> surveys)
        {

            Category category = new Category
            {
                Enabled = true,
                Name = "Potential Former Employee and Former Third Parties with Enabled Accounts",
                Id = "c5"
            };

            Survey userSurvey = null;
            foreach (Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                userSurvey = s;
                break;
            }
            if (userSurvey != null)
            {
                //
                // set up a list of service accounts
                //
                List<int> serviceAccounts = new List<int>();
                foreach (Topic t in SurveyHelper.GetTopicWithId(userSurvey, "USERIDENTIFICATION"))
                {
                    if (t.Response == ("Service Account")
                        && t.Tags.Count > 0)
                    {
                        int tag = Convert.ToInt32(t.Tags[0]);
                        if (!(serviceAccounts.Contains(tag)))
                        {
                            serviceAccounts.Add(tag);
                        }
                    }
                }

                foreach (SqlDomain d in ad.GetDomains())
                {
                    string domainName = d.name;
                    List<User> rcUser = ad.GetEnabledUsersForDomain(d.id);
                    foreach (User user in rcUser)
                    {
                        if (serviceAccounts.Contains(user.Id))
                        {
                            continue;
                        }
                        // Compares with exactly "enabled" in lower case; any other Enabled value
                        // skips the user, even though the user came from the enabled-users query.
                        if (user.Enabled == "enabled")
                        {
                            bool formerUser = false;
                            try
                            {
                                // Worked example: a last login 45 days before runDate, plus 30
                                // days, is still 15 days before it, so the user is flagged. A
                                // login 10 days before runDate lands 20 days after it and is not
                                // flagged. Exactly 30 days before gives equal values, which is not
                                // less than, so that user is not flagged.
                                if (user.GetBestLastLogin().AddDays(30) < ad.runDate)
                                {
                                    formerUser = true;
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception from GetBestLastLogin counts as inactive, so users
                                // with unreadable login data are always listed.
                                formerUser = true;
                            }
                            if (formerUser)
                            {
                                //
                                // enabled user account with no logon records in past 30 days
                                // 
                                string key = domainName + "\\" + user.UserName;
                                var topic = new Topic
                                {
                                    Name = key,
                                    Instructions =
                                        "This account was found to not have activity in the last 30 days.  Enter reason the user account has been inactive is not a security risk.",
                                    Id = "FORMERUSERS",
                                    Style = SurveyHelper.TopicStyle.FreeForm
                                };
                                // Only the user id is tagged; the domain and username are kept
                                // just in the topic name.
                                topic.Tags = new List<string> {user.Id + ""};
                                category.Topics.Add(topic);
                            }
                        }
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Applies the same 30-day inactivity test as the former-user builder, but only to ids the
        /// worksheet tags with a response containing EMPLOYEE. Each topic's tags hold the id,
        /// username, display name, the topic's response, the last-logon date text and the domain.
        /// The note shows the display name and the last login.
        /// </summary>
        private static Category GetPotentialFormerEnabledEmployeesCategory(AssessmentData ad, List<Survey> surveys)
        {

            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirement 8.1.3",
                Instructions = "Manage IDs used by employees to access, support, or maintain system components. The following contains a list of potential former employees.",
                Id = "c5"
            };
            Survey userSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET);
            if (userSurvey != null)
            {
                //
                // set up list of employee accounts
                //
                List<int> employeeAccounts = new List<int>();
                foreach (Topic t in SurveyHelper.GetTopicWithId(userSurvey, "USERIDENTIFICATION"))
                {
                    // An upper-case substring match, so any role label containing "employee" in
                    // any case qualifies, including one that also contains other words such as
                    // "former".
                    if ((t.Response != null)
                        && (t.Response.ToUpper().Contains("EMPLOYEE"))
                        && t.Tags.Count > 0)
                    {
                        int tag = Convert.ToInt32(t.Tags[0]);
                        if (!(employeeAccounts.Contains(tag)))
                        {
                            employeeAccounts.Add(tag);
                        }
                    }
                }
                foreach (SqlDomain d in ad.GetDomains())
                {
                    string domainName = d.name;
                    List<User> rcUser = ad.GetEnabledUsersForDomain(d.id);
                    foreach (User user in rcUser)
                    {
                        // Only employee-classified users pass; every other user, including ones
                        // the worksheet never classified, is skipped.
                        if (!(employeeAccounts.Contains(user.Id)))
                        {
                            continue;
                        }
                        if (user.Enabled == "enabled")
                        {
                            bool formerUser = false;
                            // Stays "<None>" when the first GetBestLastLogin call throws, because
                            // control jumps to the catch before the formatting line runs.
                            string lastLogonString = "<None>";
                            try
                            {
                                if (user.GetBestLastLogin().AddDays(30) < ad.runDate)
                                {
                                    formerUser = true;
                                }
                                // Formatted after the 30-day test, so a user who passes the test
                                // still gets the long date form of the last login recorded, even
                                // though no topic is made for them.
                                lastLogonString = user.GetBestLastLogin().ToLongDateString();
                            }
                            catch (Exception)
                            {
                                formerUser = true;
                            }
                            if (formerUser)
                            {
                                //
                                // enabled user account with no logon records in past 30 days
                                // 
                                string key = domainName + "\\" + user.UserName;
                                var topic = new Topic
                                {
                                    Name = key,
                                    Instructions = "Describe any compensating controls to mitigate this issue.",
                                    Id = "CCW_8_1_3",
                                    Style = SurveyHelper.TopicStyle.FreeForm
                                };
                                // topic.Response is read right after the topic is built, before
                                // this method sets it, so the fourth tag holds whatever Topic
                                // starts with.
                                topic.Tags = new List<string> { user.Id + "", user.UserName, user.DisplayName, topic.Response, lastLogonString, domainName };
                                // GetBestLastLogin is called again for the note. The catch writes
                                // "<Unknown>" so that a failing lookup still yields the topic
                                // instead of dropping it.
                                try
                                {
                                    topic.Note = "Name: " + user.DisplayName + Environment.NewLine +
                                        "Last Login: " + user.GetBestLastLogin().ToString();
                                }
                                catch (Exception)
                                {
                                    topic.Note = "Name: " + user.DisplayName + Environment.NewLine +
                                        "Last Login: <Unknown>";

                                }
                                category.Topics.Add(topic);
                            }
                        }
                    }
                }
            }
            return category;
        }



        /// <summary>
        /// Runs the same 30-day inactivity test for third-party accounts. These are ids whose
        /// worksheet response contains VENDOR or THIRD PARTY but not FORMER. The tags follow the
        /// employee variant's layout.
        /// </summary>
        private static Category GetPotentialFormerEnabledVendorsCategory(AssessmentData ad, List<Survey> surveys)
        {

            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirement 8.1.5",
                Instructions =
                    "Manage IDs used by third parties to access, support, or maintain system components. The following contains a list of potential former third parties.",
                Id = "ccw_8_1_5"
            };
            Survey userSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET);
            if (userSurvey != null)
            {
                //
                // set up list of vendor accounts
                //
                List<int> vendorAccounts = new List<int>();
                foreach (Topic t in SurveyHelper.GetTopicWithId(userSurvey, "USERIDENTIFICATION"))
                {
                    // Two alternatives share the not-null, no-FORMER and has-tags checks. For
                    // example, "Vendor" and "Third Party Contractor" qualify, while "Former
                    // Vendor" and "Former Third Party" do not.
                    if ((((t.Response != null)
                        && (t.Response.ToUpper().Contains("VENDOR"))
                        && !(t.Response.ToUpper().Contains("FORMER"))
                        && (t.Tags.Count > 0))) || ((t.Response != null)
                        && (t.Response.ToUpper().Contains("THIRD PARTY"))
                        && !(t.Response.ToUpper().Contains("FORMER"))
                        && (t.Tags.Count > 0)))
                    {
                        int tag = Convert.ToInt32(t.Tags[0]);
                        if (!(vendorAccounts.Contains(tag)))
                        {
                            vendorAccounts.Add(tag);
                        }
                    }
                }
                foreach (SqlDomain d in ad.GetDomains())
                {
                    string domainName = d.name;
                    List<User> rcUser = ad.GetEnabledUsersForDomain(d.id);
                    foreach (User user in rcUser)
                    {
                        if (!(vendorAccounts.Contains(user.Id)))
                        {
                            continue;
                        }
                        if (user.Enabled == "enabled")
                        {
                            bool formerUser = false;
                            string lastLogonString = "<None>";
                            try
                            {
                                if (user.GetBestLastLogin().AddDays(30) < ad.runDate)
                                {
                                    formerUser = true;
                                }
                                lastLogonString = user.GetBestLastLogin().ToLongDateString();
                            }
                            catch (Exception)
                            {
                                formerUser = true;
                            }
                            if (formerUser)
                            {
                                //
                                // enabled user account with no logon records in past 30 days
                                // 
                                string key = domainName + "\\" + user.UserName;
                                var topic = new Topic
                                {
                                    Name = key,
                                    Instructions = "Describe any compensating controls to mitigate this issue.",
                                    Id = "CCW_8_1_5",
                                    Style = SurveyHelper.TopicStyle.FreeForm
                                };
                                topic.Tags = new List<string> { user.Id + "", user.UserName, user.DisplayName,
                                    topic.Response, lastLogonString, domainName };
                                // Reuses lastLogonString, so the note shows the long date form or
                                // "<None>" rather than the full timestamp the employee variant
                                // writes.
                                topic.Note = "Name: " + user.DisplayName + Environment.NewLine +
                                        "Last Login: " + lastLogonString;
                                category.Topics.Add(topic);
                            }
                        }
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Scans every topic of every category in the server-function worksheet. A topic with a
        /// response and at least four tags, whose response has more than one line, yields a topic
        /// naming the asset. Tags 0 to 3 are read as asset id, name, IP and type, and are copied to
        /// the new topic along with the full role text.
        /// </summary>
        private static Category GetPrimaryRolesCategory(List<Survey> surveys)
        {
            Category pciTwoTwoOneCategory = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 2.2.1",
                Instructions =
                    "Implement only one primary function per server to prevent functions that require different security levels from co-existing on the same server.",
                Id = "ccw_2_2_1"
            };
            Survey serverFunctionSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys,
                PciConstants.TITLE_SERVERFUNCTIONIDWORKSHEET);
            if (serverFunctionSurvey != null)
            {
                if (serverFunctionSurvey.Categories != null)
                {
                    foreach (Category c in serverFunctionSurvey.Categories)
                    {
                        if (c.Topics != null)
                        {
                            foreach (Topic t in c.Topics)
                            {
                                if ((t.Response != null) && (t.Tags != null) && (t.Tags.Count > 3))
                                {
                                    string assetId = t.Tags[0];
                                    string assetName = t.Tags[1];
                                    string assetIp = t.Tags[2];
                                    string assetType = t.Tags[3];
                                    // Splitting on Environment.NewLine with
                                    // StringSplitOptions.None keeps empty entries. "Web Server"
                                    // gives one role, and "Web Server" + NewLine + "Database"
                                    // gives two. A single role followed by a trailing NewLine also
                                    // gives two, the second empty, and is flagged. A response
                                    // whose line breaks differ from Environment.NewLine is not
                                    // split at all.
                                    string[] roles = t.Response.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                                    if (roles.Length > 1)
                                    {
                                        var topic = new Topic
                                        {
                                            Enabled = true,
                                            Id = "CCW_2_2_1",
                                            Name = "More than one primary roles were identified for the server " + assetName + " (" + assetIp + ")",
                                            Instructions = "Describe any compensating controls to mitigate this issue.",
                                            Style = SurveyHelper.TopicStyle.FreeForm
                                        };
                                        topic.Tags = new List<string> { assetId, assetName, assetIp, assetType, t.Response };
                                        // The note repeats the raw response under a "Roles:"
                                        // heading, so the reviewer sees every role as entered.
                                        topic.Note = "Roles:" + Environment.NewLine + t.Response;
                                        pciTwoTwoOneCategory.Topics.Add(topic);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return pciTwoTwoOneCategory;
        }
        
        /// <summary>
        /// Scans the necessary-services worksheet. Each topic answered NO or UNKNOWN with four or
        /// more tags adds one topic, labelled by the kind of item the source topic's Id identifies.
        /// Answers of YES, or any other text, add nothing.
        /// </summary>
        private static Category GetUnnecessaryFunctionsCategory(List<Survey> surveys)
        {
            Category pciTwoTwoFiveCategory = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 2.2.5",
                Instructions = "Remove all unnecessary functionality, such as scripts, drivers, features, subsystems, file systems, and unnecessary web servers.",
                Id = "ccw_2_2_5"
            };
            Survey necessaryServicesSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys,
                PciConstants.TITLE_CARDHOLDERDATAENVIRONMENTNECESSARYSERVICES);
            if (necessaryServicesSurvey != null)
            {
                if (necessaryServicesSurvey.Categories != null)
                {
                    foreach (Category c in necessaryServicesSurvey.Categories)
                    {
                        if (c.Topics != null)
                        {
                            foreach (Topic t in c.Topics)
                            {
                                if ((t.Response != null) && ((t.Response.ToUpper() == "NO") || (t.Response.ToUpper() == "UNKNOWN"))&& (t.Tags != null) && (t.Tags.Count > 3))
                                {
                                    string assetId = t.Tags[0];
                                    string assetName = t.Tags[1];
                                    string assetIp = t.Tags[2];
                                    string assetType = t.Tags[3];
                                    string noteLine = string.Empty;
                                    // CDENS_1000 through CDENS_1005 map in order to Service,
                                    // Protocol, Driver, Startup, Feature and File System. Any
                                    // other Id leaves the label empty, so that note starts with a
                                    // blank line before the asset name.
                                    if (t.Id == "CDENS_1000")
                                    {
                                        noteLine = "Service";
                                    }
                                    else if (t.Id == "CDENS_1001")
                                    {
                                        noteLine = "Protocol";
                                    }
                                    else if (t.Id == "CDENS_1002")
                                    {
                                        noteLine = "Driver";
                                    }
                                    else if (t.Id == "CDENS_1003")
                                    {
                                        noteLine = "Startup";
                                    }
                                    else if (t.Id == "CDENS_1004")
                                    {
                                        noteLine = "Feature";
                                    }
                                    else if (t.Id == "CDENS_1005")
                                    {
                                        noteLine = "File System";
                                    }
                                    var topic = new Topic
                                    {
                                        Enabled = true,
                                        Id = "CCW_2_2_5",
                                        Name = "Unnecessary functionality found on " + assetIp + " (" + assetType + ")",
                                        Instructions = "Describe any compensating controls to mitigate this issue.",
                                        Style = SurveyHelper.TopicStyle.FreeForm
                                    };
                                    // The name shows the IP and asset type, while the note holds
                                    // the label and asset name; the label is also the fifth tag.
                                    topic.Note = noteLine + Environment.NewLine + assetName;
                                    topic.Tags = new List<string> { assetId, assetName, assetIp, assetType, noteLine };
                                    pciTwoTwoFiveCategory.Topics.Add(topic);
                                }
                            }
                        }
                    }
                }
            }
            return pciTwoTwoFiveCategory;
        }

        /// <summary>
        /// Adds one 2.3a topic when the pre-questionnaire's ADMINLOGIN_OBSERVED choice reads NO in
        /// any case. As with the firewall check, the helper's result is upper-cased with no null
        /// check.
        /// </summary>
        private static Category GetAdministratorPasswordCategory(List<Survey> surveys)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 2.3a",
                Instructions =
                    "Observe an administrator log on to each system and examine system configurations to verify that a strong encryption method is invoked before the administrator's password is requested.",
                Id = "ccw_2_3_a"
            };
            Survey preSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            if (preSurvey != null)
            {
                string response = SurveyHelper.GetSelectedChoiceForTopicWithId(preSurvey, "ADMINLOGIN_OBSERVED");
                if (response.ToUpper() == "NO")
                {
                    var rcTopic1 = new Topic
                    {
                        Enabled = true,
                        Id = "CCW_2_3_a",
                        Name =
                            "Based upon observing administrator log on procedures and the further examination of system configurations, it has been determined that a strong encryption method is not invoked before the administrator's password is requested.",
                        Instructions = "Describe any compensating controls to mitigate this issue.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };
                    category.Topics.Add(rcTopic1);
                }
            }
            return category;
        }

        /// <summary>
        /// Looks only at the verification survey's category with Id c_insecureproto1. Each topic
        /// there answered NO, with at least three tags, whose second tag is one of the listed port
        /// numbers adds a topic named by its third tag.
        /// </summary>
        private static Category GetInsecureProtocolCategory(List<Survey> surveys)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 2.3.b",
                Instructions =
                    "Review services and parameter files on systems to determine that Telnet and other insecure remote-login commands are not available for non-console access.",
                Id = "ccw_2_3_b"
            };
            Survey verifySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            // A list of port numbers as strings, compared by exact equality: a tag of "23"
            // matches, while "23/tcp" or " 23" do not.
            var dict = new List<string>(new string[] { "21", "22", "23", "25", "53", "67", "80", "110", "115", "143", "443", "1433", "1521", "3306", "3389", "5900", "8080", "39720" });
            if (verifySurvey != null)
            {
                if (verifySurvey.Categories != null)
                {
                    foreach (Category c in verifySurvey.Categories)
                    {
                        // The category Id is compared exactly; all other categories of the
                        // verification survey are ignored here.
                        if (c.Id == "c_insecureproto1")
                        {
                            if (c.Topics != null)
                            {
                                foreach (Topic t in c.Topics)
                                {
                                    if ((t.Response != null) && (t.Response.ToUpper() == "NO")
                                        && (t.Tags.Count > 2))
                                    {
                                        string port = t.Tags[1];
                                        if (dict.Contains(port))
                                        {
                                            string assetInfo = t.Tags[2];
                                            var topic = new Topic
                                            {
                                                Enabled = true,
                                                Id = "CCW_2_3_b",
                                                Name = assetInfo,
                                                Instructions =
                                                    "Describe any compensating controls to mitigate this issue.",
                                                Style = SurveyHelper.TopicStyle.FreeForm
                                            };
                                            // The new topic takes the source topic's tag list,
                                            // keeping the port and asset details for the answer.
                                            topic.Tags = t.Tags;
                                            category.Topics.Add(topic);
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Adds one 2.3.c topic for each WEBURL topic in the verification survey answered NO in any
        /// case. Each is named after the source topic's Name and keeps its tags; unanswered topics
        /// add nothing.
        /// </summary>
        private static Category GetAdministratorWebUrlCategory(List<Survey> surveys)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 2.3.c",
                Instructions =
                    "Observe an administrator log on to each system to verify that administrator access to any web-based management interfaces is encrypted with strong cryptography.",
                Id = "ccw_2_3_c"
            };
            Survey verifySurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            if (verifySurvey != null)
            {
                foreach (Topic t in SurveyHelper.GetTopicWithId(verifySurvey, "WEBURL"))
                {
                    if ((t.Response != null) && (t.Response.ToUpper() == "NO"))
                    {
                        var topic = new Topic
                        {
                            Enabled = true,
                            Id = "CCW_2_3_c",
                            Name = "Observed insecure login to: " + t.Name,
                            Instructions = "Describe any compensating controls to mitigate this issue.",
                            Style = SurveyHelper.TopicStyle.FreeForm
                        };
                        topic.Tags = t.Tags;
                        category.Topics.Add(topic);
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Adds one 3.2 topic for each FILEPATH topic in the PAN scan worksheet answered YES. The
        /// name uses the third tag and the source topic's Name, and the note and tags are copied
        /// over.
        /// </summary>
        private static Category GetPanCategory(List<Survey> surveys)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 3.2",
                Instructions =
                    "Do not store sensitive authentication data after authorization (even if encrypted). If sensitive authentication data is received, render all data unrecoverable upon completion of the authorization process.",
                Id = "ccw_3_2"
            };
            Survey panSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PANSCANVERIFICATIONWORKSHEET);
            if (panSurvey != null)
            {
                foreach (Topic t in SurveyHelper.GetTopicWithId(panSurvey, "FILEPATH"))
                {
                    if ((t.Response != null) && (t.Response.ToUpper() == "YES"))
                    {
                        // The third tag is read without a count check, so every FILEPATH topic
                        // answered YES must carry at least three tags, or the indexer throws and
                        // ends the whole build.
                        var topicName = "Primary Account Numbers found: " + t.Tags[2] + " (" + t.Name + ")";
                        var topic = new Topic
                        {
                            Enabled = true,
                            Id = "CCW_3_2",
                            Name = topicName,
                            Instructions = "Describe any compensating controls to mitigate this issue.",
                            Style = SurveyHelper.TopicStyle.FreeForm
                        };
                        topic.Note = t.Note;
                        topic.Tags = t.Tags;
                        category.Topics.Add(topic);
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Checks the post-questionnaire's SSID_COMPANY topics that are answered YES and have at
        /// least two tags. It adds a topic when the first tag, the security type, contains "open"
        /// or "wep" in any case.
        /// </summary>
        private static Category GetSsidCategory(List<Survey> surveys)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 4",
                Instructions = "Encrypt transmission of cardholder data across open, public networks",
                Id = "ccw_4"
            };
            Survey postSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_POSTQ);
            if (postSurvey != null)
            {
                foreach (Topic t in SurveyHelper.GetTopicWithId(postSurvey, "SSID_COMPANY"))
                {
                    if ((t.Response != null) && (t.Response.ToUpper() == "YES") && (t.Tags.Count > 1))
                    {
                        string security = t.Tags[0];
                        // A substring test: "WEP", "WEP-64" and "Open" are flagged while
                        // "WPA2-Personal" is not, and any label merely containing those letters
                        // also matches.
                        if (((security.ToLower().IndexOf("open") >= 0)) || ((security.ToLower().IndexOf("wep") >= 0)))
                        {
                            var topic = new Topic
                            {
                                Enabled = true,
                                Id = "CCW_4",
                                Name = "Insecure Company Wireless: " + t.Name,
                                Instructions =
                                    "Describe any compensating controls to mitigate this issue.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            // After the tag list is assigned, the network name is appended as its
                            // last entry.
                            topic.Tags = t.Tags;
                            topic.Tags.Add(t.Name);
                            category.Topics.Add(topic);
                        }
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Treats each category of the antivirus-capability worksheet as one product, named by the
        /// category's Name. A product is listed once any of its topics is answered NO or UNKNOWN.
        /// All failing products share one topic, whose tags are the names and whose note lists them
        /// one per line.
        /// </summary>
        private static Category GetAntiVirusCategory(List<Survey> surveys)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 5.1.1",
                Instructions =
                    "Ensure that anti-virus programs are capable of detecting, removing, and protecting against all known types of malicious software.",
                Id = "ccw_5_1_1"
            };
            Survey antivirusSurvey =
                SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_ANTIVIRUSCAPABILITYWORKSHEET);
            var badAntiVirus = new List<string>();
            if (antivirusSurvey != null && antivirusSurvey.Categories != null)
            {
                foreach (Category c in antivirusSurvey.Categories)
                {
                    if (c.Topics != null)
                    {
                        foreach (Topic t in c.Topics)
                        {
                            if ((t.Response != null) &&
                                ((t.Response.ToUpper() == "NO") || (t.Response.ToUpper() == "UNKNOWN")))
                            {
                                // Two categories with the same name produce a single entry.
                                if (!badAntiVirus.Contains(c.Name))
                                {
                                    badAntiVirus.Add(c.Name);
                                }
                                // Leaves this product's topic loop at the first failing answer,
                                // since one failure is enough to list it.
                                break;
                            }
                        }
                    }
                }
            }
            // No failing product means no topic, so the empty category is dropped by AddCategory.
            if (badAntiVirus.Count > 0)
            {
                var t = new Topic
                {
                    Enabled = true,
                    Id = "CCW_5_1_1",
                    Name = "The listed anti-virus applications were found to not meet the minimum requirements",
                    Instructions =
                        "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                t.Tags = new List<string>();
                t.Tags.AddRange(badAntiVirus);
                var textString = new System.Text.StringBuilder();
                foreach (string bad in badAntiVirus)
                {
                    textString.Append(bad).Append(Environment.NewLine);
                }
                t.Note = textString.ToString();
                category.Topics.Add(t);
            }
            return category;
        }

        /// <summary>
        /// Reads the first verification survey's "Antivirus Verification" category. Each
        /// PeriodicScans- topic is paired with the DefinitionsUpdated- topic for the same computer
        /// and domain. The computer is listed when the service tag, the periodic-scan answer or the
        /// definitions answer is anything other than YES or TRUE, and all listed computers share
        /// one topic.
        /// </summary>
        private static Category GetAntiVirusCategoryUpToDate(List<Survey> surveys)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 5.2b",
                Instructions =
                    "Ensure that anti-virus programs are turned on, their definitions are up to date, and perform periodic scans.",
                Id = "ccw_5_2b"
            };
            var badAntiVirus = new List<string>();
            // Indexes the first element with no check, so at least one survey must carry the
            // verification title or this throws. Generate has no catch, so the whole worksheet
            // build then fails.
            Survey antispywareSurvey = (SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_VERIFYQ))[0];
            foreach (Category c in antispywareSurvey.Categories)
            {
                string lastCategoryName = "";
                // The category name is compared exactly and case-sensitively; every other category
                // is skipped.
                if (c.Name != "Antivirus Verification")
                {
                    continue;
                }
                foreach (Topic t in c.Topics)
                {
                    if (!(t.Id.StartsWith("PeriodicScans-")))
                    {
                        continue;
                    }
                    // Tag layout, 0 to 5: computer id, domain id, computer name, IP, service state
                    // and category name. Every PeriodicScans- topic must carry all six tags.
                    string computerId = t.Tags[0];
                    string domainId = t.Tags[1];
                    string computerName = t.Tags[2];
                    string computerIp = t.Tags[3];
                    string service = t.Tags[4];
                    string categoryName = t.Tags[5];
                    if (categoryName != lastCategoryName)
                    {
                        lastCategoryName = categoryName;
                    }
                    // Finds the partner topic by building its Id. For example, computer 12 in
                    // domain 3 gives "DefinitionsUpdated-12-3". Indexing the first result requires
                    // that topic to exist in this category.
                    Topic t2 = (SurveyHelper.GetTopicWithId(c, "DefinitionsUpdated-" + computerId + "-" + domainId))[0];
                    // GetCellForTopic returns true for a failing value. For example, service
                    // "True", scans "Yes" and definitions "No" give false, false and true, so the
                    // computer is listed.
                    bool serviceCell = GetCellForTopic(service);
                    bool periodicScanCell = GetCellForTopic(t.Response);
                    bool definitionsUpdatedCell = GetCellForTopic(t2.Response);
                    // Entries have the form category\computer, a tab, then the IP. The Contains
                    // check runs first, so a computer already listed is not evaluated again.
                    string val = categoryName + "\\" + computerName + '\t' + computerIp;
                    if (!badAntiVirus.Contains(val))
                    {
                        if (serviceCell || periodicScanCell || definitionsUpdatedCell)
                        {
                            badAntiVirus.Add(val);
                        }
                    }
                }
            }

            if (badAntiVirus.Count > 0)
            {
                var t = new Topic
                {
                    Enabled = true,
                    Id = "CCW_5_2b",
                    Name = "The listed anti-virus applications were found to not meet the minimum requirements",
                    Instructions =
                        "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                t.Tags = new List<string>();
                t.Tags.AddRange(badAntiVirus);
                var textString = new System.Text.StringBuilder();
                foreach (string bad in badAntiVirus)
                {
                    textString.Append(bad).Append(Environment.NewLine);
                }
                t.Note = textString.ToString();
                category.Topics.Add(t);
            }
            return category;
        }

        /// <summary>
        /// For each computer included as of the run date, reads the stored wmiWorks flag and the
        /// detected endpoint software. The computer's anti-spyware products are listed when it has
        /// at least one and none reports IsEnabled "True". Computers with no detected anti-spyware
        /// add nothing to the topic. All listed products share one 5.2c topic.
        /// </summary>
        private static Category GetAntiSpywareCategory(List<Survey> surveys, AssessmentData data,
            string[] savedServices)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 5.2c",
                Instructions =
                    "Ensure that anti-spyware programs are capable of detecting, removing, and protecting against all known types of malicious software.",
                Id = "ccw_5_2c"
            };
            var badAntiSpyware = new List<string>();
            // A single try wraps the whole computer loop. An exception for any computer silently
            // ends the scan for all later computers, but entries gathered so far still produce the
            // topic.
            try
            {
                // Built from savedServices before GetEndpointSoftware, which also receives
                // savedServices, runs for each computer.
                data.BuildDetectByServiceList(savedServices);
                var computerIds = data.GetComputerIds("id > 0");
                var newComputerIds = new List<int>();
                foreach (int id in computerIds)
                {
                    Computer c = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    // Include(runDate) decides whether the computer counts for this run; excluded
                    // computers are skipped before any database read.
                    if (!c.Include(data.runDate))
                    {
                        continue;
                    }
                    bool wmiWorks = false;
                    string rStr = string.Empty;
                    // Reads the wmiWorks column as text; only "true" in any case sets the flag, so
                    // an empty or missing value leaves it false.
                    data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id, ref rStr);
                    if (rStr.ToLower() == "true")
                        wmiWorks = true;
                    var antivirus = new List<SecurityCenter>();
                    var antispyware = new List<SecurityCenter>();
                    var noantivirus = new List<SecurityCenter>();
                    var noantispyware = new List<SecurityCenter>();
                    // Fills four lists by ref; only the anti-spyware list is read below.
                    data.GetEndpointSoftware(id, ref antivirus, ref antispyware,
                        ref noantivirus, ref noantispyware, savedServices);
                    // A computer that answers WMI yet shows no anti-spyware goes into
                    // newComputerIds but not into badAntiSpyware, so it does not appear in the
                    // topic. The single & evaluates both bool operands, which gives the same
                    // result as && here.
                    if (((antispyware.Count == 0) & wmiWorks))
                    {
                        newComputerIds.Add(id);
                    }
                    else if (antispyware.Count > 0)
                    {
                        bool found = false;
                        foreach (var s in antispyware)
                        {
                            // Exact match on "True"; a single enabled product clears the whole
                            // computer.
                            if (s.IsEnabled == "True")
                            {
                                found = true;
                            }
                        }
                        if (!found)
                        {
                            newComputerIds.Add(id);
                            foreach (var s in antispyware)
                            {
                                // Key example: domain "CORP", computer "PC01" and product P give
                                // "CORP\PC01", a tab, then P. Every product on a failing computer
                                // is listed, not just one.
                                string key = data.GetDomainName(c.DomainId + "", true) + "\\" + c.Name + '\t' + s.Name;
                                if (!badAntiSpyware.Contains(key))
                                {
                                    badAntiSpyware.Add(key);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            if (badAntiSpyware.Count > 0)
            {
                var t = new Topic
                {
                    Enabled = true,
                    Id = "CCW_5_2c",
                    Name = "The listed anti-spyware applications were found to not meet the minimum requirements",
                    Instructions =
                        "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                t.Tags = new List<string>();
                t.Tags.AddRange(badAntiSpyware);
                var textString = new System.Text.StringBuilder();
                foreach (string bad in badAntiSpyware)
                {
                    textString.Append(bad).Append(Environment.NewLine);
                }
                t.Note = textString.ToString();
                category.Topics.Add(t);
            }
            return category;
        }

        /// <summary>
        /// Applies the anti-spyware scan to computers that do not look like Windows servers. A
        /// product counts as current when UpToDate is "True" or "N/A", and a computer is listed
        /// with all its products when none is current. The try block and the topic layout match
        /// GetAntiSpywareCategory.
        /// </summary>
        private static Category GetAntiSpywareCategoryUpToDate(List<Survey> surveys, AssessmentData data,
            string[] savedServices)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 5.2d",
                Instructions =
                    "Ensure that anti-spyware programs are turned on, their definitions are up to date, and perform periodic scans.",
                Id = "ccw_5_2d"
            };
            var badAntiSpyware = new List<string>();
            try
            {
                data.BuildDetectByServiceList(savedServices);
                // Excludes a computer when any of os, osVersionFromRegistry or caption contains
                // both "win" and "server"; SQLite's LIKE ignores ASCII case, so "Windows Server"
                // excludes it. A computer with all three columns null stays in, because each
                // group's not-null test makes that group false rather than unknown.
                var computerIds = data.GetComputerIds("id > 0 and " +
                                                      "not ((os like '%win%' and os like '%server%' and os not null) " +
                                                      "or (osVersionFromRegistry like '%win%' and osVersionFromRegistry like '%server%' and osVersionFromRegistry not null) " +
                                                      "or (caption like '%win%' and caption like '%server%' and caption not null))");
                var newComputerIds = new List<int>();
                foreach (int id in computerIds)
                {
                    Computer c = data.GetComputerDetails(id, AssessmentData.ComputerParts.Base);
                    if (!c.Include(data.runDate))
                    {
                        continue;
                    }
                    bool wmiWorks = false;
                    string rStr = string.Empty;
                    data.db.GetStringFromDatabase("computers", "wmiWorks", "id = " + id, ref rStr);
                    if (rStr.ToLower() == "true")
                        wmiWorks = true;
                    var antivirus = new List<SecurityCenter>();
                    var antispyware = new List<SecurityCenter>();
                    var noantivirus = new List<SecurityCenter>();
                    var noantispyware = new List<SecurityCenter>();
                    data.GetEndpointSoftware(id, ref antivirus, ref antispyware,
                        ref noantivirus, ref noantispyware, savedServices);
                    // WMI works but no anti-spyware was found, so there is nothing whose
                    // definitions could be out of date, and the computer is passed over.
                    if (((antispyware.Count == 0) & wmiWorks))
                    {
                        continue;
                    }
                    else if (antispyware.Count > 0)
                    {
                        bool found = false;
                        foreach (var s in antispyware)
                        {
                            // "N/A" counts as current, so a product reporting no definition state
                            // does not flag the computer. A single current product clears it.
                            if ((s.UpToDate == "True") || (s.UpToDate == "N/A"))
                            {
                                found = true;
                            }
                        }
                        if (!found)
                        {
                            newComputerIds.Add(id);
                            foreach (var s in antispyware)
                            {
                                string key = data.GetDomainName(c.DomainId + "", true) + "\\" + c.Name + '\t' + s.Name;
                                if (!badAntiSpyware.Contains(key))
                                {
                                    badAntiSpyware.Add(key);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            if (badAntiSpyware.Count > 0)
            {
                var t = new Topic
                {
                    Enabled = true,
                    Id = "CCW_5_2d",
                    Name = "The listed anti-spyware applications were found to not meet the minimum requirements",
                    Instructions =
                        "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                t.Tags = new List<string>();
                t.Tags.AddRange(badAntiSpyware);
                var textString = new System.Text.StringBuilder();
                foreach (string bad in badAntiSpyware)
                {
                    textString.Append(bad).Append(Environment.NewLine);
                }
                t.Note = textString.ToString();
                category.Topics.Add(t);
            }
            return category;
        }

        /// <summary>
        /// Turns an answer into a failure flag: true for anything except YES or TRUE in any case,
        /// so "No", "Unknown" and "" give true. A null value makes ToUpper throw
        /// NullReferenceException, which the catch swallows, leaving false, so a missing answer
        /// does not count as a failure.
        /// </summary>
        public static bool GetCellForTopic(string val)
        {
            bool val2 = false;
            try
            {
                if ((val.ToUpper() == "YES" || val.ToUpper() == "TRUE"))
                {
                    val2 = false;
                }
                else
                {
                    val2 = true;
                }
            }
            catch
            {
                //not critical
            }
            return val2;
        }

        /// <summary>
        /// Reads each sampled computer's "Account lockout threshold" rows from its account-lockout
        /// policy. Computer names are grouped by the numeric value whenever it is 0 or above 6.
        /// Each distinct value gets one topic, whose note lists the computers, or reads "All
        /// Sampled" when the group has as many names as ComputerList has entries.
        /// </summary>
        private static Category GetAccountLockoutThresholdCategory(SecurityAssessment sa)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 8.1.6",
                Instructions = "Limit repeated access attempts by locking out the user ID after not more than six attempts.",
                Id = "ccw_8_1_6"
            };
            var list2 = new Dictionary<string, List<PolicySettingRow>>();
            var countDict = new Dictionary<int, List<string>>();
            foreach (var cr in sa.ComputerList)
            {
                // list2 is declared outside the loop and passed by ref, so every computer's call
                // works on the same dictionary; what it holds afterwards depends on
                // GetPolicySettingRows.
                sa.GetPolicySettingRows(cr.computerName, cr.accountLockoutPolicy, ref list2);
                string key = "Account lockout threshold";
                if (list2.ContainsKey(key))
                {
                    List<PolicySettingRow> rows = list2[key];
                    foreach (var r in rows)
                    {
                        try
                        {
                            // The first space-separated word is parsed. "5 invalid logon attempts"
                            // gives 5 and is not flagged, while "10 invalid logon attempts" gives
                            // 10 and is. A non-numeric first word makes Convert.ToInt32 throw, and
                            // the catch drops that row.
                            string[] a = r.setting.Split(' ');
                            if (a.Length > 0)
                            {
                                int num = Convert.ToInt32(a[0]);
                                if ((num == 0) || (num > 6))
                                {
                                    // The first computer seen with a given value creates that
                                    // value's list; later ones with the same value join it.
                                    if (!(countDict.ContainsKey(num)))
                                    {
                                        countDict.Add(num, new List<string>());
                                    }
                                    countDict[num].Add(cr.computerName);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            foreach (var k in countDict.Keys)
            {
                var badUsers = countDict[k];
                string str = string.Empty;
                // Compared by count only. For example, with three sampled computers all at 10, the
                // note reads "All Sampled" instead of three names.
                if (badUsers.Count == sa.ComputerList.Count)
                {
                    str = "All Sampled";
                }
                else
                {
                    foreach (string name in badUsers)
                    {
                        str = str + name + Environment.NewLine;
                    }
                }
                // For example, 10 gives "Account lockout threshold greater than six (10 invalid
                // logon attempts)", while 0 gets the "disabled" label.
                string lableStr = "Account lockout threshold greater than six (" + k + " invalid logon attempts)";
                if (k == 0)
                {
                    lableStr = "Account lockout threshold disabled";
                }
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_8_1_6",
                    Name = lableStr,
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                topic.Note = str;
                // The tags are the value as text and the same text as the note.
                topic.Tags = new List<string> { k + "", str };
                category.Topics.Add(topic);
            }
            return category;
        }

        /// <summary>
        /// Uses the same grouping as the threshold check, applied to "Account lockout duration"
        /// rows. "Disabled" and "Not Applicable" in any case map to 0, and a value is flagged when
        /// it is 0 or greater than 30. For example, "15 minutes" is not flagged, while "60 minutes"
        /// is flagged under 60.
        /// </summary>
        private static Category GetAccountLockoutDurationCategory(SecurityAssessment sa)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 8.1.7",
                Instructions =
                    "Set the lockout duration to a minimum of 30 minutes or until an administrator enables the user ID.",
                Id = "ccw_8_1_7"
            };
            var list = new Dictionary<string, List<PolicySettingRow>>();
            var countDict = new Dictionary<int, List<string>>();
            foreach (var cr in sa.ComputerList)
            {
                sa.GetPolicySettingRows(cr.computerName, cr.accountLockoutPolicy, ref list);
                string key = "Account lockout duration";
                if (list.ContainsKey(key))
                {
                    List<PolicySettingRow> rows = list[key];
                    foreach (var r in rows)
                    {
                        try
                        {
                            int num = 0;
                            // Text values are mapped to 0 before parsing, so they are grouped with
                            // an explicit 0 and share the "disabled" topic.
                            if (r.setting.ToUpper() == "DISABLED" || r.setting.ToUpper() == "NOT APPLICABLE")
                            {
                                num = 0;
                            }
                            else
                            {
                                string[] a = r.setting.Split(' ');
                                if (a.Length > 0)
                                {
                                    num = Convert.ToInt32(a[0]);
                                }
                            }
                            if ((num == 0) || (num > 30))
                            {
                                if (!(countDict.ContainsKey(num)))
                                {
                                    countDict.Add(num, new List<string>());
                                }
                                countDict[num].Add(cr.computerName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            foreach (var k in countDict.Keys)
            {
                var badUsers = countDict[k];
                string str = string.Empty;
                if (badUsers.Count == sa.ComputerList.Count)
                {
                    str = "All Sampled";
                }
                else
                {
                    foreach (string name in badUsers)
                    {
                        str = str + name + Environment.NewLine;
                    }
                }
                // For example, 60 gives "Account lockout duration  (60 minutes)", with two spaces
                // before the parenthesis.
                string lableStr = "Account lockout duration" + "  (" + k + " minutes)";
                if (k == 0)
                {
                    lableStr = "Account lockout duration disabled";
                }
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_8_1_7",
                    Name = lableStr,
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                topic.Note = str;
                topic.Tags = new List<string> { k + "", str };
                category.Topics.Add(topic);
            }
            return category;
        }

        /// <summary>
        /// Returns topics instead of a Category so that GetPasswordPolicyCategory can merge them.
        /// It flags a minimum password length of 0 through 6: "8 characters" passes, while "6
        /// characters" is flagged under 6 and "Disabled" under 0.
        /// </summary>
        private static List<Topic> GetMinimumPasswordLengthTopics(SecurityAssessment sa)
        {
            var resultList = new List<Topic>();
            var list = new Dictionary<string, List<PolicySettingRow>>();
            var countDict = new Dictionary<int, List<string>>();
            foreach (var cr in sa.ComputerList)
            {
                sa.GetPolicySettingRows(cr.computerName, cr.passwordPolicy, ref list);
                string key = "Minimum password length";
                if (list.ContainsKey(key))
                {
                    List<PolicySettingRow> rows = list[key];
                    foreach (var r in rows)
                    {
                        try
                        {
                            int num = 0;
                            if (r.setting.ToUpper() == "DISABLED" || r.setting.ToUpper() == "NOT APPLICABLE")
                            {
                                num = 0;
                            }
                            else
                            {
                                string[] a = r.setting.Split(' ');
                                if (a.Length > 0)
                                {
                                    num = Convert.ToInt32(a[0]);
                                }
                            }
                            // num < 7 already covers 0, so the first test adds no extra case.
                            if ((num == 0) || (num < 7))
                            {
                                if (!(countDict.ContainsKey(num)))
                                {
                                    countDict.Add(num, new List<string>());
                                }
                                countDict[num].Add(cr.computerName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            foreach (var k in countDict.Keys)
            {
                var userNames = countDict[k];
                string str = string.Empty;
                if (userNames.Count == sa.ComputerList.Count)
                {
                    str = "All Sampled";
                }
                else
                {
                    foreach (string name in userNames)
                    {
                        str = str + name + Environment.NewLine;
                    }
                }
                string lableStr = "Minimum password length" + "  (" + k + " characters)";
                if (k == 0)
                {
                    lableStr = "Minimum password length disabled";
                }
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_8_2_3",
                    Name = lableStr,
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                topic.Note = str;
                topic.Tags = new List<string> { k + "", str };
                resultList.Add(topic);
            }
            return resultList;
        }

        /// <summary>
        /// Returns the complexity topics for GetPasswordPolicyCategory. Any setting other than
        /// "ENABLED", compared in upper case, maps to 0 and is collected. So there is at most one
        /// topic, listing every computer without complexity enabled.
        /// </summary>
        private static List<Topic> GetPasswordComplexityTopics(SecurityAssessment sa)
        {
            var resultList = new List<Topic>();
            var list = new Dictionary<string, List<PolicySettingRow>>();
            var countDict = new Dictionary<int, List<string>>();
            foreach (var cr in sa.ComputerList)
            {
                sa.GetPolicySettingRows(cr.computerName, cr.passwordPolicy, ref list);
                string key = "Password must meet complexity requirements";
                if (list.ContainsKey(key))
                {
                    List<PolicySettingRow> rows = list[key];
                    foreach (var r in rows)
                    {
                        try
                        {
                            int num = 1;
                            if (r.setting.ToUpper() != "ENABLED")
                            {
                                num = 0;
                            }
                            if ((num == 0))
                            {
                                if (!(countDict.ContainsKey(num)))
                                {
                                    countDict.Add(num, new List<string>());
                                }
                                countDict[num].Add(cr.computerName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            foreach (var k in countDict.Keys)
            {
                var userNames = countDict[k];
                string str = string.Empty;
                if (userNames.Count == sa.ComputerList.Count)
                {
                    str = "All Sampled";
                }
                else
                {
                    foreach (string name in userNames)
                    {
                        str = str + name + Environment.NewLine;
                    }
                }
                // Only key 0 is ever stored, so the label always ends in "(Disabled)".
                string lableStr = "Password must meet complexity requirements" + "  (" + ((k == 0) ? "Disabled" : "Enabled") + ")";
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_8_2_3_b",
                    Name = lableStr,
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                topic.Note = str;
                topic.Tags = new List<string> { k + "", str };
                resultList.Add(topic);
            }
            return resultList;
        }

        /// <summary>
        /// Reads the "Store passwords using reversible encryption" rows from each computer's
        /// password policy into countDict. It then builds a CCW_8_2_3_c topic for each key other
        /// than 0.
        /// </summary>
        private static List<Topic> GetReversibleEncryptionTopics(SecurityAssessment sa)
        {
            var resultList = new List<Topic>();
            var list = new Dictionary<string, List<PolicySettingRow>>();
            var countDict = new Dictionary<int, List<string>>();
            foreach (var cr in sa.ComputerList)
            {
                sa.GetPolicySettingRows(cr.computerName, cr.passwordPolicy, ref list);
                string key = "Store passwords using reversible encryption";
                if (list.ContainsKey(key))
                {
                    List<PolicySettingRow> rows = list[key];
                    foreach (var r in rows)
                    {
                        try
                        {
                            int num = 0;
                            if (r.setting.ToUpper() != "ENABLED")
                            {
                                num = 0;
                            }
                            if ((num == 0))
                            {
                                if (!(countDict.ContainsKey(num)))
                                {
                                    countDict.Add(num, new List<string>());
                                }
                                countDict[num].Add(cr.computerName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            foreach (var k in countDict.Keys)
            {
                if (k == 0)
                    continue;

                var userNames = countDict[k];
                string str = string.Empty;
                if (userNames.Count == sa.ComputerList.Count)
                {
                    str = "All Sampled";
                }
                else
                {
                    foreach (string name in userNames)
                    {
                        str = str + name + Environment.NewLine;
                    }
                }
                string lableStr = "Store passwords using reversible encryption" + "  (" + ((k == 0) ? "Disabled" : "Enabled") + ")";
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_8_2_3_c",
                    Name = lableStr,
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                topic.Note = str;
                topic.Tags = new List<string> { k + "", str };
                resultList.Add(topic);
            }

            return resultList;
        }

        /// <summary>
        /// Merges the three password-policy topic lists in a fixed order: length, then complexity,
        /// then reversible encryption. The category is empty, and later dropped, only when all
        /// three lists are empty.
        /// </summary>
        private static Category GetPasswordPolicyCategory(SecurityAssessment sa)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 8.2.3",
                Instructions =
                    "Set the lockout duration to a minimum of 30 minutes or until an administrator enables the user ID.",
                Id = "ccw_8_2_3"
            };
            category.Topics.AddRange(GetMinimumPasswordLengthTopics(sa));
            category.Topics.AddRange(GetPasswordComplexityTopics(sa));
            category.Topics.AddRange(GetReversibleEncryptionTopics(sa));
            return category;
        }

        /// <summary>
        /// Groups computers by "Maximum password age". A value is flagged when it is 0 (including
        /// "Disabled" or "Not Applicable") or above 90. For example, "42 days" passes, "180 days"
        /// is flagged under 180, and "Disabled" falls under the "disabled" label.
        /// </summary>
        private static Category GetPasswordAgeCategory(SecurityAssessment sa)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 8.2.4",
                Instructions = "Change user passwords/passphrases at least every 90 days.",
                Id = "ccw_8_2_4"
            };
            var list2 = new Dictionary<string, List<PolicySettingRow>>();
            var countDict = new Dictionary<int, List<string>>();
            foreach (var cr in sa.ComputerList)
            {
                sa.GetPolicySettingRows(cr.computerName, cr.passwordPolicy, ref list2);
                string key = "Maximum password age";
                if (list2.ContainsKey(key))
                {
                    List<PolicySettingRow> rows = list2[key];
                    foreach (var r in rows)
                    {
                        try
                        {
                            int num = 0;
                            if (r.setting.ToUpper() == "DISABLED" || r.setting.ToUpper() == "NOT APPLICABLE")
                            {
                                num = 0;
                            }
                            else
                            {
                                string[] a = r.setting.Split(' ');
                                if (a.Length > 0)
                                {
                                    num = Convert.ToInt32(a[0]);
                                }
                            }
                            if ((num == 0) || (num > 90))
                            {
                                if (!(countDict.ContainsKey(num)))
                                {
                                    countDict.Add(num, new List<string>());
                                }
                                countDict[num].Add(cr.computerName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            foreach (var k in countDict.Keys)
            {
                var userNames = countDict[k];
                string str = string.Empty;
                if (userNames.Count == sa.ComputerList.Count)
                {
                    str = "All Sampled";
                }
                else
                {
                    foreach (string name in userNames)
                    {
                        str = str + name + Environment.NewLine;
                    }
                }
                string lableStr = "Maximum password age" + "  (" + k + " days)";
                if (k == 0)
                {
                    lableStr = "Maximum password age disabled";
                }
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_8_2_4",
                    Name = lableStr,
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                topic.Note = str;
                topic.Tags = new List<string> { k + "", str };
                category.Topics.Add(topic);
            }
            return category;
        }

        /// <summary>
        /// Groups computers by "Enforce password history". "Not Defined" maps to 0 along with
        /// "Disabled" and "Not Applicable". Any value from 0 to 3 is flagged: "24 passwords
        /// remembered" passes, while "3 passwords remembered" is flagged under 3.
        /// </summary>
        private static Category GetPasswordHistoryCategory(SecurityAssessment sa)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 8.2.5",
                Instructions =
                    "Do not allow an individual to submit a new password/phrase that is the same as any of the last four passwords/phrases he or she has used.",
                Id = "ccw_8_2_5"
            };
            var list = new Dictionary<string, List<PolicySettingRow>>();
            var countDict = new Dictionary<int, List<string>>();
            foreach (var cr in sa.ComputerList)
            {
                sa.GetPolicySettingRows(cr.computerName, cr.passwordPolicy, ref list);
                string key = "Enforce password history";
                if (list.ContainsKey(key))
                {
                    List<PolicySettingRow> rows = list[key];
                    foreach (var r in rows)
                    {
                        try
                        {
                            int num = 0;
                            if ((r.setting.ToUpper() == "DISABLED" || r.setting.ToUpper() == "NOT APPLICABLE") || r.setting.ToUpper() == "NOT DEFINED")
                            {
                                num = 0;
                            }
                            else
                            {
                                string[] a = r.setting.Split(' ');
                                if (a.Length > 0)
                                {
                                    num = Convert.ToInt32(a[0]);
                                }
                            }
                            if ((num == 0) || (num < 4))
                            {
                                if (!(countDict.ContainsKey(num)))
                                {
                                    countDict.Add(num, new List<string>());
                                }
                                countDict[num].Add(cr.computerName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            foreach (var k in countDict.Keys)
            {
                var badUsers = countDict[k];
                string str = string.Empty;
                if (badUsers.Count == sa.ComputerList.Count)
                {
                    str = "All Sampled";
                }
                else
                {
                    foreach (string name in badUsers)
                    {
                        str = str + name + Environment.NewLine;
                    }
                }
                string lableStr = "Enforce password history" + "  (" + k + " passwords remembered)";
                if (k == 0)
                {
                    lableStr = "Enforce password history disabled";
                }
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_8_2_5",
                    Name = lableStr,
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                topic.Note = str;
                topic.Tags = new List<string> { k + "", str };
                category.Topics.Add(topic);
            }
            return category;
        }

        private static Category GetTwoFactorCategory(AssessmentData ad, List<Survey> surveys)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 8.3",
                Instructions =
                    "Secure all individual non-console administrative access and all remote access to the CDE using multi-factor authentication.",
                Id = "ccw_8_3"
            };
            Survey userSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET);
            foreach (Topic t in SurveyHelper.GetTopicOrFollowupTopicWithId(userSurvey, "REMOTE_ACCESS"))
            {
                if ((t.Response != null) && (t.Response.ToUpper() == "YES") &&
                    (t.Tags != null) && (t.Tags.Count > 1))
                {
                    // Any failure for one user, such as a non-numeric id tag, a missing user,
                    // absent follow-up topics or a null answer, throws inside here. The catch then
                    // drops only that user's topic.
                    try
                    {
                        // The first tag holds the user's role text and the second the numeric user
                        // id.
                        string userRole = t.Tags[0];
                        int userId = Convert.ToInt32(t.Tags[1]);
                        User user = ad.GetUserById(userId);
                        string domainName = ad.GetDomainNameForUserId(userId);
                        // The first choice's follow-ups are read by position: index 0 holds the
                        // authentication answer and index 1 the connection answer.
                        Topic t2 = t.Choices[0].FollowUpTopics[0];
                        Topic t3 = t.Choices[0].FollowUpTopics[1];
                        string connection = t3.Response;
                        string authentication = t2.Response;
                        string typeStr = "Remote ";
                        // Checked in order EMPLOYEE, VENDOR, THIRD PARTY. A role such as "Third
                        // Party Vendor" matches VENDOR first and becomes "Remote Vendor", and a
                        // role matching none stays "Remote ".
                        if (userRole.ToUpper().Contains("EMPLOYEE"))
                        {
                            typeStr += "Employee";
                        }
                        else if (userRole.ToUpper().Contains("VENDOR"))
                        {
                            typeStr += "Vendor";
                        }
                        else if (userRole.ToUpper().Contains("THIRD PARTY"))
                        {
                            typeStr += "Third Party";
                        }

                        string key = domainName + "\\" + user.UserName;
                        if (authentication.ToUpper() == "PASSWORD ONLY")
                        {
                            var topic = new Topic
                            {
                                Enabled = true,
                                Id = "CCW_8_3",
                                Name = key,
                                Instructions = "Describe any compensating controls to mitigate this issue.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            topic.Note = typeStr;
                            topic.Tags = new List<string> { userId + "", key };
                            category.Topics.Add(topic);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Reads every audit-policy row. Any row set to "No auditing" or "Not enabled" adds the
        /// general 10.2.2 topic. If that row's key is one of the five listed audit names, the
        /// account-management 10.2.5 topic is added as well. For example, "Audit object access"
        /// with no auditing adds only the first topic, while "Audit policy change" adds both.
        /// </summary>
        private static Category GetAdminAccountAuditingCategory(SecurityAssessment sa)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 10",
                Instructions =
                    "Track and monitor all access to network resources and cardholder data",
                Id = "ccw_6_2"
            };
            // The entries are upper case because each policy key is upper-cased before the lookup;
            // a mixed-case entry here would never match.
            var keyMap = new List<string> {
                "AUDIT ACCOUNT LOGON EVENTS",
                "AUDIT ACCOUNT MANAGEMENT",
                "AUDIT DIRECTORY SERVICE ACCESS",
                "AUDIT POLICY CHANGE",
                "AUDIT PRIVILEGE USE",
                };
            // Both flags start true and can only turn false, so one failing row anywhere is
            // enough; an empty policy map adds no topics.
            bool auditAllTest = true;
            bool auditAccountManageTest = true;
            Dictionary<string, List<PolicySettingRow>> auditPolicyMap = sa.GetAuditPolicyRows();
            foreach (string k in auditPolicyMap.Keys)
            {
                List<PolicySettingRow> rows = auditPolicyMap[k];
                for (int i = 0; i < rows.Count; i++)
                {
                    PolicySettingRow row = rows[i];
                    if ((row.setting.ToUpper() == "NO AUDITING") || (row.setting.ToUpper() == "NOT ENABLED"))
                    {
                        auditAllTest = false;
                        if (keyMap.Contains(k.ToUpper()))
                        {
                            auditAccountManageTest = false;
                        }
                    }
                }
            }
            if (!auditAllTest)
            {
                Topic topic1 =
                    new Topic
                    {
                        Enabled = true,
                        Id = "CCW_10_2_2",
                        Name =
                            "All actions taken by any individual with root or administrative privileges are not automatically audited using Group Policy",
                        Instructions = "Describe any compensating controls to mitigate this issue.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };
                category.Topics.Add(topic1);
            }
            if (!auditAccountManageTest)
            {
                Topic rcTopic4 =
                    new Topic
                    {
                        Enabled = true,
                        Id = "CCW_10_2_5",
                        Name =
                            "Use of and changes to identification and authentication mechanisms- including but not limited to creation of new accounts and elevation of privileges- and all changes, additions, or deletions to accounts with root or administrative privileges are not automatically audited using Group Policy",
                        Instructions = "Describe any compensating controls to mitigate this issue.",
                        Style = SurveyHelper.TopicStyle.FreeForm
                    };
                category.Topics.Add(rcTopic4);
            }
            return category;
        }

        /// <summary>
        /// Fetches logon events for every computer and merges the two returned lists into one. It
        /// summarises them per username with GetRowsForLogonEvents and flags a row whose counts go
        /// over any of the thresholds. Each flagged computer and username pair gets one topic.
        /// </summary>
        private static Category GetExcessiveLoginFailureCategory(AssessmentData ad)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 10.2.4",
                Instructions =
                    "Invalid logical access attempts. Unexpected excessive login failures were detected on the listed systems.",
                Id = "ccw_6_2"
            };
            //PCI DSS Requirements 10.2.4 Invalid logical access attempts
            List<int> computerIds = ad.GetComputerIds("id > 0");

            foreach (int cid in computerIds)
            {
                var localSuccess = new List<LogonEvent>();
                var localFailures = new List<LogonEvent>();
                var serviceType = new List<LogonEvent>();
                Computer c = ad.GetComputerDetails(cid, AssessmentData.ComputerParts.Base);
                bool isTruncated = false;
                // The lists are filled by ref; serviceType and isTruncated are filled too, but
                // neither is read afterwards.
                ad.GetLogonEventsForComputer(false, cid, true, ref localSuccess, ref localFailures, ref serviceType,
                    ref isTruncated);
                var failureList = new List<LogonEvent>();
                if (localSuccess.Count > 0)
                {
                    failureList.AddRange(localSuccess);
                }
                if (localFailures.Count > 0)
                {
                    failureList.AddRange(localFailures);
                }
                if (failureList.Count > 0)
                {
                    SortedDictionary<string, HistoryReportRow> report = AssessmentData.GetRowsForLogonEvents(failureList,
                        ad);
                    var reportList = new List<HistoryReportRow>();
                    // The rows are copied out of the sorted dictionary first, so topics follow the
                    // dictionary's key order.
                    foreach (var r in report.Values)
                    {
                        reportList.Add(r);
                    }
                    foreach (var r in reportList)
                    {
                        // Any one threshold is enough, and every test is strictly greater-than.
                        // For example, 40 overall, 30 in 7 days and 11 in 24 hours is flagged by
                        // the last test, while exactly 100, 70 and 10 is not flagged.
                        if ((r.OverallFailedLogins > 100) || (r.FailedLogins7Days > 70) || (r.FailedLogins24Hours > 10))
                        {
                            var topic = new Topic
                            {
                                Enabled = true,
                                Id = "CCW_10_2_4",
                                Name = c.Name + " - " + r.Username,
                                Instructions = "Describe any compensating controls to mitigate this issue.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            // The overall count is labelled "Past 30 days" in the note, next to
                            // the 7-day and 24-hour counts.
                            topic.Note = "Past 30 days: " + r.OverallFailedLogins + Environment.NewLine +
                                         "Past 7 days: " + r.FailedLogins7Days +
                                         Environment.NewLine + "Past 24 hours:" + r.FailedLogins24Hours;
                            category.Topics.Add(topic);
                        }
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Groups the High and Medium results from all external scans by NVT name and OID. There is
        /// one topic per NVT, and its note lists each affected IP once per line. The tags are the
        /// NVT name followed by the IPs. Severity is compared case-sensitively, so "high" or "Low"
        /// results are left out.
        /// </summary>
        private static Category GetExternalVulnerabilitiesCategory(List<OpenVas7Scan> scans)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 11.2.3 External Vulnerabilities",
                Instructions =
                    "Perform internal and external scans, and rescans as needed, after any significant change. Scans must be performed by qualified personnel.",
                Id = "ccw_11_2_3_ext"
            };
            var ivMap = new Dictionary<string, List<string>>();
            var ivNVTMap = new Dictionary<string, OpenVas7Nvt>();
            foreach (OpenVas7Scan scan in scans)
            {
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    foreach (OpenVas7Result result in nvt.resultList)
                    {
                        if ((result.severity == "High") || (result.severity == "Medium"))
                        {
                            // The key includes the OID, so two NVTs with the same name but
                            // different OIDs get separate topics.
                            string k1 = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";
                            if (!(ivMap.ContainsKey(k1)))
                            {
                                ivMap.Add(k1, new List<string>());
                            }
                            // Keeps the first NVT object seen for each key; later scans with the
                            // same key only add IPs.
                            if (!(ivNVTMap.ContainsKey(k1)))
                            {
                                ivNVTMap.Add(k1, nvt);
                            }
                            // An IP reported by several results of the same NVT is listed once.
                            if (!(ivMap[k1].Contains(scan.ip)))
                            {
                                ivMap[k1].Add(scan.ip);
                            }
                        }
                    }
                }
            }
            foreach (string k in ivMap.Keys)
            {
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_11_2_3_EXT",
                    Name = k,
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                var sb = new System.Text.StringBuilder();
                foreach (var entry in ivMap[k])
                {
                    sb.Append(entry).Append(Environment.NewLine);
                }
                topic.Note = sb.ToString();
                topic.Tags = new List<string> {ivNVTMap[k].nvtName};
                topic.Tags.AddRange(ivMap[k]);
                category.Topics.Add(topic);
            }
            return category;
        }

        /// <summary>
        /// Applies the same High/Medium grouping by NVT to the internal scans, using INT ids and
        /// its own maps, so findings from external and internal scans never mix.
        /// </summary>
        private static Category GetInternalVulnerabilitiesCategory(List<OpenVas7Scan> scans)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 11.2.3 Internal Vulnerabilities",
                Instructions =
                    "Perform internal and external scans, and rescans as needed, after any significant change. Scans must be performed by qualified personnel.",
                Id = "ccw_11_2_3_int"
            };
            var ivMap = new Dictionary<string, List<string>>();
            var ivNVTMap = new Dictionary<string, OpenVas7Nvt>();
            foreach (OpenVas7Scan scan in scans)
            {
                foreach (OpenVas7Nvt nvt in scan.nvtList)
                {
                    foreach (OpenVas7Result result in nvt.resultList)
                    {
                        if ((result.severity == "High") || (result.severity == "Medium"))
                        {
                            string k1 = "NVT: " + nvt.nvtName + " (OID: " + nvt.nvtOid + ")";
                            if (!(ivMap.ContainsKey(k1)))
                            {
                                ivMap.Add(k1, new List<string>());
                            }
                            if (!(ivNVTMap.ContainsKey(k1)))
                            {
                                ivNVTMap.Add(k1, nvt);
                            }
                            if (!(ivMap[k1].Contains(scan.ip)))
                            {
                                ivMap[k1].Add(scan.ip);
                            }
                        }
                    }
                }
            }
            foreach (string k in ivMap.Keys)
            {
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_11_2_3_INT",
                    Name = k,
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                var sb = new System.Text.StringBuilder();
                foreach (var entry in ivMap[k])
                {
                    sb.Append(entry).Append(Environment.NewLine);
                }
                topic.Note = sb.ToString();
                topic.Tags = new List<string> {ivNVTMap[k].nvtName};
                topic.Tags.AddRange(ivMap[k]);
                category.Topics.Add(topic);
            }
            return category;
        }

        /// <summary>
        /// Combines MBSA update output with patch summaries from Windows Update data, passing -1
        /// through unchanged. For each IP it emits at most one topic, for the first issue whose
        /// Score contains "Failed" but not "non-critical". The computer name is upper-cased in both
        /// the name and the tags.
        /// </summary>
        private static Category GetMissingPatchesCategory(AssessmentData data)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 6.2",
                Instructions =
                    "Ensure that all system components and software are protected from known vulnerabilities by installing applicable vendor-supplied security patches. Install critical security patches within one month of release.",
                Id = "ccw_6_2"
            };
            var seenList = new List<string>();
            List<Msba> sumList = data.GetMbsaUpdatesOutput();
            sumList.AddRange(data.GetMbsaPatchSummaryFromWindowsUpdates(-1));

            foreach (Msba x in sumList)
            {
                // Entries with no issues are skipped before the IP is checked.
                if (x.IssueList.Count < 1)
                {
                    continue;
                }
                // Once a topic exists for an IP, later entries for it are skipped. An IP whose
                // entries had only non-critical failures stays unseen, so a later entry for it can
                // still add a topic.
                if (seenList.Contains(x.Ip))
                {
                    continue;
                }
                for (int i = 0; i < x.IssueList.Count; i++)
                {
                    MbsaIssue y = x.IssueList[i];
                    if (y.Score == null)
                    {
                        continue;
                    }
                    // Case-sensitive substring checks. "Check Failed (non-critical)" is skipped
                    // and the loop moves on to the next issue. "Check Failed (critical)" creates
                    // the topic and the break ends this entry. A lower-case "failed" matches
                    // neither check.
                    if (y.Score.IndexOf("Failed") >= 0)
                    {
                        if (y.Score.IndexOf("non-critical") >= 0)
                        {
                            continue;
                        }
                        else
                        {
                            var t = new Topic
                            {
                                Enabled = true,
                                Id = "CCW_6_2",
                                Name = "Missing patches on: " + x.Computer.ToUpper() + " (" + x.Ip + ")",
                                Instructions =
                                    "Describe any compensating controls to mitigate this issue.",
                                Style = SurveyHelper.TopicStyle.FreeForm
                            };
                            t.Tags = new List<string> {x.Computer.ToUpper(), x.Ip};
                            category.Topics.Add(t);
                            if (!(seenList.Contains(x.Ip)))
                            {
                                seenList.Add(x.Ip);
                            }
                        }
                        break;
                    }
                }
            }
            return category;
        }

        /// <summary>
        /// Runs three independent checks on the pre-questionnaire: automated detection, weekly
        /// configuration, and alert response. A check fails when any matching topic is empty or
        /// answered NO, and each failure adds its own 11.5 topic. When no topic matches, that check
        /// adds nothing.
        /// </summary>
        private static Category GetChangeDetectionCategory(List<Survey> surveys)
        {
            Category category = new Category
            {
                Enabled = true,
                Name = "PCI DSS Requirements 11.5",
                Instructions =
                    "Deploy a change-detection mechanism (for example, file-integrity monitoring tools) to alert personnel to unauthorized modification of critical system files, configuration files, or content files; and configure the software to perform critical file comparisons at least weekly.",
                Id = "ccw_11_5"
            };
            bool change1Lacking = false;
            bool change2Lacking = false;
            bool change3Lacking = false;
            Survey preSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            // The first check looks only at top-level topics, while the other two also search
            // follow-up topics.
            foreach (Topic t in SurveyHelper.GetTopicWithId(preSurvey, "CHANGE_AUTOMATED"))
            {
                // Unlike most builders here, an empty or missing answer counts as a missing
                // control.
                if (string.IsNullOrEmpty(t.Response) || t.Response.ToUpper() == "NO")
                {
                    change1Lacking = true;
                }
            }
            foreach (Topic t in SurveyHelper.GetTopicOrFollowupTopicWithId(preSurvey, "CHANGE_CONFIGED"))
            {
                if (string.IsNullOrEmpty(t.Response) || t.Response.ToUpper() == "NO")
                {
                    change2Lacking = true;
                }
            }
            foreach (Topic t in SurveyHelper.GetTopicOrFollowupTopicWithId(preSurvey, "CHANGE_ALERTED"))
            {
                if (string.IsNullOrEmpty(t.Response) || t.Response.ToUpper() == "NO")
                {
                    change3Lacking = true;
                }
            }
            if (change1Lacking)
            {
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_11_5_1",
                    Name = "A mechanism for change-detection is not in place.",
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add(topic);
            }
            if (change2Lacking)
            {
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_11_5_2",
                    Name = "The change-detection is not configured properly to perform critical file comparisons at least weekly.",
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add(topic);
            }
            if (change3Lacking)
            {
                var topic = new Topic
                {
                    Enabled = true,
                    Id = "CCW_11_5_3",
                    Name = "The process to respond to any alerts generated by the change-detection solution is not implemented.",
                    Instructions = "Describe any compensating controls to mitigate this issue.",
                    Style = SurveyHelper.TopicStyle.FreeForm
                };
                category.Topics.Add(topic);
            }
            return category;
        }


        /// <summary>
        /// Keeps only categories with at least one topic, so a requirement with no findings leaves
        /// no trace in the worksheet.
        /// </summary>
        private static void AddCategory(Survey survey, Category category)
        {
            if (category.Topics.Count > 0)
            {
                survey.Categories.Add(category);
            }
        }

        /// <summary>
        /// Builds the worksheet. It names the survey, runs every category builder in a fixed order,
        /// keeps the non-empty categories, then applies the SurveyHelper finishing steps. Builders
        /// without their own catch, such as the antivirus up-to-date check with its unchecked
        /// first-element index, pass their exceptions on to the caller, and then no survey is
        /// returned.
        /// </summary>
        public static Survey Generate(List<Survey> surveys, AssessmentData ad, SecurityAssessment sa, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, List<WifiScan> wifiScans, string[] savedServices)
        {
            var survey = new Survey();
            // Built once up front; the two anti-spyware builders build it again from the same
            // savedServices before they call GetEndpointSoftware.
            ad.BuildDetectByServiceList(savedServices);
            survey.Name = PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET;
            survey.Instructions = "";
            survey.FormType = Survey.InFormType.Mixed;
            survey.Module = Survey.InFormModule.PCI;
            // The order of these Add calls is the order of the categories in the finished
            // worksheet.
            List<Category> catList = new List<Category>();
            catList.Add(GetFirewallCategory(surveys));
            catList.Add(GetInboundOutboundTrafficCategory(surveys));
            catList.Add(GetUnauthorizedOutboundTrafficCategory(sa));
            catList.Add(GetStatefulCategory(surveys));
            catList.Add(GetLackOfNatCategory(ad));
            catList.Add(GetNonRfc1918Category(ad));
            catList.Add(GetPrivateIpCategory(ad));
            catList.Add(GetPrimaryRolesCategory(surveys));
            catList.Add(GetUnnecessaryFunctionsCategory(surveys));
            catList.Add(GetAdministratorPasswordCategory(surveys));
            catList.Add(GetInsecureProtocolCategory(surveys));
            catList.Add(GetAdministratorWebUrlCategory(surveys));
            catList.Add(GetPanCategory(surveys));
            catList.Add(GetSsidCategory(surveys));
            catList.Add(GetAntiVirusCategory(surveys));
            catList.Add(GetAntiVirusCategoryUpToDate(surveys));
            catList.Add(GetAntiSpywareCategory(surveys, ad, savedServices));
            catList.Add(GetAntiSpywareCategoryUpToDate(surveys, ad, savedServices));
            catList.Add(GetMissingPatchesCategory(ad));
            catList.Add(GetChangeControlCategory(surveys));
            catList.Add(GetPotentialGenericAccounts(ad, surveys));
            catList.Add(GetPotentialFormerEnabledEmployeesCategory(ad, surveys));
            catList.Add(GetPotentialFormerEnabledVendorsCategory(ad, surveys));
            catList.Add(GetAccountLockoutThresholdCategory(sa));
            catList.Add(GetAccountLockoutDurationCategory(sa));
            catList.Add(GetPasswordPolicyCategory(sa));
            catList.Add(GetPasswordAgeCategory(sa));
            catList.Add(GetPasswordHistoryCategory(sa));
            catList.Add(GetTwoFactorCategory(ad, surveys));
            catList.Add(GetAdminAccountAuditingCategory(sa));
            catList.Add(GetExcessiveLoginFailureCategory(ad));
            catList.Add(GetExternalVulnerabilitiesCategory(externalScanList));
            catList.Add(GetInternalVulnerabilitiesCategory(internalScanList));
            catList.Add(GetChangeDetectionCategory(surveys));
            // All builders run before any category is added, so each builder sees only its inputs
            // and never the worksheet under construction.
            foreach (Category c in catList)
            {
                AddCategory(survey, c);
            }
            // Set after the categories are added and before the finishing helpers run.
            survey.SortOrder = 5012;
            SurveyHelper.EnsureSurveyNotEmpty(survey);
            // Applied to the whole survey after builders set IsMandatory on some topics one by
            // one; it sees every topic because all categories are already in place.
            SurveyHelper.SetAllTopicsMandatory(survey, false);
            // Runs last, so section numbers can be filled in for every category and topic that
            // made it into the worksheet.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }
    }
}
