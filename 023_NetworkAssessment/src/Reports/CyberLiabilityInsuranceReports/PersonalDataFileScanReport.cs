/*
 * Specializes the data breach liability report (the alias names DataBreachLiabilityReport2) into a
 * personal data file scan report. The constructor sets the localized title, module and name rows.
 * The overrides reshape the inherited output: a two-paragraph introduction, a six-column risk
 * summary without liability figures, no potential-liability section, and one full-width chart per
 * computer. All members are protected overrides, so the inherited report decides when and in what
 * order they run.
 */
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using static NetworkAssessment.IL8N.IL8NHelper;
using Independentsoft.Office.Word.Tables;
using DataBreachLiabilityReport = NetworkAssessment.Reports.SecurityAssessmentReports.DataBreachLiabilityReport2;

namespace NetworkAssessment.Reports.CyberLiabilityInsuranceReports
{
    public class PersonalDataFileScanReport : DataBreachLiabilityReport
    {
        /// <summary>
        /// English report name, used both as AffectedTextCategory and as the fallback text for the
        /// S1 title lookup.
        /// </summary>
        private const string PERSONAL_DATA_FILE_SCAN_REPORT_NAME = "Personal Data File Scan Report";
        /// <summary>
        /// Lookup category for this report's own strings (S1–S3, S30, S31); the table headers below
        /// use the inherited category field instead.
        /// </summary>
        private const string PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME = "PersonalDataFileScanReport";
        public PersonalDataFileScanReport()
        {
            this.AffectedTextCategory = PERSONAL_DATA_FILE_SCAN_REPORT_NAME;
            this.Title = _getstring(PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME, "S1", PERSONAL_DATA_FILE_SCAN_REPORT_NAME);
            this.Module = _getstring(PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME, "S2", "CYBER RISK ASSESSMENT");
            // NameRows reuses Title, so Title must be assigned before this list is built.
            this.NameRows = new List<string> { _getstring(PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME, "S3", "Cyber Risk Assessment"), this.Title };
        }

