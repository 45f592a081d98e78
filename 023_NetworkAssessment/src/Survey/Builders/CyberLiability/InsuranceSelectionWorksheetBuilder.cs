/*
 * Builds the fixed cyber liability worksheet where the analyst ticks the insurance offerings being
 * considered; it needs no assessment data. One category holds one table topic with a check box
 * column and a read-only title column. Each title constant becomes one checklist row, in the order
 * of the calls. The topic is then made mandatory and section numbers are filled in.
 */
using System.Collections.Generic;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Survey.Builders.CyberLiability
{
    public class InsuranceSelectionWorksheetBuilder
    {
        public static Model.Survey Generate()
        {
            Model.Survey survey = new Model.Survey();
            survey.Name = CyberLiabilityConstants.TITLE_INSURANCE_SELECTION_WORKSHEET;

            survey.Instructions = string.Empty;
            survey.FormType = Survey.Model.Survey.InFormType.Mixed;
            survey.Module = Model.Survey.InFormModule.CyberLiability;

            Category category = new Category() { Name = "Selected Insurance", Id = "SELECTED_INSURANCE", Enabled = true };
            Model.Topic topic = new Model.Topic() { Name = "Cyber Liability Insurance Selections", Id = "SELECTED_INSURANCE_CHECKLIST_TABLE", Style = SurveyHelper.TopicStyle.Table };
            topic.Instructions = "Please check the Cyber Liability Insurances you are considering purchasing:";
            topic.Table = new Model.InformTable();
            // Table permissions are set to None here; the other worksheet builders in this
            // document leave Permissions unset.
            topic.Table.Permissions = SurveyHelper.TablePermissions.None;

            topic.Table.Columns = new List<InformTableColumn>();
            // The check box column carries the validation rule that goes with the instruction to
            // check an insurance. Both column headers are a single space.
            topic.Table.Columns.Add(new Model.InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.CheckBox, Header = " ", ValidationRule = "requireCount:1:true" });
            topic.Table.Columns.Add(new Model.InformTableColumn() { ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly, Header = " ", IsKey = true });
            topic.Table.Rows = new List<InformTableRow>();

            // Each call appends one row for the given title. Reordering these calls reorders the
            // checklist, and the last row is the "other" entry.
            SurveyHelper.AddInformTableChecklistRow(topic.Table, CyberLiabilityConstants.INSURANCE_TITLE_AIG_APPLICATION);
            SurveyHelper.AddInformTableChecklistRow(topic.Table, CyberLiabilityConstants.INSURANCE_TITLE_AIG_SELF_ASSESSMENT);
            SurveyHelper.AddInformTableChecklistRow(topic.Table, CyberLiabilityConstants.INSURANCE_TITLE_AXIS);
            SurveyHelper.AddInformTableChecklistRow(topic.Table, CyberLiabilityConstants.INSURANCE_TITLE_BCS);
            SurveyHelper.AddInformTableChecklistRow(topic.Table, CyberLiabilityConstants.INSURANCE_TITLE_SYSATRA);
            SurveyHelper.AddInformTableChecklistRow(topic.Table, CyberLiabilityConstants.INSURANCE_TITLE_TELTAVIO);
            SurveyHelper.AddInformTableChecklistRow(topic.Table, CyberLiabilityConstants.INSURANCE_TITLE_CNA);
            SurveyHelper.AddInformTableChecklistRow(topic.Table, CyberLiabilityConstants.INSURANCE_TITLE_TRAVELERS);
            SurveyHelper.AddInformTableChecklistRow(topic.Table, CyberLiabilityConstants.INSURANCE_TITLE_XL_GROUP);
            SurveyHelper.AddInformTableChecklistRow(topic.Table, CyberLiabilityConstants.INSURANCE_TITLE_OTHER);

            category.Topics.Add(topic);
            survey.Categories.Add(category);

            // Make all sections mandatory as this worksheet is required to proceed to the next step of the assessment.
            SurveyHelper.SetAllTopicsMandatory(survey, true);
            // Numbering runs after the category is added, so the single table receives its section
            // numbers.
            survey.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return survey;
        }
    }
}
