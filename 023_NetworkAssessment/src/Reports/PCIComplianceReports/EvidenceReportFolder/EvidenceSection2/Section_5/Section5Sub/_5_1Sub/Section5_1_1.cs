/*
 * Renders the PCI DSS 5.1.1 evidence section into a Word document: a bookmarked heading, a
 * bordered requirement block, a table of anti-virus capabilities and a conclusion paragraph. Each
 * category of the anti-virus capability worksheet becomes one table row. GetCellForTopic fills
 * each capability cell with a check or an X, and raises the shared hadX flag on any answer other
 * than "YES". After the table, the first non-empty answer to topic CCW_5_1_1 in the compensating
 * controls worksheet, if there is one, decides whether the conclusion is a red warning or a note
 * quoting that control. The outcome reaches the caller through the hasIssues and areMitigated ref
 * flags.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_5.Section5Sub._5_1Sub
{
    class Section5_1_1
    {
        /// <summary>
        /// Category key under which the IL8NHelper strings of this section are looked up, paired
        /// with keys S1 to S18.
        /// </summary>
        static string category = "Section5_1_1";
        static string Maincategory = "Evidence Report";

        /// <summary>
        /// Appends the section to doc and merges its result into the caller's flags. hasIssues is
        /// only ever set to true here, and areMitigated is only narrowed with &amp;=, so flags
        /// carried in from earlier sections are never cleared. The anti-virus capability worksheet
        /// is required; the compensating controls worksheet is optional.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, ref bool hasIssues, ref bool areMitigated)
        {
            OfficeWordAPIUtil.AddBookmark("Section2.5.1.1", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.5.1.1 - Ensure that anti-virus programs can detect, remove and protect against all types of malicious software"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            var paragraphs = new List<Paragraph>();
            var paragraph = OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "5.1.1"), IL8NHelper._getstring(category, "S3", "Ensure that anti-virus programs are capable of detecting, removing, and protecting against all known types of malicious software."), Maincategory);
            paragraphs.Add(paragraph);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, paragraphs);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Takes the first survey with this title, so at least one must exist in surveys or the
            // indexing fails.
            NetworkAssessment.Survey.Model.Survey antivirusCapabilitiesWorksheet = SurveyHelper.GetSurveysWithTitle(surveys, PciConstants.TITLE_ANTIVIRUSCAPABILITYWORKSHEET)[0];

            var tableValureHorzAlignment = HorizontalAlignmentType.Center;
            Table table = OfficeWordAPIUtil.BasicTable();
            BottomBorder lineBorder = new BottomBorder();
            lineBorder.Style = StandardBorderStyle.Single;
            lineBorder.Color = OfficeWordAPIUtil.WhiteTextColor;

            RightBorder rightCellBorder = new RightBorder();
            rightCellBorder.Style = StandardBorderStyle.Single;
            rightCellBorder.Color = OfficeWordAPIUtil.WhiteTextColor;

            // The header uses two rows. Row 1 holds Program Name and two group headings spanning 6
            // and 3 grid columns, so its 1 + 6 + 3 columns line up with the 10 cells of row 2.
            Row tableHeaderRow1 = new Row();
            Cell _Program_Name = new Cell();
            Cell _Malware_Detection_and_Removal = new Cell() { GridSpan = 6 };
            Cell _Capabilities = new Cell() { GridSpan = 3 };
            _Program_Name.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S4", "Program Name"), tableValureHorzAlignment, true, false, false));            
            _Program_Name.VerticalAlignment = VerticalAlignmentType.Bottom;
            _Malware_Detection_and_Removal.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S5", "Malware Detection and Removal Support"), tableValureHorzAlignment, true, false, false));
            _Capabilities.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Capabilities"), tableValureHorzAlignment, true, false, false));

            // Restart begins a vertical merge. Only Program Name has a Continue cell below it
            // (_Program_Name2), so it alone stretches over both header rows, while the two group
            // headings sit above their sub-labels.
            _Program_Name.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
            _Malware_Detection_and_Removal.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };
            _Capabilities.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Restart };

            tableHeaderRow1.Add(_Program_Name);
            tableHeaderRow1.Add(_Malware_Detection_and_Removal);
            tableHeaderRow1.Add(_Capabilities);

            Row tableHeaderRow2 = new Row();
            // Widths are percentages of the table width. They are set on this row because it is
            // the header row with one cell per column.
            Cell _Program_Name2 = new Cell() { VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue), Width = new Width(TableWidthUnit.Percentage, 19) };
            Cell _Adware = new Cell() { Width = new Width(TableWidthUnit.Percentage, 9) };
            Cell _Rootkits = new Cell() { Width = new Width(TableWidthUnit.Percentage, 9) };
            Cell _Spyware = new Cell() { Width = new Width(TableWidthUnit.Percentage, 9) };
            Cell _Trojans = new Cell() { Width = new Width(TableWidthUnit.Percentage, 8) };
            Cell _Viruses = new Cell() { Width = new Width(TableWidthUnit.Percentage, 9) };
            Cell _Worms = new Cell() { Width = new Width(TableWidthUnit.Percentage, 8) };
            Cell _Detection = new Cell() { Width = new Width(TableWidthUnit.Percentage, 10) };
            Cell _Removal = new Cell() { Width = new Width(TableWidthUnit.Percentage, 10) };
            Cell _Real_Time_Protection = new Cell() { Width = new Width(TableWidthUnit.Percentage, 10) };


            // Empty placeholder that completes the vertical merge with the Program Name cell
            // above.
            _Program_Name2.Add(OfficeWordAPIUtil.CreateParagraph("", tableValureHorzAlignment, false, false, false));
            _Adware.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "Adware"), tableValureHorzAlignment, false, false, false));
            _Rootkits.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Rootkits"), tableValureHorzAlignment, false, false, false));
            _Spyware.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Spyware"), tableValureHorzAlignment, false, false, false));
            _Trojans.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Trojans"), tableValureHorzAlignment, false, false, false));
            _Viruses.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S11", "Viruses"), tableValureHorzAlignment, false, false, false));
            _Worms.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Worms"), tableValureHorzAlignment, false, false, false));
            _Detection.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S13", "Detection"), tableValureHorzAlignment, false, false, false));
            _Removal.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S14", "Removal"), tableValureHorzAlignment, false, false, false));
            _Real_Time_Protection.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S15", "Real-Time Protection"), tableValureHorzAlignment, false, false, false));

            _Program_Name2.VerticallyMergedCell = new VerticallyMergedCell() { Type = MergeCellType.Continue };

            tableHeaderRow2.Add(_Program_Name2);
            tableHeaderRow2.Add(_Adware);
            tableHeaderRow2.Add(_Rootkits);
            tableHeaderRow2.Add(_Spyware);
            tableHeaderRow2.Add(_Trojans);
            tableHeaderRow2.Add(_Viruses);
            tableHeaderRow2.Add(_Worms);
            tableHeaderRow2.Add(_Detection);
            tableHeaderRow2.Add(_Removal);
            tableHeaderRow2.Add(_Real_Time_Protection);

            // Both header rows go in through AddHeaderRowToTable, but only row 2 is given center
            // alignment and the default table font size first.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, tableHeaderRow1);
            OfficeWordAPIUtil.CreateRowWithAligment(tableHeaderRow2, "center");
            OfficeWordAPIUtil.CreateRowWithNewFontSize(tableHeaderRow2, OfficeWordAPIUtil.DefaultTableFontSize);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, tableHeaderRow2);

            // White borders draw a line under the two group headings and a right edge after the
            // malware group, whose sixth and last column is Worms. This sets the two groups apart
            // in the header.
            _Malware_Detection_and_Removal.BottomBorder = lineBorder;
            _Malware_Detection_and_Removal.RightBorder = rightCellBorder;
            _Capabilities.BottomBorder = lineBorder;
            _Worms.RightBorder = rightCellBorder;
            // Set by GetCellForTopic whenever any capability of any program is not answered "YES";
            // it decides which conclusion follows the table.
            bool hadX = false;

            // The loop variable hides the static category field. Inside the loop, category is a
            // worksheet Category; the localization calls after the loop use the string field
            // again.
            foreach (var category in antivirusCapabilitiesWorksheet.Categories)
            {
                Row row1 = new Row();
                Cell _category_Name_Cell = new Cell();
                Cell _Adware_Cell = new Cell();
                Cell _Rootkits_Cell = new Cell();
                Cell _Spyware_Cell = new Cell();
                Cell _Trojans_Cell = new Cell();
                Cell _Viruses_Cell = new Cell();
                Cell _Worms_Cell = new Cell();
                Cell _Detection_Cell = new Cell();
                Cell _Removal_Cell = new Cell();
                Cell _Real_Time_Protection_Cell = new Cell();

                row1.Add(_category_Name_Cell);
                row1.Add(_Adware_Cell);
                row1.Add(_Rootkits_Cell);
                row1.Add(_Spyware_Cell);
                row1.Add(_Trojans_Cell);
                row1.Add(_Viruses_Cell);
                row1.Add(_Worms_Cell);
                row1.Add(_Detection_Cell);
                row1.Add(_Removal_Cell);
                row1.Add(_Real_Time_Protection_Cell);


                OfficeWordAPIUtil.AddRowToTable(table, row1);
                // The category name fills the first column, under Program Name.
                _category_Name_Cell.Add(OfficeWordAPIUtil.CreateParagraph(category.Name, tableValureHorzAlignment, true, false, false, "tabletext"));
                GetCellForTopic(category, "Adware", ref hadX, _Adware_Cell);
                GetCellForTopic(category, "Rootkits", ref hadX, _Rootkits_Cell);
                GetCellForTopic(category, "Spyware", ref hadX, _Spyware_Cell);
                GetCellForTopic(category, "Trojans", ref hadX, _Trojans_Cell);
                GetCellForTopic(category, "Viruses", ref hadX, _Viruses_Cell);
                GetCellForTopic(category, "Worms", ref hadX, _Worms_Cell);
                // Detection is not read from the worksheet: it always shows a check mark and never
                // sets hadX.
                _Detection_Cell.Add(OfficeWordAPIUtil.Check_Mark());
                GetCellForTopic(category, "Removal", ref hadX, _Removal_Cell);
                // Topic ids must match the worksheet's ids exactly, including
                // "Real-timeProtection" without a space. A lookup that fails leaves its cell blank
                // rather than counting as an X.
                GetCellForTopic(category, "Real-timeProtection", ref hadX, _Real_Time_Protection_Cell);
            }

            doc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //now check for X's to see if there's anything that needs compensating controls


            bool AddCompon = false;
            string Compon = string.Empty;
            // Looks for a compensating control written for 5.1.1. If the worksheet is missing or
            // every matching answer is empty, AddCompon stays false.
            var CompenWorksBookSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            if (CompenWorksBookSurvey != null)
            {
                var Compensatoncontro = SurveyHelper.GetTopicWithId(CompenWorksBookSurvey, "CCW_5_1_1");
                // Only the first non-empty response is kept; later ones are ignored.
                foreach (var compenso in Compensatoncontro)
                {
                    if (!string.IsNullOrEmpty(compenso.Response))
                    {
                        AddCompon = true;
                        Compon = compenso.Response;
                        break;
                    }
                }
            }





            // There are three outcomes. An X with no compensating control gives a red warning and
            // marks the section unmitigated. An X with a control gives a note followed by the
            // control text. No X gives the compliant statement and leaves both flags untouched.
            if (hadX)
            {
                if (AddCompon == false)
                {
                    Paragraph difSection = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S16", "One or more anti-virus programs identified within the Cardholder Data Environment do not meet the minimum standards of protection necessary.  Immediate attention is required."), HorizontalAlignmentType.Left, true, true, true);
                    OfficeWordAPIUtil.SetParagraphTextColor(difSection, "red");
                    doc.Body.Add(difSection);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S17", "One or more anti-virus programs identified within the Cardholder Data Environment do not meet the minimum standards of protection necessary. However, the following compensating controls are in place:"), HorizontalAlignmentType.Left, true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, Compon);
                }
                hasIssues = true;
                // areMitigated stays true only if it was already true and a control was found. For
                // example, true & false becomes false, and later sections cannot turn it back.
                areMitigated &= AddCompon;
            }
            else
            {  //did not find any X;s
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "Upon inspection of the system components, it has been determined that all anti-virus programs implemented meet the necessary requirements."), HorizontalAlignmentType.Left, true, true);
            }

        }

        /// <summary>
        /// Fills the given cell from the first topic with topicId in category c. A response that
        /// upper-cases to "YES", such as "yes", adds a check mark. Any other response, including
        /// "No" or an empty string, adds an X and sets hadX. If anything in the lookup throws, such
        /// as indexing an empty result or calling ToUpper on a null response, the exception is
        /// swallowed and a new Cell is returned. The row's cell then stays empty and hadX is
        /// unchanged; the caller ignores the returned cell.
        /// </summary>
        public static Cell GetCellForTopic(Category c, string topicId, ref bool hadX, Cell cell)
        {
            Topic topic;
            try
            {
                topic = SurveyHelper.GetTopicWithId(c, topicId)[0];
                if (topic.Response.ToUpper() == "YES")
                {
                    cell.Add(OfficeWordAPIUtil.Check_Mark());
                    return cell;
                }
                else
                {
                    hadX = true;
                    cell.Add(OfficeWordAPIUtil.X_Mark());
                    return cell;
                }
            }
            catch
            {
                return new Cell();
            }
        }
    }
}
