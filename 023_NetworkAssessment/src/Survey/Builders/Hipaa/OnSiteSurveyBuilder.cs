/*
 * Builds the on-site HIPAA survey as an in-memory tree of Survey, Category, Topic and Choice
 * objects, where a Choice can carry follow-up Topics. Generate creates the Survey, sets its name,
 * form type and module, then calls the ten private Add methods in a fixed order; each one builds a
 * single Category and appends it to survey.Categories, so the call order is the category order.
 * Inside a category, only root topics go into category.Topics, while conditional questions are
 * attached to a specific answer's FollowUpTopics and are reached only through that answer. The
 * methods share no state except the survey passed in, so every call to Generate produces a fresh,
 * independent object graph.
 */
using Ionic.Zip;
using Microsoft.SqlServer.Server;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Linq;
using static NetworkAssessment.Survey.Util.SurveyHelper;

namespace NetworkAssessment.Survey.Builders.Hipaa
{
    /// <summary>
    /// Static builder with no fields; its only entry point is Generate, and all the category
    /// methods are private helpers called from it.
    /// </summary>
    public static class OnSiteSurveyBuilder
    {
        /// <summary>
        /// Adds two mandatory free-form topics, the Security Officer's name and contact details,
        /// directly to the category with no branching answers.
        /// </summary>
        private static void AddSecurityOfficerCategory(Model.Survey survey)
        {
            var category1 = new Category() {Name = "Security Officer", Id = "c1_Security_Officer", Enabled = true };
            category1.Instructions =
                "HIPAA requires a named Security Officer as a central point of contact. Enter information for the Security Officer in this section.";

            var topic1000 = new Topic()
            {
                Name = "Name",
                Id = "SI_SECOFF_NAME",
                Style = SurveyHelper.TopicStyle.FreeForm
            };
            // Instructions and IsMandatory are set after the initializer here, which gives the
            // same object as setting them inside it, as the later categories do.
            topic1000.Instructions = "Enter the name of the Security Officer for the covered entity.";
            topic1000.IsMandatory = true;


            var topic1002 = new Topic()
            {
                Name = "Contact Information",
                Id = "SI_SECOFF_CONTACT",
                Style = SurveyHelper.TopicStyle.FreeForm
            };
            topic1002.Instructions = "Enter contact information for the Security Officer. You can use multiple lines if needed.";
            topic1002.IsMandatory = true;

            // Topics are appended in this order, so the name question comes before the contact
            // question in category.Topics.
            category1.Topics.Add(topic1000);
            category1.Topics.Add(topic1002);

            survey.Categories.Add(category1);
        }

        /// <summary>
        /// Adds two mandatory Yes/No/N/A questions. The instruction text tells the assessor to stop
        /// on "No", but nothing in this builder branches on the answer, and neither topic has
        /// follow-ups.
        /// </summary>
        private static void AddPreassessmentDocumentationCategory(Model.Survey survey)
        {
            var category1 = new Category() { Name = "Pre-assessment Documentation", Id = "c1_Pre-assessment_Documentation", Enabled = true };
            category1.Instructions =
                "Prior to performing the assessment you should protect yourself and your client by signing a HIPAA Business Associate Agreement and having your client sign a letter authorizing the assessment including the external vulnerability test.";

            var topic1000 = new Topic()
            {
                Name = "Business Associate Agreement",
                Id = "OSS_BA1000",
                Instructions = "If you are a 3rd party performing this assessment, do you have a signed Business Associate Agreement? If 'no', do not proceed with the assessment.",
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };
            topic1000.IsMandatory = true;
            // Choices appear in the order they are added, so "Yes", "No" and "N/A" stay at indexes
            // 0, 1 and 2.
            topic1000.Choices.Add(new Choice { Label = "Yes" });
            topic1000.Choices.Add(new Choice { Label = "No" });
            topic1000.Choices.Add(new Choice { Label = "N/A" });

            var topic1001 = new Topic()
            {
                Name = "Signed Authorization",
                Id = "OSS_BA1001",
                Instructions = "If you are a 3rd party performing this assessment, do you have a signed authorization to perform the assessment? If 'no', do not proceed with the assessment.",
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };
            topic1001.IsMandatory = true;
            topic1001.Choices.Add(new Choice { Label = "Yes" });
            topic1001.Choices.Add(new Choice { Label = "No" });
            topic1001.Choices.Add(new Choice { Label = "N/A" });

            category1.Topics.Add(topic1000);
            category1.Topics.Add(topic1001);

            survey.Categories.Add(category1);
        }

