/*
 * Builds a fixed System Information worksheet that takes no input data. It holds four categories
 * of questions: three with free-form topics and one with a yes/no topic that has a free-form
 * follow-up. Generate adds the categories in display order, then marks every topic mandatory, then
 * numbers the sections. Both of those final steps act on the categories already present, so they
 * must stay after the Add calls.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.CM2
{
    public class SystemInformationWorksheetBuilder
    {
        /// <summary>
        /// Builds a new survey on each call. The content depends on nothing outside this class.
        /// </summary>
        public static Model.Survey Generate()
        {
            Model.Survey systemInformationWorksheet = new Model.Survey();
            systemInformationWorksheet.Name = "System Information Worksheet";
			systemInformationWorksheet.Instructions = "Complete the following worksheet to document the organization’s system identification details. This worksheet should be completed by an Internal Auditor. ";          
            systemInformationWorksheet.FormType = Model.Survey.InFormType.Mixed;
            systemInformationWorksheet.Module = Model.Survey.InFormModule.General;        

            AddSystemCategory(systemInformationWorksheet);
            AddOrganizationCategory(systemInformationWorksheet);
            AddInfoSysCategory(systemInformationWorksheet);
            AddNetworkDiagramCategory(systemInformationWorksheet);
            
            // Runs after all four categories are added so that it reaches each of their topics,
            // follow-ups depending on the helper.
            SurveyHelper.SetAllTopicsMandatory(systemInformationWorksheet, true);

            // Fills section numbers only where they are missing, after all topics exist, so
            // numbering follows the order in which the categories were added.
            systemInformationWorksheet.PopulateCategoryTopicSectionNumbersIfNotFilled();

            // Return
            return systemInformationWorksheet;
        }

        private static void AddSystemCategory(Model.Survey survey)
        {
            Category category = new Category() { Name = "Information System Name and Title", Id = "CInfoSys", Enabled = true };
            survey.Categories.Add(category);
            // Topic ids SI001 to SI008 run in sequence across the categories in the order they are
            // added.
            SurveyHelper.AddFreeFormTopic(category, "System Name", "SI001", "State the name of the system in the field below. Spell out acronyms.");
			SurveyHelper.AddFreeFormTopic(category, "System Categorization", "SI002", "Enter the System Categorization in the field below.");
			SurveyHelper.AddFreeFormTopic(category, "System Identifier", "SI003", "Enter the System Unique Identifier in the field below.");
        }

        private static void AddOrganizationCategory(Model.Survey survey)
        {
            Category category = new Category() { Name = "Organization Responsible for Information System", Id = "COrg", Enabled = true };
            survey.Categories.Add(category);
            SurveyHelper.AddFreeFormTopic(category, "Organization Responsible for Information System", "SI004", "Enter the name, address, telephone number for the organization responsible for the information system in the field below.");
			
			SurveyHelper.AddFreeFormTopic(category, "Information Owner", "SI005", "Enter the Name, Title, Office Address, Work Phone, and e-Mail Address of the Information Owner (Government point of contact responsible for providing and/or receiving CUI).");

			SurveyHelper.AddFreeFormTopic(category, "System Owner", "SI006", "Enter the Name, Title, Office Address, Work Phone, and e-Mail Address of the System Owner (assignment of security responsibility).");

		}

        private static void AddInfoSysCategory(Model.Survey survey)
        {
            Category category = new Category() { Name = "Information System Description and Purpose", Id = "CInfoSys", Enabled = true };
            survey.Categories.Add(category);
            SurveyHelper.AddFreeFormTopic(category, "Function and Purpose" ,"SI007", "What is the function/purpose of the system? [Provide a short, high-level description of the function/purpose of the system.]"); 
        }

        private static void AddNetworkDiagramCategory(Model.Survey survey)
        {
            Category category = new Category() { Name = "Organization Information System Network Diagram", Id = "CNetworkDiagram", Enabled = true };

            survey.Categories.Add(category);
            // AddYesNoTopic returns the created topic so the follow-up can be attached to it.
            Topic topic = SurveyHelper.AddYesNoTopic(category, "Information System Network Diagram", "SI008", "Does the organization have a network diagram of the information system that can be included in the assessment?");
            // The follow-up hangs off the first choice of the yes/no topic, so it applies only
            // when that choice is picked.
            SurveyHelper.AddFreeFormFollowupTopic(topic.Choices[0], "System Network Diagram", "SI008_yes", "In the field below, reference the name of the network diagram depicting the organization's information system and attach a copy of the network diagram. The document attached will be included in this assessment's exhibits documentation.");
        }
    }
}
