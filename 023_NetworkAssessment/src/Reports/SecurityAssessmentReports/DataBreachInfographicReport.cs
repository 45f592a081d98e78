/*
 * Builds a one-page data breach liability infographic as a Word document and writes it to a
 * stream. GenerateAssessmentDocument sets the thread culture from the assessment data and picks
 * one of two visual styles. It then calls one of two CalculateData overloads, chosen by how many
 * PII file and card entries the assessment holds, to fill a private DataBreachData summary. That
 * summary supplies the risk score, the result blocks and a most-impacted-computers table built by
 * GetTableData. The matching renderer turns the assembled InfographicContent into the document,
 * and the caller's culture is put back whether or not generation throws.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.Infographics;
using NetworkAssessment.Reports.Util.Infographics.Blocks;
using NetworkAssessment.Reports.Util.Infographics.Renderer;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using NetworkAssessment.Properties;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Holds no instance state beyond constants, so one instance can produce any number of reports.
    /// </summary>
    public class DataBreachInfographicReport
    {
        /// <summary>
        /// Passed as the category to every IL8NHelper._getstring call here, together with a string
        /// id such as S12 and English text.
        /// </summary>
        public const string category = "Data Breach Infographic Report";
        private const string FONT_SANS_VARIABLE = "Sans variable";
        private const string FONT_FRANKLIN_GOTHIC_BOOK = "Franklin Gothic Book";
        private const string FONT_FRANKLIN_GOTHIC_DEMI_COND = "Franklin Gothic Demi Cond (Headings)";

        /// <summary>
        /// Carries the totals from one CalculateData call plus the per-computer liability map
        /// behind the table; every counter starts at zero, so anything a path does not set shows as
        /// zero.
        /// </summary>
        private class DataBreachData
        {
            public decimal TotalLiability = 0;
            public int MissingPatches = 0;
            public int SensitiveDataCount = 0;
            /// <summary>
            /// Set only by the large-data overload, to the filename keys summed over all computers;
            /// the small-data path leaves it at zero.
            /// </summary>
            public int SensitiveDataFiles = 0;
            public int ComputersMissingAntiMalware = 0;
            public int RiskScore = 0;
            /// <summary>
            /// Maps the display key from GetSortedComputersDataBreach to that computer's liability;
            /// the keys come from a dictionary, so they are unique and the Add calls that fill this
            /// cannot collide.
            /// </summary>
            public Dictionary<string, decimal> Computers = new Dictionary<string, decimal>();

            /// <summary>
            /// Returns two parallel columns, names in index 0 and formatted amounts in index 1,
            /// with rows ordered from highest liability down.
            /// </summary>
            public List<string>[] GetTableData(ReportTheme theme)
            {
                var rows = new List<string>[2] { new List<string>(), new List<string>() };

                foreach (var key in Computers.Keys.OrderByDescending(c => Computers[c]))
                {
                    // The sort is descending, so at the first zero no later computer has a
                    // positive amount; stopping here keeps zero-liability machines out of the
                    // table, and an empty or all-zero map yields two empty lists.
                    if (Computers[key] == 0)
                        break;
                    // Keeps the second slash-separated segment when one exists: DOMAIN/PC01 shows
                    // as PC01, a/b/c shows as b, and a key with no slash is shown whole.
                    var splitName = key.Split('/');
                    var name = splitName.Length > 1 ? splitName[1] : key;
                    rows[0].Add(name);
                    // N0 rounds to whole units with the current thread culture's group separator;
                    // with a symbol of $ under en-US, 12345.6 prints as $12,346.
                    rows[1].Add(string.Format("{0}{1:N0}", theme.CurrencySymbol, Computers[key]));
                }

                return rows;
            }
        }
        /// <summary>
        /// Buffers the document in memory and returns every byte written.
        /// GenerateAssessmentDocument only logs a failure, so after one the array holds whatever
        /// was written before it, possibly nothing.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, int infographicStyle)
        {
            MemoryStream stream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, data, savedServices, reportParameterCollection, infographicStyle, stream);
            return stream.ToArray();
        }

        /// <summary>
        /// infographicStyle 0 selects the RoundedRectStyleRenderer layout and 1 the
        /// FUDStyleRenderer layout; the two also differ in colors, wording, block layout and table
        /// size.
        /// </summary>
        public void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, AssessmentData data, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, int infographicStyle, Stream outStream)
        {
            // Captured so the finally block can restore it; the culture is changed because the
            // currency and count formatting below reads the thread culture.
            var existingCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            try
            {
                // A null or empty culture on the assessment falls back to en-US; a name
                // CultureInfo does not recognise throws and lands in the catch below.
                if (string.IsNullOrEmpty(data.culture))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);

                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);

                // Replaced in both style branches below; any other infographicStyle value keeps
                // this default instance.
                var fs = new InfographicStyle();

                if (infographicStyle == 0)
                {
                    // Starts from the renderer's defaults, then overrides the header, title and
                    // text colors and fonts, the reference section color and the background.
                    fs = RoundedRectStyleRenderer.GetDefaultStyle();
                    fs.SetHeaderStyle(System.Drawing.Color.FromArgb(68, 84, 106), FONT_FRANKLIN_GOTHIC_DEMI_COND);
                    fs.SetTitleStyle(System.Drawing.Color.FromArgb(192, 0, 0), FONT_FRANKLIN_GOTHIC_DEMI_COND);
                    fs.SetTextStyle(System.Drawing.Color.FromArgb(38, 38, 38), FONT_FRANKLIN_GOTHIC_BOOK);
                    fs.ReferenceSectionBackColor = System.Drawing.Color.FromArgb(0, 112, 192);
                    fs.BackgroundColor = System.Drawing.Color.FromArgb(232, 242, 249);

                    // The blocks added later pass 0, 1, 2 and 3 to the count blocks, 4 to the data
                    // list and 5 to the image block; this list has six entries, and the last sets
                    // only WidthOverride.
                    fs.BlockFormatData = new List<InfographicStyle.BlockFormat>()
                    {

                        new InfographicStyle.BlockFormat()
                        {
                            ForeColor = fs.TextColor,
                            BackColor = System.Drawing.Color.FromArgb(255, 186, 175)
                        },
                        new InfographicStyle.BlockFormat()
                        {
                            ForeColor = fs.TextColor,
                            BackColor = System.Drawing.Color.FromArgb(255, 157, 143)
                        },
                        new InfographicStyle.BlockFormat()
                        {
                            ForeColor = fs.TextColor,
                            BackColor = System.Drawing.Color.FromArgb(255, 114, 93)
                        },
                        new InfographicStyle.BlockFormat()
                        {
                            ForeColor = fs.TextColor,
                            BackColor = System.Drawing.Color.FromArgb(178, 79, 66)
                        },
                        new InfographicStyle.BlockFormat()
                        {
                            ForeColor = System.Drawing.Color.White,
                            BackColor = System.Drawing.Color.FromArgb(255, 49, 46)
                        },

                        new InfographicStyle.BlockFormat()
                        {
                            WidthOverride = 180
                        },
                    };
                }
                else if(infographicStyle == 1)
                {
                    // One color is reused for HeaderTextAccentColor2, TitleColor and the accent of
                    // the third block format.
                    var fcolor = System.Drawing.Color.FromArgb(204, 65, 10);
                    
                    fs = FUDStyleRenderer.GetDefaultStyle("", "");
                    fs.HeaderTextAccentColor2 = fcolor;
                    // Gives the reference section the same color as the page background.
                    fs.ReferenceSectionBackColor = fs.BackgroundColor;
                    fs.TitleColor = fcolor;

                    var green = System.Drawing.Color.FromArgb(111, 228, 35);
                    var red = System.Drawing.Color.FromArgb(241, 14, 37);

                    // In this style each count block passes 0 when its value is positive and 1
                    // when it is zero, so entry 0 carries the red accent and entry 1 the green
                    // one; the data list is given 2.
                    fs.BlockFormatData = new List<InfographicStyle.BlockFormat>()
                    {
                        new InfographicStyle.BlockFormat()
                        {
                            ForeColor = System.Drawing.Color.White,
                            BackColor = System.Drawing.Color.Black,
                            AccentColors = new System.Drawing.Color[] { red }
                        },
                        new InfographicStyle.BlockFormat()
                        {
                            ForeColor = System.Drawing.Color.White,
                            BackColor = System.Drawing.Color.Black,
                            AccentColors = new System.Drawing.Color[] { green }
                        },
                        new InfographicStyle.BlockFormat()
                        {
                            ForeColor = System.Drawing.Color.Black,
                            BackColor =  System.Drawing.Color.FromArgb(133, 135, 140),
                            AccentColors = new System.Drawing.Color[] { System.Drawing.Color.FromArgb(204, 65, 10) }
                        }
                    };

                    // The legend uses the same two color values as the accents of entries 1 and 0
                    // above, labelled No Risk and High Risk.
                    fs.ColorKey = new List<KeyValuePair<string, System.Drawing.Color>>()
                    {
                        new KeyValuePair<string, System.Drawing.Color>(IL8NHelper._getstring(category, "S23",  "No Risk"),   green),
                        new KeyValuePair<string, System.Drawing.Color>(IL8NHelper._getstring(category, "S24",  "High Risk"), red)
                    };
                }

                //analyze data
                var useLargeDataMode = false;
                // Both counts are read up front because their sum decides which CalculateData
                // overload runs.
                long cardEntriesCount = 0;
                long piiFilesCount = data.GetPiiFilesCount();
                cardEntriesCount = data.GetCardPanFilesEntriesCount();
                long totalEntries = piiFilesCount + cardEntriesCount;
                // Above two million combined PII file and card entries, the large-data path runs.
                // It loads every computer's filenames and types in one call, instead of querying
                // sensitive data computer by computer.
                if (totalEntries > 2000000)
                {
                    useLargeDataMode = true;
                }

                DataBreachData dataBreachData;
                if (useLargeDataMode)
                {
                    // This map is keyed by computer id and feeds both the filename counts and the
                    // liability split in the large-data overload.
                    SortedDictionary<int, SortedDictionary<string, List<string>>> computerIdsAndFilenamesAndPiiTypes = data.GetComputerIdsAndSensitiveDataFilenamesAndTypes(false);
                    dataBreachData = CalculateData(data, savedServices, reportParameterCollection, reportStyle, theme, cardEntriesCount, computerIdsAndFilenamesAndPiiTypes);
                }
                else
                {
                    dataBreachData = CalculateData(data, savedServices, reportParameterCollection, reportStyle, theme);
                }

                //create the final structure
                var infographic = new InfographicContent();

                infographic.HeaderTitle = IL8NHelper._getstring(category, "S1", "Data Breach Liability Summary");
                infographic.MainTextTitle = IL8NHelper._getstring(category, "S3", "Data Breach Liability Infographic Report");

                infographic.MainText.Add(IL8NHelper._getstring(category, "S4", "Small and midsize businesses need to manage their exposure to the financial risk that accompanies cyber threats. Data breaches come in many shapes and sizes. The average person hears \"data breach\" and probably thinks of hackers. But there are many kinds of cyber incidents, and most don't come from malware or ransomware."));

                // Style 0 adds a blank paragraph and a second sentence to the intro; style 1 shows
                // only the first paragraph.
                if (infographicStyle == 0)
                {
                    infographic.MainText.Add("");
                    infographic.MainText.Add(IL8NHelper._getstring(category, "S5", "During our assessment of your environment, we analyzed your risk for data breach liabilities and found the following:"));
                }

                // The highest score among anti-malware and patch issues, or 0 when there are none.
                infographic.RiskScore = dataBreachData.RiskScore;

                infographic.RiskCaption = IL8NHelper._getstring(category, "S6", "YOUR RISK");

                var refSec = new InfographicReferenceSection();
                refSec.Title = IL8NHelper._getstring(category, "S7", "Why is this important?");

                // Each style gets its own image and wording for the reference section; only style
                // 0's first text run is given a link argument.
                if (infographicStyle == 0)
                {
                    refSec.Image = Properties.Resources.dataBreachInfographic_info1;
                    refSec.AddText(IL8NHelper._getstring(category, "S8", "According to the 2021 Identity Theft Breach Report"), "https://notified.idtheftcenter.org/s/2021-data-breach-report");
                    refSec.AddText(IL8NHelper._getstring(category, "S9", ", there were more data compromises reported in the USA than in any year since the first state data breach notice law became effective in 2003."));

                    refSec.AddText("");

                    refSec.AddText(IL8NHelper._getstring(category, "S10", "Nowadays, identity criminals focus more on specific data types rather than mass data acquisition. The number of consumers whose data is compromised per year though, remains excessively high."));
                }
                else
                {
                    refSec.Image = Properties.Resources.infographics_breach_detection;
                    refSec.AddText(IL8NHelper._getstring(category, "S20", "According to a recent report by the Identity Theft Resource Center, there were more data compromises reported in the USA than in any year since the first state data breach notice law became effective in 2003."));

                    refSec.AddText("");

                    refSec.AddText(IL8NHelper._getstring(category, "S21", "Today, identity criminals focus more on specific data types rather than mass data acquisition. The number of consumers whose data is compromised per year though, remains excessively high."));
                }

                infographic.ReferenceSection = refSec;

                if (infographicStyle == 0)
                {
                    infographic.AssessmentResultCaption = IL8NHelper._getstring(category, "S11", "Assessment Result");
                }
                else
                {
                    infographic.AssessmentResultCaption = IL8NHelper._getstring(category, "S22", "Results");
                }

                // Style 0 passes a fixed format position to each block and puts the image block
                // third. Its order is liability, sensitive data, image, missing patches and
                // anti-malware.
                if (infographicStyle == 0)
                {
                    infographic.Blocks.Add(new StandardInfoBlock(0, IL8NHelper._getstring(category, "S12", "Total Potential Liability"), string.Format("{0}{1:N0}", theme.CurrencySymbol, dataBreachData.TotalLiability), "", ""));
                    infographic.Blocks.Add(new StandardInfoBlock(2, IL8NHelper._getstring(category, "S14", "Total Count of Sensitive Data"), dataBreachData.SensitiveDataCount.ToString(), "", ""));
                    infographic.Blocks.Add(new SimpleGraphicBlock(Properties.Resources.dataBreachInfographic_info2, 5));
                    infographic.Blocks.Add(new StandardInfoBlock(1, IL8NHelper._getstring(category, "S13", "Total Count of Missing Critical Patches"), dataBreachData.MissingPatches.ToString(), "", ""));
                    infographic.Blocks.Add(new StandardInfoBlock(3, IL8NHelper._getstring(category, "S15", "Total Count of Computers Missing Anti-virus/Anti-spyware definitions"), dataBreachData.ComputersMissingAntiMalware.ToString(), "", ""));
                }
                else
                {
                    // A TotalLiability of 0 passes 1 and any positive total passes 0; the three
                    // counts below use the same test.
                    infographic.Blocks.Add(new StandardInfoBlock(dataBreachData.TotalLiability > 0 ? 0 : 1, 
                        IL8NHelper._getstring(category, "S12", "Total Potential Liability"), 
                        string.Format("{0}{1:N0}", theme.CurrencySymbol, dataBreachData.TotalLiability), "", ""));

                    infographic.Blocks.Add(new StandardInfoBlock(dataBreachData.SensitiveDataCount > 0 ? 0 : 1,
                        IL8NHelper._getstring(category, "S14", "Total Count of Sensitive Data"),
                        dataBreachData.SensitiveDataCount.ToString(), "", ""));

                    infographic.Blocks.Add(new StandardInfoBlock(dataBreachData.MissingPatches > 0 ? 0 : 1,
                        IL8NHelper._getstring(category, "S13", "Total Count of Missing Critical Patches"), 
                        dataBreachData.MissingPatches.ToString(), "", ""));

                    infographic.Blocks.Add(new StandardInfoBlock(dataBreachData.ComputersMissingAntiMalware > 0 ? 0 : 1,
                        IL8NHelper._getstring(category, "S15", "Total Count of Computers Missing Anti-virus/Anti-spyware definitions"),
                        dataBreachData.ComputersMissingAntiMalware.ToString(), "", ""));
                }

                //Data category headers
                var dataHeaders = new string[] { IL8NHelper._getstring(category, "S17", "Computer Name"), IL8NHelper._getstring(category, "S18", "Liability") };

                // Built after the culture switch, so amounts use the assessment's number format.
                var dataList = dataBreachData.GetTableData(theme);

                // Style 0 allows seven table rows and style 1 five. The DataListBlock also
                // receives the localized more text and format position 4 or 2.
                var maxRows = 7;

                if (infographicStyle == 1)
                    maxRows = 5;

                infographic.Blocks.Add(new DataListBlock(IL8NHelper._getstring(category, "S16", "Most Impacted Computers"), IL8NHelper._getstring(category, "S19", "more"), infographicStyle == 0 ? 4 : 2, maxRows, dataList, dataHeaders));
                
                

                // One of the renderers overwrites this; when infographicStyle is neither 0 nor 1,
                // this empty document is what gets saved.
                var report = new WordDocument();
                if (infographicStyle == 0)
                {
                    report = new RoundedRectStyleRenderer(false, true).Render(infographic, fs, reportStyle);
                }
                else if (infographicStyle == 1)
                {
                    report = new FUDStyleRenderer(false, FUDStyleRenderer.RendererLayout.RightSidebar, false, 3, FUDStyleRenderer.HeaderBackground.MapBlocks).Render(infographic, fs, reportStyle);
                }

                // Writes the rendered document into outStream, which
                // GenerateAssessmentDocumentBytes reads back afterwards.
                report.Save(outStream);
            }
            catch (Exception e)
            {
                // Exceptions are written to the console and not rethrown, so the caller returns
                // normally with no document or a partial one.
                Console.WriteLine(e.ToString());
            }
            finally
            {
                // Runs on success and failure alike, so the caller's thread never keeps the
                // assessment's culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = existingCulture;
            }
            

        }

        /// <summary>
        /// Small-data path: queries each computer's sensitive data separately, prices that computer
        /// from its own count, and sums those amounts. TotalLiability therefore equals the sum of
        /// every value in Computers.
        /// </summary>
        DataBreachData CalculateData(AssessmentData ad, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, IReportStyle reportStyle, ReportTheme theme)
        {
            var result = new DataBreachData();

            // The issue list drives two results: the computers lacking anti-virus and
            // anti-spyware, and the risk score loop at the end.
            var issueDetails = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(ad, null, null, savedServices, reportParameterCollection);

            // Patch counts are keyed by IP, so each computer id is mapped to its IPs to total
            // them.
            Dictionary<int, List<string>> computersIps = DataBreachLiabilityUtil.GetComputerIps(ad);

            SortedDictionary<string, int> computerIdsAndName = ad.GetSortedComputersDataBreach(true);

            Dictionary<string, int> missingCriticalPatchesSummary = DataBreachLiabilityUtil.GetMissingCriticalPatchesSummaryDictionary(ad);
            List<int> computerIdsWithoutAntiVirusAndAntiSpyware = DataBreachLiabilityUtil.GetComputerIdsWithoutAntiVirusAndAntiSpyware(issueDetails);

            int totalMissingPatches = 0;
            int totalSensitiveData = 0;
            decimal totalLiability = 0;

            // Computers are visited in the sorted order of their display keys.
            foreach (var kp in computerIdsAndName)
            {
                var name = kp.Key;
                var computerId = kp.Value;

                int localMissingPatches = 0;
                // A computer with no IP entry, or whose IPs are absent from the summary, adds
                // nothing; two IPs with counts 3 and 2 give localMissingPatches 5.
                if (computersIps.ContainsKey(computerId))
                {
                    foreach (var ip in computersIps[computerId])
                    {
                        if (missingCriticalPatchesSummary.ContainsKey(ip))
                        {
                            localMissingPatches += missingCriticalPatchesSummary[ip];
                        }
                    }
                }
                totalMissingPatches += localMissingPatches;

                SortedDictionary<string, SortedDictionary<string, List<string>>> localComputerIdsAndFilenamesAndPiiTypes = ad.GetSensitiveDataForComputerId(computerId);
                int localSensitiveDataCount = 0;
                // The count is accumulated through ref from zero, so it reflects only this
                // computer's files.
                DataBreachLiabilityReportExcel.AddValuesToSensitiveDataCount(localComputerIdsAndFilenamesAndPiiTypes, ref localSensitiveDataCount);

                totalSensitiveData += localSensitiveDataCount;

                // Liability depends only on this computer's count and the theme. Every computer is
                // added to Computers, and GetTableData later drops those whose liability is zero.
                var localLiability = DataBreachLiabilityUtil.ComputeLiability(localSensitiveDataCount, theme);
                totalLiability += localLiability;

                result.Computers.Add(name, localLiability);
            }

            result.TotalLiability = totalLiability;
            result.MissingPatches = totalMissingPatches;
            result.SensitiveDataCount = totalSensitiveData;
            result.ComputersMissingAntiMalware = computerIdsWithoutAntiVirusAndAntiSpyware.Count;

            // Starts at 0, so with no matching issues, or only non-positive scores, the risk score
            // stays 0.
            var maxRiskScore = 0;
            foreach (var idNetwork in issueDetails)
            {
                var issueDetail = idNetwork as NetworkIssueDetail;
                // The negated chain of inequalities is true exactly when IssueType is one of these
                // eight anti-spyware, anti-virus or security patch types, and only those issues
                // compete for the maximum; matching scores of 40 and 75 give 75.
                if (!(issueDetail.IssueType != Issue.NetworkIssueType.AntiSpywareNotInstalled &&
                      issueDetail.IssueType != Issue.NetworkIssueType.AntiSpywareNotEnabled &&
                      issueDetail.IssueType != Issue.NetworkIssueType.AntiSpywareNotUpToDate &&
                      issueDetail.IssueType != Issue.NetworkIssueType.AntiVirusNotInstalled &&
                      issueDetail.IssueType != Issue.NetworkIssueType.AntiVirusNotEnabled &&
                      issueDetail.IssueType != Issue.NetworkIssueType.AntiVirusNotUpToDate &&
                      issueDetail.IssueType != Issue.NetworkIssueType.FewSecurityPatches &&
                      issueDetail.IssueType != Issue.NetworkIssueType.LotsSecurityPatches))
                {
                    if (issueDetail.Score > maxRiskScore)
                        maxRiskScore = issueDetail.Score;
                }
            }
            result.RiskScore = maxRiskScore;

            return result;
        }

        /// <summary>
        /// Large-data path: takes TotalLiability as one overall figure from DataBreachLiabilityUtil
        /// and reads each computer's amount from a dictionary built from the preloaded filename
        /// map. SensitiveDataCount here is the assessment-wide PII count, while SensitiveDataFiles
        /// counts filename entries per computer.
        /// </summary>
        DataBreachData CalculateData(AssessmentData ad, string[] savedServices, Issue.ReportParameterCollection reportParameterCollection, IReportStyle reportStyle, ReportTheme theme, long cardEntriesCount, SortedDictionary<int, SortedDictionary<string, List<string>>> computerIdsAndFilenamesAndPiiTypes)
        {
            var result = new DataBreachData();

            var issueDetails = NetworkIssueUtil.GetIssueDetailsClientRiskHealthPowerpointManagementPlanQuarterlyDataBreach(ad, null, null, savedServices, reportParameterCollection);

            Dictionary<int, List<string>> computersIps = DataBreachLiabilityUtil.GetComputerIps(ad);

            SortedDictionary<string, int> computerIdsAndName = ad.GetSortedComputersDataBreach(true);

            Dictionary<string, int> missingCriticalPatchesSummary = DataBreachLiabilityUtil.GetMissingCriticalPatchesSummaryDictionary(ad);
            List<int> computerIdsWithoutAntiVirusAndAntiSpyware = DataBreachLiabilityUtil.GetComputerIdsWithoutAntiVirusAndAntiSpyware(issueDetails);

            int totalMissingPatches = 0;
            int totalSensitiveData = 0;

            // Counted across the whole assessment with DOB excluded, plus card entries, instead of
            // being summed per computer as in the other overload.
            long piiTotal = ad.GetPiiFilesCountExceptDOB() + cardEntriesCount;
            int totalSensitiveData2 = (int)piiTotal;

            decimal totalLiability = DataBreachLiabilityUtil.GetPotentialLiabilityTotalMonetaryValue(ad, theme);

            long piiFileTotal = 0;
            // Must run first: it fills piiFileTotal through ref, and both partial-liability calls
            // below take that total along with the overall liability.
            SortedDictionary<int, SortedDictionary<string, int>> computerIdsAndSensitiveDataFileScoringDict = DataBreachLiabilityReport2.GetComputerIdsAndSensitiveDataFileScoringDict(ref piiFileTotal, computerIdsAndFilenamesAndPiiTypes);
            SortedDictionary<int, SortedDictionary<string, decimal>> computerIdsAndSensitiveDataFilePartialMoneyLiabilityDict = DataBreachLiabilityReport2.GetComputerIdsAndSensitiveDataFilePartialMoneyLiabilityDict(piiFileTotal, computerIdsAndFilenamesAndPiiTypes, totalLiability);
            SortedDictionary<int, decimal> computerIdsAndComputerPartialMoneyLiabilityDict = DataBreachLiabilityReport2.GetComputerIdsAndComputerPartialMoneyLiabilityDict(piiFileTotal, computerIdsAndFilenamesAndPiiTypes, totalLiability);

            

            foreach (var kp in computerIdsAndName)
            {
                var name = kp.Key;
                var computerId = kp.Value;

                int localMissingPatches = 0;
                if (computersIps.ContainsKey(computerId))
                {
                    foreach (var ip in computersIps[computerId])
                    {
                        if (missingCriticalPatchesSummary.ContainsKey(ip))
                        {
                            localMissingPatches += missingCriticalPatchesSummary[ip];
                        }
                    }
                }
                totalMissingPatches += localMissingPatches;

                SortedDictionary<string, List<string>> computerIdFilenamesAndPiiTypes = new SortedDictionary<string, List<string>>();
                // A computer absent from the preloaded map adds no files; otherwise each filename
                // key counts once, however many types it lists.
                if (computerIdsAndFilenamesAndPiiTypes.ContainsKey(computerId))
                {
                    computerIdFilenamesAndPiiTypes = computerIdsAndFilenamesAndPiiTypes[computerId];
                    var countOfLine = computerIdFilenamesAndPiiTypes.Keys.Count;//1 per row

                    totalSensitiveData += countOfLine;
                }

                // new decimal() is 0, so a computer missing from the partial-liability dictionary
                // still gets an entry with zero liability, which GetTableData leaves out.
                var partialLiability = new decimal();
                if (computerIdsAndComputerPartialMoneyLiabilityDict.ContainsKey(computerId))
                {
                    partialLiability = computerIdsAndComputerPartialMoneyLiabilityDict[computerId];
                }
                result.Computers.Add(name, partialLiability);
            }

            result.TotalLiability = totalLiability;
            result.MissingPatches = totalMissingPatches;
            result.SensitiveDataCount = totalSensitiveData2;
            result.SensitiveDataFiles = totalSensitiveData;
            result.ComputersMissingAntiMalware = computerIdsWithoutAntiVirusAndAntiSpyware.Count;

            // Same rule as the other overload: the highest score among the eight anti-malware and
            // patch issue types, or 0.
            var maxRiskScore = 0;
            foreach (var idNetwork in issueDetails)
            {
                var issueDetail = idNetwork as NetworkIssueDetail;
                if (!(issueDetail.IssueType != Issue.NetworkIssueType.AntiSpywareNotInstalled &&
                      issueDetail.IssueType != Issue.NetworkIssueType.AntiSpywareNotEnabled &&
                      issueDetail.IssueType != Issue.NetworkIssueType.AntiSpywareNotUpToDate &&
                      issueDetail.IssueType != Issue.NetworkIssueType.AntiVirusNotInstalled &&
                      issueDetail.IssueType != Issue.NetworkIssueType.AntiVirusNotEnabled &&
                      issueDetail.IssueType != Issue.NetworkIssueType.AntiVirusNotUpToDate &&
                      issueDetail.IssueType != Issue.NetworkIssueType.FewSecurityPatches &&
                      issueDetail.IssueType != Issue.NetworkIssueType.LotsSecurityPatches))
                {
                    if (issueDetail.Score > maxRiskScore)
                        maxRiskScore = issueDetail.Score;
                }
            }
            result.RiskScore = maxRiskScore;

            return result;
        }
    }
}
