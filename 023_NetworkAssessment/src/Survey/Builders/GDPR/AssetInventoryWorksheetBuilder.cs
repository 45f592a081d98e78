/*
 * Builds the GDPR asset inventory survey: a single category holding one table topic, with a row
 * for each active computer returned by AssessmentData. Generate creates and labels the survey and
 * then calls AddAssetInventoryCategory. That method defines eleven columns and fills each row with
 * cells in the same order: five read-only values from the computer record and six empty cells for
 * the assessor. Generate then applies the mandatory flag and fills in section numbers, and both
 * steps need the category to be attached first. Localized text is looked up by S-numbered keys
 * under one shared resource category.
 */
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.SQLite.Data;
using System;

namespace NetworkAssessment.Survey.Builders.GDPR {
	public class AssetInventoryWorksheetBuilder {
		/// <summary>
		/// Resource category passed to every NationalizationString and NationalizationList call in
		/// this class; each S-numbered key is looked up under it, paired with the English text
		/// written beside it.
		/// </summary>
		private const String category = "GDPR Asset Inventory Worksheet";


		/// <summary>
		/// Returns a new survey built from ad, which is read only for its active computer list
		/// inside AddAssetInventoryCategory. The survey name and the inventory category both use
		/// key S1.
		/// </summary>
		public static NetworkAssessment.Survey.Model.Survey Generate(AssessmentData ad) {
			NetworkAssessment.Survey.Model.Survey retVal = new NetworkAssessment.Survey.Model.Survey();

            retVal.Name = GdprConstants.TITLE_ASSETINVENTORYWORKSHEET;
            retVal.NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Asset Inventory"); //"Asset Inventory"
			retVal.Instructions = "";
            retVal.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            retVal.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR;

            // Must run before the two calls below, since they act on the categories and topics
            // already attached to the survey, and this call adds the only ones.
            AddAssetInventoryCategory(retVal, ad);

            // mark all topics mandatory
			SurveyHelper.SetAllTopicsMandatory(retVal, true);

            // Runs last so it sees the finished category and topic.
            retVal.PopulateCategoryTopicSectionNumbersIfNotFilled();

			return retVal;
		}

		/// <summary>
		/// Adds one category holding the asset table to survey. Columns are defined first, then one
		/// row per computer. Cells are positional: the i-th cell of every row belongs to the i-th
		/// column, so the two lists must change together.
		/// </summary>
		private static void AddAssetInventoryCategory(NetworkAssessment.Survey.Model.Survey survey, AssessmentData ad) {
            NetworkAssessment.Survey.Model.Category inventoryCategory = new NetworkAssessment.Survey.Model.Category() { Name = "Asset Inventory", Id="assetinventory", Enabled = true, NameLocalized = InformInternationalization.NationalizationString(category, "S1", "Asset Inventory") }; //"Asset Inventory"

			Topic topic = new Topic() { Name = "Computer Asset Inventory", Id = "GDPR_ASSET_TABLE", Style = SurveyHelper.TopicStyle.Table};
			topic.Instructions = "The table below details the computer assets discovered on the network. For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and sensitive information classification. For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").";
            topic.NameLocalized = InformInternationalization.NationalizationString(category, "S2", "Computer Asset Inventory"); // "Computer Asset Inventory";
            topic.InstructionsLocalized = InformInternationalization.NationalizationString(category, "S3", "The table below details the computer assets discovered on the network. For each asset, specify the asset owner, acceptable use, environment, backup agent status, as well as device and sensitive information classification. For the Asset Owner, please enter the name of the person who is responsible for the information security of this asset. The owner does not need to be the actual user of the system. In the Acceptable Use column, enter a short description of the primary acceptable use for this system (i.e., \"user workstation\").");

			topic.Table = new InformTable();
			topic.Table.Columns = new System.Collections.Generic.List<InformTableColumn>();