        /// <summary>
        /// Adds three flat, mandatory multiple-choice topics covering access policy, employee
        /// training and logon authentication, with no follow-up questions.
        /// </summary>
        private static void AddPhysicalAccessSecurityMeasuresCategory(Model.Survey survey)
        {
            var category = new Category() { Name = "Physical Access Security Measures", Id = "c2", Enabled = true};
            category.Instructions =
                "HIPAA requires that physical access controls- doors, locks, cabinets, cages, locking cables, and employee training- be implemented to protect health information.";

            var topic200_100 = new Topic() {Name = "Access Control Procedure",Id= "OSS_AC1000", Instructions = "Does the company have a written policy and procedure for granting access to ePHI? Include a copy of the policy and procedure with the assessment.", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic200_100.IsMandatory = true;
            topic200_100.Choices.Add(new Choice(){Label = "Yes"});
            topic200_100.Choices.Add(new Choice(){Label = "No"});

            var topic200_101 = new Topic() { Name = "Employee Training", Id = "OSS_AC1001", Instructions = "Do all company employees receive training on how to avoid becoming a victim of technology threats? Please validate records of the training for all employees are available before answering Yes.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            topic200_101.IsMandatory = true;
            topic200_101.Choices.Add(new Choice() { Label = "Yes" });
            topic200_101.Choices.Add(new Choice() { Label = "No" });

            var topic200_102 = new Topic()
            {
                Name = "Biometric or Multi-Factor Authentication",
                Id = "OSS_AC1002",
                Instructions =
                    "Does your company use biometric authentication, security cards, or codes for logon?",
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };
            topic200_102.IsMandatory = true;
            // This topic asks how widespread something is rather than whether it exists, so its
            // scale is "All", "Some" and "None" in place of the Yes/No pair used by its two
            // siblings.
            topic200_102.Choices.Add(new Choice() { Label = "All" });
            topic200_102.Choices.Add(new Choice() { Label = "Some" });
            topic200_102.Choices.Add(new Choice() { Label = "None" });

            category.Topics.Add(topic200_100);
            category.Topics.Add(topic200_101);
            category.Topics.Add(topic200_102);

            survey.Categories.Add(category);
        }

        /// <summary>
        /// Adds one root question about hosted servers. Its "Yes" answer opens two follow-ups: a
        /// Business Associate Agreement question and a free-form box for data center contact
        /// details.
        /// </summary>
        private static void AddDataCenterCategory(Model.Survey survey)
        {
            var category = new Category() {Name = "Data Center", Id = "c3", Enabled = true};
            category.Instructions =
                "A data center is any third-party organization that hosts ePHI on servers or storage devices, no matter if owned by the client, a cloud service provider, or the data center. The HIPAA Omnibus Final Rule (2013) requires data centers to comply as HIPAA Business Associates because they 'maintain' data even if it is encrypted, or they cannot or do not access the data.";
            

            var topic300_100 = new Topic() {Name = "Hosted Servers", Id="OSS_DC1000", Instructions = "Does your company have servers that could have or could possibly transmit ePHI in a hosted facility or external data center?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic300_100.IsMandatory = true;

            // The "Yes" choice is kept in a variable so follow-up topics can be attached to it
            // after they are created further down, whereas the "No" choice is created inline
            // because nothing hangs off it.
            var choice300_100_Yes = new Choice {Label = "Yes"};
            topic300_100.Choices.Add(choice300_100_Yes);
            topic300_100.Choices.Add(new Choice(){Label = "No"});
            

            var topic300_101 = new Topic() {Name = "Business Associate Agreement", Id = "OSS_DC1001", Instructions = "If yes to the above, do you have a Business Associate Agreement with the Data Center?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic300_101.IsMandatory = true;
            var choice300_101_Yes = new Choice() {Label = "Yes"};
            topic300_101.Choices.Add(choice300_101_Yes);
            topic300_101.Choices.Add(new Choice(){Label = "No"});
            topic300_101.Choices.Add(new Choice(){Label = "N/A"});
            // Follow-ups are added in this order, so the agreement question comes before the
            // contact-information box under "Yes".
            choice300_100_Yes.FollowUpTopics.Add(topic300_101);



            // Unlike the other topics in this category, this free-form topic never has IsMandatory
            // set here, so it keeps whatever default the Topic type gives it.
            var topic300_102 = new Topic() { Name = "Data Center Information", Id = "OSS_DC1002", Instructions = "Enter the contact information for the data center(s) below.", Style = SurveyHelper.TopicStyle.FreeForm };
            choice300_100_Yes.FollowUpTopics.Add(topic300_102);


            // Only the root question is added to the category; the two follow-ups are reachable
            // only through choice300_100_Yes.
            category.Topics.Add(topic300_100);
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Builds a three-level branch. A "Yes" on OSS_FW1000 opens OSS_FW1001 (IPS), OSS_FW1003
        /// (malware filtering) and OSS_FW1005 (model list), in that order. A "Yes" on OSS_FW1001
        /// then opens OSS_FW1002, and a "Yes" on OSS_FW1003 opens OSS_FW1004. For example,
        /// answering Yes, Yes to the first two questions reveals OSS_FW1002 before the malware
        /// question.
        /// </summary>
        private static void AddExternalFirewallCategory(Model.Survey survey)
        {
            var category = new Category() {Name = "External Firewall", Id = "c4", Enabled = true};
            category.Instructions =
                "An External Firewall is a device used to protect a network from external attacks. Firewall functionality may be built into some routers. In those cases, the router models should be investigated for additional functionality. Firewalls include Intrusion Detection and Intrusion Prevention features. Many also offer network perimeter protection against viruses and other malware.";

            var topic400_100 = new Topic() {Name = "External Firewall", Id= "OSS_FW1000", Instructions = "Does your company employ an external firewall to protect your network from external attacks?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic400_100.IsMandatory = true;
            var choice400_100_Yes = new Choice(){Label = "Yes"};
            topic400_100.Choices.Add(choice400_100_Yes);
            topic400_100.Choices.Add(new Choice(){Label = "No"});

            var topic400_101 = new Topic() {Name = "Intrusion Prevention System",Id = "OSS_FW1001", Instructions = "Does the firewall have an Intrusion Prevention System (IPS)?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic400_101.IsMandatory = true;
            // Kept so that OSS_FW1002 (whether the IPS is turned on) can be nested under it; that
            // question only makes sense once the IPS is known to exist.
            var choice400_101_Yes = new Choice(){Label = "Yes"};
            topic400_101.Choices.Add(choice400_101_Yes);
            topic400_101.Choices.Add(new Choice(){Label = "No"});
            topic400_101.Choices.Add(new Choice(){Label = "Don't know"});
            topic400_101.Choices.Add(new Choice() { Label = "N/A" });
            choice400_100_Yes.FollowUpTopics.Add(topic400_101);


            var topic400_102 = new Topic(){Name = "Intrusion Prevention System Turned On", Id = "OSS_FW1002", Instructions = "Is the Intrusion Prevention system (IPS) turned on?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic400_102.IsMandatory = true;
            topic400_102.Choices.Add(new Choice(){Label = "Yes"});
            topic400_102.Choices.Add(new Choice(){Label = "No"});
            topic400_102.Choices.Add(new Choice(){Label = "Don't know"});
            topic400_102.Choices.Add(new Choice() { Label = "N/A" });
            choice400_101_Yes.FollowUpTopics.Add(topic400_102);

            var topic400_103 = new Topic(){Name = "Malware Filtering", Id = "OSS_FW1003", Instructions = "Does the external firewall have Malware Filtering?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic400_103.IsMandatory = true;
            // Second nested branch: the "is the subscription current" question OSS_FW1004 hangs
            // under this "Yes" rather than directly under the firewall question.
            var choice400_103_Yes = new Choice() {Label = "Yes"};
            topic400_103.Choices.Add(choice400_103_Yes);
            topic400_103.Choices.Add(new Choice(){Label = "No"});
            topic400_103.Choices.Add(new Choice(){Label = "Don't know"});
            topic400_103.Choices.Add(new Choice() { Label = "N/A" });
            choice400_100_Yes.FollowUpTopics.Add(topic400_103);

            var topic400_104 = new Topic(){Name = "Malware Filtering Subscription Current",Id = "OSS_FW1004", Instructions = "Is Malware Filtering current?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic400_104.IsMandatory = true;
            topic400_104.Choices.Add(new Choice(){Label = "Yes"});
            topic400_104.Choices.Add(new Choice(){Label = "No"});
            topic400_104.Choices.Add(new Choice(){Label = "Don't know"});
            topic400_104.Choices.Add(new Choice() { Label = "N/A" });
            choice400_103_Yes.FollowUpTopics.Add(topic400_104);

            // The root is added to the category before topic400_105 is created. That still works
            // because the later statement adds the topic to the same choice400_100_Yes object that
            // the root topic already holds in its Choices.
            category.Topics.Add(topic400_100);

            // Appended last, so among the follow-ups of the firewall "Yes" answer the model list
            // comes after the IPS and malware questions. It is free-form and has no IsMandatory
            // assignment.
            var topic400_105 = new Topic(){Name = "Firewall Model", Id = "OSS_FW1005", Instructions = "Enter the firewall brand and model numbers (one per line).", Style = SurveyHelper.TopicStyle.FreeForm};
            choice400_100_Yes.FollowUpTopics.Add(topic400_105);
            
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Adds five flat, mandatory Yes/No observation questions from a walk through the office.
        /// For the first four, "Yes" records a finding to describe in Notes, so it is the
        /// unfavourable answer.
        /// </summary>
        private static void AddOfficeWalkthroughCategory(Model.Survey survey)
        {
            var category = new Category() {Name = "Office Walkthrough", Id = "c5", Enabled = true};
            category.Instructions =
                "Seeing is believing. Everything from the layout of the office, locks and other methods to secure devices, and how visitors are managed should be observed.";

            var topic500_100 = new Topic()
                {Name = "Physical Computers Security", Id = "OSS_TP1000", Instructions = "During a physical walkthrough of the office, were any computers not secured against theft? Methods can include physical security cabling, door locks, electronic access control systems, security officers, or video monitoring. Enter findings in the Notes area if you select Yes.", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic500_100.IsMandatory = true;
            topic500_100.Choices.Add(new Choice(){Label = "Yes"});
            topic500_100.Choices.Add(new Choice(){Label = "No"});

            var topic500_101 = new Topic() { Name = "Data Storage Devices Security", Id = "OSS_TP1001", Instructions = "During a physical walkthrough of the office, were any data storage devices not secured against theft? Methods can include locked cabinets, door locks, electronic access control systems, security officers or video monitoring. Enter findings in the Notes area if you select Yes.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            topic500_101.IsMandatory = true;
            topic500_101.Choices.Add(new Choice() { Label = "Yes" });
            topic500_101.Choices.Add(new Choice() { Label = "No" });

            var topic500_102 = new Topic()
            {
                Name = "Viewable Screens by Co-Workers or Visitors",
                Id = "OSS_TP1002",
                Instructions = "Are there any workstation screens that potentially have ePHI viewable by the public or co-workers (answer 'no' if only a user seated behind the screen can view it)? Enter findings in the Notes area if you selected Yes.",
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };
            topic500_102.IsMandatory = true;
            topic500_102.Choices.Add(new Choice() { Label = "Yes" });
            topic500_102.Choices.Add(new Choice() { Label = "No" });

            var topic500_103 = new Topic()
            {
                Name = "Retired/Decommissioned/Failed Systems or Storage Devices",
                Id = "OSS_TP1003",
                Instructions = "Are there any retired, decommissioned, failed systems or storage devices present? Enter findings in the Notes area if you select Yes.",
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };
            topic500_103.IsMandatory = true;
            topic500_103.Choices.Add(new Choice() { Label = "Yes" });
            topic500_103.Choices.Add(new Choice() { Label = "No" });

            var topic500_104 = new Topic()
            {
                Name = "Copiers and Multi-function Printers",
                Id = "OSS_TP1004",
                Instructions = "Does your company use any copiers or multi-function printers? Please list all model numbers below in the notes.",
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };
            topic500_104.IsMandatory = true;
            topic500_104.Choices.Add(new Choice() { Label = "Yes" });
            topic500_104.Choices.Add(new Choice() { Label = "No" });

            category.Topics.Add(topic500_100);
            category.Topics.Add(topic500_101);
            category.Topics.Add(topic500_102);
            category.Topics.Add(topic500_103);
            category.Topics.Add(topic500_104);

            survey.Categories.Add(category);
        }

        /// <summary>
        /// Builds two independent roots. A "Yes" on guest wireless opens the question about whether
        /// guests share the ePHI network. A "Yes" on office wireless opens three follow-ups in
        /// order: key age, high-risk terminations and the SSID list. Those three follow-ups use the
        /// SI_ id prefix instead of OSS_WIFI.
        /// </summary>
        private static void AddWirelessCategory(Model.Survey survey)
        {
            var category = new Category() {Name = "Wireless", Id = "c6", Enabled = true};
            category.Instructions =
                "Wireless networks are often overlooked as a security vulnerability. While a hacker or former employee may not be able to enter a facility to plug into a network, they may be able to park outside or come close enough to get wireless access.";

            var topic600_100 = new Topic(){Name = "Guest Wireless",Id = "OSS_WIFI1000", Instructions = "Does your company provide guest wireless to visitors or patients?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic600_100.IsMandatory = true;
            var choice600_100_Yes = new Choice(){Label = "Yes"};
            topic600_100.Choices.Add(choice600_100_Yes);
            topic600_100.Choices.Add(new Choice(){Label = "No"});

            var topic600_101 = new Topic()
            {
                Name = "Guest Wireless Same Network as ePHI",
                Id = "OSS_WIFI1001",
                Instructions = "Is your guest wireless access on the same network as ePHI? Such as on the same network as doctors and nurses. If you do not have guest wireless, answer 'N/A'.",
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };
            topic600_101.IsMandatory = true;
            topic600_101.Choices.Add(new Choice(){Label = "Yes"});
            topic600_101.Choices.Add(new Choice(){Label = "No"});
            topic600_101.Choices.Add(new Choice(){Label = "N/A"});
            // Attached under guest "Yes" only, so the "N/A" option mentioned in its instructions
            // is the only way to answer it if the question is shown without guest wireless.
            choice600_100_Yes.FollowUpTopics.Add(topic600_101);

            var topic600_102 = new Topic(){Name = "Office Wireless",Id = "OSS_WIFI1002", Instructions = "Does your company provide wireless to employees or vendors?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic600_102.IsMandatory = true;
            var choice600_102_Yes = new Choice(){Label = "Yes"};
            topic600_102.Choices.Add(choice600_102_Yes);
            topic600_102.Choices.Add(new Choice(){Label = "No"});

            // Although the instructions ask for a number, this is a multiple-choice topic whose
            // seven buckets cover every day count with no gaps or overlaps. For example, 20 days
            // falls into "14-29 days" and 95 days into "90+ days".
            var topic600_106 = new Topic()
            {
                Name = "Days since Wireless Key Changed",
                Id = "SI_W1000",
                Instructions = "Enter the number of days since the wireless key was last changed below.",
                Style = SurveyHelper.TopicStyle.MultipleChoice
            };
            topic600_106.IsMandatory = true;
            topic600_106.Choices.Add(new Choice() { Label = "Less than 7 days" });
            topic600_106.Choices.Add(new Choice() { Label = "7-13 days" });
            topic600_106.Choices.Add(new Choice() { Label = "14-29 days" });
            topic600_106.Choices.Add(new Choice() { Label = "30-44 days" });
            topic600_106.Choices.Add(new Choice() { Label = "45-59 days" });
            topic600_106.Choices.Add(new Choice() { Label = "60-89 days" });
            topic600_106.Choices.Add(new Choice() { Label = "90+ days" });
            choice600_102_Yes.FollowUpTopics.Add(topic600_106);

            // The instructions ask for the yes/no answer in the Notes, but the topic itself also
            // offers "Yes" and "No" as choices.
            var topic600_107 = new Topic() { Name = "High Risk Users Terminations since Last Wireless Key Change", Id = "SI_W1001", Instructions = "High Risk Users Employees should include anyone with administrative access, such as an IT person. Enter 'yes' if there have been high risk employee or vendor terminations since the last wireless key change in the notes. If not, then enter 'no'", Style = SurveyHelper.TopicStyle.MultipleChoice };
            topic600_107.IsMandatory = true;
            topic600_107.Choices.Add(new Choice() { Label = "Yes" });
            topic600_107.Choices.Add(new Choice() { Label = "No" });
            choice600_102_Yes.FollowUpTopics.Add(topic600_107);

            // A mandatory free-form list, one SSID per line; it is the third and last follow-up of
            // the office-wireless "Yes".
            var topic600_108 = new Topic() { Name = "Wireless SSID", Id = "SI_W1002", Instructions = "List all published SSID (one per line).", Style = SurveyHelper.TopicStyle.FreeForm };
            topic600_108.IsMandatory = true;
            choice600_102_Yes.FollowUpTopics.Add(topic600_108);

            category.Topics.Add(topic600_100);
            category.Topics.Add(topic600_102);
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Adds two mandatory six-option questions, how faxes are sent and how they are received.
        /// For each question, only the two choices that involve an electronic fax service get a
        /// Business Associate Agreement follow-up; the paper and local-only choices have none.
        /// </summary>
        private static void AddFaxCategory(Model.Survey survey)
        {
            var category = new Category() {Name = "Fax",Id = "c7", Enabled = true};
            category.Instructions =
                "Faxing used to be paper documents being sent and paper documents received. Today faxes can be originated or received electronically, with images stored locally or with vendors. ";

            var topic700_100 = new Topic(){Name = "How do you send FAX?", Id = "OSS_FAX1000", Instructions = "", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic700_100.IsMandatory = true;
            var choice700_100_Paper = new Choice(){Label = "Paper"};
            var choice700_100_ElectronicLocal = new Choice(){Label = "Electronic Fax Local"};
            var choice700_100_ElectronicService = new Choice(){Label = "Electronic Fax Service"};
            var choice700_100_PaperAndLocalElectronic = new Choice(){Label = "Paper and Electronic Fax Local"};
            var choice700_100_PaperAndServiceElectronic = new Choice(){Label = "Paper and Electronic Fax Service"};
            // The add order fixes the indexes: Paper 0, Electronic Fax Local 1, Electronic Fax
            // Service 2, Paper and Electronic Fax Local 3, Paper and Electronic Fax Service 4, and
            // N/A 5.
            topic700_100.Choices.Add(choice700_100_Paper);
            topic700_100.Choices.Add(choice700_100_ElectronicLocal);
            topic700_100.Choices.Add(choice700_100_ElectronicService);
            topic700_100.Choices.Add(choice700_100_PaperAndLocalElectronic);
            topic700_100.Choices.Add(choice700_100_PaperAndServiceElectronic);
            topic700_100.Choices.Add(new Choice(){Label = "N/A"});
            
            // Builds five separate agreement topics whose Ids end in _0 through _4, so each choice
            // that receives one gets a distinct topic object with a unique Id rather than sharing
            // a single instance.
            var baTopicList = new List<Topic>();
            for (int i = 0; i < 5; i++)
            {
                var topicBA = new Topic() { Name = "Business Associate Agreement", Id = "OSS_FAX1000BA_" + i, Instructions = "If Electronic Fax Service above, do you have a Business Associate Agreement with the Electronic Fax Service?", Style = SurveyHelper.TopicStyle.MultipleChoice };
                topicBA.IsMandatory = true;
                topicBA.Choices.Add(new Choice() { Label = "Yes" });
                topicBA.Choices.Add(new Choice() { Label = "No" });
                topicBA.Choices.Add(new Choice() { Label = "N/A" });
                baTopicList.Add(topicBA);
            }
            
            // Index 2 goes to Electronic Fax Service and index 4 to Paper and Electronic Fax
            // Service, matching those choices' positions in Choices. So the service-only answer
            // reveals OSS_FAX1000BA_2, and the paper-plus-service answer reveals OSS_FAX1000BA_4.
            choice700_100_ElectronicService.FollowUpTopics.Add(baTopicList[2]);
            choice700_100_PaperAndServiceElectronic.FollowUpTopics.Add(baTopicList[4]);

            // Mirrors the "send" question with the same six labels in the same order, so indexes 2
            // and 4 are again the two service-based choices.
            var topic700_101 = new Topic() {Name = "How do you receive FAX?", Id = "OSS_FAX1001", Instructions = "", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic700_101.IsMandatory = true;
            var choice700_101_Paper = new Choice() { Label = "Paper" };
            var choice700_101_ElectronicLocal = new Choice() { Label = "Electronic Fax Local" };
            var choice700_101_ElectronicService = new Choice() { Label = "Electronic Fax Service" };
            var choice700_101_PaperAndLocalElectronic = new Choice() { Label = "Paper and Electronic Fax Local" };
            var choice700_101_PaperAndServiceElectronic = new Choice() { Label = "Paper and Electronic Fax Service" };
            topic700_101.Choices.Add(choice700_101_Paper);
            topic700_101.Choices.Add(choice700_101_ElectronicLocal);
            topic700_101.Choices.Add(choice700_101_ElectronicService);
            topic700_101.Choices.Add(choice700_101_PaperAndLocalElectronic);
            topic700_101.Choices.Add(choice700_101_PaperAndServiceElectronic);
            topic700_101.Choices.Add(new Choice() { Label = "N/A" });

            // Clear empties only this local list. The two topics already added to the send
            // choices' FollowUpTopics stay there, and the list is then refilled for the receive
            // question.
            baTopicList.Clear();
            for (int i = 0; i < 5; i++)
            {
                // Ids change to the OSS_FAX1001BA_ prefix so they do not collide with the
                // send-side topics, and the instructions add the N/A hint.
                var topicBA = new Topic() { Name = "Business Associate Agreement", Id = "OSS_FAX1001BA_" + i, Instructions = "If Electronic Fax Service above, do you have a Business Associate Agreement with the Electronic Fax Service? If you do not have service, answer 'N/A'.", Style = SurveyHelper.TopicStyle.MultipleChoice };
                topicBA.IsMandatory = true;
                topicBA.Choices.Add(new Choice() { Label = "Yes" });
                topicBA.Choices.Add(new Choice() { Label = "No" });
                topicBA.Choices.Add(new Choice() { Label = "N/A" });
                baTopicList.Add(topicBA);
            }

            // Same index pairing as on the send side: OSS_FAX1001BA_2 goes under Electronic Fax
            // Service and OSS_FAX1001BA_4 under Paper and Electronic Fax Service.
            choice700_101_ElectronicService.FollowUpTopics.Add(baTopicList[2]);
            choice700_101_PaperAndServiceElectronic.FollowUpTopics.Add(baTopicList[4]);

            category.Topics.Add(topic700_100);
            category.Topics.Add(topic700_101);
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Adds one root question about free email accounts. Its "Yes" answer opens a single
        /// Yes/No/N/A question about Business Associate Agreements with those providers.
        /// </summary>
        private static void AddEmailCategory(Model.Survey survey)
        {
            var category = new Category() {Name = "Email", Id = "c8", Enabled = true};
            category.Instructions =
                "E-mail is a common tool used for business and personal communications. ePHI should only be sent within, or attached to, an e-mail message within a secure network or if the service complies with HIPAA and has signed a Business Associate Agreement.";

            var topic800_100 = new Topic() {Name = "Use Free Email Service", Id = "OSS_EMAIL1000", Instructions = "Do your employees ever send or receive email containing PHI from free email accounts, including Gmail, Hotmail, Yahoo, or free accounts from Internet Service Providers? List the providers in the Notes area one per line.", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic800_100.IsMandatory = true;
            var choice800_100_Yes = new Choice(){Label = "Yes"};
            topic800_100.Choices.Add(choice800_100_Yes);
            topic800_100.Choices.Add(new Choice(){Label = "No"});

            var topic800_101 = new Topic() {Name = "Business Associate Agreement", Id = "OSS_EMAIL1000BA", Instructions = "If yes to the above, do you have a Business Associate Agreement with all the above free providers?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic800_101.IsMandatory = true;
            topic800_101.Choices.Add(new Choice(){Label = "Yes"});
            topic800_101.Choices.Add(new Choice(){Label = "No"});
            topic800_101.Choices.Add(new Choice(){Label = "N/A"});
            choice800_100_Yes.FollowUpTopics.Add(topic800_101);


            // Only the root is added; OSS_EMAIL1000BA is reached solely through choice800_100_Yes.
            category.Topics.Add(topic800_100);
            survey.Categories.Add(category);
        }
        
        /// <summary>
        /// Adds two independent roots, a local EHR server and a cloud-based EHR, each opening one
        /// follow-up on "Yes". This category sets no Instructions, and its agreement follow-up
        /// offers only Yes and No, with no N/A.
        /// </summary>
        private static void AddEHRCategory(Model.Survey survey)
        {
            var category = new Category() {Name = "Electronic Health Record System",Id = "c9", Enabled = true};

            var topic900_100 = new Topic(){Name = "Local EHR Server", Id = "OSS_EHR1000", Instructions = "Does your company use a local EHR system (not cloud-based)?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic900_100.IsMandatory = true;
            var choice900_100_Yes = new Choice(){Label = "Yes"};
            topic900_100.Choices.Add(choice900_100_Yes);
            topic900_100.Choices.Add(new Choice(){Label = "No"});
            
            var topic900_101 = new Topic() {Name = "Is EHR Server secured?", Id = "OSS_EHR1001", Instructions = "Is the server in a locked room, locked cabinet, or locked down? If no, please enter the reason you do not feel that your server does not need to be secured using the notes feature below.", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic900_101.IsMandatory = true;
            topic900_101.Choices.Add(new Choice(){Label = "Yes"});
            topic900_101.Choices.Add(new Choice(){Label = "No"});
            // The question about whether the server is physically secured applies only when a
            // local server exists, so it is attached to the local-server "Yes" instead of being
            // added to the category.
            choice900_100_Yes.FollowUpTopics.Add(topic900_101);
            
            var topic900_102 = new Topic() { Name = "Cloud-based EHR System", Id = "OSS_EHR1002", Instructions = "Does your company use a cloud-based EHR system. Enter the name, address, and URL of the provider in the Notes field.", Style = SurveyHelper.TopicStyle.MultipleChoice };
            topic900_102.IsMandatory = true;
            var  choice900_102_Yes = new Choice() { Label = "Yes" };
            topic900_102.Choices.Add(choice900_102_Yes);
            topic900_102.Choices.Add(new Choice(){Label = "No"});

            var topic900_103 = new Topic() {Name = "Business Associate Agreement", Id = "OSS_EHR1000BA", Instructions = "If yes to the above, do you have a Business Associate Agreement with your EHR vendor?", Style = SurveyHelper.TopicStyle.MultipleChoice};
            topic900_103.IsMandatory = true;
            topic900_103.Choices.Add(new Choice(){Label = "Yes"});
            topic900_103.Choices.Add(new Choice(){Label = "No"});
            // The agreement question hangs under the cloud-based "Yes", not the local one, so it
            // appears only when an outside EHR provider is in use.
            choice900_102_Yes.FollowUpTopics.Add(topic900_103);
            
            category.Topics.Add(topic900_100);
            category.Topics.Add(topic900_102);
            survey.Categories.Add(category);
        }

        /// <summary>
        /// Creates and returns a fully populated survey. Each Add method appends one category to
        /// survey.Categories, and the final numbering call runs only after all ten are in place.
        /// </summary>
        public static Model.Survey Generate()
        {
            var survey = new Model.Survey();

            // The title comes from HipaaConstants rather than a literal here.
            survey.Name = HipaaConstants.TITLE_ONSITESURVEY;
            survey.Instructions =
                "";
            // This survey mixes FreeForm topics (officer details, data center contacts, firewall
            // models, SSIDs) with MultipleChoice topics.
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.HIPAA;

            // Call order is category order: Security Officer is first and Electronic Health Record
            // System is last. Moving a call moves that category in survey.Categories.
            AddSecurityOfficerCategory(survey);
            AddPreassessmentDocumentationCategory(survey);
            AddPhysicalAccessSecurityMeasuresCategory(survey);
            AddDataCenterCategory(survey);
            AddExternalFirewallCategory(survey);
            AddOfficeWalkthroughCategory(survey);
            AddWirelessCategory(survey);
            AddFaxCategory(survey);
            AddEmailCategory(survey);
            AddEHRCategory(survey);

            survey.SortOrder = 4000;
            // Runs after every Add call so that whatever numbering it fills in covers the complete
            // category and topic lists; any category added after this line would not be part of
            // that pass.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;

        }
    }
}
