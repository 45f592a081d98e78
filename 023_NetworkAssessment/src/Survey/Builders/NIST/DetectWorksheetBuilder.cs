/*
 * Builds the NIST CSF Detect worksheet as three categories in fixed order: Anomalies and Events,
 * Security Continuous Monitoring, and Detection Processes. Each category is filled with yes/no or
 * free-text question topics. Every category method creates its category, adds it to the survey and
 * appends topics made by CreateYesNoTopic or CreateTextTopic. Both of those go through CreateTopic
 * for the id, names, instructions and localization. Mandatory status is set per topic rather than
 * for all topics at once, so section numbering is the only pass after the categories are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.NIST
{
    public class DetectWorksheetBuilder
    {
        /// <summary>
        /// Used both as the survey name and as the localization context for every key. Survey name
        /// key S1 falls back to this same text.
        /// </summary>
        private const string category = "NIST CSF Detect Worksheet";

        public static Model.Survey Generate(AssessmentData ad)
        {
            Survey.Model.Survey survey = new Survey.Model.Survey();
            survey.Name = category;
            survey.NameLocalized = InformInternationalization.NationalizationString(category, "S1", category);

            // Place Holder For Survey Long Instructions shown at the top of each topic
            survey.Instructions = "";
            survey.FormType = Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.NIST;

            // The call order fixes the category order in the survey, and with it the section
            // numbers assigned afterwards.
            AddDEAECategory(survey, ad);
            AddDECMCategory(survey, ad);
            AddDEDPCategory(survey, ad);

            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return survey;
        }
        

        private static void AddDEAECategory(Model.Survey survey, AssessmentData ad)
        {
            Category cat = new Category
            {
                Name = "Anomalies and Events (DE.AE)",
                Id = "DE.AE",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S2", "Anomalies and Events (DE.AE)")
            };
            // The category is added before its topics. Because the survey holds the same object,
            // topics appended afterwards still appear in it.
            survey.Categories.Add(cat);

            // Topic ids run from DE001 to DE016 across all three categories. Each topic takes the
            // next pair of localization keys, one for its name and one for its instructions.
            cat.Topics.Add(CreateTextTopic("DE001", "S3", "Baseline", "S4", "List all tools used to establish a baseline of network operations and expected data flows for users and systems. Enter one per line.", true));
            cat.Topics.Add(CreateYesNoTopic("DE002", "S5", "Event Analysis", "S6", "Are detected events analyzed to understand attack targets and methods? Please provide any additional notes or support documentation.", true));
            cat.Topics.Add(CreateYesNoTopic("DE003", "S7", "Event Correlation", "S8", "Is event data collected and correlated from multiple sources and sensors. Please provide any additional notes or support documentation.", true));
            cat.Topics.Add(CreateYesNoTopic("DE004", "S9", "Event Impact", "S10", "Is the impact of events determined? Please provide any additional notes or support documentation.", true));
            cat.Topics.Add(CreateYesNoTopic("DE005", "S11", "Incident Alert Thresholds", "S12", "Are incident alert thresholds established? Please provide any additional notes or support documentation.", true));
        }

        private static void AddDECMCategory(Model.Survey survey, AssessmentData ad)
        {
            Category cat = new Category
            {
                Name = "Security Continuous Monitoring (DE.CM)",
                Id = "DE.CM",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S13", "Security Continuous Monitoring (DE.CM)")
            };
            survey.Categories.Add(cat);

            // Every continuous monitoring topic is optional, matching instructions that allow the
            // answer to be left blank when no tools or monitoring exist.
            cat.Topics.Add(CreateTextTopic("DE006", "S14", "Network Monitoring", "S15", "List all tools used to monitor the network and detect potential cybersecurity events. Enter one per line. Leave blank if no tools are used.", false));
            cat.Topics.Add(CreateTextTopic("DE007", "S16", "Physical Environment", "S17", "Describe how the physical environment is monitored to detect potential cybersecurity events (i.e., cameras, badge entry systems, etc.). Attach photo evidence. Leave blank if no monitoring is performed.", false));
            cat.Topics.Add(CreateTextTopic("DE008", "S18", "Personnel Activity", "S19", "Describe how personnel activity is monitored to detect potential cybersecurity events? Leave blank if no monitoring is performed.", false));
            cat.Topics.Add(CreateTextTopic("DE009", "S20", "Unauthorized Mobile Code", "S21", "Describe how unauthorized mobile code is monitored to detect potential cybersecurity events? Leave blank if no monitoring is performed.", false));
            cat.Topics.Add(CreateTextTopic("DE010", "S22", "External Service Provider Activity", "S23", "Describe how external service provider activity is monitored to detect potential cybersecurity events? Leave blank if no monitoring is performed.", false));
            cat.Topics.Add(CreateTextTopic("DE011", "S24", "Unauthorized Personnel, Connections, Devices, and Software", "S25", "Describe how your organization monitors for unauthorized personnel, connections, devices, and software? Leave blank if no monitoring is performed.", false));
        }

        private static void AddDEDPCategory(Model.Survey survey, AssessmentData ad)
        {
            Category cat = new Category
            {
                Name = "Detection Processes (DE.DP)",
                Id = "DE.DP",
                Enabled = true,
                NameLocalized = InformInternationalization.NationalizationString(category, "S26", "Detection Processes (DE.DP)")
            };
            survey.Categories.Add(cat);

            cat.Topics.Add(CreateYesNoTopic("DE012", "S27", "Roles and Responsibilities", "S28", "Are roles and responsibilities for detection well defined to ensure accountability? Attach supporting documentation describing the roles and responsibilities for detection.", true));
            cat.Topics.Add(CreateYesNoTopic("DE013", "S29", "Detection Activity Requirements", "S30", "Do detection activities comply with all applicable requirements?", true));
            // A mandatory free-text topic among the yes/no ones, for describing how the detection
            // process was tested and what was found.
            cat.Topics.Add(CreateTextTopic("DE014", "S31", "Detection Process Testing", "S32", "As part of this assessment process, you should perform a test of the detection process. Describe below how the process was tested and findings.", true));
            cat.Topics.Add(CreateYesNoTopic("DE015", "S33", "Communication of Event Detection Information", "S34", "Is event detection information communicated?", true));
            cat.Topics.Add(CreateYesNoTopic("DE016", "S35", "Continuous Improvement", "S36", "Are detection processes continuously improved?", true));
        }

        /// <summary>
        /// Adds the choices Yes and No, in that order. Keys S37 and S38 are shared by every yes/no
        /// topic in this worksheet, so changing their translations changes all of them.
        /// </summary>
        private static Topic CreateYesNoTopic(string Id, string NameId, string NameDef, string InstrId, string InstDef, bool isMandatory = true)
        {
            Topic yn = CreateTopic(Id, NameId, NameDef, InstrId, InstDef, SurveyHelper.TopicStyle.MultipleChoice, isMandatory);
            yn.Choices.Add(new Choice { Label = "Yes", LabelLocalized = InformInternationalization.NationalizationString(category, "S37", "Yes") });
            yn.Choices.Add(new Choice { Label = "No", LabelLocalized = InformInternationalization.NationalizationString(category, "S38", "No") });

            return yn;
        }

        /// <summary>
        /// A free-form topic with no choices, carrying only the name, instructions and mandatory
        /// flag.
        /// </summary>
        private static Topic CreateTextTopic(string Id, string NameId, string NameDef, string InstrId, string InstDef, bool isMandatory = true)
        {
            Topic text = CreateTopic(Id, NameId, NameDef, InstrId, InstDef, SurveyHelper.TopicStyle.FreeForm, isMandatory);

            return text;
        }

        /// <summary>
        /// Name and instructions each take a default English text plus a key, looked up in this
        /// worksheet's localization context. The English text is also stored as the unlocalized
        /// value. Style defaults to multiple choice when not given, though both callers pass it
        /// explicitly.
        /// </summary>
        private static Topic CreateTopic(string Id, string NameId, string NameDef, string InstrId, string InstDef, SurveyHelper.TopicStyle Style = SurveyHelper.TopicStyle.MultipleChoice, bool isMandatory = true)
        {
            Topic tp = new Topic
            {
                Id = Id,
                Name = NameDef,
                NameLocalized = InformInternationalization.NationalizationString(category, NameId, NameDef),
                Instructions = InstDef,
                InstructionsLocalized = InformInternationalization.NationalizationString(category, InstrId, InstDef),
                Style = Style,
            };
            tp.IsMandatory = isMandatory;

            return tp;
        }
    }
}
