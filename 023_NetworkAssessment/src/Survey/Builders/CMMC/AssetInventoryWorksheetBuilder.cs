/*
 * Builds a survey whose single category holds one table topic listing the active computers found
 * in the assessment data, so that respondents can classify each device. Generate creates the
 * survey, calls AddAssetInventoryCategory to fill it, then marks all topics mandatory and fills in
 * section numbers. The table has eleven columns: the first five are read-only and pre-filled from
 * each computer, and the last six are blank for the respondent to complete. Cells are added to
 * each row by position, so they must match the column order.
 */
using System.Collections.Generic;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using SurveyCategory = NetworkAssessment.Survey.Model.Category;

namespace NetworkAssessment.Survey.Builders.CMMC
{
  public class AssetInventoryWorksheetBuilder
  {
    /// <summary>
    /// The category is added before the mandatory flag and section numbering run, so that both
    /// steps apply to its topic.
    /// </summary>
    public static Model.Survey Generate(AssessmentData ad)
    {
      Model.Survey survey = new Model.Survey();
      survey.Name = "Asset Inventory Worksheet";
      survey.Instructions = "";
      survey.FormType = Model.Survey.InFormType.Mixed;
      survey.Module = Model.Survey.InFormModule.CMMC;

      AddAssetInventoryCategory(survey, ad);

      SurveyHelper.SetAllTopicsMandatory(survey, true);

      survey.PopulateCategoryTopicSectionNumbersIfNotFilled();


      return survey;
    }

    private static void AddAssetInventoryCategory(Model.Survey survey, AssessmentData ad)
    {
      SurveyCategory cat = new SurveyCategory() { Name = "Asset Inventory", Id = "assetinventory", Enabled = true };

      // The Table style makes this topic a grid of rows and columns rather than a single question.
      Topic topic = new Topic() { Name = "Computer Asset Inventory", Id = "CMMC_ASSET_TABLE", Style = SurveyHelper.TopicStyle.Table };

      topic.Instructions = "The table below details the computer assets discovered on the network. " +
        "For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and \"CUI Access\" classification. " +
        "For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. " + 
        "In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").";

      topic.Table = new InformTable();
      topic.Table.Columns = new List<InformTableColumn>();

      // Device Name is the only column flagged IsKey, and each row's first cell holds the
      // computer's name.
      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "Device Name",
        ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
        Defaultvalue = "",
        IsKey = true
      });

      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "Device Type",
        ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
        Defaultvalue = ""
      });

      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "IP Address(es)",
        ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
        Defaultvalue = ""
      });

      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "Operating System",
        ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
        Defaultvalue = ""
      });

      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "System Description",
        ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,
        Defaultvalue = ""
      });

      // Columns from here on are editable and are left empty in every generated row.
      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "Asset Owner",
        ColumnStyle = SurveyHelper.ColumnStyle.Text,
        Defaultvalue = ""
      });

      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "Acceptable Use",
        ColumnStyle = SurveyHelper.ColumnStyle.Text,
        Defaultvalue = ""
      });

      // Multiple-choice columns list their allowed answers in Choices and set no Defaultvalue.
      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "Environment",
        ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
        Choices = new List<string>
        {
          "Development",
          "Test",
          "Operation"
        }
      });

      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "Has Backup Agent",
        ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
        Choices = new List<string>
        {
          "Yes",
          "No"
        }
      });

      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "Device Classification",
        ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
        Choices = new List<string>
        {
          "Authorized Desktop",
          "Authorized Server",
          "Not Authorized"
        }
      });

      topic.Table.Columns.Add(new InformTableColumn()
      {
        Header = "CUI Access",
        ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice,
        Choices = new List<string>
        {
          "Has CUI",
          "No CUI",
          "Access gateway to CUI"
        }
      });

      int rowCounter = 0;
      // Each computer returned yields exactly one row, and the rows keep the order in which they
      // are returned.
      foreach (Computer c in ad.GetActiveComputers(0))
      {
        InformTableRow row = new InformTableRow();

        row.Cells.Add(new InformTableCell() { Value = c.Name });
        // Device Type is derived from the OS text with a case-insensitive check for "server". For
        // example, "Microsoft Windows Server" gives "Server", "Windows 10 Pro" gives
        // "Workstation", and a null OS gives an empty cell.
        row.Cells.Add(new InformTableCell() { Value = c.osBestValue != null ? (c.osBestValue.ToLower().Contains("server") ? "Server" : "Workstation") : "" });
        // Only the result of GetOnlyIpV4Addresses goes into the cell, not the raw address list.
        row.Cells.Add(new InformTableCell() { Value = AssessmentData.GetOnlyIpV4Addresses(c.IpAddresses) });
        // The raw OS string goes into the cell as it is, so this cell may be null while Device
        // Type shows an empty string.
        row.Cells.Add(new InformTableCell() { Value = c.osBestValue });
        row.Cells.Add(new InformTableCell() { Value = c.Description });
        // These six empty cells fill the six editable columns, from Asset Owner to CUI Access, so
        // each row has eleven cells.
        row.Cells.Add(new InformTableCell() { Value = string.Empty });
        row.Cells.Add(new InformTableCell() { Value = string.Empty });
        row.Cells.Add(new InformTableCell() { Value = string.Empty });
        row.Cells.Add(new InformTableCell() { Value = string.Empty });
        row.Cells.Add(new InformTableCell() { Value = string.Empty });
        row.Cells.Add(new InformTableCell() { Value = string.Empty });

        topic.Table.Rows.Add(row);

        ++rowCounter;
      }

      // The topic is attached to the category, and the category to the survey, only after all rows
      // are built.
      cat.Topics.Add(topic);

      survey.Categories.Add(cat);
    }
  }
}
