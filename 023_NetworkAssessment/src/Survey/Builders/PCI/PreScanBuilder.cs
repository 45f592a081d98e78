/*
 * Builds the fixed PCI pre-scan questionnaire. Generate creates an empty mixed-type survey and
 * then calls one private method per category in a set order. Each of those methods builds a
 * Category, attaches its questions through SurveyHelper and appends the category to
 * survey.Categories. Questions are yes/no, free-form, checklist or multiple-choice topics. Some
 * carry follow-up topics hung from one choice of a parent topic, so they belong to that answer
 * rather than to the category. Only after every category is in place does Generate run the passes
 * that check emptiness, mark topics mandatory and fill section numbers.
 */
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using System.Collections.Generic;

namespace NetworkAssessment.Survey.Builders.PCI
{
    /// <summary>
    /// Holds no state; every call to Generate builds a new Survey object, so separate calls share
    /// no categories or topics.
    /// </summary>
    public static class PreScanBuilder
    {
        /// <summary>
        /// Returns the assembled pre-scan survey. Each category method appends to
        /// survey.Categories, so the order of the calls below is the order the categories appear
        /// in, and moving a call moves its category.
        /// </summary>
        public static Model.Survey Generate(List<Model.Survey> surveys, AssessmentData ad)
        {
            Model.Survey survey = new Model.Survey();
            survey.Module = Model.Survey.InFormModule.PCI;
            survey.Name = PciConstants.TITLE_PRESQ;
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;
			// Sort key for this survey. It is lower than the 5010 that the server function
			// worksheet builder sets on its survey.
			survey.SortOrder = 5000;

            #region category - Security Officer
            AddSecurityOfficerCategory(survey);
            #endregion category - Security Officer

            #region category - Protection of Cardholder Data
            AddProtectionCategory(survey);
            #endregion category - Protection of Cardholder Data

            #region category - Employee Training
            AddEmployeeTrainingCategory(survey);
            #endregion category - Employee Training

            #region category - Firewall
            AddFirewallCategory(survey);
            #endregion category - Firewall

            #region category - Administrative Login
            AddAdministrativeLoginCategory(survey);
            #endregion category - Administrative Login

            #region category - Application Development
            AddApplicationDevelopmentCategory(survey);
            #endregion category - Application Development

            #region category - Change Detection
            AddChangeDetectionCategory(survey);
            #endregion category - Change Detection

            #region category - Uncommon Malware Threats
            AddUncommonMalwareCategory(survey);
            #endregion category - Uncommon Malware Threats

            #region category - Maintain Secure Systems
            AddMaintainSecureSystemsCategory(survey);
            #endregion category - Maintain Secure Systems

            #region category - Physical Access
            AddPhysicalAccessCategory(survey);
            #endregion category - Physical Access

            #region category - Security Logs
            AddSecurityLogsCategory(survey);
            #endregion category - Security Logs

            #region category - Wireless Access
            AddWirelessAccessCategory(survey);
            #endregion category - Wireless Access

            #region category - Authentication
            AddAuthenticationCategory(survey);
            #endregion category - Authentication

            // These three passes run after every category has been added, so they see the complete
            // list. A category appended after them would miss the mandatory flag and the section
            // numbering.
            SurveyHelper.EnsureSurveyNotEmpty(survey);
            // None of the topic-creation calls below pass a mandatory flag. This single pass marks
            // the survey's topics mandatory, so no category method has to.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
			// Called last so that numbering is done on the final category and topic order.
			survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
			return survey;
        }

