/*
 * Builds a survey with one category and one table topic that lists the folders where a scan found
 * sensitive-data files. Generate creates the survey and calls GetCategory. GetCategory defines
 * five columns, groups the scan's files by SourcePath and calls AddRow once for each distinct
 * path. The index constants on the builder match the order in which AddRow adds cells, and the row
 * class reads cells back by those same indexes. Only the authorization column takes a choice from
 * the user; the other four are read-only.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Survey.Builders.CM2
{
   /// <summary>
   /// Typed view of one row of the sensitive-data table. Each field starts as an empty string until
   /// SetValues assigns it.
   /// </summary>
   public class DWPSensitiveDataAssessmentWorksheetTableRow
   {
      public string Project = "";
      public string Folder = "";
      public string Location = "";
      public string AuthorizedToStoreSensitiveData = "";
      public string PIIDataFilesDetected = "";      

      /// <summary>
      /// Reads the five cells by position, so it depends on AddRow having added them in index
      /// order: 0 project, 1 folder, 2 path, 3 authorization, 4 PII count.
      /// </summary>
      public DWPSensitiveDataAssessmentWorksheetTableRow(InformTableRow tRow, Category cat)
      {
         string project = tRow.GetInformRowCellString(DWPSensitiveDataAssessmentWorksheetBuilder.PROJECT_INDEX);
         string folder = tRow.GetInformRowCellString(DWPSensitiveDataAssessmentWorksheetBuilder.FOLDER_INDEX);
         string location = tRow.GetInformRowCellString(DWPSensitiveDataAssessmentWorksheetBuilder.LOCATION_INDEX);
         string authorizedToStoreSensitiveData = tRow.GetInformRowCellString(DWPSensitiveDataAssessmentWorksheetBuilder.AUTHORIZED_TO_STORE_SENSITIVE_DATA_INDEX);
         string iIDataFilesDetected = tRow.GetInformRowCellString(DWPSensitiveDataAssessmentWorksheetBuilder.PII_DATA_FILES_DETECTED_INDEX);
         SetValues(project, folder, location, authorizedToStoreSensitiveData, iIDataFilesDetected);
      }
      /// <summary>
      /// Assigns all five fields at once and overwrites any earlier values.
      /// </summary>
      public void SetValues(string project, string folder, string location, string authorizedToStoreSensitiveData, string piiDataFilesDetected)
      {
         this.Project = project;
         this.Folder = folder;
         this.Location = location;
         this.AuthorizedToStoreSensitiveData = authorizedToStoreSensitiveData;         
         this.PIIDataFilesDetected = piiDataFilesDetected;         
      }
   }

   public class DWPSensitiveDataAssessmentWorksheetBuilder
   {
      /// <summary>
      /// These positions must match the order of the Columns.Add calls in GetCategory and the
      /// Cells.Add calls in AddRow. Reordering any one of the three breaks the others.
      /// </summary>
      public const int PROJECT_INDEX = 0;
      public const int FOLDER_INDEX = 1;
      public const int LOCATION_INDEX = 2;
      public const int AUTHORIZED_TO_STORE_SENSITIVE_DATA_INDEX = 3;
      public const int PII_DATA_FILES_DETECTED_INDEX = 4;

      public static Model.Survey Generate(DWPScanData data)
      {
         Model.Survey survey = new Model.Survey();
         survey.Name = Cm2Constants.TITLE_DWP_SENSITIVEDATAASSESSMENTWORKSHEET;
         survey.Instructions = "";
         survey.FormType = Model.Survey.InFormType.Mixed;
         survey.Module = Model.Survey.InFormModule.General;

         survey.Categories.Add(GetCategory(data));

         // Runs after the category is added, so the numbering takes in this category and its
         // topic.
         survey.PopulateCategoryTopicSectionNumbersIfNotFilled();

         return survey;
      }
      public static Category GetCategory(DWPScanData data)
      {
         Category sensitivCategory = new Category
         {
            Enabled = true,
            Name = Cm2Constants.TITLE_DWP_SENSITIVEDATAASSESSMENTWORKSHEET,
            Id = "DWP_SENSITIVE_DATA"
         };
         
         // IsMandatory is set here directly, because Generate does not call SetAllTopicsMandatory
         // the way the other builders do.
         Topic sensitivedataTopic = new Topic
         {
            Id = "SENSITIVE_DATA",
            Style = SurveyHelper.TopicStyle.Table,
            IsMandatory = true
         };
         sensitivedataTopic.Name = "Folder Storing Sensitive Data\u202F";
         sensitivedataTopic.Instructions =
            "The list below details the computer assets on the network that appear to be storing Sensitive Data. Sensitive Data was detected from the most recent sensitive data scans performed and imported into this assessment. Assign a Sensitive Data Storage Authorization status to each folder identified as storing Sensitive Data.\u202F";

         sensitivedataTopic.Table = new InformTable();
         // Project and Folder are both flagged IsKey, which pairs with AddRow filling them from
         // the parsed path.
         sensitivedataTopic.Table.Columns.Add(new InformTableColumn()
         {
            Header = "Project",
            ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            Defaultvalue = "",
            IsKey = true
         });
         sensitivedataTopic.Table.Columns.Add(new InformTableColumn()
         {
            Header = "Folder",
            ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            Defaultvalue = "",
            IsKey = true
         });

         // Headed "Path", this column holds the full SourcePath group key and is read back into
         // the row class's Location field.
         sensitivedataTopic.Table.Columns.Add(new InformTableColumn()
         {
            Header = "Path",
            ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            Defaultvalue = ""
         });

         // This is the only column the user edits. Its choices are fixed, and AddRow seeds the
         // cell with an empty string, so no status is preselected.
         sensitivedataTopic.Table.Columns.Add(new InformTableColumn()
         {
            Header = "Authorized to Store Sensitive Data",
            ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
            Choices = new List<string>() { "Authorized", "Not Authorized", "N/A" },
            IsRequired = true
         });
         sensitivedataTopic.Table.Columns.Add(new InformTableColumn()
         {
            Header = "PII Data Files Detected",
            ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
            Defaultvalue = ""
         });
                        
         // Grouping gives one row per distinct SourcePath; for example, three files under the same
         // path produce a single row. If there are no files, the topic keeps its columns with no
         // rows and is still added to the category.
         foreach (var group in data.GetSensitiveDataFiles().GroupBy(y => y.SourcePath))
         {            
            AddRow(group, sensitivedataTopic.Table);
         }

         sensitivCategory.Topics.Add(sensitivedataTopic);

         return sensitivCategory;
      }

      private static void AddRow(IGrouping<string, DWPSensitiveDataFile> group, InformTable table)
      {
         // The group key, which is the source path, is split into the project and folder values
         // for the first two cells.
         DWPScanData.ParseSourcePath(group.Key, out string project, out string folder);

         InformTableRow row = new InformTableRow();
         row.Cells.Add(new InformTableCell() { Value = project});
         row.Cells.Add(new InformTableCell() { Value = folder });
         row.Cells.Add(new InformTableCell() { Value = group.Key });
         row.Cells.Add(new InformTableCell() { Value = "" });
         // Counts the files in the group that have at least one PII entry. For example, a group of
         // four files where two have PIIEntries gives "2".
         row.Cells.Add(new InformTableCell() { Value = group.Count(file => file.PIIEntries.Any()).ToString() });

         table.Rows.Add(row);
      }      
   }
}
