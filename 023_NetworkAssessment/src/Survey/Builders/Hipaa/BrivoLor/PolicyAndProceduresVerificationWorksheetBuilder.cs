/*
 * Builds the fixed HIPAA policy and procedures checklist. It reads no assessment data, so every
 * call yields the same content. Generate creates the survey, and AddCategory1 fills its single
 * category with 23 yes/no topics plus one follow-up question. Only after that does
 * SetAllTopicsMandatory mark topics as required, so that call must stay after the category is
 * added. Section numbers are filled last.
 */
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Model.Hipaa;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Survey.Builders.Hipaa.BrivoLor
{
    public static class PolicyAndProceduresVerificationWorksheetBuilder
    {
        #region Private methods

        /// <summary>
        /// Topic Ids run pp1t1 to pp1t23 in the order they are added, and each call passes an empty
        /// list with the choices Yes and No. The category is attached to the survey only after all
        /// its topics are built. Any new topic should take the next free Id so that Ids stay unique
        /// within the category.
        /// </summary>
        private static void AddCategory1(Survey.Model.Survey survey)
        {
            Category c1 = new Category() { Name = "Policy and Procedures", Id = "pp1", Enabled = true };
            // The category has empty instructions; each topic carries its own question text.
            c1.Instructions = "";

            SurveyHelper.AddMultipleChoiceTopic(c1, "HIPAA Policy and Procedures", "pp1t1", "Has your organization implemented the HIPAA Policy and Procedures included with Compliance Manager? If you have implemented the included policies in conjunction with your own, answer 'yes'.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Sanction Policy", "pp1t2", "Has your organization shared a written Sanction Policy with your workforce members, as required by the HIPAA Security Rule? Please attach your signed and approved policy.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Access Policy", "pp1t3", "Does your organization have a written procedure to establish access and modify access? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Security Incident Response and Reporting Plan", "pp1t4", "Does your organization have a written Security Incident Response and Reporting Plan? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Disaster Recovery Plan", "pp1t5", "Does your organization have a written Disaster Recovery Plan? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Emergency Mode Operations Plan", "pp1t6", "Does your organization have a written Emergency Mode Operation Plan? Please attach.", new List<string>(), new string[] { "Yes", "No" });

            // The returned topic is kept in a variable because its follow-up attaches to one of
            // its choices rather than to the category.
            Topic pp1t7 = SurveyHelper.AddMultipleChoiceTopic(c1, "Contingency Plan", "pp1t7", "Does your organization have a written Contingency Plan? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            // The follow-up attaches to Choices[0] of pp1t7, so it depends on the position of the
            // choice, not on its text. Reordering the Yes/No array passed for pp1t7 can move the
            // follow-up to the other answer. Its Id pp1t7f1 extends the parent topic's Id.
            SurveyHelper.AddMultipleChoiceFollowupTopic(pp1t7.Choices[0], "Contingency Plan Testing", "pp1t7f1", "Does your organization have a written Testing and Revision Procedure? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            
            SurveyHelper.AddMultipleChoiceTopic(c1, "Application and Data Criticality Analysis", "pp1t8", "Do you have a written application and data criticality analysis? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Evaluation", "pp1t9", "Have you implemented ongoing monitoring and planning to evaluate if your security plans and procedures continue to adequately protect ePHI? Upload evidence of your review process.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Business Associates Agreement", "pp1t10", "Does your organization have a standard Business Associates contract that meets the requirements of the 2013 HIPAA Omnibus Final Rule? Please attach a copy of your current BAA.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Facility Security Plan", "pp1t11", "Does your organization have a written Facility Security Plan? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Access Control and Validation Procedure", "pp1t12", "Does your organization have a written Access Control and Validation procedure? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Facility Access Control Maintenance Records", "pp1t13", "Does your organization have a written procedure for maintaining Facility Access Controls maintenance records? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Workstation Use Policy", "pp1t14", "Does your organization have a written Workstation Use policy? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Workstation Security", "pp1t15", "Does your organization have a written procedure for maintaining Workstation Security? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Media Disposal Policy", "pp1t16", "Does your organization have a written Media Disposal Policy? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Media Re-use Procedure", "pp1t17", "Does your organization have written procedure for Media Re-use? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Media Accountability Procedure", "pp1t18", "Does your organization have a written procedure for Media Accountability? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Data Backup and Storage Procedure", "pp1t19", "Does your organization have a written procedure to protect Data Backup and Storage (during transfer)? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Emergency Access Procedure", "pp1t20", "Does your organization have a written Emergency Access procedure? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Integrity of Data Procedure", "pp1t21", "Does your organization have a written procedure to protect the Integrity of data Against Improper Alteration or Destruction? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "Integrity Control Procedure", "pp1t22", "Does your organization have a written procedure for Integrity Control used during transmission of ePHI? Please attach.", new List<string>(), new string[] { "Yes", "No" });
            SurveyHelper.AddMultipleChoiceTopic(c1, "ePHI Transmission Encryption Procedure", "pp1t23", "Does your organization have written procedures to protect and encrypt ePHI during transmission? Please attach.", new List<string>(), new string[] { "Yes", "No" });

            survey.Categories.Add(c1);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Takes no parameters, unlike the Generate(surveys, ad) methods of the other two builders,
        /// because nothing here uses scanned data.
        /// </summary>
        public static Survey.Model.Survey Generate()
        {
            NetworkAssessment.Survey.Model.Survey document = new NetworkAssessment.Survey.Model.Survey();
            document.Name = HipaaConstants.TITLE_POLICYANDPROCEDUREVERIFICATION;
            document.Instructions = "";
            document.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            document.Module = Survey.Model.Survey.InFormModule.HIPAA;

            // This must run before SetAllTopicsMandatory; otherwise there would be no topics for
            // that call to mark.
            AddCategory1(document);

            // Applies one mandatory flag across the whole document rather than setting it topic by
            // topic, as the table builders here do with IsMandatory.
            SurveyHelper.SetAllTopicsMandatory(document, true);
            // 4000 is the lowest SortOrder among the three builders here.
            document.SortOrder = 4000;
            document.PopulateCategoryTopicSectionNumbersIfNotFilled();

            return document;
        }

        #endregion
    }
}