        /// <summary>
        /// Category "c1" has two free-form topics, one for the officer's name and one for
        /// multi-line contact details. Every helper call in this builder passes a one-element list
        /// holding an empty string as its last argument; the worksheet builder fills that slot with
        /// computer details instead.
        /// </summary>
        private static void AddSecurityOfficerCategory(Model.Survey survey)
        {
            // Every category Id here is a distinct string. The first four are "c1" to "c4", and
            // the rest are "c5" followed by the category name, so all thirteen differ.
            Model.Category category = new Model.Category { Name = "Security Officer", Id = "c1", Enabled = true };
            category.Instructions = "";
            SurveyHelper.AddFreeFormTopic(category, "Name", "SECOFF_NAME", "Enter the name of the Security Officer for the covered entity.", new List<string>() { "" });
            SurveyHelper.AddFreeFormTopic(category, "Contact Information", "SECOFF_CONTACT", "Enter contact information for the Security Officer. You can use multiple lines if needed.", new List<string>() { "" });
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Has a single yes/no topic on whether cardholder data is stored anywhere on the network,
        /// with no follow-up on either answer.
        /// </summary>
        private static void AddProtectionCategory(Model.Survey survey) 
        {
            Model.Category category = new Model.Category { Name = "Protection of Cardholder Data", Id = "c5Protection of Cardholder Data", Enabled = true };
            category.Instructions = "";
            SurveyHelper.AddYesNoTopic(category, "Store Cardholder Data", "STORE_CARDHOLDER_DATA", "Does the organization store Cardholder Data in any form in their network?", new List<string>() { "" });
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Uses a checklist topic instead of yes/no for the messaging-tools training question. The
        /// question text itself explains the interception risk to the respondent.
        /// </summary>
        private static void AddEmployeeTrainingCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Employee Training", Id = "c5Employee Training", Enabled = true };
            category.Instructions = "";
            SurveyHelper.AddChecklistTopic(category, "Unprotected PANs by end-user messaging technologies", "NO_PAN_OVERMSG", "E-mail, instant messaging, and chat can be easily intercepted by packet-sniffing during delivery across internal and public networks. Have employees been trained not to utilize these messaging tools to send PAN unless they are configured to provide strong encryption?", new List<string>() { "" });
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Has one yes/no topic covering firewalls at each Internet connection and between the DMZ
        /// and the internal zone.
        /// </summary>
        private static void AddFirewallCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Firewall", Id = "c2", Enabled = true };
            category.Instructions = "";
            SurveyHelper.AddYesNoTopic(category, "Firewall Required", "FW_REQ", "Is a firewall required and implemented at each Internet connection and between any demilitarized zone (DMZ) and the internal network zone?", new List<string>() { "" });
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Besides Uncommon Malware Threats, this is the only category here with non-empty
        /// Instructions; they give the assessor an observation procedure to follow before
        /// answering.
        /// </summary>
        private static void AddAdministrativeLoginCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Administrative Login", Id = "c3", Enabled = true };
            category.Instructions = "Observe an administrator log on to each system and examine system configurations to verify that a strong encryption method is invoked before the administrator's password is requested.";
            Model.Topic topic = SurveyHelper.AddYesNoTopic(category, "Observed Logins", "ADMINLOGIN_OBSERVED", "Are all non-console administrative access encrypted with strong cryptography, and is a strong encryption method invoked before the administrator's password is requested?", new List<string>() { "" });
            // Takes the second choice by index, so the issue-detail follow-up belongs to that
            // answer and not to the first choice that the other categories use. This requires
            // AddYesNoTopic to create at least two choices; otherwise the indexer throws.
            Model.Choice choice = topic.Choices[1];
            SurveyHelper.AddFreeFormFollowupTopic(choice, "Observed Issues", "ADMINLOGIN_ISSUEDETAIL", "Describe any issues found.", new List<string>() { "" });
            // Added directly to the category rather than as a follow-up, so it is asked whatever
            // the login answer is.
            SurveyHelper.AddFreeFormTopic(category, "Web-based Management URLs", "ADMINLOGIN_WEBURLS", "List all web-based Management URLs one per line in the response.", new List<string>() { "" });
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Holds two yes/no topics, one for in-house and one for outsourced development. Each has a
        /// follow-up on its first choice: a yes/no about developer training, and a free-form list
        /// of third-party developers.
        /// </summary>
        private static void AddApplicationDevelopmentCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Application Development", Id = "c4", Enabled = true };
            category.Instructions = "";
            Model.Topic topic = SurveyHelper.AddYesNoTopic(category, "In-house Application Development", "DEV_DOWE", "Is development on applications involving Cardholder Data performed in-house?", new List<string>() { "" });
            // First() throws InvalidOperationException if the helper returns a topic with no
            // choices.
            Model.Choice choice = topic.Choices.First();
            SurveyHelper.AddYesNoFollowupTopic(choice, "Developer Training", "DEV_TRAINED", "Are all developers trained how to avoid common security issues as defined PCI DSS Requirement 6.5?", new List<string>() { "" });
            // Reuses the topic and choice variables. The in-house topic is already in the
            // category, so reassigning them does not remove it.
            topic = SurveyHelper.AddYesNoTopic(category, "Outsourced Development", "DEV_OUTSOURCE", "Is development on applications involving Cardholder Data performed by a third party?", new List<string>() { "" });
            choice = topic.Choices.First();
            SurveyHelper.AddFreeFormFollowupTopic(choice, "Third-Party Developer", "DEV_THIRDPARTIES", "List all Third-Party developers. One entry per line.", new List<string>() { "" });
            survey.Categories.Add(category);
        }

        /// <summary>
        /// All three follow-ups hang from the same first choice and are added in this order:
        /// description, weekly comparison, alert process. They are given an empty name, so only
        /// their ids and question text tell them apart.
        /// </summary>
        private static void AddChangeDetectionCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Change Detection", Id = "c5Change Detection", Enabled = true };
            category.Instructions = "";
            Model.Topic topic = SurveyHelper.AddYesNoTopic(category, "Automated Change Detection", "CHANGE_AUTOMATED", "Is a mechanism employed to detect and alert personnel to unauthorized modification of critical system files, configuration files, or content files?", new List<string>() { "" });
            Model.Choice choice = topic.Choices.First();
            SurveyHelper.AddFreeFormFollowupTopic(choice, "", "CHANGE_DESC", "Describe the change detection mechanism.", new List<string>() { "" });
            SurveyHelper.AddYesNoFollowupTopic(choice, "", "CHANGE_CONFIGED", "Is the software configured to perform critical file comparisons at least weekly?", new List<string>() { "" });
            SurveyHelper.AddYesNoFollowupTopic(choice, "", "CHANGE_ALERTED", "Is a process to respond to any alerts generated by the change-detection solution in place? Attach documentation of the process if applicable.", new List<string>() { "" });
            survey.Categories.Add(category);
        }