        /// <summary>
        /// Writes two justified introduction paragraphs from keys S30 and S31, each followed by an
        /// empty paragraph for spacing.
        /// </summary>
        protected override void Introduction2(WordDocument doc)
        {
            OfficeWordAPIUtil.AddParagraph(doc, _getstring(PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME, "S30", "Most business owners understand that personally identifiable customer information they have on their computers leaves them open to liability. To mitigate potential civil litigation and other penalties when a data loss or theft occurs, our Personal Data File Scan Report is designed to expose just how vulnerable your organization is."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, _getstring(PERSONAL_DATA_FILE_SCAN_REPORT_CATEGORY_NAME, "S31", "The report identifies specific and detailed instances of personal identifiable information (PII) throughout your computer network that could be the target of hackers and malicious insiders."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }


        /// <summary>
        /// Six widths, one per cell in the header, body and footer arrays; 12+28+12+12+18+18 sums
        /// to 100. Adding or removing a column means changing all of these methods together.
        /// </summary>
        protected override int[] GetRiskSummaryTableWidths()
        {
            return new int[] { 12, 28, 12, 12, 18, 18 };
        }

        /// <summary>
        /// The column order is icon (blank header), Computer, IP Address, Missing Critical Patches,
        /// Anti-virus/Anti-spyware, Sensitive Data Count, with keys looked up under the inherited
        /// category.
        /// </summary>
        protected override Paragraph[] GetRiskSummaryHeaderParagraphs()
        {
            var retVal = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S6", "Computer"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S7", "IP Address"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S8", "Missing Critical Patches"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S9", "Anti-virus/ Anti-spyware"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S10", "Sensitive Data Count"), HorizontalAlignmentType.Center)
            };

            return retVal;
        }

        /// <summary>
        /// Builds one computer's row in header order. The prepared icon, IP and antivirus
        /// paragraphs are placed as given, and the name and the two counts become centered text.
        /// For example, 4 patches and 17 items become the cells "4" and "17".
        /// </summary>
        protected override Paragraph[] GetRiskSummaryBodyParagraphs(Paragraph icon, Paragraph ips, Paragraph virus, string computer, int missingCriticalPatches, int sensitiveDataCount, ReportTheme theme, decimal potentialLiability)
        {
            var retVal = new Paragraph[]
            {
                icon,
                OfficeWordAPIUtil.CreateParagraph(computer, HorizontalAlignmentType.Center),
                ips,
                OfficeWordAPIUtil.CreateParagraph(missingCriticalPatches.ToString(), HorizontalAlignmentType.Center),
                virus,
                OfficeWordAPIUtil.CreateParagraph(sensitiveDataCount.ToString(), HorizontalAlignmentType.Center)
            };
            return retVal;
        }

        /// <summary>
        /// In the totals row the icon column is blank and Total sits under Computer. The IP total
        /// goes under IP Address and the antivirus column stays empty, while the patch and
        /// sensitive data totals line up with their headers.
        /// </summary>
        protected override Paragraph[] GetRiskSummaryFooterParagraphs(int ipAddressTotal, int missingCriticalPatchTotal, int sensitiveDataTotal, ReportTheme theme, decimal potentialLiabilityTotal)
        {
            var retVal = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S12", "Total"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(ipAddressTotal.ToString(), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(missingCriticalPatchTotal.ToString(), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(sensitiveDataTotal.ToString(), HorizontalAlignmentType.Center)
            };
            return retVal;
        }

        /// <summary>
        /// Returning true marks this report as the personal data file scan variant for inherited
        /// code that checks the flag.
        /// </summary>
        protected override bool IsPersonalDataFileScanReport() { return true; }

        /// <summary>
        /// Matches the normal header, except the last column reads Sensitive Data Files (S52)
        /// instead of Sensitive Data Count.
        /// </summary>
        protected override Paragraph[] GetRiskSummaryHeaderParagraphsLargeData()
        {
            var retVal = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S6", "Computer"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S7", "IP Address"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S8", "Missing Critical Patches"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S9", "Anti-virus/ Anti-spyware"), HorizontalAlignmentType.Center),
                OfficeWordAPIUtil.CreateParagraph(_getstring(category, "S52", "Sensitive Data Files"), HorizontalAlignmentType.Center)
            };

            return retVal;
        }

        /// <summary>
        /// Left empty so that no potential liability content is written for this report.
        /// </summary>
        protected override void PotentialLiability(WordDocument doc, ReportTheme theme, decimal potentialLiabliityTotal)
        {
        }

        /// <summary>
        /// A single full-width column, since each detail row holds only the chart.
        /// </summary>
        protected override int[] GetComputerDetailChartPctWidth()
        {
            return new int[] { 100 };
        }

        /// <summary>
        /// Adds a borderless row holding only the chart paragraph, then appends the table to the
        /// body; liabilityParagraph is not placed.
        /// </summary>
        protected override void CreateComputerDetailChartRow(WordDocument doc, Table chartTable, int[] chartPctWidth, Paragraph chartParagraph, Paragraph liabilityParagraph)
        {
            OfficeWordAPIUtil.CreateRowNoBorder(new Paragraph[] { chartParagraph }, chartPctWidth, chartTable);
            doc.Body.Add(chartTable);
        }

        /// <summary>
        /// The count is the number of HIPAA deep items recorded for this computer id.
        /// </summary>
        protected override int GetEphiCount(AssessmentData ad, int computerId)
        {
            return ad.GetHipaaDeepItemsForComputer(computerId).Count;
        }

        /// <summary>
        /// Fetches the per-computer map with the argument true and returns it unchanged; the outer
        /// SortedDictionary keeps computer ids in ascending order.
        /// </summary>
        protected override SortedDictionary<int, SortedDictionary<string, List<string>>> DataBreachGetComputerIdsAndSensitiveDataFilenamesAndTypes(AssessmentData data)
        {
            var allComputerSensitiveFilesImagesAndTypeNames = data.GetComputerIdsAndSensitiveDataFilenamesAndTypes(true);
            return allComputerSensitiveFilesImagesAndTypeNames;
        }
    }
}
