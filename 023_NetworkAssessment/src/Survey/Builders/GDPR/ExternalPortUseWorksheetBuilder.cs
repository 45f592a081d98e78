/*
 * Builds the External Port Use worksheet survey from a list of external scan results, with one
 * category per scan. Generate sets the survey's title and module, then calls AddIpCategory for
 * each scan in list order. AddIpCategory adds a four-column table with one row per positive port.
 * Each row records the port, an empty business justification and "No" defaults for the two yes/no
 * columns. The mandatory and numbering calls run last, after every category has been added.
 */
using System.Collections.Generic;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Survey.Builders.GDPR
{
    public class ExternalPortUseWorksheetBuilder
    {
        /// <summary>
        /// This is the localization group passed with every "S" key in this class, so the keys are
        /// looked up within this group.
        /// </summary>
        private const string category = "GDPR External Port Use Worksheet";

        public static Model.Survey Generate(List<OpenVas7Scan> externalScans)
        {
            NetworkAssessment.Survey.Model.Survey retVal = new NetworkAssessment.Survey.Model.Survey();

            retVal.Name = GdprConstants.TITLE_EXTERNALPORTUSEWORKSHEET;
            retVal.NameLocalized = Util.InformInternationalization.NationalizationString(category, "S9", "External Port Use Worksheet");
            retVal.Instructions = "";
            retVal.FormType = NetworkAssessment.Survey.Model.Survey.InFormType.Mixed;
            retVal.Module = NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR;

            // An empty scan list yields a survey with no categories.
            foreach (var s in externalScans)
            {
                AddIpCategory(retVal, s);
            }
            Util.SurveyHelper.SetAllTopicsMandatory(retVal, true);
            retVal.PopulateCategoryTopicSectionNumbersIfNotFilled();
            return retVal;
        }


        /// <summary>
        /// The category Name and both Ids come from the scan's ip, so each ip gets its own category
        /// and table id.
        /// </summary>
        private static void AddIpCategory(NetworkAssessment.Survey.Model.Survey survey, OpenVas7Scan externalScan)
        {
            NetworkAssessment.Survey.Model.Category c = new NetworkAssessment.Survey.Model.Category();
            c.Name = externalScan.ip;
            c.Id = "port_use_" + externalScan.ip;
            c.Enabled = true;

            NetworkAssessment.Survey.Model.Topic table = new NetworkAssessment.Survey.Model.Topic();
            table.Name = "Port Use and Security Review";
            table.Id = "PORT_USE_TABLE_" + externalScan.ip;
            table.Style = Util.SurveyHelper.TopicStyle.Table;
            table.Instructions = "During the external vulnerability scan, a set of listening ports were detected. In the table below, document the business justification for the ports. Also indicate whether the ports use a secure protocol.";
            table.InstructionsLocalized = Util.InformInternationalization.NationalizationString(category, "S2", "During the external vulnerability scan, a set of listening ports were detected. In the table below, document the business justification for the ports. Also indicate whether the ports use a secure protocol.");
            table.NameLocalized = Util.InformInternationalization.NationalizationString(category, "S1", "Port Use and Security Review");
            table.Table = new NetworkAssessment.Survey.Model.InformTable();
            table.Table.Columns = new List<Model.InformTableColumn>();
            // Port is the key column and is read-only. Its value is filled from the scan and is
            // not edited by the respondent.
            table.Table.Columns.Add(new NetworkAssessment.Survey.Model.InformTableColumn() { ColumnStyle = NetworkAssessment.Survey.Util.SurveyHelper.ColumnStyle.ReadOnly, Header = "Port", HeaderLocalized = Util.InformInternationalization.NationalizationString(category, "S3", "Port"), IsKey = true });
            table.Table.Columns.Add(new NetworkAssessment.Survey.Model.InformTableColumn() { ColumnStyle = NetworkAssessment.Survey.Util.SurveyHelper.ColumnStyle.Text, Header = "Business Justification", HeaderLocalized = Util.InformInternationalization.NationalizationString(category, "S4", "Business Justification"), IsRequired = false });
            // S7 and S8 are paired in order with "Yes" and "No" to build the localized choice
            // list. The next column reuses the same pairs.
            table.Table.Columns.Add(new NetworkAssessment.Survey.Model.InformTableColumn() { ColumnStyle = NetworkAssessment.Survey.Util.SurveyHelper.ColumnStyle.MultipleChoice, Header = "Protocol Secure", HeaderLocalized = Util.InformInternationalization.NationalizationString(category, "S5", "Protocol Secure"), Choices = new List<string> { "Yes", "No" },
                    ChoicesLocalized = Util.InformInternationalization.NationalizationList(category, new List<string>{"S7", "S8"}, new List<string>{ "Yes", "No"})});
            table.Table.Columns.Add(new NetworkAssessment.Survey.Model.InformTableColumn() { ColumnStyle = NetworkAssessment.Survey.Util.SurveyHelper.ColumnStyle.MultipleChoice, Header = "Security Feature Documented", HeaderLocalized = Util.InformInternationalization.NationalizationString(category, "S6", "Security Feature Documented"), Choices = new List<string> { "Yes", "No" },
                ChoicesLocalized = Util.InformInternationalization.NationalizationList(category, new List<string>{"S7", "S8"}, new List<string>{ "Yes", "No"})});

            table.Table.Rows = new List<Model.InformTableRow>();
            // Each port from GetPortList becomes at most one row, in the order that list returns
            // them.
            foreach (OpenVas7Port p in externalScan.GetPortList())
            {
                // Ports of zero or below are skipped, so they never appear in the table.
                if (p.Port > 0)
                {
                    InformTableRow ir = new InformTableRow();
                    ir.Cells = new List<Model.InformTableCell>();
                    // The protocol suffix is added only when a description exists. For example,
                    // port 53 whose description contains "udp" in any case gives "53/UDP". Port
                    // 443 with description "https" gives "443/TCP". Port 443 with an empty
                    // description stays "443".
                    string s = p.Port.ToString();
                    if (!string.IsNullOrEmpty(p.Description))
                    {
                        // Any description without "udp" is labelled TCP, regardless of what else
                        // it says.
                        if (p.Description.ToLower().Contains("udp"))
                        {
                            s += "/UDP";
                        }
                        else
                        {
                            s += "/TCP";
                        }
                    }
                    // Cells are added in the same order as the columns above: port, justification,
                    // protocol secure, security feature documented.
                    ir.Cells.Add(new InformTableCell() { Value = s});
                    ir.Cells.Add(new InformTableCell() { Value = "" });
                    // S8 is the same key paired with "No" in the choice lists, so the default cell
                    // text matches one of the offered choices.
                    ir.Cells.Add(new InformTableCell() { Value = "No", ValueLocalized = Util.InformInternationalization.NationalizationString(category, "S8", "No") });
                    ir.Cells.Add(new InformTableCell() { Value = "No", ValueLocalized = Util.InformInternationalization.NationalizationString(category, "S8", "No") });
                    table.Table.Rows.Add(ir);
                }
            }
            // The table is added as the category's only topic.
            c.Topics.Add(table);

            survey.Categories.Add(c);
        }
    }

}