        /// <summary>
        /// The long Instructions text supplies the context for the category's single
        /// periodic-evaluation question.
        /// </summary>
        private static void AddUncommonMalwareCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Uncommon Malware Threats", Id = "c5Uncommon Malware Threats", Enabled = true };
            category.Instructions = "Typically, mainframes, mid-range computers (such as AS/400) and similar systems may not currently be commonly targeted or affected by malware. However, industry trends for malicious software can change quickly, so it is important for organizations to be aware of new malware that might affect their systems- for example, by monitoring third-party security notices and anti-virus news groups to determine whether their systems might be coming under threat from new and evolving malware. Trends in malicious software should be included in the identification of new security vulnerabilities, and methods to address new trends should be incorporated into the company's configuration standards and protection mechanisms as needed.";
            SurveyHelper.AddYesNoTopic(category, "Periodic Evaluation", "MALWARE_UNCOMMON", "Are periodic evaluations performed to identify and evaluate evolving malware threats in order to confirm whether those systems considered to not be commonly affected by malicious software continue as such?", new List<string>() { "" });
            survey.Categories.Add(category);
        }

        /// <summary>
        /// The vulnerability-sources topic carries a free-form follow-up on its first choice for
        /// listing the sources. The patching topic after it is a plain yes/no, with the four
        /// change-control parts spelled out in its question.
        /// </summary>
        private static void AddMaintainSecureSystemsCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Maintain Secure Systems", Id = "c5Maintain Secure Systems", Enabled = true };
            category.Instructions = "";
            Model.Topic topic = SurveyHelper.AddYesNoTopic(category, "Trustworthy Vulnerability Sources", "TRUSTWORTHY_SOURCES", "Do you subscribe to trustworthy sources, such as vendor or security industry mailing lists or feeds to keep up to date on the latest vulnerabilities?", new List<string>() { "" });
            Model.Choice choice = topic.Choices.First();
            SurveyHelper.AddFreeFormFollowupTopic(choice, "", "TRUSTWORTHY_SOURCES_LIST", "List the sources in the response.", new List<string>() { "" });
            SurveyHelper.AddYesNoTopic(category, "Patching Procedures", "PATCH_BESTPRACTICE", "Does the organization follow change control procedures for the implementation of security patches and software modifications must include the following: a) Documentation of impact, b) Documented change approval by authorized parties, c) Functionality testing to verify that the change does not adversely impact the security of the system, and d) Back-out procedures.", new List<string>() { "" });
            survey.Categories.Add(category);
        }

        private static void AddPhysicalAccessCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Physical Access", Id = "c5Physical Access", Enabled = true };
            category.Instructions = "";
            // The escaped quotes keep the quoted phrase inside the question string.
            SurveyHelper.AddYesNoTopic(category, "Access Control", "ACCESS_CONTROL", "Is access to computer rooms, data centers, and physical areas with systems in the cardholder data environment only accessible by \"on-site personnel\" using either 1) authorized badges read by badge readers that operate door controls, or 2) door lock keys?", new List<string>() { "" });
            survey.Categories.Add(category);
        }

        /// <summary>
        /// The follow-up on the first choice is multiple-choice. Its options come from the final
        /// string array, in that order: "Manual Review", then "Automated Log Monitoring".
        /// </summary>
        private static void AddSecurityLogsCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Security Logs", Id = "c5Security Logs", Enabled = true };
            category.Instructions = "";
            Model.Topic topic = SurveyHelper.AddYesNoTopic(category, "Log Review", "LOG_REVIEWED", "Are logs of all security events, all system components that store, process, or transmit CHD and/or SAD, or that could impact the security of CHD and/or SAD, logs of all critical system components, and logs of all servers and system components that perform security functions (for example, firewalls, intrusion-detection systems/intrusion-prevention systems (IDS/IPS), authentication servers, e-commerce redirection servers, etc.) reviewed on a daily basis or monitored by automated system for anomalies?", new List<string>() { "" });
            Model.Choice choice = topic.Choices.First();
            SurveyHelper.AddMultipleChoiceFollowupTopic(choice, "Logs Review Method", "LOG_REVIEW_METHOD", "Choose the methodology used to review logs on a daily basis.", new List<string>() { "" }, new string[] { "Manual Review", "Automated Log Monitoring" });
            survey.Categories.Add(category);
        }

        private static void AddWirelessAccessCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Wireless Access", Id = "c5Wireless Access", Enabled = true };
            category.Instructions = "";
            Model.Topic topic = SurveyHelper.AddYesNoTopic(category, "Wireless Keys Changed", "WIFI_KEYS_CHANGED", "Have the wireless keys been changed since the last high risk employee termination?", new List<string>() { "" });
            // Appends an extra choice after those AddYesNoTopic created, so "n/a" is offered last.
            // Only Label is set on it.
            topic.Choices.Add(new Model.Choice { Label = "n/a" });
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Adds four independent yes/no topics with no follow-ups, in the order shown.
        /// </summary>
        private static void AddAuthenticationCategory(Model.Survey survey)
        {
            Model.Category category = new Model.Category { Name = "Authentication", Id = "c5Authentication", Enabled = true };
            category.Instructions = "";
            SurveyHelper.AddYesNoTopic(category, "No Authentication", "NOAUTH", "Are there any system components that do not require authentication of any type?", new List<string>() { "" });
            SurveyHelper.AddYesNoTopic(category, "Smart Cards", "SMARTCARDS", "Are Smart Cards used for non-consumer and administrator authentication?", new List<string>() { "" });
            SurveyHelper.AddYesNoTopic(category, "Biometric", "BIOMETRIC", "Is Biometric used for non-consumer and administrator authentication?", new List<string>() { "" });
            SurveyHelper.AddYesNoTopic(category, "Remote Access to Cardholder Data Environment", "REMOTE_ACCESS_CDE", "Do personnel have remote access to system components or applications that are within the Cardholder Data Environment from outside our organization's network?", new List<string>() { "" });
            survey.Categories.Add(category);
        }
    }
}
