/*
 * Builds a landscape Word report card that grades each included computer, domain by domain. The
 * categories are anti-virus, anti-spyware, local firewall, missing critical patches, insecure
 * listening ports, failed logins, optional network vulnerabilities, screen lock timeout, system
 * aging and OS support, and the letters are averaged into an overall grade.
 * GenerateAssessmentDocument drives the run: it reads the exception survey into a shared variables
 * object, detects the non-pingable scan option, writes a contents page and an about page, calls
 * ReportCard for the graded tables, and ends with the scoring rubric. Each category method writes
 * its letter into a per-computer dictionary under a fixed key from 1 to 10, and OverallGrade turns
 * that dictionary into the composite cell. The variables object must be filled before ReportCard
 * and ScoringRubric run, because headers, grades, footnote and rubric rows all read it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using Row = Independentsoft.Office.Word.Tables.Row;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Color = Independentsoft.Office.Word.Color;
using NetworkAssessment.Util.CustomReports;

using static NetworkAssessment.Issue;
namespace NetworkAssessment.Reports.Consolidated
{
    /// <summary>
    /// Holds only static members; per-report state travels in the nested variables object passed
    /// between methods, and the only static state is the color palette below.
    /// </summary>
    public class ConsolidatedSecurityReportCardReport2
    {
        /// <summary>
        /// Grade text used when a category cannot be determined; OverallGrade leaves entries with
        /// this value out of both its sum and its count, and CellColor gives it the gray
        /// background.
        /// </summary>
        public const string NA_STRING = "-";

        /// <summary>
        /// Overwritten with a CellColor result in SupportOS, CreateScoreCell and OverallGrade and
        /// read right after in the same method, so its value only matters between that assignment
        /// and the cell creation that follows.
        /// </summary>
        private static List<Color> cellColorPalette = new List<Color>();      //global variable to store the foreground and background color in a generated report
        /// <summary>
        /// Paired with the S-numbered keys in every IL8NHelper._getstring call here to look up the
        /// localized strings.
        /// </summary>
        private const string category = "SecurityReportCard";

        //variables that allow passing bool by reference
        public class ConsolidatedSecurityReportCardReportVariables
        {
            /// <summary>
            /// Assigned from data.reportStyle at the start of GenerateAssessmentDocument, which
            /// then sets landscape mode and header padding through this field before any style call
            /// uses it.
            /// </summary>
            public IReportStyle _reportStyle;
            /// <summary>
            /// Holds the result of IsScanPingable; InsecureListeningPorts grades a computer with no
            /// port data as A when this is true and as NA_STRING when false, and ScoringRubric adds
            /// a dash line to the listening ports rubric when it is true.
            /// </summary>
            public bool isNonpingable = false;
            /// <summary>
            /// Set from the optional template handed to GenerateAssessmentDocumentBytes.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;

            //exception survey bool    
            public bool exceptionAntiVirus = false;
            /// <summary>
            /// These flags, together with exceptionAntiVirus above, start false and are only ever
            /// set to true by ListOfAccoutException. A set flag lets the matching grader treat that
            /// issue as passing, marks the matching column header with a superscript 1 and makes
            /// FootNote print its note.
            /// </summary>
            public bool exceptionAntiVirusNotEnabled = false;
            public bool exceptionAntiVirusNotUpToDate = false;
            public bool exceptionAntiSpyware = false;
            public bool exceptionAntiSpywareNotEnabled = false;
            public bool exceptionAntiSpywareNotUpToDate = false;
            public bool exceptionFewSecurityPatches = false;
            public bool exceptionLotsSecurityPatches = false;
            public bool exceptionListeningPort = false;
            public bool exceptionFirewall = false;
            public bool exceptionOS = false;
            public bool exceptionScreenLockoutOff = false;
            public bool exceptionScreenLockoutTooLong = false;
            public bool exceptionAccountLockoutOff = false;
            public bool rowSwitch = true;
            /// <summary>
            /// Starts false and is switched on by ReportCard as soon as any domain has a computer
            /// with a real network vulnerability grade. It then stays on, so later domains,
            /// GetPctWidth and ScoringRubric all include the extra column or rubric row.
            /// </summary>
            public bool HasComputerNetworkVulnerabilitiesApplicable = false;
        }

        /// <summary>
        /// Renders the report into an in-memory stream and returns its bytes. Errors are logged
        /// inside GenerateAssessmentDocument instead of being thrown, so a failed run returns
        /// whatever was written, possibly an empty array, rather than raising.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(
            ReportTheme theme,
            OpenVas7Scan[] scans,
            AssessmentData data,
            SecurityAssessment securityData,
            Survey.Model.Survey exceptionSurvey,
            string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection,
            CustomReportTemplate passedCustomReportTemplate = null
        )
        {
            // A fresh variables object per report keeps exception flags and the network
            // vulnerability switch from carrying over between runs.
            ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables = new ConsolidatedSecurityReportCardReportVariables();
            consolidatedSecurityReportCardReportVariables.customReportTemplate = passedCustomReportTemplate;
            MemoryStream ms = new MemoryStream();
            GenerateAssessmentDocument(
                theme, data, securityData, scans, exceptionSurvey, ms, savedServices, reportParameterCollection, consolidatedSecurityReportCardReportVariables
            );
            return ms.ToArray();
        }

        /// <summary>
        /// Builds the whole document in a fixed order: cover, contents, about, report card, rubric.
        /// Exception flags and the non-pingable setting are computed before ReportCard because its
        /// headers, grades and footnote read them. ScoringRubric runs last because it reads
        /// HasComputerNetworkVulnerabilitiesApplicable, which only ReportCard sets. Any exception
        /// is caught and logged, and the document is not saved when an earlier step fails.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, AssessmentData data,
            SecurityAssessment securityData, OpenVas7Scan[] scans, Survey.Model.Survey exceptionSurvey, Stream outStream, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables)
        {
            // This function generates the "Consolidated Report Card (test)" Word document.

            System.Globalization.CultureInfo outer = Thread.CurrentThread.CurrentCulture;
            // Must be assigned before the style calls below, all of which go through this field.
            consolidatedSecurityReportCardReportVariables._reportStyle = data.reportStyle;
            try
            {
                // Number, date and sort formatting follow data.culture, with en-US when it is null
                // or empty; the caller's culture saved in outer is put back after the try/catch.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                // Landscape mode and header padding are set before the page size, headers and
                // cover are built from this style.
                consolidatedSecurityReportCardReportVariables._reportStyle.IsLandscape = true;
                consolidatedSecurityReportCardReportVariables._reportStyle.HeaderPadding = 151;
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charts = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;
                Section docSection = new Independentsoft.Office.Word.Sections.Section();
                docSection.PageMargins = margins;
                // Page size comes from the style's landscape size, matching IsLandscape set above.
                docSection.PageSize = consolidatedSecurityReportCardReportVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = docSection;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The localized report name is used both in the running header and as the cover
                // subtitle.
                string reportName = IL8NHelper._getstring(category, "S1", "Consolidated Security Report Card");
                consolidatedSecurityReportCardReportVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, reportName,
                    IL8NHelper._getstring(category, "S2", "SECURITY ASSESSMENT"), consolidatedSecurityReportCardReportVariables._reportStyle, theme);

                List<string> reportTitleSubtitle = new List<string> { IL8NHelper._getstring(category, "S3", "Security Assessment"), reportName };
                consolidatedSecurityReportCardReportVariables._reportStyle.ReportName = reportTitleSubtitle;

                // Set the title page
                consolidatedSecurityReportCardReportVariables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                //if there are exception records to use of the Project Issue Exception Worksheets 
                if (exceptionSurvey != null)
                {
                    // Reads the worksheet once into the exception flags; with no survey all flags
                    // stay false and every category is graded only from collected data and ignored
                    // issue codes.
                    ListOfAccoutException(exceptionSurvey, consolidatedSecurityReportCardReportVariables);
                }

                // Must run before ReportCard and ScoringRubric, which both branch on
                // isNonpingable.
                consolidatedSecurityReportCardReportVariables.isNonpingable = IsScanPingable(data);

                // The bookmark names About, ReportCard and Rubric added below are the targets of
                // the contents hyperlinks, so they must stay identical to the strings used in
                // TableOfContent.
                TableOfContent(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                OfficeWordAPIUtil.AddBookmark("About", doc, null, null);
                AboutReport(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                OfficeWordAPIUtil.AddBookmark("ReportCard", doc, null, null);
                // DateTime.UtcNow is read once here and passed down, so every computer's OS
                // support check uses the same moment.
                ReportCard(doc, data, securityData, scans, savedServices, reportParameterCollection, consolidatedSecurityReportCardReportVariables, exceptionSurvey, DateTime.UtcNow);
                OfficeWordAPIUtil.AddPageBreak(doc);

                OfficeWordAPIUtil.AddBookmark("Rubric", doc, null, null);
                // Runs after ReportCard so the network vulnerabilities rubric row reflects the
                // flag ReportCard set.
                ScoringRubric(doc, consolidatedSecurityReportCardReportVariables, exceptionSurvey);

                OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Failures are logged and swallowed; the culture is still restored below.
                ReportLogger.Log("Error generating document: " + e);
            }

            Thread.CurrentThread.CurrentCulture = outer;
        }


        /// <summary>
        /// Writes three contents entries linking to the About, ReportCard and Rubric bookmarks. The
        /// counter gives them the numbers 1, 2 and 3, which match the numbered section headings
        /// rather than page numbers.
        /// </summary>
        public static void TableOfContent(WordDocument doc)
        {

            int docPageNumberCounter = 1;

            //add the table of content page
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S48", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Both branches produce the same three links; modern mode passes the number as an int
            // to the modern helper, while the other path turns it into a prefix such as "1 - ".
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("About", IL8NHelper._getstring(category, "S49", "About the Report Card"), docPageNumberCounter, doc);
                docPageNumberCounter++;

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("ReportCard", IL8NHelper._getstring(category, "S51", "Consolidated Security Report Card"), docPageNumberCounter, doc);
                docPageNumberCounter++;

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Rubric", IL8NHelper._getstring(category, "S50", "Scoring Rubric"), docPageNumberCounter, doc);
                docPageNumberCounter++;
            }
            else
            {
                OfficeWordAPIUtil.AddHyperlinkToBookmark("About", IL8NHelper._getstring(category, "S49", "About the Report Card"), docPageNumberCounter.ToString() + " - ", doc);
                docPageNumberCounter++;

                OfficeWordAPIUtil.AddHyperlinkToBookmark("ReportCard", IL8NHelper._getstring(category, "S51", "Consolidated Security Report Card"), docPageNumberCounter.ToString() + " - ", doc);
                docPageNumberCounter++;

                OfficeWordAPIUtil.AddHyperlinkToBookmark("Rubric", IL8NHelper._getstring(category, "S50", "Scoring Rubric"), docPageNumberCounter.ToString() + " - ", doc);
                docPageNumberCounter++;
            }
        }



        /// <summary>
        /// Writes section 1: the heading, the single localized explanation paragraph and a trailing
        /// blank paragraph.
        /// </summary>
        public static void AboutReport(WordDocument doc)
        {
            //about the report

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S66", "1 - About the Report Card"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            string aboutTheReportParagraphString = IL8NHelper._getstring(category, "S53", "The Consolidated Security Report Card assesses individual computers at a high level based on various security criteria.  The report card should be viewed as a relative measure as to how well a computer complies with security best practices.  There may be specific reasons or compensating controls that may make it unnecessary to achieve an \"A\" in all categories to be considered secure.");
            OfficeWordAPIUtil.AddParagraph(doc, aboutTheReportParagraphString, HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }



        /// <summary>
        /// Writes section 3 as a two-column table, one row per category with its name on the left
        /// and its grade criteria on the right. Rows vary in three places: extra starred lines for
        /// the firewall when the exception worksheet adjusts it, a dash line for listening ports
        /// when isNonpingable is set, and the whole network vulnerabilities row only when
        /// HasComputerNetworkVulnerabilitiesApplicable is already true.
        /// </summary>
        public static void ScoringRubric(WordDocument doc, ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables, Survey.Model.Survey exceptionSurvey)
        {
            //scoring rubric

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S68", "3 - Scoring Rubric"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            string introductionParagraphString = IL8NHelper._getstring(category, "S52", "The following rubric is used to determine the grade/score achieved in each category.");
            OfficeWordAPIUtil.AddParagraph(doc, introductionParagraphString, HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The table style follows the modernization setting held globally in
            // OfficeWordAPIUtil.
            Independentsoft.Office.Word.Tables.Table rubricTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Percent widths for the category and criteria columns; 21 plus 79 fills the table.
            int[] pctWidth = { 21, 79 };


            //anti virus category
            string antiVirus = IL8NHelper._getstring(category, "S5", "Anti-virus / Anti-spyware");
            // Each grading entry becomes one line in the right-hand cell, in list order.
            List<string> gradingAntiVirus = new List<string>
            {
                IL8NHelper._getstring(category, "S14", "A - Anti-virus/Anti-spyware is installed and update to date"),
                IL8NHelper._getstring(category, "S15", "B - Anti-virus/Anti-spyware is installed but not up to date"),
                IL8NHelper._getstring(category, "S17", "F - Anti-virus/Anti-spyware is not installed or not enabled"),
                IL8NHelper._getstring(category, "S88", "NOTE: If Windows Security Center cannot determine if your Anti-virus/Anti-spyware is up to date, it is counted as not up to date.")
            };

            Paragraph[] antiVirusCategory = RubricCategory(antiVirus, gradingAntiVirus);
            ReportModernUtil.CreateRowReportModernization(antiVirusCategory, pctWidth, rubricTable);


            //local firewall category   
            string localFirewall = IL8NHelper._getstring(category, "S6", "Local Firewall");

            List<string> gradingLocalFirewall = new List<string>
            {
                IL8NHelper._getstring(category, "S18", "A - Local firewall is enabled"),
                IL8NHelper._getstring(category, "S20", "C - Local firewall is not enabled")
            };

            // The adjustment is run with an empty grade and a throwaway dictionary only to see
            // whether it marks grades with an asterisk; the dictionary contents are discarded.
            Dictionary<int, string> dummyKeyValuePairs = new Dictionary<int, string>();
            string modifiedGradeFirewall = ConsolidatedSecurityReportCardReport.AdjustLocalFirewallWithIssueExceptionWorksheet(exceptionSurvey, "", ref dummyKeyValuePairs);
            // When the worksheet adjusts firewall grades, the rubric lists starred versions of
            // every possible grade, the dash included, so any starred cell in the report card has
            // a matching entry.
            if (modifiedGradeFirewall.Contains("*"))
            {
                string asterisk = IL8NHelper._getstring(category, "S89", "See Issue Exception Worksheet \"Local Firewall Score Adjustment\" Notes");
                gradingLocalFirewall.Add("A* - " + asterisk);
                gradingLocalFirewall.Add("B* - " + asterisk);
                gradingLocalFirewall.Add("C* - " + asterisk);
                gradingLocalFirewall.Add("F* - " + asterisk);
                gradingLocalFirewall.Add("-* - " + asterisk);
            }

            Paragraph[] localFirewallCategory = RubricCategory(localFirewall, gradingLocalFirewall);
            ReportModernUtil.CreateRowReportModernization(localFirewallCategory, pctWidth, rubricTable);


            //missing critical patches category
            string missingCriticalPatches = IL8NHelper._getstring(category, "S7", "Missing Critical Patches");

            List<string> gradingMissingCriticalPatches = new List<string>
            {
                IL8NHelper._getstring(category, "S21", "A - No missing critical patches"),
                IL8NHelper._getstring(category, "S22", "B - Fewer than 3 missing critical patches"),
                IL8NHelper._getstring(category, "S23", "C - Less than 5 missing critical patches"),
                IL8NHelper._getstring(category, "S24", "F - 5 or more missing critical patches")
            };

            Paragraph[] missingCriticalPatchesCategory = RubricCategory(missingCriticalPatches, gradingMissingCriticalPatches);
            ReportModernUtil.CreateRowReportModernization(missingCriticalPatchesCategory, pctWidth, rubricTable);


            //insecure listening ports category
            string insecureListeningPorts = IL8NHelper._getstring(category, "S8", "Insecure Listening Ports");

            List<string> gradingInsecureListeningPorts = new List<string>
            {
                IL8NHelper._getstring(category, "S25", "A - There are no insecure listening ports"),
                IL8NHelper._getstring(category, "S26", "C - One insecure listening port detected"),
                IL8NHelper._getstring(category, "S27", "F - More than one insecure listening port detected")
            };

            if (consolidatedSecurityReportCardReportVariables.isNonpingable)
            {
                gradingInsecureListeningPorts.Add(@"""-"" - System was not scanned for external listening ports (only ping-able devices were scanned)");
            }

            Paragraph[] insecureListeningPortsCategory = RubricCategory(insecureListeningPorts, gradingInsecureListeningPorts);
            ReportModernUtil.CreateRowReportModernization(insecureListeningPortsCategory, pctWidth, rubricTable);


            //failed logins category
            string failedLogins = IL8NHelper._getstring(category, "S9", "Failed Logins");

            List<string> gradingFailedLogins = new List<string>
            {
                IL8NHelper._getstring(category, "S28", "A - No failed interactive logins in the past 7 days"),
                IL8NHelper._getstring(category, "S29", "B - 7 or fewer failed interactive logins in the past 7 days"),
                IL8NHelper._getstring(category, "S30", "C - 14 or fewer failed interactive logins in the past 7 days"),
                IL8NHelper._getstring(category, "S31", "F - 15 or more failed interactive logins in the past 7 days")
            };

            Paragraph[] failedLoginsCategory = RubricCategory(failedLogins, gradingFailedLogins);
            ReportModernUtil.CreateRowReportModernization(failedLoginsCategory, pctWidth, rubricTable);

            //network vulnerabilities category
            if (consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable)
            {
                // Present only when at least one computer had a real vulnerability grade, matching
                // the optional column in the report card tables.
                string networkVulnerabilities = IL8NHelper._getstring(category, "S10", "Network Vulnerabilities");

                List<string> gradingNetworkVulnerabilities = new List<string>
                {
                    IL8NHelper._getstring(category, "S32", "A - No network vulnerabilities"),
                    IL8NHelper._getstring(category, "S33", "B - Minor network vulnerabilities found (CVSS < 4.0)"),
                    IL8NHelper._getstring(category, "S34", "C - Major network vulnerability found (CVSS >= 4.0)"),
                    IL8NHelper._getstring(category, "S35", "F - Critical network vulnerability found (CVSS >= 7.0)")
                };

                Paragraph[] networkVulnerabilitiesCategory = RubricCategory(networkVulnerabilities, gradingNetworkVulnerabilities);
                ReportModernUtil.CreateRowReportModernization(networkVulnerabilitiesCategory, pctWidth, rubricTable);
            }

            //screen lock with timeout category
            string screenLock = IL8NHelper._getstring(category, "S11", "Screen Lock with Timeout");

            List<string> gradingScreenLock = new List<string>
            {
                IL8NHelper._getstring(category, "S36", "A - Screen lock enabled with reasonable timeout (15 minutes)"),
                IL8NHelper._getstring(category, "S37", "B - Screen lock enabled with high timeout (30 minutes)"),
                IL8NHelper._getstring(category, "S38", "C - Screen lock enabled with unreasonable timeout (more than 30 minutes)"),
                IL8NHelper._getstring(category, "S39", "F - Screen lock not enabled")
            };

            Paragraph[] screenLockCategory = RubricCategory(screenLock, gradingScreenLock);
            ReportModernUtil.CreateRowReportModernization(screenLockCategory, pctWidth, rubricTable);


            //system aging category
            string systemAging = IL8NHelper._getstring(category, "S12", "System Aging");

            List<string> gradingSystemAging = new List<string>
            {
                IL8NHelper._getstring(category, "S40", "A - All computers are less than 2 years old"),
                IL8NHelper._getstring(category, "S41", "B - Some computers between 3 and 4 years old"),
                IL8NHelper._getstring(category, "S42", "C - Some computers between 4 and 7 years old"),
                IL8NHelper._getstring(category, "S43", "F - Some computers over 8 years old")
            };

            Paragraph[] systemAgingCategory = RubricCategory(systemAging, gradingSystemAging);
            ReportModernUtil.CreateRowReportModernization(systemAgingCategory, pctWidth, rubricTable);


            //supported os category
            string supportedOS = IL8NHelper._getstring(category, "S13", "Supported OS");

            List<string> gradingSupportedOS = new List<string>
            {
                IL8NHelper._getstring(category, "S44", "A - All computers have supported Operating Systems"),
                IL8NHelper._getstring(category, "S45", "B - Some Operating Systems are in extended supported"),
                IL8NHelper._getstring(category, "S46", "C - Some Operating Systems are within 1 year of end of life"),
                IL8NHelper._getstring(category, "S47", "F - Some unsupported Operating Systems")
            };

            Paragraph[] supportedOSCategory = RubricCategory(supportedOS, gradingSupportedOS);
            ReportModernUtil.CreateRowReportModernization(supportedOSCategory, pctWidth, rubricTable);

            // Text size is applied after every row has been added, so it covers all rubric rows.
            OfficeWordAPIUtil.TableTextSize(rubricTable);
            doc.Body.Add(rubricTable);
        }



        /// <summary>
        /// Returns the two paragraphs for one rubric row: the category name and a grading paragraph
        /// holding one run per grade. A line break follows every run except the last; with three
        /// grades the counter reaches 1 and 2, both at most Count - 1 = 2, so two breaks are added
        /// and the third run has none. An empty grading list gives an empty second paragraph.
        /// </summary>
        public static Paragraph[] RubricCategory(string rubricCategoryString, List<string> grading)
        {
            Paragraph[] singleCell = new Paragraph[2];

            Paragraph rubricCategory = OfficeWordAPIUtil.CreateParagraph(rubricCategoryString, HorizontalAlignmentType.Left, false, false, false);
            singleCell[0] = rubricCategory;

            Paragraph rubricCategoryGrading = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

            int rubricCell = 0;
            foreach (string grade in grading)
            {
                rubricCell += 1;
                Run rubricCategoryGradingLetterRun = OfficeWordAPIUtil.CreateRun(grade, false, false, false);
                rubricCategoryGrading.Add(rubricCategoryGradingLetterRun);
                if (rubricCell <= grading.Count - 1)
                {
                    Run break01 = new Run();
                    break01.AddBreak(BreakType.Line);
                    rubricCategoryGrading.Add(break01);
                }
            }

            singleCell[1] = rubricCategoryGrading;

            return singleCell;

        }

        /// <summary>
        /// Chooses percent column widths for the report card table. The 12-entry arrays match the
        /// header with a network vulnerabilities column and the 11-entry arrays match it without;
        /// each array sums to 100, for example 14+7+6+7+7+7+8+7+11+7+8+11 = 100 in the modern
        /// layout. Index 0 is read by ComputerName for the computer column and index 1 by
        /// OverallGrade.
        /// </summary>
        public static int[] GetPctWidth(bool hasComputerNetworkVulnerabilitiesApplicable)
        {

            if (hasComputerNetworkVulnerabilitiesApplicable)
            {
                //pctWidth shorthand array.
                //{@"Computer", OverallGrade, "Anti-virus", "Local Firewall", "Missing Critical Patches", "Insecure Listening Ports", "Failed Logins", "Network Vulnerabilities", Screen Lock with Timeout", "System Aging", "Supported OS" }
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    int[] modernPctWidthNetworkVulnerabilitiesApplicable = { 14, 7, 6, 7, 7, 7, 8, 7, 11, 7, 8, 11 };
                    return modernPctWidthNetworkVulnerabilitiesApplicable;
                }

                int[] pctWidthNetworkVulnerabilitiesApplicable = { 14, 8, 6, 7, 7, 7, 7, 7, 10, 7, 9, 11 };
                return pctWidthNetworkVulnerabilitiesApplicable;
            }
            else // not hasComputerNetworkVulnerabilitiesApplicable
            {
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    int[] modernPctWidthNoNetworkVulnerabilitiesApplicable = { 15, 8, 7, 8, 8, 8, 9, 8, 8, 9, 12 };
                    return modernPctWidthNoNetworkVulnerabilitiesApplicable;
                }

                int[] pctWidthNoNetworkVulnerabilitiesApplicable = { 15, 9, 7, 8, 8, 8, 8, 8, 8, 10, 11 };
                return pctWidthNoNetworkVulnerabilitiesApplicable;
            }
        }



        /// <summary>
        /// Writes section 2: intro text, then one table per domain listing each included computer
        /// sorted by name, with its overall grade and per-category letters. Domains whose computers
        /// are all filtered out by Include(data.runDate) are skipped. Each computer gets a new
        /// score dictionary that the category methods fill under keys 1 to 10 before OverallGrade
        /// averages it. The footnote paragraph is always appended after the last table, even when
        /// it is empty.
        /// </summary>
        public static void ReportCard(
            WordDocument doc, AssessmentData data,
            SecurityAssessment securityData, OpenVas7Scan[] scans, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables, Survey.Model.Survey exceptionSurvey, DateTime dateTimeUtcNow)
        {
            // grayBorderColor shades the non-modern header row; rowColor is the white passed to
            // the non-modern header and border helpers and to the computer name border in both
            // modes.
            Color grayBorderColor = new Color(System.Drawing.Color.FromArgb(91, 155, 213));
            Color rowColor = new Color(System.Drawing.Color.FromArgb(255, 255, 255));

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S67", "2 - Consolidated Security Report Card"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            string reportCardString = IL8NHelper._getstring(category, "S69", @"Devices discovered on the network are assigned an overall score, as well as a specific score for each of the assessment categories detailed below. The scores are represented as color-coded letter grades ('A' through 'F'). Where there is not enough information to determine a grade, a gray box with a dash '-' appears. The rubric at the end of this report lists the criteria used to determine the grade for each category.");
            OfficeWordAPIUtil.AddParagraph(doc, reportCardString, HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S70", "* Note that because the overall grade is a composite of available grades, it may be skewed in cases where all security data could not be gathered."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Each returned domain is handled on its own below, with domain.id selecting its
            // computers.
            List<SqlDomain> domains = data.GetDomainsAddOtherWorkgroupIfNegativeComputersSkipLocalDomainWorkgroupCheck(true);
            foreach (SqlDomain domain in domains)
            {
                Dictionary<string, int> computers = data.GetComputersWithAssetDetailData(domain.id);
                List<Computer> computerList = new List<Computer>();

                // Keys are collected first and removed after the loop because a Dictionary cannot
                // be changed while its keys are being enumerated.
                List<string> computersToRemove = new List<string>();
                foreach (string key in computers.Keys)
                {
                    int computerId = computers[key];
                    Computer computer = data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base);
                    if (!computer.Include(data.runDate))
                    {
                        computersToRemove.Add(key);
                    }
                }
                foreach (string key in computersToRemove) computers.Remove(key);

                // Domains with no remaining computers get no heading and no table.
                if (computers.Count <= 0)
                    continue;

                OfficeWordAPIUtil.AddParagraphStyle(doc, domain.name, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // A new table per domain, so the row striping that ComputerName derives from the
                // table's content restarts for each domain.
                Independentsoft.Office.Word.Tables.Table rubricTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

                // build the table with its column headers
                computerList = SortComputerList(data, computers);

                // Built before the header because the header and the column widths depend on
                // whether any computer has a real vulnerability grade.
                Dictionary<Computer, NetworkVulnerabilitiesValues> computerNetworkVulnerabilitiesDict = GetComputerNetworkVulnerabilitiesValuesDict(computerList, data, scans);
                // Once a domain turns the flag on, later domains keep it even if their own
                // computers have no vulnerability data, while tables already written for earlier
                // domains stay without the column.
                if (!consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable)
                {
                    //update only if not true already
                    consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable = HasComputerNetworkVulnerabilitiesApplicable(computerNetworkVulnerabilitiesDict);
                }

                Paragraph[] reportCardTableHeader = GetReportCardTableHeader(consolidatedSecurityReportCardReportVariables);

                //build headers of table
                int[] pctWidth = GetPctWidth(consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable);

                // Modern mode lets the helper build the header row; the other path builds it by
                // hand with shading, centering and margins, and sets Header to false so Word does
                // not repeat it as a table header.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    ReportModernUtil.CreateHeaderRowReportModernization(reportCardTableHeader, pctWidth, "", rubricTable, false, false, OfficeWordAPIUtil.ReportModernizationTableType);
                }
                else
                {
                    Row headerRow = OfficeWordAPIUtil.CreateRowNoBorder(reportCardTableHeader, pctWidth, rubricTable);
                    headerRow.Header = ExtendedBoolean.False;
                    headerRow = OfficeWordAPIUtil.SetCellShadeRow(headerRow, grayBorderColor, rowColor);
                    headerRow = OfficeWordAPIUtil.CreateRowWithAligment(headerRow, "center", "");
                    headerRow = OfficeWordAPIUtil.RowAddMargin(headerRow);
                }

                foreach (Computer computer in computerList)
                {
                    Row computerRow = new Row();

                    // Called before any cell of this row is added to the table, so the striping
                    // counts only what the table already holds.
                    Cell computerName = ComputerName(computer, rubricTable, consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable);
                    computerName = OfficeWordAPIUtil.AddBorderCell(computerName, rowColor);

                    // Fresh per computer: each grader calls Add with its own key (1 anti-virus, 2
                    // anti-spyware, 3 firewall, 4 patches, 5 ports, 6 failed logins, 7 network
                    // vulnerabilities, 8 screen lock, 9 aging, 10 OS), and Dictionary.Add throws
                    // if a key is reused.
                    Dictionary<int, string> reportCardScore = new Dictionary<int, string>();

                    string antiVirusCell = Antivirus(data, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionAntiVirus, consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotEnabled, consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotUpToDate, savedServices, reportParameterCollection);
                    Cell antiVirus = CreateScoreCell(antiVirusCell, pctWidth[0]);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        antiVirus = OfficeWordAPIUtil.AddBorderCell(antiVirus, rowColor);

                    // The anti-spyware grade is recorded under key 2 and so counts toward the
                    // overall grade.
                    string antispywareCell = Antispyware(data, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionAntiSpyware, consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotEnabled, consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotUpToDate, savedServices, reportParameterCollection);
                    Cell antispyware = CreateScoreCell(antispywareCell, pctWidth[1]);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        antispyware = OfficeWordAPIUtil.AddBorderCell(antispyware, rowColor);

                    string firewallCell = LocalFirewall(data, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionFirewall, savedServices);
                    // The worksheet adjustment works on the firewall letter already computed and
                    // receives the score dictionary by reference, so it sees the key 3 entry that
                    // LocalFirewall added.
                    firewallCell = ConsolidatedSecurityReportCardReport.AdjustLocalFirewallWithIssueExceptionWorksheet(exceptionSurvey, firewallCell, ref reportCardScore);
                    Cell firewall = CreateScoreCell(firewallCell, pctWidth[2]);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        firewall = OfficeWordAPIUtil.AddBorderCell(firewall, rowColor);

                    string patchesCell = MissingCriticalPatch(data, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionFewSecurityPatches, consolidatedSecurityReportCardReportVariables.exceptionLotsSecurityPatches, reportParameterCollection);
                    Cell patches = CreateScoreCell(patchesCell, pctWidth[3]);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        patches = OfficeWordAPIUtil.AddBorderCell(patches, rowColor);

                    string listeningPortCell = InsecureListeningPorts(data, securityData, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionListeningPort, consolidatedSecurityReportCardReportVariables, reportParameterCollection);
                    Cell listeningPort = CreateScoreCell(listeningPortCell, pctWidth[4]);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        listeningPort = OfficeWordAPIUtil.AddBorderCell(listeningPort, rowColor);

                    string failedLoginsCell = FailedLogins(data, computer, ref reportCardScore);
                    Cell failedLoginsScore = CreateScoreCell(failedLoginsCell, pctWidth[5]);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        failedLoginsScore = OfficeWordAPIUtil.AddBorderCell(failedLoginsScore, rowColor);

                    // The lookup uses the same Computer objects from computerList that built the
                    // dictionary, so every computer has an entry. The letter grade goes into key 7
                    // whether or not the column is shown, while the cell shows the output grade.
                    string networkVulnerabilitiesCell = computerNetworkVulnerabilitiesDict[computer].OutputGrade;
                    reportCardScore.Add(7, computerNetworkVulnerabilitiesDict[computer].LetterGrade); //adding to score card
                    Cell networkVulnerabilitiesScore = CreateScoreCell(networkVulnerabilitiesCell, pctWidth[6]);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        networkVulnerabilitiesScore = OfficeWordAPIUtil.AddBorderCell(networkVulnerabilitiesScore, rowColor);

                    string screenLockTimeoutCell = ScreenLockTimeout(securityData, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutOff, consolidatedSecurityReportCardReportVariables.exceptionAccountLockoutOff, consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutTooLong, reportParameterCollection);
                    Cell screenLockTimeout = CreateScoreCell(screenLockTimeoutCell, pctWidth[7]);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        screenLockTimeout = OfficeWordAPIUtil.AddBorderCell(screenLockTimeout, rowColor);

                    string systemAgingCell = SystemAging(data, computer, ref reportCardScore);
                    Cell systemAging = CreateScoreCell(systemAgingCell, pctWidth[8]);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        systemAging = OfficeWordAPIUtil.AddBorderCell(systemAging, rowColor);

                    string supportedOsCell = SupportOS(data, computer, ref reportCardScore, consolidatedSecurityReportCardReportVariables.exceptionOS, reportParameterCollection, dateTimeUtcNow);
                    Cell supportedOs = CreateScoreCell(supportedOsCell, pctWidth[9]);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        supportedOs = OfficeWordAPIUtil.AddBorderCell(supportedOs, rowColor);

                    //compute overall grade logic
                    Cell overallGrade = OverallGrade(reportCardScore, consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable);
                    if (!OfficeWordAPIUtil.ReportModernizationEnabled)
                        overallGrade = OfficeWordAPIUtil.AddBorderCell(overallGrade, rowColor);

                    // The overall grade is computed after all ten graders so its dictionary is
                    // complete. Cells are then added with the computer name first and the overall
                    // grade second, and the vulnerability cell only when the flag is set.
                    computerRow.Add(computerName);
                    computerRow.Add(overallGrade);
                    computerRow.Add(antiVirus);
                    computerRow.Add(firewall);
                    computerRow.Add(patches);
                    computerRow.Add(listeningPort);
                    computerRow.Add(failedLoginsScore);

                    if (consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable)
                    {
                        computerRow.Add(networkVulnerabilitiesScore);
                    }

                    computerRow.Add(screenLockTimeout);
                    computerRow.Add(systemAging);
                    computerRow.Add(supportedOs);

                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        ReportModernUtil.AddRowToTableReportModernization(rubricTable, computerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                    else
                    {
                        rubricTable.Add(computerRow);
                    }
                }

                doc.Body.Add(rubricTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            // Added once after all domains, so the superscript 1 note reflects whether any
            // exception flag is set for the whole report.
            doc.Body.Add(FootNote(consolidatedSecurityReportCardReportVariables));
        }

        /// <summary>
        /// Creates one NetworkVulnerabilitiesValues per computer from the scans; the indexer
        /// assignment means a repeated computer overwrites its earlier entry instead of throwing.
        /// </summary>
        public static Dictionary<Computer, NetworkVulnerabilitiesValues> GetComputerNetworkVulnerabilitiesValuesDict(List<Computer> computerList, AssessmentData data, OpenVas7Scan[] scans)
        {
            Dictionary<Computer, NetworkVulnerabilitiesValues> computerNetworkVulnerabilitiesDict = new Dictionary<Computer, NetworkVulnerabilitiesValues>();

            foreach (Computer computer in computerList)
            {
                NetworkVulnerabilitiesValues networkVulnerabilitiesValues = new NetworkVulnerabilitiesValues(computer, data, scans);
                computerNetworkVulnerabilitiesDict[computer] = networkVulnerabilitiesValues;
            }
            return computerNetworkVulnerabilitiesDict;
        }

        /// <summary>
        /// Returns true as soon as any computer has an output grade that is neither empty nor "-";
        /// an empty dictionary returns false.
        /// </summary>
        public static bool HasComputerNetworkVulnerabilitiesApplicable(Dictionary<Computer, NetworkVulnerabilitiesValues> computerNetworkVulnerabilitiesDict)
        {
            foreach (NetworkVulnerabilitiesValues computerNetworkVulnerabilitiesValue in computerNetworkVulnerabilitiesDict.Values)
            {
                //localizations should not matter because we add these values
                if (!string.IsNullOrEmpty(computerNetworkVulnerabilitiesValue.OutputGrade) && !computerNetworkVulnerabilitiesValue.OutputGrade.Equals("-"))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds the header paragraphs in the order of the GetPctWidth entries. Columns whose
        /// category has an exception flag get the superscript 1 marker through
        /// TableHeaderException; Computer, Overall Grade, Failed Logins and System Aging never do,
        /// because no flag covers them. The network vulnerabilities header is included only when
        /// the flag is set, giving 12 or 11 entries.
        /// </summary>
        public static Paragraph[] GetReportCardTableHeader(ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables)
        {
            List<Paragraph> reportCardTableHeader = new List<Paragraph>();

            Paragraph computer = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S54", "Computer"), HorizontalAlignmentType.Left, false, false, false, "", 16);
            reportCardTableHeader.Add(computer);

            Paragraph overallGrade = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S55", "Overall Grade"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            reportCardTableHeader.Add(overallGrade);

            Paragraph antiVirus;
            if (consolidatedSecurityReportCardReportVariables.exceptionAntiVirus || consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotEnabled || consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotUpToDate)
                antiVirus = TableHeaderException(IL8NHelper._getstring(category, "S56", "Anti-virus"));
            else
                antiVirus = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S56", "Anti-virus"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            reportCardTableHeader.Add(antiVirus);

            Paragraph antiSpyware;
            if (consolidatedSecurityReportCardReportVariables.exceptionAntiSpyware || consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotEnabled || consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotUpToDate)
                antiSpyware = TableHeaderException(IL8NHelper._getstring(category, "S65", "Anti-spyware"));
            else
                antiSpyware = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S65", "Anti-spyware"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            reportCardTableHeader.Add(antiSpyware);

            Paragraph localFirewall;
            if (consolidatedSecurityReportCardReportVariables.exceptionFirewall)
                localFirewall = TableHeaderException(IL8NHelper._getstring(category, "S57", "Local Firewall"));
            else
                localFirewall = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S57", "Local Firewall"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            reportCardTableHeader.Add(localFirewall);

            Paragraph missingCriticalPatches;
            if (consolidatedSecurityReportCardReportVariables.exceptionFewSecurityPatches || consolidatedSecurityReportCardReportVariables.exceptionLotsSecurityPatches)
                missingCriticalPatches = TableHeaderException(IL8NHelper._getstring(category, "S58", "Missing Critical Patches"));
            else
                missingCriticalPatches = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Missing Critical Patches"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            reportCardTableHeader.Add(missingCriticalPatches);

            Paragraph insecureListeningPorts;
            if (consolidatedSecurityReportCardReportVariables.exceptionListeningPort)
                insecureListeningPorts = TableHeaderException(IL8NHelper._getstring(category, "S59", "Insecure Listening Ports"));
            else
                insecureListeningPorts = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S59", "Insecure Listening Ports"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            reportCardTableHeader.Add(insecureListeningPorts);

            Paragraph failedLogins = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S60", "Failed Logins"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            reportCardTableHeader.Add(failedLogins);

            if (consolidatedSecurityReportCardReportVariables.HasComputerNetworkVulnerabilitiesApplicable)
            {
                Paragraph networkVulnerabilities = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S61", "Network Vulnerabilities"), HorizontalAlignmentType.Center, false, false, false, "", 16);
                reportCardTableHeader.Add(networkVulnerabilities);
            }

            Paragraph screenLockTimeout;
            if (consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutOff || consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutTooLong || consolidatedSecurityReportCardReportVariables.exceptionAccountLockoutOff)
                screenLockTimeout = TableHeaderException(IL8NHelper._getstring(category, "S62", "Screen Lock with Timeout"));
            else
                screenLockTimeout = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S62", "Screen Lock with Timeout"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            reportCardTableHeader.Add(screenLockTimeout);

            Paragraph systemAging = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S63", "System Aging"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            reportCardTableHeader.Add(systemAging);

            Paragraph supportedOs;
            if (consolidatedSecurityReportCardReportVariables.exceptionOS)
                supportedOs = TableHeaderException(IL8NHelper._getstring(category, "S64", "Supported OS"));
            else
                supportedOs = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S64", "Supported OS"), HorizontalAlignmentType.Center, false, false, false, "", 16);
            reportCardTableHeader.Add(supportedOs);

            return reportCardTableHeader.ToArray();
        }

        /// <summary>
        /// Loads each computer's base details by id and returns them ordered by Name. OrderBy on
        /// strings uses the current culture's comparison, which GenerateAssessmentDocument set from
        /// data.culture; the dictionary keys only serve to reach the ids.
        /// </summary>
        public static List<Computer> SortComputerList(AssessmentData data, Dictionary<string, int> unsortList)
        {
            List<Computer> sortedComputerList = new List<Computer>();
            foreach (string key in unsortList.Keys)
            {
                int computerId = unsortList[key];
                sortedComputerList.Add(data.GetComputerDetails(computerId, AssessmentData.ComputerParts.Base));
            }
            sortedComputerList = sortedComputerList.OrderBy(x => x.Name).ToList();

            return sortedComputerList;
        }


        /// <summary>
        /// Builds the first cell of a row: the computer name, a line break and, when it has any,
        /// its IPv4 addresses in parentheses. The background alternates on the table's existing
        /// content count: when Count - 1 is even (one item so far gives 0) it uses the darker blue,
        /// otherwise the lighter blue. Its width is index 0 of the GetPctWidth array.
        /// </summary>
        public static Cell ComputerName(Computer computer, Independentsoft.Office.Word.Tables.Table rubricTable, bool hasComputerNetworkVulnerabilitiesApplicable)
        {
            Cell computerName = new Cell();
            Color DarkGrayColorGrid = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
            Color computerNameCellBackgroundColor = new Color();

            Paragraph computerNameParagraph = OfficeWordAPIUtil.CreateParagraph(computer.Name, HorizontalAlignmentType.Left, false, false, false, "", 14);
            Run break01 = new Run();
            break01.AddBreak(BreakType.Line);
            computerNameParagraph.Add(break01);
            // Only IPv4 addresses are shown; when there are none, the name cell ends with the line
            // break alone.
            string ipV4Addresses = AssessmentData.GetOnlyIpV4Addresses(computer.IpAddresses);
            if (!(String.IsNullOrWhiteSpace(ipV4Addresses)))
            {
                computerNameParagraph.Add(OfficeWordAPIUtil.CreateRun("(" + ipV4Addresses + ")", false, false, false, 14));
            }

            //for merge cell
            int[] pctWidth = GetPctWidth(hasComputerNetworkVulnerabilitiesApplicable);

            int countTableColumn = rubricTable.Content.Count - 1;    //get the total columns and check row number
            if (countTableColumn % 2 == 0)
            {
                computerNameCellBackgroundColor = new Color(System.Drawing.Color.FromArgb(189, 214, 238));    //if odd row 
                computerName = OfficeWordAPIUtil.CreateCellPoints(computerNameParagraph, pctWidth[0], "center", DarkGrayColorGrid, computerNameCellBackgroundColor);
                return computerName;
            }

            computerNameCellBackgroundColor = new Color(System.Drawing.Color.FromArgb(222, 234, 246));     //if even row 
            computerName = OfficeWordAPIUtil.CreateCellPoints(computerNameParagraph, pctWidth[0], "center", DarkGrayColorGrid, computerNameCellBackgroundColor);

            return computerName;
        }

        /// <summary>
        /// Scans every topic of every category in the worksheet and sets a flag when the
        /// lower-cased topic name contains a known phrase and the topic's Response differs from the
        /// empty string. The else-if chain means one topic sets at most one flag, the first phrase
        /// matched in this order. Flags are never cleared, so one answered topic anywhere is
        /// enough.
        /// </summary>
        public static void ListOfAccoutException(Survey.Model.Survey exceptionSurvey, ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables)
        {
            foreach (Category categoryModel in exceptionSurvey.Categories)
            {
                foreach (Topic topicModel in categoryModel.Topics)
                {
                    string name = topicModel.Name.ToLower();

                    if (name.Contains("anti virus not installed") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionAntiVirus = true;
                    else if (name.Contains("anti virus not enabled") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotEnabled = true;
                    else if (name.Contains("anti virus not up to date") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotUpToDate = true;
                    else if (name.Contains("anti spyware not installed") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionAntiSpyware = true;
                    else if (name.Contains("anti spyware not enabled") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotEnabled = true;
                    else if (name.Contains("anti spyware not up to date") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotUpToDate = true;
                    else if (name.Contains("few security patches") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionFewSecurityPatches = true;
                    else if (name.Contains("lots of security patches") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionLotsSecurityPatches = true;
                    else if (name.Contains("insecure listening ports") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionListeningPort = true;
                    else if (name.Contains("not secured by firewall") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionFirewall = true;
                    else if (name.Contains("unsupported os") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionOS = true;
                    else if (name.Contains("screen lockout turned off") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutOff = true;
                    else if (name.Contains("screen lockout too long") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutTooLong = true;
                    else if (name.Contains("account lockout disabled") && topicModel.Response != "")
                        consolidatedSecurityReportCardReportVariables.exceptionAccountLockoutOff = true;
                }
            }
        }

        /// <summary>
        /// Returns a paragraph with a superscript 1 and the localized pointer to the Issue
        /// Exception Worksheet when any of the fourteen exception flags is set. Otherwise it
        /// returns an empty paragraph, which ReportCard still adds.
        /// </summary>
        public static Paragraph FootNote(ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables)
        {
            Paragraph footNote = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);

            //Checking if there is an exception else no need to load survey
            if (consolidatedSecurityReportCardReportVariables.exceptionAntiVirus || consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotEnabled || consolidatedSecurityReportCardReportVariables.exceptionAntiVirusNotUpToDate ||
                consolidatedSecurityReportCardReportVariables.exceptionAntiSpyware || consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotEnabled || consolidatedSecurityReportCardReportVariables.exceptionAntiSpywareNotUpToDate ||
                consolidatedSecurityReportCardReportVariables.exceptionFewSecurityPatches || consolidatedSecurityReportCardReportVariables.exceptionLotsSecurityPatches || consolidatedSecurityReportCardReportVariables.exceptionListeningPort ||
                consolidatedSecurityReportCardReportVariables.exceptionFirewall || consolidatedSecurityReportCardReportVariables.exceptionOS || consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutOff ||
                consolidatedSecurityReportCardReportVariables.exceptionScreenLockoutTooLong || consolidatedSecurityReportCardReportVariables.exceptionAccountLockoutOff)
            {
                Run exceptionRun = new Run("1");
                exceptionRun.VerticalAlignment = VerticalAlignment.Superscript;    //exeption run index 1
                exceptionRun.Bold = ExtendedBoolean.False;

                Run textRun = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(category, "S85", "See Issue Exception Worksheet."), true, false, false);

                footNote.Add(exceptionRun);
                footNote.Add(textRun);
            }
            return footNote;
        }


        /// <summary>
        /// Grades anti-virus for one computer and records it under key 1. A worksheet exception or
        /// an ignored not-installed issue returns A at once, before the WMI check. Otherwise each
        /// anti-virus Security Center entry is checked: it counts as enabled when it reports "True"
        /// or its not-enabled issue is excepted or ignored, and the loop stops at the first enabled
        /// entry that is also up to date or excepted. With no entries the grade is F, and a
        /// computer whose WMI did not work gets NA_STRING.
        /// </summary>
        public static string Antivirus(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionAntiVirus, bool exceptionAntiVirusNotEnabled, bool exceptionAntiVirusNotUpToDate, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            bool antiVirusEnabled = false;
            bool antiVirusUpToDate = false;

            List<SecurityCenter> antivirusSC = new List<SecurityCenter>();
            List<SecurityCenter> antispywareSC = new List<SecurityCenter>();
            List<SecurityCenter> firewallSC = new List<SecurityCenter>();
            List<SecurityCenter> antivirusSC2 = new List<SecurityCenter>();

            // Fills four lists but only the anti-virus list is read here; Antispyware and
            // LocalFirewall repeat the same call for their own lists.
            data.GetEndpointSoftware(computer.Id, ref antivirusSC, ref antispywareSC, ref firewallSC, ref antivirusSC2, savedServices);

            if (exceptionAntiVirus || Issue.IssueCodeIdIsIgnored(reportParameterCollection, GetNetworkIssueCodeId(NetworkIssueType.AntiVirusNotInstalled)))
            {
                reportCardScore.Add(1, "A");
                return "A";
            }
            foreach (SecurityCenter sc in antivirusSC)
            {
                // The single | evaluates both sides but gives the same truth value as || would.
                if (sc.IsEnabled == "True" | exceptionAntiVirusNotEnabled || Issue.IssueCodeIdIsIgnored(reportParameterCollection, GetNetworkIssueCodeId(NetworkIssueType.AntiVirusNotEnabled)))
                {
                    antiVirusEnabled = true;
                    if (sc.UpToDate == "True" | exceptionAntiVirusNotUpToDate || Issue.IssueCodeIdIsIgnored(reportParameterCollection, GetNetworkIssueCodeId(NetworkIssueType.AntiVirusNotUpToDate)))
                    {
                        antiVirusUpToDate = true;
                        break;
                    }
                }
            }

            //Forcing servers to all pass the antiVirusUpToDate test
            //this is to work around the problem that Windows Defender antivirus is recorded in Security Center,
            //but is not queried using the WMI query for antiVirus software: 
            // "SELECT * FROM AntiVirusProduct" & vbCrLf & "FROM root\SecurityCenter2")
            string osToLower = computer.osBestValue.ToLower();
            // A server is any OS string containing both "win" and "server", case-insensitively.
            // Only the up-to-date flag is forced, so a server with nothing enabled still gets F.
            bool isServer = osToLower.Contains("win") && osToLower.Contains("server");
            if (isServer)
                antiVirusUpToDate = true;

            string grade = SetAntivirusGrade(antiVirusEnabled, antiVirusUpToDate);

            // Applied last, so it overrides any computed letter, but not the early A return above.
            if (!computer.WmiWorks)
            {
                grade = NA_STRING;
            }

            reportCardScore.Add(1, grade);
            return grade;

        }



        /// <summary>
        /// Not present or not enabled gives F, enabled but out of date gives B, otherwise A; the
        /// update flag is ignored when not enabled.
        /// </summary>
        public static string SetAntivirusGrade(bool antiVirus, bool antiVirusUpdate)
        {
            string grade = "A";

            if (!antiVirus)
            {
                grade = "F";
            }
            else if (antiVirus == true)
            {
                if (!antiVirusUpdate)
                    grade = "B";
            }

            return grade;
        }


        /// <summary>
        /// Follows the same flow as Antivirus but over the anti-spyware list, with its own
        /// exception flags and issue codes, recording under key 2.
        /// </summary>
        public static string Antispyware(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionAntiSpyware, bool exceptionAntiSpywareNotEnabled, bool exceptionAntiSpywareNotUpToDate, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection)
        {
            bool antiSpywareEnabled = false;
            bool antiSpywareUpToDate = false;

            List<SecurityCenter> antivirusSC = new List<SecurityCenter>();
            List<SecurityCenter> antispywareSC = new List<SecurityCenter>();
            List<SecurityCenter> firewallSC = new List<SecurityCenter>();
            List<SecurityCenter> antivirusSC2 = new List<SecurityCenter>();

            data.GetEndpointSoftware(computer.Id, ref antivirusSC, ref antispywareSC, ref firewallSC, ref antivirusSC2, savedServices);

            if (exceptionAntiSpyware || Issue.IssueCodeIdIsIgnored(reportParameterCollection, GetNetworkIssueCodeId(NetworkIssueType.AntiSpywareNotInstalled)))
            {
                reportCardScore.Add(2, "A");
                return "A";
            }
            foreach (SecurityCenter sc in antispywareSC)
            {
                if (sc.IsEnabled == "True" | exceptionAntiSpywareNotEnabled || Issue.IssueCodeIdIsIgnored(reportParameterCollection, GetNetworkIssueCodeId(NetworkIssueType.AntiSpywareNotEnabled)))
                {
                    antiSpywareEnabled = true;
                    if (sc.UpToDate == "True" | exceptionAntiSpywareNotUpToDate || Issue.IssueCodeIdIsIgnored(reportParameterCollection, GetNetworkIssueCodeId(NetworkIssueType.AntiSpywareNotUpToDate)))
                    {
                        antiSpywareUpToDate = true;
                        break;
                    }
                }
            }

            //Forcing servers to all pass the antiSpywareUpToDate test
            //this is to work around the problem that Windows Defender antiSpyware is recorded in Security Center,
            //but is not queried using the WMI query for antiSpyware software: 
            // "SELECT * FROM AntiSpywareProduct" & vbCrLf & "FROM root\SecurityCenter2")
            string osToLower = computer.osBestValue.ToLower();
            bool isServer = osToLower.Contains("win") && osToLower.Contains("server");
            if (isServer)
                antiSpywareUpToDate = true;

            string grade = SetAntispywareGrade(antiSpywareEnabled, antiSpywareUpToDate);

            if (!computer.WmiWorks)
            {
                grade = NA_STRING;
            }

            reportCardScore.Add(2, grade);
            return grade;
        }


        /// <summary>
        /// Same mapping as SetAntivirusGrade: F when not present or enabled, B when enabled but out
        /// of date, A otherwise.
        /// </summary>
        public static string SetAntispywareGrade(bool antiSpyware, bool antiSpywareUpdate)
        {
            string grade = "A";

            if (!antiSpyware)
            {
                grade = "F";
            }
            else if (antiSpyware == true)
            {
                if (!antiSpywareUpdate)
                    grade = "B";
            }

            return grade;
        }


        /// <summary>
        /// Grades the local firewall under key 3. The worksheet exception gives A before anything
        /// else, and no firewall record gives "-". Otherwise the default is C, which becomes A when
        /// any firewall Security Center entry from source "sc" or "sv" reports enabled, compared
        /// case-insensitively. A failed WMI connection overrides the letter with NA_STRING, and
        /// ReportCard then passes the result through the worksheet adjustment.
        /// </summary>
        public static string LocalFirewall(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionFirewall, string[] savedServices)
        {
            WindowsFirewall windowsFirewallTest = data.GetWindowsFirewall(computer.Id);
            if (exceptionFirewall)
            {
                reportCardScore.Add(3, "A");
                return "A";

            }

            // The cast to object makes this a reference comparison with null, bypassing any ==
            // overload on the type.
            if ((object)windowsFirewallTest == null)
            {
                reportCardScore.Add(3, "-");
                return "-";
            }

            string letter = "C";



            List<SecurityCenter> antivirusSC = new List<SecurityCenter>();
            List<SecurityCenter> antispywareSC = new List<SecurityCenter>();
            List<SecurityCenter> firewallSC = new List<SecurityCenter>();
            List<SecurityCenter> antivirusSC2 = new List<SecurityCenter>();

            data.GetEndpointSoftware(computer.Id, ref antivirusSC, ref antispywareSC, ref firewallSC, ref antivirusSC2, savedServices);


            foreach (SecurityCenter sc in firewallSC)
            {
                if (sc.from == "sc" || sc.from == "sv")
                {
                    if (sc.IsEnabled.ToLower() == "true")
                    {
                        letter = "A";
                        break;
                    }
                }
            }

            if (!computer.WmiWorks)
            {
                letter = NA_STRING;
            }

            reportCardScore.Add(3, letter);
            return letter;
        }


        /// <summary>
        /// Counts missing critical patches from two MBSA sources and grades the total under key 4.
        /// Each issue in the updates output whose score contains "(critical)" adds one. Each
        /// critical issue in the Windows Update summary adds the leading number in its Result text,
        /// or one when that cannot be read. Exceptions and ignored issue codes can turn the grade
        /// into A. When neither source exists, the grade is A if Windows Update history or install
        /// data exists and "-" if not.
        /// </summary>
        public static string MissingCriticalPatch(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionFewSecurityPatches, bool exceptionLotsSecurityPatches, Issue.ReportParameterCollection reportParameterCollection)
        {
            //MSBAOutput table:
            Msba msbaOutput = data.GetMbsaUpdatesOutputForComputer(computer);
            //Msba table:
            Msba msbaData = data.GetMbsaPatchSummaryFromWindowsUpdatesForComputer(computer.Id);
            int count = 0;
            if ((object)msbaOutput != null)
            {
                foreach (MbsaIssue mt in msbaOutput.IssueList)
                {
                    if (mt.Score.Contains("(critical)"))
                        count++;
                }
            }

            if ((object)msbaData != null)
            {
                foreach (MbsaIssue issue in msbaData.IssueList)
                {
                    try
                    {
                        //Result column should be an integer value, but sometimes it contains integer followed by n/a, 
                        //or simply just n/a while the severity contains "(critical)".  We have to handle cases to compute accurate 
                        //critical patch counts.
                        if (issue.Score.Contains("(critical)"))
                        {

                            int missingCriticalUpdateCountQualifier = 1;
                            try
                            {
                                // The pattern takes the digits before the first non-digit: "2 n/a"
                                // gives 2, while "n/a" captures an empty string, int.Parse throws,
                                // and the default of 1 stays.
                                Match match = Regex.Match(issue.Result, @"([0-9]*)[^0-9].*");
                                if (match.Success)
                                    missingCriticalUpdateCountQualifier = int.Parse(match.Groups[1].Value);
                            }
                            catch (Exception)
                            {
                                //do nothing
                            }
                            count += missingCriticalUpdateCountQualifier;

                        }
                    }
                    catch (Exception e)
                    {
                        // A failure on one issue is logged and the loop goes on with the next.
                        ReportLogger.Log("Non-critical error:");
                        ReportLogger.Log(e);
                    }
                }
            }

            // & binds tighter than ||, so this is (1 to 3 patches and the few-patches exception)
            // or the few-patches issue being ignored; an ignored issue code gives A whatever the
            // count, even 0. The next branch works the same way for more than 3 patches with the
            // lots-of-patches exception or issue code.
            if ((count > 0 && count <= 3) & exceptionFewSecurityPatches || Issue.IssueCodeIdIsIgnored(reportParameterCollection, GetNetworkIssueCodeId(NetworkIssueType.FewSecurityPatches)))
            {
                reportCardScore.Add(4, "A");
                return "A";
            }
            else if (count > 3 & exceptionLotsSecurityPatches || Issue.IssueCodeIdIsIgnored(reportParameterCollection, GetNetworkIssueCodeId(NetworkIssueType.LotsSecurityPatches)))
            {
                reportCardScore.Add(4, "A");
                return "A";
            }
            else if ((object)msbaOutput == null && (object)msbaData == null)
            {
                // Reached only when neither MBSA source exists, so count is 0; the grade then
                // depends on whether any Windows Update data was collected for the computer.
                if (data.ComputerHasWindowsUpdatesHistoryOrInstalledData(computer.Id))
                {
                    // Windows update data, but no MBSA data
                    reportCardScore.Add(4, "A");
                    return "A";
                }
                else
                {
                    //assume they have a data collection issue where we did not gather any windows update data from the asset
                    reportCardScore.Add(4, "-");
                    return "-";
                }
            }

            // Example: 3 critical issues with no exception and no ignored issue code give C.
            string grade = SetMissingCriticalPatchGrade(count);
            reportCardScore.Add(4, grade);
            return grade;
        }
        /**
         * sets grade for missing critical patch based on variable missingPatch
         */
        public static string SetMissingCriticalPatchGrade(int missingPatch)
        {
            // 0 or less gives A, 1 to 2 gives B, 3 to 4 gives C, and 5 or more gives F; for
            // example 4 gives C.
            string grade = "A";

            if (missingPatch >= 5)
            {
                grade = "F";
            }
            else if (missingPatch <= 4 && missingPatch >= 3)
            {
                grade = "C";
            }
            else if (missingPatch <= 2 && missingPatch >= 1)
            {
                grade = "B";
            }

            return grade;
        }
        /// <summary>
        /// Grades insecure listening ports under key 5 from the stored scan record and from the
        /// security assessment entry whose computerName equals the computer's name. Exceptions and
        /// ignored issue codes return A first. With neither a port list nor an assessment entry,
        /// the result is NA_STRING unless isNonpingable is set, in which case it is A. Otherwise
        /// the four listed ports are counted as open in either source and graded.
        /// </summary>
        public static string InsecureListeningPorts(AssessmentData data, SecurityAssessment securityData, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionListeningPort, ConsolidatedSecurityReportCardReportVariables consolidatedSecurityReportCardReportVariables, Issue.ReportParameterCollection reportParameterCollection)
        {
            SqlScanRecord listeningPorts = data.GetScanRecordForComputerId(computer.Id.ToString());
            ComputerSecurityAssessment csa = securityData.ComputerList.FirstOrDefault(sd => sd.computerName == computer.Name);
            int count = 0;

            if (exceptionListeningPort || Issue.IssueCodeIdIsIgnored(reportParameterCollection, GetNetworkIssueCodeId(NetworkIssueType.InsecureListeningPorts)))
            {
                reportCardScore.Add(5, "A");
                return "A";
            }
            else if ((object)listeningPorts == null || listeningPorts.listeningPorts == null)
            {
                // If an assessment entry exists but there is no scan port list, grading still goes
                // ahead using only the assessment's port lists.
                if (csa == null)
                {
                    if (!consolidatedSecurityReportCardReportVariables.isNonpingable)
                    {
                        reportCardScore.Add(5, NA_STRING);
                        return "-";
                    }
                    else
                    {
                        reportCardScore.Add(5, "A");
                        return "A";
                    }
                }
            }

            // Example: if 21 and 5900 are found open, the count is 2 and the grade is F; a single
            // open port gives C.
            var portsChecked = new List<int>() { 21, 23, 5900, 3870 };
            count = CountOpenPorts(listeningPorts, csa, portsChecked);

            string grade = SetInsecureListeningPortsGrade(count);
            reportCardScore.Add(5, grade);
            return grade;
        }
        /**
         * Counts how many of the given ports are open
         */
        public static int CountOpenPorts(SqlScanRecord sr, ComputerSecurityAssessment csa, List<int> portsToCheck)
        {

            // A port counts once even when both sources report it, since both checks are OR-ed
            // into one bool per port. The scan record is matched on the port's decimal text and
            // the assessment on its TCP or UDP connected lists; either source may be null and is
            // then skipped.
            int counter = 0;

            foreach (int i in portsToCheck)
            {
                bool portIsOpen = false;
                if ((object)sr != null && sr.listeningPorts != null)
                {
                    portIsOpen |= sr.listeningPorts.Contains(i.ToString());
                }
                if ((object)csa != null)
                {
                    portIsOpen |= csa.tcpPortConnected.Contains(i) || csa.udpPortConnected.Contains(i);
                }
                if (portIsOpen)
                {
                    counter++;
                }
            }

            return counter;
        }
        /**
         * Sets grade for listening ports
         */
        public static string SetInsecureListeningPortsGrade(int openPortsCount)
        {
            // 0 gives A, exactly 1 gives C, more than 1 gives F.
            string grade = "A";

            if (openPortsCount > 1)
            {
                grade = "F";
            }
            else if (openPortsCount == 1)
            {
                grade = "C";
            }

            return grade;
        }
        /**
         * Method to grab the failed login events record for a computer
        */
        public static string FailedLogins(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore)
        {
            // Sums countLastWeek over the interactive logon events returned for the computer and
            // grades the total under key 6. A null interactive list gives "-", while an empty list
            // sums to 0 and gives A.
            int count = 0;
            List<LogonEvent> interactiveLogons = new List<LogonEvent>();
            List<LogonEvent> networkLogons = new List<LogonEvent>();
            List<LogonEvent> unmatchedLogons = new List<LogonEvent>();
            bool warning = false;
            data.GetLogonEventsForComputer(false, computer.Id, true, ref interactiveLogons, ref networkLogons, ref unmatchedLogons, ref warning);

            if (interactiveLogons == null)
            {
                reportCardScore.Add(6, "-");
                return "-";
            }

            foreach (LogonEvent le in interactiveLogons)
            {
                count += le.countLastWeek;
            }

            string grade = SetFailedLoginsGrade(count);
            reportCardScore.Add(6, grade);
            return grade;

        }
        /**
          * Sets the grade based on number of failed login
          */
        public static string SetFailedLoginsGrade(int totalInteractiveLogins)
        {
            // 0 or less gives A, 1 to 7 gives B, 8 to 14 gives C, 15 or more gives F; for example
            // 8 failed logins give C.
            string grade = "A";

            if (totalInteractiveLogins >= 15)
            {
                grade = "F";
            }
            else if (totalInteractiveLogins <= 14 && totalInteractiveLogins >= 8)
            {
                grade = "C";
            }
            else if (totalInteractiveLogins <= 7 && totalInteractiveLogins >= 1)
            {
                grade = "B";
            }

            return grade;
        }

        /**
         * Method to grab the screen timeout and screen lock record for a computer
         */
        public static string ScreenLockTimeout(SecurityAssessment securityData, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionScreenLockoutOff, bool exceptionAccountLockoutOff, bool exceptionScreenLockoutTooLong, Issue.ReportParameterCollection reportParameterCollection)
        {
            // Each of the three issues counts as waived when its worksheet flag is set or its
            // security issue code is ignored.
            bool screenLockoutOff = exceptionScreenLockoutOff || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetSecurityIssueCodeId(Issue.SecurityIssueType.ScreenLockoutTurnedOff));
            bool accountLockoutOff = exceptionAccountLockoutOff || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetSecurityIssueCodeId(Issue.SecurityIssueType.AccountLockoutDisabled));
            bool screenLockoutTooLong = exceptionScreenLockoutTooLong || Issue.IssueCodeIdIsIgnored(reportParameterCollection, Issue.GetSecurityIssueCodeId(Issue.SecurityIssueType.ScreenLockoutTooLong));

            // Only the first assessment whose computerName equals the computer's name is graded,
            // and without one the grade is "-". A waived screen-lock-off or account-lockout-off
            // issue gives A. A waived too-long timeout gives A only when the screen saver is
            // secure and its timeout exceeds 900, the 15-minute limit in the rubric.
            foreach (ComputerSecurityAssessment a in securityData.ComputerList)
            {
                if (a.computerName == computer.Name)
                {
                    if (screenLockoutOff || accountLockoutOff)
                    {
                        reportCardScore.Add(8, "A");
                        return "A";
                    }
                    else if ((a.isScreenSaverSecure && a.screenSaverTimeout > 900) && screenLockoutTooLong)
                    {
                        reportCardScore.Add(8, "A");
                        return "A";
                    }

                    string grade = SetScreenLockTimeoutGrade(a);
                    reportCardScore.Add(8, grade);
                    return grade;
                }
            }

            reportCardScore.Add(8, "-");
            return "-";
        }

        /**
         * makes the grade for the screen lock timeout
         * @parm securityComputers: parmameter for ComputerSecurityAssessment.ComputerList
         */
        public static string SetScreenLockTimeoutGrade(ComputerSecurityAssessment securityComputers)
        {
            // Not secure gives F; secure with a timeout above 1800 gives C, above 900 up to 1800
            // gives B, and 900 or less gives A; for example 1200 gives B.
            string grade = "A";

            if (!securityComputers.isScreenSaverSecure)
            {
                grade = "F";
            }
            else if (securityComputers.isScreenSaverSecure && securityComputers.screenSaverTimeout > 1800)
            {
                grade = "C";
            }
            else if (securityComputers.isScreenSaverSecure && securityComputers.screenSaverTimeout <= 1800 && securityComputers.screenSaverTimeout > 900)
            {
                grade = "B";
            }

            return grade;
        }

        /**
         * evaluates the computers age
         */
        public static string SystemAging(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore)
        {
            // A result of -1 months is graded "-" under key 9. Otherwise months are divided by 12
            // with integer division, so 50 months becomes 4 years.
            int months = computer.GetOsInstallAgeInMonths(data.runDate);
            int years = months / 12;

            if (months == -1)
            {
                reportCardScore.Add(9, "-");
                return "-";
            }

            string grade = SetSystemAgingGrade(years);
            reportCardScore.Add(9, grade);
            return grade;

        }
        /**
         * @parm years
         * The parameter set in the function SystemAging() containing the computers's age
         * 
         */
        public static string SetSystemAgingGrade(int years)
        {
            // 8 or more years gives F, 4 to 7 gives C because that branch is tested first, 3 gives
            // B, and anything below 3 gives A.
            string grade = "A";

            if (years >= 8)
            {
                grade = "F";
            }
            else if (years <= 7 && years >= 4)
            {
                grade = "C";
            }
            else if (years <= 4 && years >= 3)
            {
                grade = "B";
            }

            return grade;
        }


        /**
         * evaluates if the os is supported
         */
        public static string SupportOS(AssessmentData data, Computer computer, ref Dictionary<int, string> reportCardScore, bool exceptionOS, Issue.ReportParameterCollection reportParameterCollection,  DateTime dateTimeUtcNow)
        {
            // Grades OS support under key 10 from the OS string and the report's UTC time; the
            // worksheet exception or an ignored issue code gives A first. Checks run from worst to
            // best, so an unsupported OS is never also treated as one year left or extended, and a
            // known OS that matches none of them scores 4. An empty OS string returns "-" without
            // adding key 10, so the overall grade averages over one category fewer.
            int support = 0;

            if (exceptionOS || Issue.IssueCodeIdIsIgnored(reportParameterCollection, GetNetworkIssueCodeId(NetworkIssueType.UnsupportedOs)))
            {
                reportCardScore.Add(10, "A");
                return "A";
            }

            if (Risks.IsOsUnsupported(computer.osBestValue, dateTimeUtcNow))
                support = 0;
            else if (Risks.IsOsOneYearLeft(computer.osBestValue, dateTimeUtcNow))
                support = 2;
            else if (Risks.IsOsInExtendedSupport(computer.osBestValue, dateTimeUtcNow))
                support = 3;
            else if (computer.osBestValue != "")
                support = 4;
            else if (computer.osBestValue == "")
                return "-";

            string grade = SetSupportOSGrade(support);

            cellColorPalette = CellColor(grade);

            reportCardScore.Add(10, grade);
            return grade;

        }
        /**
         * sets grades based off of what point was developed in the app SupportOS() 
         */
        public static string SetSupportOSGrade(int support)
        {
            // Support 0 gives F, 2 gives C, 3 gives B, and any other value, including the 4 used
            // for a known supported OS, gives A.
            string grade = "A";

            if (support == 0)
            {
                grade = "F";
            }
            else if (support == 3)
            {
                grade = "B";
            }
            else if (support == 2)
            {
                grade = "C";
            }

            return grade;
        }


        /// <summary>
        /// Counts collectionDetails rows whose args value contains -nonpingable and returns true
        /// only when that count text is exactly "1". With no rows count stays null and the result
        /// is false; GenerateAssessmentDocument stores the result in isNonpingable.
        /// </summary>
        private static bool IsScanPingable(AssessmentData data)
        {
            string count = null;
            DataTable dt = new DataTable();
            data.db.GetDataTable("select count(*) from collectionDetails where property = 'args' and value like '%-nonpingable%'", ref dt);
            if (dt.Rows.Count > 0)
                foreach (DataRow dr in dt.Rows)
                {
                    count = SqliteHelper.GetStringFromDataRow(dr, "count(*)");
                }
            return count == "1";
        }

        /// <summary>
        /// Returns a centered header paragraph with a superscript 1 followed by the column name,
        /// the same marker FootNote uses to point to the exception worksheet.
        /// </summary>
        public static Paragraph TableHeaderException(string headerName)
        {
            //exeption run index 1
            Run exceptionRun = new Run("1");
            exceptionRun.VerticalAlignment = VerticalAlignment.Superscript;   //set index style

            Run textRun = OfficeWordAPIUtil.CreateRun(" " + headerName, false, false, false, 16);

            Paragraph headerParagraph = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);

            headerParagraph.Add(exceptionRun);
            headerParagraph.Add(textRun);

            return headerParagraph;
        }

        /**
         * creates a cell for the computer report component and sets background and Foreground color
         */
        public static Cell CreateScoreCell(string letter, int cellWidth, bool forClientProgressReportReplaceHyphenWithNA = false)
        {
            // Colors come from the original letter before any text swap. By default "N/A" is
            // displayed as "-"; with the client progress option the swap goes the other way and
            // "-" is displayed as "N/A". From CellColor's list, index 1 (font) is passed before
            // index 0 (background).
            Cell scoreCell = new Cell();
            cellColorPalette = CellColor(letter);

            //for Client progress report
            if (forClientProgressReportReplaceHyphenWithNA)
            {
                if (letter == "-")
                {
                    Paragraph para = OfficeWordAPIUtil.CreateParagraph("N/A", HorizontalAlignmentType.Center, false, false, false, "", 16);
                    scoreCell = OfficeWordAPIUtil.CreateCellPoints(para, cellWidth, "center", cellColorPalette[1], cellColorPalette[0]);
                }
                else
                {
                    Paragraph para = OfficeWordAPIUtil.CreateParagraph(letter, HorizontalAlignmentType.Center, false, false, false, "", 16);
                    scoreCell = OfficeWordAPIUtil.CreateCellPoints(para, cellWidth, "center", cellColorPalette[1], cellColorPalette[0]);
                }
            }
            else
            {
                if (letter == "N/A")
                {
                    Paragraph para = OfficeWordAPIUtil.CreateParagraph("-", HorizontalAlignmentType.Center, false, false, false, "", 16);
                    scoreCell = OfficeWordAPIUtil.CreateCellPoints(para, cellWidth, "center", cellColorPalette[1], cellColorPalette[0]);
                }
                else
                {
                    Paragraph para = OfficeWordAPIUtil.CreateParagraph(letter, HorizontalAlignmentType.Center, false, false, false, "", 16);
                    scoreCell = OfficeWordAPIUtil.CreateCellPoints(para, cellWidth, "center", cellColorPalette[1], cellColorPalette[0]);
                }
            }
            return scoreCell;
        }

        /// <summary>
        /// Maps a letter to points for OverallGrade: A 4, B 3, C 2, F -4, and 0 for anything else,
        /// D included. The negative F weighs heavily: one F among three A grades sums to 8 rather
        /// than 12.
        /// </summary>
        public static int NumberGrade(string letterGrade)
        {
            int number = 0;

            switch (letterGrade)
            {
                case "A":
                    number = 4;
                    break;
                case "B":
                    number = 3;
                    break;
                case "C":
                    number = 2;
                    break;
                case "F":
                    number = -4;
                    break;
            }
            return number;

        }

        /**
         * calculates the overall grade based of the rubricTotalsum number (i) and count. 
         * pass the rubricTotalSum as parameter 
         */
        public static Cell OverallGrade(Dictionary<int, string> rubricTotalSum, bool hasComputerNetworkVulnerabilitiesApplicable)
        {
            // Averages the numeric grades of every entry not equal to NA_STRING and maps the
            // result to a letter, then builds a bold cell whose width is index 1 of GetPctWidth.
            // Example: A, A, C, C plus two "-" entries give a sum of 12 over 4 counted grades, an
            // average of 3 and the letter B.
            Cell cell = new Cell();
            cellColorPalette = new List<Color>();

            Paragraph letterGradePara = new Paragraph();

            int i = 0;
            int k = 0;

            foreach (KeyValuePair<int, string> element in rubricTotalSum)
            {
                if (!element.Value.Equals(NA_STRING))          //if value is not "n/a" substract from the number of category count
                {
                    k++;

                    i += NumberGrade(element.Value);
                }

            }
            double avg = i / k;

            string letterGrade = "";
            if (avg > 4 || avg >= 3.5)
            {
                letterGrade = "A";
            }
            else if (avg <= 3.4 && avg >= 2.5)
            {
                letterGrade = "B";
            }
            else if (avg <= 2.4 && avg >= 2)
            {
                letterGrade = "C";
            }
            else if (avg <= 2 && avg >= 1.5)
            {
                letterGrade = "D";
            }
            else if ((avg <= 1.4 && avg >= 0.0) || avg < 0)
            {
                // Negative averages, which F grades worth -4 can produce, also end up here.
                letterGrade = "F";
            }

            int[] pctWidth = GetPctWidth(hasComputerNetworkVulnerabilitiesApplicable);

            cellColorPalette = CellColor(letterGrade);

            letterGradePara = OfficeWordAPIUtil.CreateParagraph(letterGrade, HorizontalAlignmentType.Center, true, false, false, "", 18);
            cell = OfficeWordAPIUtil.CreateCell(letterGradePara, pctWidth[1], "center", cellColorPalette[1], cellColorPalette[0]);


            return cell;
        }


        /// <summary>
        /// Returns a two-item list, background first and font second, chosen by the first character
        /// of the letter, so starred grades such as "A*" get the same colors as "A". F uses white
        /// text on red, and the other letters use dark gray text. An empty string or an unmatched
        /// first character leaves both entries as default Color objects.
        /// </summary>
        public static List<Color> CellColor(string letter)
        {
            List<Color> returnColorPalette = new List<Color>();
            Color bgColor = new Color();
            Color colorFont = new Color();

            string compareChar = "";
            if (letter.Length > 0)
            {
                compareChar = letter[0].ToString();
            }

            switch (compareChar)
            {
                case "A":
                    bgColor = new Color(System.Drawing.Color.FromArgb(146, 208, 80));
                    colorFont = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    break;
                case "B":
                    bgColor = new Color(System.Drawing.Color.FromArgb(197, 224, 179));
                    colorFont = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    break;
                case "C":
                    bgColor = new Color(System.Drawing.Color.FromArgb(255, 192, 0));
                    colorFont = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    break;
                case "D":
                    bgColor = new Color(System.Drawing.Color.FromArgb(237, 125, 49));
                    colorFont = new Color(System.Drawing.Color.FromArgb(89, 89, 89));

                    break;
                case "F":
                    bgColor = new Color(System.Drawing.Color.FromArgb(255, 0, 0));
                    colorFont = new Color(System.Drawing.Color.FromArgb(255, 255, 255));
                    break;
                case "-":
                    bgColor = new Color(System.Drawing.Color.FromArgb(242, 242, 242));
                    colorFont = new Color(System.Drawing.Color.FromArgb(89, 89, 89));
                    break;
            }

            returnColorPalette.Add(bgColor);
            returnColorPalette.Add(colorFont);

            return returnColorPalette;
        }

    }
}
