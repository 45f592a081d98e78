/*
 * Assembles the PCI verification questionnaire from earlier surveys and from assessment data.
 * Generate looks up the pre-scan, post-scan and cardholder-data-environment surveys by title, then
 * calls the Add*Category helpers in a fixed order. Each helper appends at most one category, so
 * the call order is the category order in the result. Several helpers take their topics from
 * earlier answers: pre-scan and post-scan responses split into lines, enabled vendor accounts from
 * the user ID worksheet, insecure ports from scan records, and antivirus entries for CDE devices
 * answered yes. After building, the survey is made non-empty, topics are marked mandatory and
 * sections are numbered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;

namespace NetworkAssessment.Survey.Builders.PCI
{
    public static class VerificationQuestionnaireBuilder
    {
        public static List<string> securePortList = new List<string>() { "22", "443" };
        /// <summary>
        /// These ports decide which listening-port records become topics in the insecure protocol
        /// category. Matching is on the port as a string, so a port read as "23" must match the
        /// entry exactly.
        /// </summary>
        public static List<string> insecurePortList = new List<string>() { "20", "23", "80", "8080", "5900", "110", "143" };

        /// <summary>
        /// Always returns a survey, even when building fails partway. The failure is logged, and
        /// any categories added before it stay in place.
        /// </summary>
        public static NetworkAssessment.Survey.Model.Survey Generate(List<Model.Survey> surveys, AssessmentData ad, bool isWithoutInspector, string[] savedServices)
        {
            NetworkAssessment.Survey.Model.Survey result = new Model.Survey();
            result.Module = Model.Survey.InFormModule.PCI;
            result.Name = PciConstants.TITLE_VERIFYQ;
            result.Instructions = "";
            result.FormType = Model.Survey.InFormType.Mixed;

            try
            {
                var presqs = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_PRESQ);
                var postqs = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_POSTQ);
                var cdes = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT);
                // Indexing [0] throws when no survey with that title exists. All three lookups run
                // before any helper is called, so if any one survey is missing the catch logs the
                // error and no helper category is added.
                var presq = presqs[0];
                var postq = postqs[0];
                var cde = cdes[0];
                AddAdditionalDocumentationCategory(result);
                AddValidationOfStorageCategory(result, presq);
                AddWebBasedManagementInterfacesCategory(result, presq);
                AddVendorUseCategory(result, surveys);
                AddFirewallsCategory(result);
                AddFirewallConfigurationCategory(result, postq);
                AddInsecureProtocolCategory(result, ad);
                AddAntivirusVerificationCategory(result, ad, cde, savedServices);
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error generating survey: " + ex);
            }

            // These steps run after the try block, so they also apply when building failed and the
            // survey has few or no categories.
            result.SortOrder = 5011;
            SurveyHelper.EnsureSurveyNotEmpty(result);
            SurveyHelper.SetAllTopicsMandatory(result,true);
            result.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return result;
         }

        /// <summary>
        /// The storage category is added only when the pre-scan topic STORE_CARDHOLDER_DATA exists
        /// and its first match's response is "yes" in any letter case. Otherwise nothing is added.
        /// </summary>
        private static void AddValidationOfStorageCategory(Model.Survey survey, Model.Survey presq)
        {
            string topicId = "STORE_CARDHOLDER_DATA";
            List<Topic> topics = SurveyHelper.GetTopicWithId(presq, topicId);
            if (topics.Count < 1)
            {
                return;//no data was found
            }
            Topic storeCardDataTopic = topics[0];
            if (storeCardDataTopic.Response.ToUpper() != "YES")
            {
                return;//user said no not to worry about it
            }

            Category category = new Category { Name = "Validation of Storage of Cardholder Data", Id = "c1Validation of Storage of Cardholder Data", Enabled = true};

            category.Instructions = "It is recommended to never store cardholder data unless absolutely necessary. " +
                "To do so, there must be a valid business justification and verification that data is stored and accessed in compliance " +
                "with PCI Requirement 3.2.";

            SurveyHelper.AddFreeFormTopic(category, "Business Justification", "CHD_BIZJUST", 
                "What is the Business Justification for storing Cardholder Data?",
                new List<string>() { "" });

            Topic cvc = SurveyHelper.AddYesNoTopic(category, "Card Verification Code", "CHD_CVC", 
                "The Card Verification Code should never be stored. Are there any instances where the code is stored?",
                new List<string>() { "" });
            // The first choice of the yes/no topic is used as the Yes answer, so the CVC details
            // follow-up hangs under it. The PIN topic and the firewall topics below use the same
            // pattern.
            Choice yes = cvc.Choices[0];
            SurveyHelper.AddFreeFormFollowupTopic(yes,  "Details for CVC", "CHD_CVC_DETAILS", 
                "Detail your findings of instances where the CVC is stored.",
                new List<string>() { "" });

            Topic pin = SurveyHelper.AddYesNoTopic(category, "Personal Identification Number", "CHD_PIN", 
                "The Personal Identification Number (PIN) or the encrypted PIN block should never be stored. Are there any instances where the PIN or encrypted PIN is stored?",
                new List<string>() { "" });
            Choice yes2 = pin.Choices[0];
            SurveyHelper.AddFreeFormFollowupTopic(yes2, "Details for PIN", "CHD_PIN_DETAILS",
                "Detail your findings of instances where the PIN is stored.",
                new List<string>() { "" });

            survey.Categories.Add(category);
        }

        /// <summary>
        /// Adds one yes/no topic per line of each ADMINLOGIN_WEBURLS response. Example: the
        /// response "url1\r\nurl2" splits on '\n' into "url1\r" and "url2". Trim then removes the
        /// carriage return, giving topics "url1" and "url2". All of these topics share the id
        /// WEBURL, and the trimmed URL is also passed in the string list.
        /// </summary>
        private static void AddWebBasedManagementInterfacesCategory(Model.Survey survey, Model.Survey presq)
        {
            string topicId = "ADMINLOGIN_WEBURLS";
            List<Topic> topics = SurveyHelper.GetTopicWithId(presq, topicId);
            if (topics.Count < 1)
            {
                return;//no data was found
            }

            Category category = new Category { Name = "Web-based Management Interfaces", Id = "c1Web-based Management Interfaces", Enabled = true };
            category.Instructions = "Have a tech log into each web-based management interface to " + 
                "verify that transmission is over a secure protocol.";
            foreach (var topic in topics)
            {
                string[] urls = topic.Response.Split('\n');
                foreach (string s in urls)
                {
                    string q = s.Trim();
                    SurveyHelper.AddYesNoTopic(category, q, "WEBURL", 
                        "Observe the administrative login. Is the URL secure?", new List<string>() { q });
                }
            }

            survey.Categories.Add(category);
        }

        /// <summary>
        /// Only the first survey titled as the user ID worksheet is used. If there is none, or it
        /// has no categories, no vendor category is added. Otherwise the category is added even
        /// when no topic qualifies.
        /// </summary>
        private static void AddVendorUseCategory(Model.Survey survey, List<Model.Survey> surveys)
        {
            Model.Survey useriddWks = null;
            foreach(Model.Survey s in SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_USERIDWORKSHEET))
            {
                useriddWks = s;
                break;
            }

            if (useriddWks == null || useriddWks.Categories == null)
            {
                return;
            }
 
            Category category = new Category { Name = "Third-Party Use Verification", Id = "c1Third-Party Use Verification", Enabled = true };
            category.Instructions = "Only third parties who need active access to the environment should have their accounts enabled. " +
                "Third-party accounts should be enabled only during the time period needed and disabled when not in use. " +
                "For the following list of third parties, identify the third parties currently needing access to the network.";

            foreach (var ucat in useriddWks.Categories)
            {
                string catName = ucat.Name;
                if (ucat.Topics == null)
                {
                    continue;
                }

                foreach (var topic in ucat.Topics)
                {
                    // A user topic qualifies when it has at least two tags and its response
                    // contains "VENDOR" or "THIRD PARTY" in any letter case. Tags[0] is then read
                    // as the user id and Tags[1] as the account status.
                    if ((topic.Tags != null && topic.Tags.Count > 1 && topic.Response.ToUpper().Contains("VENDOR")) ||
                        (topic.Tags != null && topic.Tags.Count > 1 && topic.Response.ToUpper().Contains("THIRD PARTY")))
                    {
                        try
                        {
                            // A non-numeric Tags[0] throws here. The catch below logs it and skips
                            // only this user.
                            int userId = Convert.ToInt32(topic.Tags[0]);
                            bool isEnabled = topic.Tags[1].ToUpper() == "ENABLED";
                            // Only accounts whose status tag is "ENABLED" in any letter case get a
                            // topic, so disabled third-party accounts are left out.
                            if (isEnabled)
                            {
                                // The topic name joins the worksheet category name and the user
                                // topic name with a backslash, and its tags carry the user id and
                                // the category name. Every such topic shares the id VENDOR.
                                Topic thirdPartyTopic = new Topic() { Id = "VENDOR", Name = catName + "\\" + topic.Name, Instructions = "Does the third party currently need access to the network? Enter the purpose for the access in the notes section.", Style = SurveyHelper.TopicStyle.MultipleChoice};
                                thirdPartyTopic.Tags.AddRange(new List<string>() { userId.ToString()??"", catName });
                                Choice yesThirdParty = new Choice() { Label = "Yes" };
                                Choice noThirdParty = new Choice() { Label = "No" };
                                thirdPartyTopic.Choices.Add(yesThirdParty);
                                thirdPartyTopic.Choices.Add(noThirdParty);
                                category.Topics.Add(thirdPartyTopic);
                            }
                        }
                        catch (Exception ex)
                        {
                            ReportLogger.Log("Error adding topic: " + ex);
                        }
                    }
                }
            }

            survey.Categories.Add(category);
        }

        /// <summary>
        /// This category is always added with two yes/no topics and does not depend on any earlier
        /// survey.
        /// </summary>
        private static void AddAdditionalDocumentationCategory(Model.Survey survey)
        {
            Category category = new Category { Name = "Additional Documentation", Id = "c_additional_documentation", Enabled = true};
            category.Instructions = "";

            Topic cdeNetworkDiagram = SurveyHelper.AddYesNoTopic(category, "CDE Network Diagram", "CDE_NETWORKDIAGRAM", 
                "A network diagram identifying elements of the CDE is required for PCI compliance.  Was a network diagram produced? Please attach the diagram.", 
                new List<string>() { "" });
            Topic cdeNetworkDiagram2 = SurveyHelper.AddYesNoTopic(category, "Internal Vulnerability Scan", "IVUL_PERFORMED",
                "An internal vulnerability scan is required for PCI compliance. Was an internal vulnerability scan performed? Please attach results.",
                new List<string>() { "" });

            survey.Categories.Add(category);
        }

        /// <summary>
        /// This category is always added, and its guidance is stored as a note on the topic rather
        /// than as category instructions.
        /// </summary>
        private static void AddFirewallsCategory(Model.Survey survey)
        {
            Category category = new Category { Name = "Firewalls", Id = "c1Firewalls", Enabled = true };
            category.Instructions = "";

            Topic fwReqTopic = SurveyHelper.AddYesNoTopic(category, "Verify Required Firewalls", "FW_REQUIRED", 
                "Is the current network diagram consistent with the firewall configuration standards?", 
                new List<string>() { "" });
            fwReqTopic.Note = "Generate the CDE Network Diagram to verify consistency with the requirement that " +
                "a firewall is required at each Internet connection and between any demilitarized zone (DMZ) and the internal network";

            survey.Categories.Add(category);
        }

        /// <summary>
        /// Reads FW_LIST from the post-scan survey and, as with web URLs, splits each response into
        /// trimmed lines, one firewall per line. No category is added when the topic is absent.
        /// </summary>
        private static void AddFirewallConfigurationCategory(Model.Survey survey, Model.Survey postq)
        {
            string topicId = "FW_LIST";
            List<Topic> topics = SurveyHelper.GetTopicWithId(postq, topicId);
            if (topics.Count < 1)
            {
                return;//no data was found
            }

            Category category = new Category { Name = "CDE Firewall Configuration (CDEFWCFG)", Id = "c1CDE Firewall Configuration (CDEFWCFG)", Enabled = true };
            category.Instructions = "";

            foreach (Topic topic in topics)
            {
                string[] fw_list = topic.Response.Split('\n');
                foreach (string s in fw_list)
                {
                    string fw = s.Trim();

                    Topic configurationTopic = SurveyHelper.AddYesNoTopic(category, "Configuration: " + fw, "CDEFWCFG", 
                        "Can you download or visually inspect the firewall configuration?",
                        new List<string>() { fw });
                    // Four yes/no follow-up checks hang under the first choice, each tagged with
                    // the firewall name, so they belong to the Yes answer of the inspection
                    // question.
                    Choice yes = configurationTopic.Choices[0];
                    SurveyHelper.AddYesNoFollowupTopic(yes, "Outbound Deny Rule", "CDEFWCFG-DENYOUT", 
                        "Is there an explicit rule denying outbound traffic for this firewall? Examine the firewall configuration and look for an explicit rule denying all outbound traffic by default.", 
                        new List<string>() { fw });
                    SurveyHelper.AddYesNoFollowupTopic(yes, "Inbound Deny Rule", "CDEFWCFG-DENYIN",
                        "Is there an explicit rule denying inbound traffic for this firewall? Examine the firewall configuration and look for an explicit rule denying all inbound traffic by default.",
                        new List<string>() { fw });
                    SurveyHelper.AddYesNoFollowupTopic(yes, "Explicitly Allow Outbound", "CDEFWCFG-EXPLICITOUT", 
                        "By examining the firewall rules, is traffic explicitly allowed to the Internet?",
                        new List<string>() { fw });
                    SurveyHelper.AddYesNoFollowupTopic(yes, "Stateful Inspection", "CDEFWCFG-STATEFUL",
                        "By examining the firewall rules, is stateful inspection, also known as dynamic packet filtering, implemented?",
                        new List<string>() { fw });
                }
            }            
                
            survey.Categories.Add(category);
        }

        private static void AddInsecureProtocolCategory(Model.Survey survey, AssessmentData ad)
        {
            Category category = new Category { Name = "Insecure Protocol - Security Features (INSECUREPROTO1)", Id = "c_insecureproto1", Enabled = true };
            category.Instructions = "The following protocols were found to be inherently insecure. This is allowed as long as additional security features " +
                "are implemented. For example, use secured technologies such as SSH, S-FTP, SSL, or IPSec VPN to protect insecure services such as NetBIOS, " +
                "file-sharing, Telnet, FTP, etc.";

            // Records are sorted with the IP comparer so that each host's port topics stay
            // together and hosts follow that comparer's order.
            List<SqlScanRecord> recs = ad.GetScanRecordsIpAndHostnameOnly();
            SqlScanRecordComparerByIp comparer = new SqlScanRecordComparerByIp();
            recs.Sort(comparer);
            foreach (SqlScanRecord r in recs)
            {
                System.Data.DataTable dt = new System.Data.DataTable();
                // One query runs per scan record to fetch its listening ports. Ports not in
                // insecurePortList are skipped, so a host with only other ports adds nothing.
                ad.db.GetDataTable("select port from listeningPorts where scanRecordId = " + r.id.ToString(), ref dt);
                foreach (System.Data.DataRow dr in dt.Rows)
                {
                    string portStr = SqliteHelper.GetStringFromDataRow(dr, "port");
                    if (!insecurePortList.Contains(portStr))
                    {
                        continue;
                    }

                    string computerNameComment = "";
                    // A name is shown only when the hostname is non-empty and differs from the IP.
                    // It is shortened by GetComputerShortName and upper-cased.
                    if (r.hostname != "" && r.hostname != r.ip)
                    {
                        computerNameComment = Utility.GetComputerShortName(r.hostname).ToUpper();
                    }

                    // Produces "<description> on NAME (ip)" when there is a name, or
                    // "<description> on (ip)" when there is none.
                    string portDescription = AssessmentData.GetPortDescription(portStr??"") + " on ";
                    if (string.IsNullOrEmpty(computerNameComment))
                    {
                        portDescription = portDescription + "(" + r.ip + ")";
                    }
                    else
                    {
                        portDescription = portDescription + computerNameComment + " (" + r.ip + ")";
                    }

                    // Example: scan record 12 with port "23" gives the id "12-23" and the name
                    // "<ip> - 23/tcp", and its follow-up gets "12-23-DESCRIBE". Ids stay unique
                    // for each record and port pair.
                    string topicId = r.id.ToString() + "-" + portStr;
                    string topicName = r.ip + " - " + portStr + "/tcp";

                    Topic insecureProtocolTopic = SurveyHelper.AddYesNoTopic(category, topicName, topicId,
                        "Are there additional security features implemented?",
                        new List<string>() { r.id.ToString()??"", portStr, portDescription });
                    // The note holds the short computer name, and is empty when no usable hostname
                    // exists.
                    insecureProtocolTopic.Note = computerNameComment;
                    Choice yes = insecureProtocolTopic.Choices[0];
                    SurveyHelper.AddFreeFormFollowupTopic(yes, "Security Features - " + topicName, topicId + "-DESCRIBE",
                        "Describe the additional security features.",
                        new List<string>() { r.id.ToString()??"", portStr, portDescription });
                }
                
            }

            survey.Categories.Add(category);
        }


        /// <summary>
        /// Adds an Administrative Control topic. Then, for each CDE device topic CDE_1000 answered
        /// yes, it adds two yes/no topics for every AV entry reported for that computer. The
        /// category is added even when no device qualifies.
        /// </summary>
        private static void AddAntivirusVerificationCategory(Model.Survey survey, AssessmentData ad, Model.Survey cde, string[] savedServices)
        {
            Category category = new Category { Name = "Antivirus Verification", Id = "c1Antivirus Verification", Enabled = true };
            category.Instructions = "We were unable to automatically determine the endpoint protection on the following " +
                "systems in the Cardholder Data Environment. Please manually verify the antivirus status and complete the following " +
                "section.";

            SurveyHelper.AddMultipleChoiceTopic(category, "Administrative Control", "ADMIN_CONTROL",
                "Verify that antivirus on system components cannot be disabled by end-users.", new List<string>(),
                new [] {  "Verified", "Not Verified" });

            // The detect-by-service list is built on ad before the endpoint lookups below and
            // cleared at the end. It is therefore present only while this method runs.
            ad.BuildDetectByServiceList(savedServices);
            foreach (var domain in cde.Categories)
            {
                var domainTopics = SurveyHelper.GetTopicWithId(domain, "CDE_1000");
                foreach (var deviceTopic in domainTopics)
                {
                    if (deviceTopic.Response.ToUpper() == "YES")
                    {
                        int computerId = -1;
                        // Tags[0] of the device topic is read as the computer id. int.TryParse
                        // sets computerId to 0 when parsing fails, so the check below skips only
                        // negative ids.
                        int.TryParse(deviceTopic.Tags[0], out computerId);

                        if (computerId < 0)
                        {
                            continue;
                        }

                        List<SecurityCenter> AvStatusList = new List<SecurityCenter>();
                        List<SecurityCenter> SpywareStatusList = new List<SecurityCenter>();
                        List<SecurityCenter> FirewallStatusList = new List<SecurityCenter>();
                        List<SecurityCenter> DlpStatusList = new List<SecurityCenter>();
                        ad.GetEndpointSoftware(computerId, ref AvStatusList, ref SpywareStatusList, ref FirewallStatusList, ref DlpStatusList, savedServices);

                        if (AvStatusList.Count > 0)
                        {
                            // avCount numbers the AV entries of each computer from 1, which keeps
                            // the topic ids unique. Example: computer 42 with two AV products
                            // gives PeriodicScans-42-1, DefinitionsUpdated-42-1,
                            // PeriodicScans-42-2 and DefinitionsUpdated-42-2.
                            int avCount = 1;
                            foreach (SecurityCenter sc in AvStatusList)
                            {
                                string securityCenterUpToDate = "No";
                                // Only entries whose source field is "sc" supply an up-to-date
                                // value. Others keep "No", so their definitions topic is never
                                // preselected.
                                if (sc.from == "sc")
                                {
                                    securityCenterUpToDate = sc.UpToDate;
                                }

                                // The tags are, in order, the computer id, the AV index, the
                                // device name, the AV name, the IsEnabled text and the CDE
                                // category name. Both topics for this entry share the same list.
                                List<string> tags = new List<string>();
                                tags.Add(computerId.ToString() ?? "");
                                tags.Add(avCount.ToString()??"");
                                tags.Add(deviceTopic.Name);
                                tags.Add(sc.Name??"");
                                tags.Add(sc.IsEnabled);
                                tags.Add(domain.Name);

                                SurveyHelper.AddYesNoTopic(category, deviceTopic.Name + " - " + sc.Name + " - Periodic Scans", 
                                    "PeriodicScans-" + computerId.ToString() + "-" + avCount.ToString(),
                                    "Are periodic anti-virus scans enabled on this server?", tags);

                                Topic updatedDefinitionsTopic = SurveyHelper.AddYesNoTopic(category, deviceTopic.Name + " - " + sc.Name + " - Definitions Updated", 
                                    "DefinitionsUpdated-" + computerId.ToString() + "-" + avCount.ToString(),
                                    "Are definitions up-to-date?", tags);

                                // When the entry reports up to date as "true" in any letter case,
                                // the definitions topic is pre-answered and given a note saying
                                // the value came from the scan.
                                if (securityCenterUpToDate.ToUpper() == "TRUE")
                                {
                                    updatedDefinitionsTopic.Choices[0].Selected = true;
                                    updatedDefinitionsTopic.SelectedChoice = deviceTopic.Choices[0];
                                    updatedDefinitionsTopic.Response = deviceTopic.Choices[0].Label;
                                    updatedDefinitionsTopic.Note = "Default value automatically detected during scan.";
                                }

                                ++avCount;
                            }
                        }
                    }
                }
            }

            ad.detectByServiceList.Clear();
            survey.Categories.Add(category);
        }
    }
}
