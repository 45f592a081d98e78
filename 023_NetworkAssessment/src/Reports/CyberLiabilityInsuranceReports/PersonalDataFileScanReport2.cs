/*
 * Specializes the data breach liability Word report into a personal data file scan report by
 * overriding hooks of DataBreachLiabilityReport2. The constructor sets the localized title, module
 * and name rows, and the introduction writes two explanatory paragraphs. The risk summary table
 * has six columns: icon, computer, IP address, missing critical patches, anti-virus and a
 * sensitive data figure. Its widths and its header, body and footer cell arrays must stay the same
 * length and order. The potential liability section and the liability cell of the computer detail
 * chart are left out, and each computer's sensitive count is taken from its HIPAA deep items.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using AssessmentData = NetworkAssessment.SQLite.Data.AssessmentData;
using NetworkAssessment.IL8N;


namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class PersonalDataFileScanReport2 : DataBreachLiabilityReport2
    {
        #region Localized strings

        /// <summary>
        /// English report name, used as the default title text and, untranslated, as the
        /// affected-text category.
        /// </summary>
        private const string PERSONAL_DATA_FILE_SCAN_REPORT_NAME = "Personal Data File Scan Report";

        /// <summary>
        /// Category key for the localized strings looked up in the constructor and introduction;
        /// the table methods use the inherited category instead.
        /// </summary>
        private const string PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME = "PersonalDataFileScanReport";
        #endregion

        public PersonalDataFileScanReport2()
        {
            // Gets the untranslated constant even when Title below is localized.
            AffectedTextCategory = PERSONAL_DATA_FILE_SCAN_REPORT_NAME;
            // Each lookup pairs a string key with the English text for that key.
            Title = IL8NHelper._getstring(PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME, "S1", PERSONAL_DATA_FILE_SCAN_REPORT_NAME);
            Module = IL8NHelper._getstring(PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME, "S2", "CYBER RISK ASSESSMENT");
            // Two name rows, the assessment name and then the report title; Title must already be
            // set because it is read here.
            NameRows = new List<string> { IL8NHelper._getstring(PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME, "S3", "Cyber Risk Assessment"), Title };
        }

        /// <summary>
        /// Writes two left-aligned paragraphs, each followed by an empty paragraph for spacing.
        /// </summary>
        protected override void Introduction2(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME, "S30", "Most business owners understand that personally identifiable customer information they have on their computers leaves them open to liability. To mitigate potential civil litigation and other penalties when a data loss or theft occurs, our Personal Data File Scan Report is designed to expose just how vulnerable your organization is."), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME, "S31", "The report identifies specific and detailed instances of personal identifiable information (PII) throughout your computer network that could be the target of hackers and malicious insiders."), HorizontalAlignmentType.Left, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// One percentage per column, in header order: 12+28+12+12+18+18 = 100, so adding a column
        /// means shrinking others.
        /// </summary>
        protected override int[] GetRiskSummaryTableWidths()
        {
            return new int[6] { 12, 28, 12, 12, 18, 18 };
        }

        protected override Paragraph[] GetRiskSummaryHeaderParagraphs()
        {
            // The first header cell is empty and bold so it sits over the icon column.
            Paragraph[] paragraphs = new[]{OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false),
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Computer"), HorizontalAlignmentType.Center, false, false, false),
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "IP Address"), HorizontalAlignmentType.Center, false, false, false),

                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Missing Critical Patches"), HorizontalAlignmentType.Center, false, false, false),
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Anti-virus/ Anti-spyware"), HorizontalAlignmentType.Center, false, false, false),
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Sensitive Data Count"), HorizontalAlignmentType.Center, false, false, false)};
            return paragraphs;
        }

        /// <summary>
        /// Builds one computer's row in the header's column order; icon, IP and anti-virus cells
        /// arrive already built, while the name and the two counts are formatted here and centred.
        /// </summary>
        protected override Paragraph[] GetRiskSummaryBodyParagraphs(Paragraph icon, Paragraph ips, Paragraph virus, string computer, int missingCriticalPatches, int sensitiveDataCount, ReportTheme theme, decimal potentialLiability)
        {
            Paragraph[] paragraphs = new Paragraph[6];
            paragraphs[0] = icon;
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(computer, HorizontalAlignmentType.Center, false, false, false);
            paragraphs[2] = ips;
            paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(missingCriticalPatches.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
            paragraphs[4] = virus;
            paragraphs[5] = OfficeWordAPIUtil.CreateParagraph(sensitiveDataCount.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
            return paragraphs;
        }

        /// <summary>
        /// Totals row: IP, patch and sensitive data totals go under their columns, while the
        /// anti-virus cell stays blank because it has no total.
        /// </summary>
        protected override Paragraph[] GetRiskSummaryFooterParagraphs(int ipAddressTotal, int missingCriticalPatchTotal, int sensitiveDataTotal, ReportTheme theme, decimal potentialLiabilityTotal)
        {
            Paragraph[] paragraphs = new Paragraph[6];
            // Empty bold cell keeps the footer aligned with the icon column.
            paragraphs[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false);
            paragraphs[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S12", "Total"), HorizontalAlignmentType.Center, false, false, false);
            paragraphs[2] = OfficeWordAPIUtil.CreateParagraph(ipAddressTotal.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
            paragraphs[3] = OfficeWordAPIUtil.CreateParagraph(missingCriticalPatchTotal.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
            paragraphs[4] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            paragraphs[5] = OfficeWordAPIUtil.CreateParagraph(sensitiveDataTotal.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
            return paragraphs;
        }

        /// <summary>
        /// Marks this report as the personal data file scan report for any shared code that checks
        /// the flag.
        /// </summary>
        protected override bool IsPersonalDataFileScanReport()
        {
            return true;
        }

        /// <summary>
        /// Same layout as the regular header, except that the last column is labelled with the
        /// sensitive data files string (S52).
        /// </summary>
        protected override Paragraph[] GetRiskSummaryHeaderParagraphsLargeData()
        {
            Paragraph[] paragraphs = new[]{OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false),
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Computer"), HorizontalAlignmentType.Center, false, false, false),
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "IP Address"), HorizontalAlignmentType.Center, false, false, false),

                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Missing Critical Patches"), HorizontalAlignmentType.Center, false, false, false),
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Anti-virus/ Anti-spyware"), HorizontalAlignmentType.Center, false, false, false),
                            OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Sensitive Data Files"), HorizontalAlignmentType.Center, false, false, false)};
            return paragraphs;
        }

        /// <summary>
        /// Empty override, so no potential liability section is written for this report.
        /// </summary>
        protected override void PotentialLiability(WordDocument doc, ReportTheme theme, decimal potentialLiabliityTotal)
        {
        }
        /// <summary>
        /// A single full-width column, because only the chart goes in the row.
        /// </summary>
        protected override int[] GetComputerDetailChartPctWidth()
        {
            return new int[] { 100 };
        }

        /// <summary>
        /// Puts only the chart paragraph into a borderless row and then appends the table to the
        /// document body; the liability paragraph is not placed.
        /// </summary>
        protected override void CreateComputerDetailChartRow(WordDocument doc, Table chartTable, int[] chartPctWidth, Paragraph chartParagraph, Paragraph liabilityParagraph)
        {
            OfficeWordAPIUtil.CreateRowNoBorder(new[] { chartParagraph }, chartPctWidth, chartTable);
            doc.Body.Add(chartTable);
        }

        /// <summary>
        /// The sensitive count for a computer is the number of its HIPAA deep items, so a computer
        /// with none yields 0.
        /// </summary>
        protected override int GetEphiCount(AssessmentData ad, int computerId)
        {
            int ephiCount = ad.GetHipaaDeepItemsForComputer(computerId).Count;
            return ephiCount;
        }
    }
}
