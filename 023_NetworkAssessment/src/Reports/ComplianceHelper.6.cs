/*
 * Builds sections of the Word assessment reports: a major-applications section and a user-controls
 * section. The major-applications section calls a per-OS helper for Windows, Mac and, when Linux
 * tables exist, Linux. Those calls share one by-ref flag that decides whether a "none discovered"
 * sentence closes the section. AddApplicationsTableForOs writes one OS heading and a four-column
 * table whose row count is capped in summary mode. The user-controls builders write the intro
 * text, a restriction bar chart and a legend, and return the URL table. LoadUrlCategories fills
 * the shared urlCategories collection with localized category names chosen by module.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.SecurityAssessmentReports;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Linq;
using System.Collections.Generic;
using NetworkAssessment.Util.CustomReports;
using NetworkAssessment.Reports.NetworkAssessmentReports;

namespace NetworkAssessment.Reports
{
    using Survey = global::NetworkAssessment.Survey.Model.Survey;

    public partial class ComplianceHelper
    {
        #region Major Apps Section
        /// <summary>
        /// Writes the major applications section, choosing its label strings by module. The strings
        /// default to the "Full Detail Report" resource set. NA and GDPR take the domain label from
        /// GetOtherOrNoDomainString, which honours renameNoDomainToOther. CM2 uses its own
        /// "Technical Assessment" strings and ignores that flag. Any other module keeps the
        /// defaults, so its domain label is the plain "No Domain" string.
        /// </summary>
        public static void AddMajorAppsSection(ref WordDocument assessmentDoc, AssessmentData data,
            bool isHipaa, Survey.InFormModule module, PageChunkManager pcm = null, bool forCm2TechnicalAssessmentDocx = false, bool renameNoDomainToOther = false)
        {
            string resxName = "Full Detail Report";
            // Each resource lookup passes a resource set name, a key and a fallback text. Keys are
            // scoped to their set, so the same key can mean different text in different sets.
            string domainOrWorkgroup = IL8N.IL8NHelper._getstring(resxName, "S485", "No Domain");
            string windowsOrOtherOs = IL8N.IL8NHelper._getstring(resxName, "S380", "Windows");
            string noMajorAppsDiscovered = IL8N.IL8NHelper._getstring(resxName, "S381", "No Major Applications were discovered.");
            string domainString = IL8N.IL8NHelper._getstring(resxName, "S7", "Domain");
            string macString = IL8N.IL8NHelper._getstring(resxName, "S490", "Mac OS");
            // The Linux label stays a literal unless Linux data tables exist. This costs nothing,
            // because the Linux pass below only runs under that same condition.
            string linuxString = "Linux OS";
            if (data.HasLinuxDataTables())
            {
                linuxString = IL8N.IL8NHelper._getstring(resxName, "S600", "Linux OS");
            }



            // For NA every string except the domain label repeats the default lookup. Only
            // domainOrWorkgroup actually changes, becoming the "Other"/"No Domain" choice.
            if (module == Survey.InFormModule.NA)
            {
                resxName = "Full Detail Report";
                domainOrWorkgroup = NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherOrNoDomainString(renameNoDomainToOther);
                windowsOrOtherOs = IL8N.IL8NHelper._getstring(resxName, "S380", "Windows");
                noMajorAppsDiscovered = IL8N.IL8NHelper._getstring(resxName, "S381", "No Major Applications were discovered.");
                domainString = IL8N.IL8NHelper._getstring(resxName, "S7", "Domain");
                macString = IL8N.IL8NHelper._getstring(resxName, "S490", "Mac OS");

            }
            else if (module == Survey.InFormModule.GDPR)
            {
                // GDPR reads the same kinds of labels from its own resource set under different
                // keys. Adding a label here means adding a key in that set too.
                resxName = "GDPR Evidence Of Compliance";
                domainOrWorkgroup = NetworkAssessmentReports.NetworkLargeFullDetail2.GetOtherOrNoDomainString(renameNoDomainToOther);
                windowsOrOtherOs = IL8N.IL8NHelper._getstring(resxName, "S269", "Windows");
                noMajorAppsDiscovered = IL8N.IL8NHelper._getstring(resxName, "S270", "No Major Applications were discovered.");
                domainString = IL8N.IL8NHelper._getstring(resxName, "S291", "Domain");
                macString = IL8N.IL8NHelper._getstring(resxName, "S394", "Mac OS");
            }
            else if (module == Survey.InFormModule.CM2)
            {
                // CM2 reads from the "Technical Assessment" set. Its Mac label falls back to
                // "MacOS" without a space, unlike the other modules.
                resxName = "Technical Assessment";
                domainOrWorkgroup = IL8N.IL8NHelper._getstring(resxName, "S342", "No Domain");
                windowsOrOtherOs = IL8N.IL8NHelper._getstring(resxName, "S380", "Windows");
                noMajorAppsDiscovered = IL8N.IL8NHelper._getstring(resxName, "S381", "No Major Applications were discovered.");
                domainString = IL8N.IL8NHelper._getstring(resxName, "S7", "Domain");
                macString = IL8N.IL8NHelper._getstring(resxName, "S621", "MacOS");
            }
            try
            {
                // Starts true and is handed by reference to every per-OS pass. Any pass can clear
                // it, so the fallback sentence appears only when no pass reported applications.
                bool noAppsFound = true;

                // The passes run in a fixed order, Windows then Mac then Linux, and that order is
                // the order they appear in the document. Each pass gets a data method that returns
                // that OS family's major applications per domain.
                AddGenericOsAppsInfoToDocument(ref assessmentDoc, data, isHipaa, module, pcm, domainOrWorkgroup, domainString, windowsOrOtherOs, ref noAppsFound, data.GetWindowsMajorAppsForDomain, forCm2TechnicalAssessmentDocx);
                AddGenericOsAppsInfoToDocument(ref assessmentDoc, data, isHipaa, module, pcm, domainOrWorkgroup, domainString, macString, ref noAppsFound, data.GetMacOsMajorAppsForDomain, forCm2TechnicalAssessmentDocx);
                // Linux is attempted only when the assessment data carries Linux tables. Otherwise
                // the Linux data method is never called.
                if (data.HasLinuxDataTables())
                {
                    AddGenericOsAppsInfoToDocument(ref assessmentDoc, data, isHipaa, module, pcm, domainOrWorkgroup, domainString, linuxString, ref noAppsFound, data.GetLinuxOsMajorAppsForDomain, forCm2TechnicalAssessmentDocx);
                }



                // Written after all passes, so it lands at the end of the section, below any
                // headings the passes may have added.
                if (noAppsFound)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc, noMajorAppsDiscovered, HorizontalAlignmentType.Justify, false, true, false);
                }
                

            }
            catch (Exception e)
            {
                // Any exception is printed to the console and swallowed. Content already added to
                // the document stays, and the caller gets no sign that the section is incomplete.
                Console.WriteLine(e.ToString());
            }
        }



        /// <summary>
        /// Writes a heading "&lt;osType&gt; &lt;Applications&gt;", then a table with the columns
        /// name, version, count and computers, then a summary footnote when data.onlySummary is
        /// set. Only the NA and GDPR modules change the strings; CM2 and the others keep the "Full
        /// Detail Report" defaults. appList is walked in its own enumeration order, so that order
        /// is the row order.
        /// </summary>
        public static void AddApplicationsTableForOs(ref WordDocument assessmentDoc, AssessmentData data, Dictionary<string, Application> appList,
            string osType, bool isHipaa, Survey.InFormModule module, PageChunkManager pcm)
        {
            string resxName = "Full Detail Report";
            string applicationString = IL8N.IL8NHelper._getstring(resxName, "S382", "Applications");
            string appNameString = IL8N.IL8NHelper._getstring(resxName, "S383", "Application Name");
            string versionString = IL8N.IL8NHelper._getstring(resxName, "S346", "Version");
            string computersString = IL8N.IL8NHelper._getstring(resxName, "S22", "Computers");

            // These two strings wrap the truncation count in the footnote written at the end of
            // this method.
            string developmentalCopy = IL8N.IL8NHelper._getstring(resxName, "S385", "additional Application");
            string developmentalCopy2 = IL8N.IL8NHelper._getstring(resxName, "S157", "with Full Report.");

            if (module == Survey.InFormModule.NA)
            {
                resxName = "Full Detail Report";
                applicationString = IL8N.IL8NHelper._getstring(resxName, "S382", "Applications");
                appNameString = IL8N.IL8NHelper._getstring(resxName, "S383", "Application Name");
                versionString = IL8N.IL8NHelper._getstring(resxName, "S346", "Version");
                computersString = IL8N.IL8NHelper._getstring(resxName, "S22", "Computers");

                developmentalCopy = IL8N.IL8NHelper._getstring(resxName, "S385", "additional Application");
                developmentalCopy2 = IL8N.IL8NHelper._getstring(resxName, "S157", "with Full Report.");

            }
            else if (module == Survey.InFormModule.GDPR)
            {
                resxName = "GDPR Evidence Of Compliance";
                applicationString = IL8N.IL8NHelper._getstring(resxName, "S272", "Applications");
                appNameString = IL8N.IL8NHelper._getstring(resxName, "S273", "Application Name");
                versionString = IL8N.IL8NHelper._getstring(resxName, "S274", "Version");
                computersString = IL8N.IL8NHelper._getstring(resxName, "S275", "Computers");

                developmentalCopy = IL8N.IL8NHelper._getstring(resxName, "S276", "additional Application");
                developmentalCopy2 = IL8N.IL8NHelper._getstring(resxName, "S277", "with Full Report.");
            }

            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // Empty paragraphs on both sides set the heading apart from the surrounding text and
            // from the table.
            OfficeWordAPIUtil.AddParagraph(assessmentDoc, osType + " " + applicationString, HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // The basic table is created first and then replaced when report modernization is on.
            // From then on every header, row and styling call must use the matching modern or
            // classic helper.
            Table applicationsTable = OfficeWordAPIUtil.BasicTable();
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                applicationsTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            }

            // Each width set sums to 100 (41+12+17+30 and 45+10+15+30). The modern layout gives
            // more room to the version and count columns.
            int[] columnWidths = null;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                columnWidths = new[] { 41, 12, 17, 30 };
            }
            else
            {
                columnWidths = new int[] { 45, 10, 15, 30 };
            }

            Paragraph[] headerRowArr = new Paragraph[4];
            headerRowArr[0] = OfficeWordAPIUtil.CreateParagraph(appNameString, HorizontalAlignmentType.Justify, true, false, false);
            headerRowArr[1] = OfficeWordAPIUtil.CreateParagraph(versionString, HorizontalAlignmentType.Justify, true, false, false);
            // The third header is the computers label prefixed with "# ", which marks it as the
            // count column. The fourth header holds the computer names.
            headerRowArr[2] = OfficeWordAPIUtil.CreateParagraph("# " + computersString, HorizontalAlignmentType.Center, true, false, false);
            headerRowArr[3] = OfficeWordAPIUtil.CreateParagraph(computersString, HorizontalAlignmentType.Center, true, false, false);

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.CreateHeaderRowReportModernization(headerRowArr, columnWidths, "center", applicationsTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            }
            else
            {
                OfficeWordAPIUtil.CreateHeaderRow(headerRowArr, columnWidths, "center", applicationsTable);
            }
            //Loop through application rows until
            //limit is reached or end of rows
            //if there are no results, show at least one row.
            int row = 1;

            // GetMaxRows gets both the summary flag and the list size. The value it returns is
            // both the row cap in the loop and the figure subtracted for the footnote.
            int maxRows = GetMaxRows(data.onlySummary, appList.Count);
            // With no applications, CheckForEmptyTable is handed the table and it is added to the
            // document right away. The loop below then does nothing.
            if (appList.Count == 0) // no data to show
            {
                CheckForEmptyTable(applicationsTable, module);
                OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, applicationsTable, 1);
            }

            int i = 0;
            // row starts at 1, so the test row <= maxRows admits exactly maxRows rows; for
            // example, maxRows 10 writes rows 1 to 10. Entries past the cap are skipped, but the
            // loop still walks the whole list.
            foreach (KeyValuePair<string, Application> ar in appList)
            {
                if (row <= maxRows)
                {
                    Application a = ar.Value;
                    Paragraph[] rowArr = new Paragraph[4];
                    rowArr[0] = OfficeWordAPIUtil.CreateParagraph(a.Name, HorizontalAlignmentType.Justify, false, false, false);
                    rowArr[1] = OfficeWordAPIUtil.CreateParagraph(a.Version, HorizontalAlignmentType.Justify, false, false, false);
                    // The count column shows the application's count field, not the length of its
                    // computer list.
                    rowArr[2] = OfficeWordAPIUtil.CreateParagraph(a.count.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                    rowArr[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justify, false, false, false);
                    Run newRun = OfficeWordAPIUtil.CreateRun("", false, false, false);
                    // The computer names are joined with ", ". The join lists every entry in
                    // computerList; the count check below only decides the trailing marker and
                    // styling.
                    string computerl = string.Join(", ", a.computerList.ToArray());
                    // When the count is above 3, ", ..." is appended and the run is created with
                    // its first flag set, as the header paragraphs are. For example, count 5 with
                    // list A, B, C gives "A, B, C, ...". A count of exactly 3 takes the plain
                    // branch.
                    if (a.count > 3)
                    {
                        computerl += ", ...";
                        newRun = OfficeWordAPIUtil.CreateRun(computerl, true, false, false);
                        newRun.HighlightColor = HighlightColor.Black;
                        newRun.HighlightColor = HighlightColor.White;
                        rowArr[3].Add(newRun);
                    }
                    else
                    {
                        newRun = OfficeWordAPIUtil.CreateRun(computerl, false, false, false);
                        rowArr[3].Add(newRun);
                    }

                    // Rows must be added through the same modern or classic path as the header, so
                    // that they line up with the table type picked above.
                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        ReportModernUtil.CreateRowReportModernization(rowArr, columnWidths, applicationsTable, "", 1);
                    }
                    else
                    {
                        OfficeWordAPIUtil.CreateRow(rowArr, columnWidths, applicationsTable, 1);
                    }

                    row++;
                    i++;
                }
            }

            // now the application rows are
            // made, footnote if there's more to the list not included in the report

            OfficeWordAPIUtil.TableTextSize(applicationsTable);
            // The table is added through the page-chunk manager, which may be null when this
            // method is called from AddMajorAppsSection with no manager.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref assessmentDoc, pcm, applicationsTable, 1);
            // In summary mode the footnote reports appList.Count minus maxRows. For example, 12
            // applications with maxRows 10 yields "2 additional Application" plus the HasS suffix
            // and "with Full Report.".
            if (data.onlySummary)
            {
                int numTruncated = (appList.Count - maxRows);
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, numTruncated.ToString() + " " + developmentalCopy + HasS(numTruncated, module) + " " + developmentalCopy2, HorizontalAlignmentType.Justify, false, true, false);

            }
        }

        #endregion

        #region User Controls

        /// <summary>
        /// Writes the classic user-controls section: the intro text, a bar chart of unrestricted
        /// site-category percentages, a legend sentence, then the table of URLs that connected.
        /// That table is returned to the caller. The intro, chart and legend strings are all read
        /// from the "InternalVulnerabilitiesDetail" set.
        /// </summary>
        public static Table AddUserControlsSection(WordDocument assessmentDoc, SecurityAssessment securityAssessment, NetworkAssessment.style.IReportStyle _reportStyle, Survey.InFormModule module, OutBoundSecurityReport.OutBoundSecurityReportVariables outBoundSecurityReportVariables)
        {
            string resxName = "InternalVulnerabilitiesDetail";
            string paragraph1 = IL8N.IL8NHelper._getstring(resxName, "S39", "An analysis of user controls indicates if content-filtering and access filtering has been implemented to prevent users from accessing potentially harmful websites and other Internet resources.");
            string paragraph2 = IL8N.IL8NHelper._getstring(resxName, "S40", "The following site categories were found to be accessible from various end-points");
            string testedSitesUnrestricted = IL8N.IL8NHelper._getstring(resxName, "S53", "Tested Sites Unrestricted");

            if (module == Survey.InFormModule.SA)
            {
                resxName = "InternalVulnerabilitiesDetail";
            }
            else if (module == Survey.InFormModule.GDPR)
            {
                resxName = "GDPR Evidence Of Compliance";
            }
            else if (module == Survey.InFormModule.PCI)
            {
                resxName = "Section1_3_5";
            }
            // The two intro sentences are joined by a blank line and end with a colon. The result
            // is only the default: GetCustomOrOriginalSectionText can replace it with the "User
            // Controls" text from a custom report template.
            string nonCachedParagraph = paragraph1 + System.Environment.NewLine + System.Environment.NewLine + paragraph2 + ":";
            string allParagraph = CustomReportHelperNA.GetCustomOrOriginalSectionText(outBoundSecurityReportVariables.customReportTemplate, "User Controls", nonCachedParagraph);
            // The preserve-newlines variant keeps the blank line between the sentences, and any
            // line breaks in custom template text.
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, allParagraph, HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            // The per-category percentages are passed through Translations together with the
            // module, and only that result feeds the chart.
            SortedDictionary<string, double> restrictions = securityAssessment.GetSiteCategoryRestrictionPcts();
            SortedDictionary<string, double> adjustedRestrictions = new SortedDictionary<string, double>();
            adjustedRestrictions = Translations(restrictions, module);

            //BAR CHART
            if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
            {
                // The chart is built by the style's chart quality. Legacy uses BarChartPercent at
                // its natural size. Standard2D and Transparent3D use BarChartPercentBigger, which
                // differ only in its boolean argument. A quality outside these three adds no
                // chart, and each bitmap is disposed right after its paragraph is added.
                var bitmap = ChartsAndGraphs.BarChartPercent(adjustedRestrictions, "% " + testedSitesUnrestricted, "", new ChartSettings(_reportStyle.GetAlphaValue()));
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
            {
                var bitmap = ChartsAndGraphs.BarChartPercentBigger(adjustedRestrictions, "% " + testedSitesUnrestricted, "", false, new ChartSettings(_reportStyle.GetAlphaValue()));
                // The image is placed 640 wide and a third of the bitmap's height tall, using
                // integer division; for example, a 900-pixel bitmap is placed 300 high.
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, 640, (int)(bitmap.Height / 3), HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
            {
                var bitmap = ChartsAndGraphs.BarChartPercentBigger(adjustedRestrictions, "% " + testedSitesUnrestricted, "", true, new ChartSettings(_reportStyle.GetAlphaValue()));
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, 640, (int)(bitmap.Height / 3), HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            // Three URL lists are fetched, but only the list of URLs that connected goes into the
            // table.
            List<Url> urlsTestedThatConnected = securityAssessment.GetAllUrlsTestedThatConnected();
            List<Url> urlsTestedThatConnectedSolid = securityAssessment.GetAllUrlsTested(true);
            List<Url> urlsTestedThatDidNotConnect = securityAssessment.GetAllUrlsTested(false);

            var paragraph = new Paragraph();

            // The legend is built from three separate runs, so that only the middle word can take
            // the Stop colour while the text around it stays plain.
            var temp5 = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring("InternalVulnerabilitiesDetail", "S70", "Access attempts in "));
            var temp6 = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring("InternalVulnerabilitiesDetail", "S71", "red"));
            temp6.Color = new RunContentColor(OfficeWordAPIUtil.Stop);
            var temp7 = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring("InternalVulnerabilitiesDetail", "S72", " were able to access potentially harmful sites. Other entries attempted to but were unable to connect."));

            paragraph.Add(temp5);
            paragraph.Add(temp6);
            paragraph.Add(temp7);


            assessmentDoc.Body.Add(paragraph);
            OfficeWordAPIUtil.AddEmptyPara(assessmentDoc);
            // The URL table returned by AddUrlTable is passed back so the caller can keep using
            // it.
            Table urlTable = AddUrlTable(assessmentDoc, securityAssessment, urlsTestedThatConnected, module);
            return urlTable;
        }

        /// <summary>
        /// Same flow as AddUserControlsSection, but for the modernized report. It takes the
        /// variables of OutBoundSecurityReport2, passes a shared
        /// ExtraChartSettingsReportModernization to every chart call, and builds its table with
        /// AddUrlTableReportModernization. A change to either method's text or chart logic usually
        /// needs to be made in both.
        /// </summary>
        public static Table AddUserControlsSectionReportModernization(WordDocument assessmentDoc, SecurityAssessment securityAssessment, NetworkAssessment.style.IReportStyle _reportStyle, Survey.InFormModule module, OutBoundSecurityReport2.OutBoundSecurityReport2Variables outBoundSecurityReportVariables)
        {
            string resxName = "InternalVulnerabilitiesDetail";
            string paragraph1 = IL8N.IL8NHelper._getstring(resxName, "S39", "An analysis of user controls indicates if content-filtering and access filtering has been implemented to prevent users from accessing potentially harmful websites and other Internet resources.");
            string paragraph2 = IL8N.IL8NHelper._getstring(resxName, "S40", "The following site categories were found to be accessible from various end-points");
            string testedSitesUnrestricted = IL8N.IL8NHelper._getstring(resxName, "S53", "Tested Sites Unrestricted");

            if (module == Survey.InFormModule.SA)
            {
                resxName = "InternalVulnerabilitiesDetail";
            }
            else if (module == Survey.InFormModule.GDPR)
            {
                resxName = "GDPR Evidence Of Compliance";
            }
            else if (module == Survey.InFormModule.PCI)
            {
                resxName = "Section1_3_5";
            }
            string nonCachedParagraph = paragraph1 + System.Environment.NewLine + System.Environment.NewLine + paragraph2 + ":";
            // The custom template comes from the second report's variables. A template there
            // overrides the intro just as it does for the classic section.
            string allParagraph = CustomReportHelperNA.GetCustomOrOriginalSectionText(outBoundSecurityReportVariables.customReportTemplate, "User Controls", nonCachedParagraph);
            OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, allParagraph, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            SortedDictionary<string, double> restrictions = securityAssessment.GetSiteCategoryRestrictionPcts();
            SortedDictionary<string, double> adjustedRestrictions = new SortedDictionary<string, double>();
            adjustedRestrictions = Translations(restrictions, module);

            //BAR CHART
            ExtraChartSettingsReportModernization extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, true, true, -1);
            // The extra settings object is created once before the branches and reused by
            // whichever chart branch runs. Legacy also receives it, unlike in the classic method.
            if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Legacy)
            {
                var bitmap = ChartsAndGraphs.BarChartPercent(adjustedRestrictions, "% " + testedSitesUnrestricted, "", new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Standard2D)
            {
                var bitmap = ChartsAndGraphs.BarChartPercentBigger(adjustedRestrictions, "% " + testedSitesUnrestricted, "", false, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                // The placement is the same as in the classic method: 640 wide and a third of the
                // bitmap height.
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, 640, (int)(bitmap.Height / 3), Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == NetworkAssessment.style.IReportStyle.ChartQuality.Transparent3D)
            {
                var bitmap = ChartsAndGraphs.BarChartPercentBigger(adjustedRestrictions, "% " + testedSitesUnrestricted, "", true, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                assessmentDoc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(bitmap, 640, (int)(bitmap.Height / 3), Independentsoft.Office.Word.HorizontalAlignmentType.Center));
                bitmap.Dispose();
            }
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc, 1);

            List<Url> urlsTestedThatConnected = securityAssessment.GetAllUrlsTestedThatConnected();
            List<Url> urlsTestedThatConnectedSolid = securityAssessment.GetAllUrlsTested(true);
            List<Url> urlsTestedThatDidNotConnect = securityAssessment.GetAllUrlsTested(false);

            var paragraph = new Paragraph();

            var temp5 = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring("InternalVulnerabilitiesDetail", "S70", "Access attempts in "));
            var temp6 = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring("InternalVulnerabilitiesDetail", "S71", "red"));
            temp6.Color = new RunContentColor(OfficeWordAPIUtil.Stop);
            var temp7 = new Independentsoft.Office.Word.Run(IL8N.IL8NHelper._getstring("InternalVulnerabilitiesDetail", "S72", " were able to access potentially harmful sites. Other entries attempted to but were unable to connect."));

            paragraph.Add(temp5);
            paragraph.Add(temp6);
            paragraph.Add(temp7);


            assessmentDoc.Body.Add(paragraph);
            OfficeWordAPIUtil.AddEmptyPara(assessmentDoc);
            // This table comes from the modernization helper but uses the same list of URLs that
            // connected.
            Table urlTable = AddUrlTableReportModernization(assessmentDoc, securityAssessment, urlsTestedThatConnected, module);
            return urlTable;
        }

        /// <summary>
        /// Chooses localized names for six site categories by module, then adds each to the shared
        /// urlCategories collection under a two-letter code. SA repeats the default set. GDPR and
        /// PCI read their own sets, and any other module keeps the "InternalVulnerabilitiesDetail"
        /// defaults.
        /// </summary>
        public static void LoadUrlCategories(Survey.InFormModule module)
        {
            string resxName = "InternalVulnerabilitiesDetail";
            string entertainmentString = IL8N.IL8NHelper._getstring(resxName, "S63", "Entertainment");
            string pornographyString = IL8N.IL8NHelper._getstring(resxName, "S64", "Pornography");
            string sharewareString = IL8N.IL8NHelper._getstring(resxName, "S65", "Shareware");
            string socialMediaString = IL8N.IL8NHelper._getstring(resxName, "S66", "Social Media");
            string warezString = IL8N.IL8NHelper._getstring(resxName, "S67", "Warez");
            string webMailString = IL8N.IL8NHelper._getstring(resxName, "S68", "Web Mail");

            if (module == Survey.InFormModule.SA)
            {
                resxName = "InternalVulnerabilitiesDetail";
                entertainmentString = IL8N.IL8NHelper._getstring(resxName, "S63", "Entertainment");
                pornographyString = IL8N.IL8NHelper._getstring(resxName, "S64", "Pornography");
                sharewareString = IL8N.IL8NHelper._getstring(resxName, "S65", "Shareware");
                socialMediaString = IL8N.IL8NHelper._getstring(resxName, "S66", "Social Media");
                warezString = IL8N.IL8NHelper._getstring(resxName, "S67", "Warez");
                webMailString = IL8N.IL8NHelper._getstring(resxName, "S68", "Web Mail");
            }
            else if (module == Survey.InFormModule.GDPR)
            {
                resxName = "GDPR Evidence Of Compliance";
                entertainmentString = IL8N.IL8NHelper._getstring(resxName, "S278", "Entertainment");
                pornographyString = IL8N.IL8NHelper._getstring(resxName, "S279", "Pornography");
                sharewareString = IL8N.IL8NHelper._getstring(resxName, "S280", "Shareware");
                socialMediaString = IL8N.IL8NHelper._getstring(resxName, "S281", "Social Media");
                warezString = IL8N.IL8NHelper._getstring(resxName, "S282", "Warez");
                webMailString = IL8N.IL8NHelper._getstring(resxName, "S283", "Web Mail");
            }
            else if (module == Survey.InFormModule.PCI)
            {
                // PCI reads keys S18 to S23 from "Section1_3_5". S22 here is Warez, while in "Full
                // Detail Report" S22 is the Computers label, because keys only have meaning within
                // their own set.
                resxName = "Section1_3_5";
                entertainmentString = IL8N.IL8NHelper._getstring(resxName, "S18", "Entertainment");
                pornographyString = IL8N.IL8NHelper._getstring(resxName, "S19", "Pornography");
                sharewareString = IL8N.IL8NHelper._getstring(resxName, "S20", "Shareware");
                socialMediaString = IL8N.IL8NHelper._getstring(resxName, "S21", "Social Media");
                warezString = IL8N.IL8NHelper._getstring(resxName, "S22", "Warez");
                webMailString = IL8N.IL8NHelper._getstring(resxName, "S23", "Web Mail");
            }

            // The two-letter codes are the keys other code must use to look up a category name.
            // The values are whatever localized strings were picked above.
            urlCategories.Add("EN", entertainmentString);
            urlCategories.Add("PN", pornographyString);
            urlCategories.Add("SW", sharewareString);
            urlCategories.Add("SM", socialMediaString);
            urlCategories.Add("WZ", warezString);
            urlCategories.Add("WM", webMailString);
        }
        #endregion
    }
}
