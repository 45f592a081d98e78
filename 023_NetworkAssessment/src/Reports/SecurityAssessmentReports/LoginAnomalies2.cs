/*
 * Builds a landscape Word report of anomalous logins and returns it as bytes or writes it to a
 * stream. GenerateDocument sets up the page, cover, headers and footers, then writes a table of
 * contents and the main body. MainSection loads seven ranked anomaly lists and turns each included
 * section into a numbered table through AnomalSection. The contents and the body test the same
 * section IDs in the same order, so their numbers and bookmark names match. The custom template
 * and style travel together in LoginAnomaliesReportVariables, and any exception is only written to
 * the console.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util.CustomReports;
using NetworkDetectiveHelper;

namespace NetworkAssessment.Reports.SecurityAssessmentReports {
    public class LoginAnomalies2 {

        /// <summary>
        /// Wraps GenerateDocument around an in-memory stream and returns its contents. Because
        /// GenerateDocument catches every exception, this method does not throw for a failed build.
        /// If the failure happens before doc.Save, the returned array is empty.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, List<string> filenames, AssessmentData data,  CustomReportTemplate passedCustomReportTemplate = null) {
            MemoryStream outStream = new MemoryStream();

            LoginAnomaliesReportVariables loginAnomaliesReportVariables = new LoginAnomaliesReportVariables(reportStyle,passedCustomReportTemplate);

            GenerateDocument(theme, reportStyle, outStream, data, filenames, loginAnomaliesReportVariables);
            return outStream.ToArray();
        }

        /// <summary>
        /// The style is first stored in the variables bundle and then changed there. Because the
        /// parameter and the field refer to the same object, MainSection later sees the landscape
        /// and padding settings through its reportStyle argument. The build order is cover, page
        /// break, contents, then body. Trailing breaks are trimmed after the contents and again
        /// after the body.
        /// </summary>
        public static void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData data, List<string> filenames,LoginAnomaliesReportVariables loginAnomaliesReportVariables) {
            // The culture is captured here and set back after the try/catch. This puts it back on
            // success and also when an exception was caught.
            CultureInfo oldCI = Thread.CurrentThread.CurrentCulture;

            loginAnomaliesReportVariables._reportStyle = reportStyle;
            loginAnomaliesReportVariables._reportStyle.HeaderPadding = 151;
            // These are set before the header, footer and cover calls below, which read the style.
            loginAnomaliesReportVariables._reportStyle.IsLandscape = true;

            try {
                OfficeWordAPIUtil wordUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartUtil = new ChartsAndGraphs(theme);


                WordDocument doc = new WordDocument();
                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                // The page size is the landscape size, which matches IsLandscape set above.
                section.PageSize = loginAnomaliesReportVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

 

                // This is a two-part name: the category label and the report title. Each part is a
                // localized lookup by key, with the English text given as the default.
                loginAnomaliesReportVariables._reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S1", "Security Assessment"), IL8NHelper._getstring(category, "S2", "Anomalous Login Report") };

                loginAnomaliesReportVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, IL8NHelper._getstring(category, "S2", "Anomalous Login Report"), IL8NHelper._getstring(category, "S3", "SECURITY ASSESSMENT"), reportStyle, theme, "");
                loginAnomaliesReportVariables._reportStyle.AddCoverTable(doc);

                // The break puts the table of contents on its own page after the cover.
                OfficeWordAPIUtil.AddPageBreak(doc);

             
                TableOfContent(doc,loginAnomaliesReportVariables);

                // This trims trailing page breaks or newlines before the body is appended.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                MainSection(doc, filenames, reportStyle, data,loginAnomaliesReportVariables);

                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                // These settings show spelling and grammar marks but mark both checks as already
                // clean.
                doc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
                doc.Settings.HideSpellingErrors = ExtendedBoolean.False;
                doc.Settings.ProofState = new ProofState {
                    GrammaticalCheckingState = ProofStateType.Clean,
                    SpellCheckingState = ProofStateType.Clean
                };
                doc.Save(outStream);
            } catch (Exception e) {
                Console.WriteLine(e);
            }

            Thread.CurrentThread.CurrentCulture = oldCI;
        }

        /// <summary>
        /// Writes one hyperlink per included section. The counter only advances for sections the
        /// template includes, so a link's number equals the number MainSection gives that section.
        /// For example, if "Unusual Login to Computer" is excluded, "Unusual Day of Week Login" is
        /// number 2 in both places. Each bookmark name must match the one MainSection adds, or the
        /// link has no target.
        /// </summary>
        private static void TableOfContent(WordDocument doc,LoginAnomaliesReportVariables loginAnomaliesReportVariables) {
            int counter = 1;
            String lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(loginAnomaliesReportVariables.customReportTemplate);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S27", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Both branches list the same seven sections. The modern branch passes the number as
            // an int to ReportModernUtil. The other branch builds a "N - " prefix string for
            // OfficeWordAPIUtil.
            if (OfficeWordAPIUtil.ReportModernizationEnabled) {
            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate,"Most Suspicious Logins")) {
                // The title comes from the custom template for this section ID, with the localized
                // default supplied as the fallback argument.
                String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Most Suspicious Logins",IL8NHelper._getstring(category, "S11", "Most Suspicious Logins"));

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("MostSuspicious", sectionTitle, counter, doc);

                counter++;
            }

            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Login to Computer")) {
                String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual Login to Computer", IL8NHelper._getstring(category, "S13", "Unusual Login to Computer"));

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UnusualLogin", sectionTitle, counter, doc);

                counter++;
            }

            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Day of Week Login")) {
                String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual Day of Week Login", IL8NHelper._getstring(category, "S24", "Unusual Day of Week Login"));

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UnusualDay", sectionTitle, counter, doc);

                counter++;
            }


            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Time of Day Login")) {
                String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual Time of Day Login", IL8NHelper._getstring(category, "S16", "Unusual Time of Day Login"));

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UnusualTime", sectionTitle, counter, doc);

                counter++;
            }


            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual User Logins to Computer")) {
                String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual User Logins to Computer", IL8NHelper._getstring(category, "S18", "Unusual User Logins to Computer"));

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UnusualUser", sectionTitle, counter, doc);

                counter++;
            }



            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Computer Login by Time of Day")) {
                String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual Computer Login by Time of Day", IL8NHelper._getstring(category, "S20", "Unusual Computer Login by Time of Day"));

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UnusualComputerTime", sectionTitle, counter, doc);

                counter++;
            }

            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Computer Login by Day of Week")) {
                String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual Computer Login by Day of Week", IL8NHelper._getstring(category, "S22", "Unusual Computer Login by Day of Week"));

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("UnusualComputerDay", sectionTitle, counter, doc);

                counter++;
            }
        } else
            {
                if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate,"Most Suspicious Logins")) {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Most Suspicious Logins",IL8NHelper._getstring(category, "S11", "Most Suspicious Logins"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("MostSuspicious", sectionTitle, counter + " - ", doc);

                    counter++;
                }

                if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Login to Computer")) {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual Login to Computer", IL8NHelper._getstring(category, "S13", "Unusual Login to Computer"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("UnusualLogin", sectionTitle, counter + " - ", doc);

                    counter++;
                }

                if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Day of Week Login")) {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual Day of Week Login", IL8NHelper._getstring(category, "S24", "Unusual Day of Week Login"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("UnusualDay", sectionTitle, counter + " - ", doc);

                    counter++;
                }


                if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Time of Day Login")) {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual Time of Day Login", IL8NHelper._getstring(category, "S16", "Unusual Time of Day Login"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("UnusualTime", sectionTitle, counter + " - ", doc);

                    counter++;
                }


                if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual User Logins to Computer")) {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual User Logins to Computer", IL8NHelper._getstring(category, "S18", "Unusual User Logins to Computer"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("UnusualUser", sectionTitle, counter + " - ", doc);

                    counter++;
                }



                if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Computer Login by Time of Day")) {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual Computer Login by Time of Day", IL8NHelper._getstring(category, "S20", "Unusual Computer Login by Time of Day"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("UnusualComputerTime", sectionTitle, counter + " - ", doc);

                    counter++;
                }

                if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Computer Login by Day of Week")) {
                    String sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(loginAnomaliesReportVariables.customReportTemplate,"Unusual Computer Login by Day of Week", IL8NHelper._getstring(category, "S22", "Unusual Computer Login by Day of Week"));

                    OfficeWordAPIUtil.AddHyperlinkToBookmark("UnusualComputerDay", sectionTitle, counter + " - ", doc);

                    counter++;
                }
            }
        }

        /// <summary>
        /// Decides which users are left out of every table. A null user is not skipped. Names
        /// ending in "$" are skipped, and so are names starting with "DWM-" or "UMFD-", compared in
        /// upper case so "dwm-1" also matches. Anything NdHelper.IsSystemUser reports is skipped as
        /// well. Skipped rows never become prevRow and never take a rank.
        /// </summary>
        private static bool shouldSkipLogin(string user) {
            if (user == null) return false;
            if (user.EndsWith("$"))  return true;
            if (user.ToUpper().StartsWith("DWM-")) return true;
            if (user.ToUpper().StartsWith("UMFD-")) {
                return true;
            }
            if (NdHelper.IsSystemUser(user)) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats two rows as equal when Computer, User and LoginTime all match; two nulls count as
        /// equal. AnomalySection only compares against the last printed row, so only back-to-back
        /// repeats are dropped. For example, rows A, A, B, A print as A, B, A.
        /// </summary>
        private static bool duplicateRow(AnomalyRow r1, AnomalyRow r2) {
            if (r1 == null && r2 == null) return true;
            if (r1 == null) return false;
            if (r2 == null) return false;

            return r1.Computer == r2.Computer && r1.User == r2.User && r1.LoginTime == r2.LoginTime;
        }

        /// <summary>
        /// This category key is used for every localized string in this class and is exposed by
        /// GetCategory.
        /// </summary>
        private static string category = "Login Anomalies";
        /// <summary>
        /// Caps the printed rows per table. The rank counter starts at 1 and rises after each
        /// printed row, so after the 25th row it is 26. The check then exceeds the limit and the
        /// loop stops, giving at most 25 rows. The field is public and mutable, so changing it
        /// affects every later table.
        /// </summary>
        public static int MAX_ENTRIES_IN_TOP_TABLE = 25;

        /// <summary>
        /// Fills all seven lists in one call, then emits the included sections in a fixed order.
        /// Each section gets a bookmark, a table and a page break unless it is the last included
        /// one.
        /// </summary>
        private static void MainSection(WordDocument doc, List<string> filenames, IReportStyle reportStyle, AssessmentData data,LoginAnomaliesReportVariables loginAnomaliesReportVariables) {

            // Anomaly rows are read from the given database files. GetTopUnusualLogins fills the
            // seven lists below through ref parameters, one list per section.
            S3dbLoginData anomalyData = new S3dbLoginData(filenames);
            List<AnomalyRow> topLogin_byProb = new List<AnomalyRow>();
            List<AnomalyRow> unusualLogins_byComp = new List<AnomalyRow>();
            List<AnomalyRow> unusualLogins_byDOW = new List<AnomalyRow>();
            List<AnomalyRow> unusualLogins_byTOD = new List<AnomalyRow>();
            List<AnomalyRow> unusualLogins_byUser = new List<AnomalyRow>();
            List<AnomalyRow> unusualLogin_byComp_TimeOfDay = new List<AnomalyRow>();
            List<AnomalyRow> unusualLogin_byComp_DOW = new List<AnomalyRow>();

            // Get Top Unusual Logins list.
            anomalyData.GetTopUnusualLogins(ref topLogin_byProb,
                                             ref unusualLogins_byComp,
                                             ref unusualLogins_byDOW,
                                             ref unusualLogins_byTOD,
                                             ref unusualLogins_byUser,
                                             ref unusualLogin_byComp_TimeOfDay,
                                             ref unusualLogin_byComp_DOW);

            // The last included section gets no page break after it, so the report does not end on
            // a blank page.
            String lastIncludedSectionId = CustomReportHelperNA.GetLastIncludedSectionId(loginAnomaliesReportVariables.customReportTemplate);

            // This counter advances only for included sections, the same way as the counter in
            // TableOfContent, so heading numbers match the contents.
            int secNum = 1;
            // These two strings are shared by all sections. GetSectionTitleAndText overwrites them
            // before each AnomalSection call.
            String customReportTitleText = "";
            String customReportTitle = "";



            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate,"Most Suspicious Logins")) {
                // The bookmark is placed before the section heading, so the contents link lands at
                // the start of the section.
                OfficeWordAPIUtil.AddBookmark("MostSuspicious", doc);

                String sectionTitle = IL8NHelper._getstring(category, "S11", "Most Suspicious Logins");
                String sectionText = IL8NHelper._getstring(category, "S12", "The following table shows most suspicious logins ranked by probability.  This table combines the sub-rankings of suspicious activity by computers and by users based on various criteria.");

                // Fills the shared strings from the custom template for this section ID and the
                // localized title and text supplied here.
                CustomReportHelperNA.GetSectionTitleAndText(loginAnomaliesReportVariables.customReportTemplate,ref customReportTitleText, ref customReportTitle, "Most Suspicious Logins", sectionTitle, sectionText);
                AnomalSection(doc, topLogin_byProb, customReportTitleText, customReportTitle, reportStyle, data, secNum);
                secNum++;

                if (lastIncludedSectionId.Equals("Most Suspicious Logins") == false)
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }
            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Login to Computer")) {
                OfficeWordAPIUtil.AddBookmark("UnusualLogin", doc);

                String sectionTitle = IL8NHelper._getstring(category, "S13", "Unusual Login to Computer");
                String sectionText = IL8NHelper._getstring(category, "S14", "A user typically logs into a particular set of computers.  The following table represent potentially anomalous logins of a user into computers they don't normally log into.  The table is ranked from highest to lowest probability of a suspicious login.");

                CustomReportHelperNA.GetSectionTitleAndText(loginAnomaliesReportVariables.customReportTemplate,ref customReportTitleText, ref customReportTitle, "Unusual Login to Computer", sectionTitle, sectionText);
                AnomalSection(doc, unusualLogins_byComp, customReportTitleText,customReportTitle, reportStyle, data, secNum);
                secNum++;

                if (lastIncludedSectionId.Equals("Unusual Login to Computer") == false)
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }
            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Day of Week Login")) {
                OfficeWordAPIUtil.AddBookmark("UnusualDay", doc);

                String sectionTitle = IL8NHelper._getstring(category, "S24", "Unusual Day of Week Login");
                String sectionText = IL8NHelper._getstring(category, "S15", "Users typically login in a routine pattern on certain days of the week.  Logins outside their regular pattern may be anomalous.  The following table lists suspicious logins ranked from highest to lowest probability.");

                CustomReportHelperNA.GetSectionTitleAndText(loginAnomaliesReportVariables.customReportTemplate,ref customReportTitleText, ref customReportTitle, "Unusual Day of Week Login", sectionTitle, sectionText);
                AnomalSection(doc, unusualLogins_byDOW, customReportTitleText, customReportTitle, reportStyle, data, secNum);
                secNum++;

                if (lastIncludedSectionId.Equals("Unusual Day of Week Login") == false)
                    OfficeWordAPIUtil.AddPageBreak(doc);

            }
            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Time of Day Login")) {
                OfficeWordAPIUtil.AddBookmark("UnusualTime", doc);

                String sectionTitle = IL8NHelper._getstring(category, "S16", "Unusual Time of Day Login");
                String sectionText = IL8NHelper._getstring(category, "S17", "Users typically login in a routine pattern, not only by day of week, but also by time of day.  Logins outside their regular pattern may be anomalous.  The following table lists suspicious logins ranked from highest to lowest probability.");

                CustomReportHelperNA.GetSectionTitleAndText(loginAnomaliesReportVariables.customReportTemplate,ref customReportTitleText, ref customReportTitle, "Unusual Time of Day Login", sectionTitle, sectionText);
                AnomalSection(doc, unusualLogins_byTOD, customReportTitleText, customReportTitle, reportStyle, data, secNum);
                secNum++;

                if (lastIncludedSectionId.Equals("Unusual Time of Day Login") == false)
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }
            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual User Logins to Computer")) {
                OfficeWordAPIUtil.AddBookmark("UnusualUser", doc);

                String sectionTitle = IL8NHelper._getstring(category, "S18", "Unusual User Logins to Computer");
                String sectionText = IL8NHelper._getstring(category, "S19", "Typically, only a certain set of users log into a particular workstation or server.  The following table lists suspicious logins by users outside the norm ranked from highest to lowest probability.");

                CustomReportHelperNA.GetSectionTitleAndText(loginAnomaliesReportVariables.customReportTemplate,ref customReportTitleText, ref customReportTitle, "Unusual User Logins to Computer", sectionTitle, sectionText);
                AnomalSection(doc, unusualLogins_byUser, customReportTitleText, customReportTitle, reportStyle, data, secNum);
                secNum++;

                if (lastIncludedSectionId.Equals("Unusual User Logins to Computer") == false)
                    OfficeWordAPIUtil.AddPageBreak(doc);

            }
            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Computer Login by Time of Day")) {
                OfficeWordAPIUtil.AddBookmark("UnusualComputerTime", doc);

                String sectionTitle = IL8NHelper._getstring(category, "S20", "Unusual Computer Login by Time of Day");
                String sectionText = IL8NHelper._getstring(category, "S21", "Users typically log into computers in a routine pattern, not only by day of week, but also by time of day.  Logins outside their regular pattern may be anomalous.  The following table lists suspicious logins ranked from highest to lowest probability.");

                CustomReportHelperNA.GetSectionTitleAndText(loginAnomaliesReportVariables.customReportTemplate,ref customReportTitleText, ref customReportTitle, "Unusual Computer Login by Time of Day", sectionTitle, sectionText);
                AnomalSection(doc, unusualLogin_byComp_TimeOfDay, customReportTitleText, customReportTitle, reportStyle, data, secNum);
                secNum++;

                if (lastIncludedSectionId.Equals("Unusual Computer Login by Time of Day") == false)
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }
            if (CustomReportHelperNA.IncludeSection(loginAnomaliesReportVariables.customReportTemplate, "Unusual Computer Login by Day of Week")) {
                OfficeWordAPIUtil.AddBookmark("UnusualComputerDay", doc);

                String sectionTitle = IL8NHelper._getstring(category, "S22", "Unusual Computer Login by Day of Week");
                String sectionText = IL8NHelper._getstring(category, "S23", "Login to a computer outside the normal days of the week may signify a suspicious login.  The following table lists suspicious logins by users outside the norm ranked from highest to lowest probability.");

                CustomReportHelperNA.GetSectionTitleAndText(loginAnomaliesReportVariables.customReportTemplate,ref customReportTitleText, ref customReportTitle, "Unusual Computer Login by Day of Week", sectionTitle, sectionText);
                AnomalSection(doc, unusualLogin_byComp_DOW, customReportTitleText, customReportTitle, reportStyle, data, secNum);
                secNum++;

                if (lastIncludedSectionId.Equals("Unusual Computer Login by Day of Week") == false)
                    OfficeWordAPIUtil.AddPageBreak(doc);
            }
        }

        /// <summary>
        /// Writes the heading "num - title", an intro paragraph and a six-column table for one
        /// list. Rows are filtered by shouldSkipLogin, by duplicateRow against the last printed
        /// row, and by a positive Probability. If nothing is printed, a single spanning row says no
        /// anomalies were found. The table is added to the body only after all of its rows are
        /// built.
        /// </summary>
        private static void AnomalSection(WordDocument doc, List<AnomalyRow> rows, string title, string text, IReportStyle reportStyle, AssessmentData data, int num) {
            // Computer details are loaded once per section. GetComputerByName then searches this
            // list for each printed row.
            List<Computer> compList = data.GetAllComputerDetails(AssessmentData.ComputerParts.Base);

            OfficeWordAPIUtil.AddPageBreakH1(doc, num + " - " + title);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Center, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            bool hasAnomalies = false;
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);

            // These are relative column widths: 7+10+15+28+28+12 = 100.
            int[] widths = new[] {7, 10, 15, 28, 28, 12};


            int count = 1;
            String timeZone = reportStyle.TimeZone;
            // If the style's time zone ID is not a system zone, this call throws. The exception
            // ends the section and is caught in GenerateDocument.
            TimeZoneInfo dest = TimeZoneInfo.FindSystemTimeZoneById(timeZone);

            // Only the first space-separated token of the zone's display name goes into the
            // local-time header. For a Windows name like "(UTC-05:00) Eastern Time (US & Canada)",
            // that token is "(UTC-05:00)".
            List<String> timeZoneInformation = dest.DisplayName.Split(' ').ToList();
            // Create Header Row
            Paragraph[] headerRow = new Paragraph[6];
            headerRow[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S6", "Rank"), HorizontalAlignmentType.Center);
            headerRow[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S7", "Computer"), HorizontalAlignmentType.Center);
            headerRow[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "User"), HorizontalAlignmentType.Center);
            headerRow[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Login Time - UTC"), HorizontalAlignmentType.Center);
            headerRow[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "Login Time - Local") + " " + timeZoneInformation[0], HorizontalAlignmentType.Center);
            headerRow[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S10", "Probability"), HorizontalAlignmentType.Left);

            ReportModernUtil.CreateHeaderRowReportModernization(headerRow, widths, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // This holds the last row actually printed. Rows skipped by any filter leave it
            // unchanged.
            AnomalyRow prevRow = null;
            foreach (var row in rows) {
                // The user filter runs before the duplicate check. A skipped row therefore cannot
                // hide or cause a duplicate.
                if (shouldSkipLogin(row.User)) {
                    continue;
                }

                if (duplicateRow(row, prevRow)) {
                    continue;
                }

                // Rows with a probability of zero or less are neither printed nor ranked. They
                // also do not set hasAnomalies.
                if (row.Probability > 0) {
                    hasAnomalies = true;
                    prevRow = row;
                    // The probability is scaled to a percentage and then truncated, not rounded.
                    // For example, 0.8765 becomes 87.65 and prints as 87. Any value below 0.01
                    // prints as 0.
                    float per = row.Probability * 100;
                    // cast away fractional part
                    int fixedper = (int) per;

                    // The computer only matters for whether it is found. ConvertToLocalTime
                    // returns an empty string when it gets null, which leaves the local-time cell
                    // blank.
                    Computer userSystem = data.GetComputerByName(row.Computer, compList);

                    string localTime = ConvertToLocalTime(row.LoginTime, userSystem, reportStyle);

                    string UTCTime = ConvertToUTC(row.LoginTime, reportStyle);



                    // Create Data row
                    Paragraph[] rowData = new Paragraph[6];
                    rowData[0] = OfficeWordAPIUtil.CreateParagraph(count.ToString() ?? "", HorizontalAlignmentType.Center);
                    rowData[1] = OfficeWordAPIUtil.CreateParagraph(row.Computer, HorizontalAlignmentType.Center);
                    rowData[2] = OfficeWordAPIUtil.CreateParagraph(row.User, HorizontalAlignmentType.Center);
                    rowData[3] = OfficeWordAPIUtil.CreateParagraph(UTCTime, HorizontalAlignmentType.Center);
                    rowData[4] = OfficeWordAPIUtil.CreateParagraph(localTime, HorizontalAlignmentType.Center);
                    rowData[5] = OfficeWordAPIUtil.CreateParagraph(fixedper.ToString() ?? "", HorizontalAlignmentType.Left);

                    ReportModernUtil.CreateRowReportModernization(rowData, widths, table, "",1);
                    count++;
                }

                // The cap is checked after every row, including skipped ones. The loop therefore
                // stops as soon as the 25th row is printed.
                if (count > MAX_ENTRIES_IN_TOP_TABLE) {
                    break;
                }
            }

            // With no printed rows, one cell spanning all six columns carries the "No anomalies
            // detected." message, so the table still has a body under its header.
            if (!hasAnomalies) {
                String message = IL8NHelper._getstring(category, "S25", "No anomalies detected.");
                Cell myCell = OfficeWordAPIUtil.CreateCell(message, HorizontalAlignmentType.Center);
                myCell.GridSpan = widths.Length;
                ReportModernUtil.AddRowToTableReportModernization(table, new Row(myCell),0,OfficeWordAPIUtil.ReportModernizationTableType);

            }


            // Text size is applied after all rows exist, so it covers the header, the data rows
            // and the message row.
            OfficeWordAPIUtil.TableTextSize(table);

            doc.Body.Add(table);
        }

        /// <summary>
        /// Reads the login time as UTC and shifts it into the report style's time zone, not a zone
        /// taken from the computer. For example, 14:00 UTC with a UTC-5 zone gives 09:00 outside
        /// daylight saving, followed by the zone abbreviation. A null computer returns an empty
        /// string. An empty time zone returns the input text unchanged.
        /// </summary>
        public static string ConvertToLocalTime(string loginTime, Computer userSystem, IReportStyle reportStyle) {
            string currentTimeZone = "";

            DateTime localTime = new DateTime();

            string dateFormat = reportStyle.DateFormat;
            string timeZone = reportStyle.TimeZone;
            if (userSystem != null) {
                if (timeZone != "") {
                    TimeZoneInfo destinationTimeZone = TimeZoneInfo.FindSystemTimeZoneById(timeZone);
                    // Convert.ToDateTime parses using the current culture and yields a time with
                    // no zone attached. ConvertTime is told its source is UTC, so the value is
                    // shifted from UTC. Text that cannot be parsed throws.
                    localTime = TimeZoneInfo.ConvertTime(Convert.ToDateTime(loginTime), TimeZoneInfo.Utc, destinationTimeZone);


                    // The shifted time goes through its current-culture string form before
                    // GetDateFormattedWithTime produces the final text. The abbreviation is looked
                    // up for this specific local time, so it can differ by season.
                    string currentLocalTime = localTime.ToString();
                    string timeZoneAbbreviation = TimeZoneControl.GetAbbreviation(destinationTimeZone, localTime);
                    currentTimeZone = reportStyle.GetDateFormattedWithTime(currentLocalTime) + " " + timeZoneAbbreviation;
                }
                else {
                return loginTime;
                }


            }
            return currentTimeZone;
        }

        /// <summary>
        /// Does not shift the time. The stored value is parsed, reformatted through the style and
        /// labeled " UTC", which matches ConvertToLocalTime treating the same input as UTC.
        /// </summary>
        public static string ConvertToUTC(string loginTime, IReportStyle reportStyle) {
            DateTime localTime = Convert.ToDateTime(loginTime);
            string currentLocalTime = localTime.ToString();
            return reportStyle.GetDateFormattedWithTime(currentLocalTime) + " UTC";
        }

        public  static string GetCategory() {
            return category;
        }


        /// <summary>
        /// Carries the style and the optional custom template through the build. GenerateDocument
        /// replaces _reportStyle with its own argument before use, and every section and contents
        /// decision reads customReportTemplate.
        /// </summary>
        public class LoginAnomaliesReportVariables {
            public IReportStyle _reportStyle;

            public CustomReportTemplate customReportTemplate = null;



            public LoginAnomaliesReportVariables(IReportStyle _reportStyle, CustomReportTemplate passedCustomReportTemplate) {
                this._reportStyle = _reportStyle;
                this.customReportTemplate = passedCustomReportTemplate;
            }


        }
    }

}