			// Device Name is the only column marked IsKey. It and the next four read-only columns
			// are filled from the computer record.
			topic.Table.Columns.Add(new InformTableColumn() { Header = "Device Name", HeaderLocalized = InformInternationalization.NationalizationString(category, "S4", "Device Name"),ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,  Defaultvalue = "", IsKey = true });
			topic.Table.Columns.Add(new InformTableColumn() { Header = "Device Type", HeaderLocalized = InformInternationalization.NationalizationString(category, "S5", "Device Type"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,  Defaultvalue = "" });
			topic.Table.Columns.Add(new InformTableColumn() { Header = "IP Address(es)", HeaderLocalized = InformInternationalization.NationalizationString(category, "S6", "IP Address(es)"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,  Defaultvalue = "" });
			topic.Table.Columns.Add(new InformTableColumn() { Header = "Operating System", HeaderLocalized = InformInternationalization.NationalizationString(category, "S7", "Operating System"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,  Defaultvalue = "" });
			topic.Table.Columns.Add(new InformTableColumn() { Header = "System Description", HeaderLocalized = InformInternationalization.NationalizationString(category, "S8", "System Description"), ColumnStyle = SurveyHelper.ColumnStyle.ReadOnly,  Defaultvalue = "" });
			// Asset Owner and Acceptable Use are free-text columns; their cells start as
			// String.Empty.
			topic.Table.Columns.Add(new InformTableColumn() { Header = "Asset Owner", HeaderLocalized = InformInternationalization.NationalizationString(category, "S9", "Asset Owner"), ColumnStyle = SurveyHelper.ColumnStyle.Text,  Defaultvalue = "" });
			topic.Table.Columns.Add(new InformTableColumn() { Header = "Acceptable Use", HeaderLocalized = InformInternationalization.NationalizationString(category, "S10", "Acceptable Use"), ColumnStyle = SurveyHelper.ColumnStyle.Text,  Defaultvalue = "" });
			// Choices and the key list given to NationalizationList are in matching order: S17,
			// S18 and S19 go with Development, Test and Operation. Adding a choice means adding a
			// key at the same position.
			topic.Table.Columns.Add(new InformTableColumn() { Header = "Environment", HeaderLocalized = InformInternationalization.NationalizationString(category, "S11", "Environment"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new System.Collections.Generic.List<string>() { "Development", "Test", "Operation" }, ChoicesLocalized = InformInternationalization.NationalizationList(category,new System.Collections.Generic.List<string>() { "S17", "S18", "S19" },new System.Collections.Generic.List<string>() { "Development", "Test", "Operation" }) });
			topic.Table.Columns.Add(new InformTableColumn() { Header = "Has Backup Agent", HeaderLocalized = InformInternationalization.NationalizationString(category, "S12", "Has Backup Agent"),ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new System.Collections.Generic.List<string>() { "Yes", "No" }, ChoicesLocalized = InformInternationalization.NationalizationList(category,new System.Collections.Generic.List<string>() { "S20", "S21" },new System.Collections.Generic.List<string>() { "Yes", "No" }) });
			topic.Table.Columns.Add(new InformTableColumn() { Header = "Device Classification", HeaderLocalized = InformInternationalization.NationalizationString(category, "S13", "Device Classification"),ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new System.Collections.Generic.List<string>() { "Authorised Desktop", "Authorised Server", "Not Authorised" }, ChoicesLocalized = InformInternationalization.NationalizationList(category,new System.Collections.Generic.List<string>() { "S22", "S23", "S24" },new System.Collections.Generic.List<string>() { "Authorised Desktop", "Authorised Server", "Not Authorised" }) });
			// Five sensitivity choices, None and then Levels 1 to 4, keyed S25 to S29 in the same
			// order.
			topic.Table.Columns.Add(new InformTableColumn() { Header = "Sensitive Information Classification", HeaderLocalized = InformInternationalization.NationalizationString(category, "S14", "Sensitive Information Classification"), ColumnStyle = SurveyHelper.ColumnStyle.MultipleChoice, Choices = new System.Collections.Generic.List<string>() { "None", "Level 1 - Disclosure causes no harm", "Level 2 - Disclosure causes minor embarrassment or minor operational inconvenience", "Level 3 - Disclosure has a significant short term impact on operations or tactical objectives", "Level 4 - Disclosure has a serious impact on long term strategic objectives or puts the survival of the organisation at risk" }, ChoicesLocalized = InformInternationalization.NationalizationList(category,new System.Collections.Generic.List<string>() { "S25", "S26", "S27", "S28", "S29" },new System.Collections.Generic.List<string>() { "None", "Level 1 - Disclosure causes no harm", "Level 2 - Disclosure causes minor embarrassment or minor operational inconvenience", "Level 3 - Disclosure has a significant short term impact on operations or tactical objectives", "Level 4 - Disclosure has a serious impact on long term strategic objectives or puts the survival of the organisation at risk" }) });

			int idx = 0;
			// GetActiveComputers is called with 0. Rows keep the order it returns. If it returns
			// no computers, the table has headers only.
			foreach (Computer item in ad.GetActiveComputers(0)) {
				InformTableRow row = new InformTableRow();
				row.Cells.Add(new InformTableCell() { Value = item.Name });
                // Device Type is derived from osBestValue: the value is lowered and checked for
                // the substring "server". So "Enterprise SERVER 2" gives "Server" and any other
                // non-null value gives "Workstation". A null osBestValue gives an empty value and
                // an empty localization dictionary instead of a lookup under S15 or S16.
                row.Cells.Add(new InformTableCell() { Value = item.osBestValue != null ? item.osBestValue.ToLower().Contains("server") ? "Server" : "Workstation" : "", ValueLocalized = item.osBestValue != null ? item.osBestValue.ToLower().Contains("server") ? InformInternationalization.NationalizationString(category, "S15", "Server") : InformInternationalization.NationalizationString(category, "S16", "Workstation") : new System.Collections.Generic.Dictionary<string, string>() });
                // Only the IPv4 entries of item.IpAddresses go into this cell, through
                // AssessmentData.GetOnlyIpV4Addresses.
                row.Cells.Add(new InformTableCell() { Value = AssessmentData.GetOnlyIpV4Addresses(item.IpAddresses) });
				row.Cells.Add(new InformTableCell() { Value = item.osBestValue });
				row.Cells.Add(new InformTableCell() { Value = item.Description });
				// Six empty cells, one for each editable column from Asset Owner through Sensitive
				// Information Classification. None is preset to a choice.
				row.Cells.Add(new InformTableCell() { Value = String.Empty });
				row.Cells.Add(new InformTableCell() { Value = String.Empty });
				row.Cells.Add(new InformTableCell() { Value = String.Empty });
				row.Cells.Add(new InformTableCell() { Value = String.Empty });
				row.Cells.Add(new InformTableCell() { Value = String.Empty });
				row.Cells.Add(new InformTableCell() { Value = String.Empty });

				topic.Table.Rows.Add(row);
				idx++;
			}
			

			// The topic is attached after all its rows are added, and the category joins the
			// survey last.
			inventoryCategory.Topics.Add(topic);
			survey.Categories.Add(inventoryCategory);
		}
	}
}
