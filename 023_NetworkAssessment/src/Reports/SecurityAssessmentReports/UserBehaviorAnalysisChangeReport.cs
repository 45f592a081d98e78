/*
 * Builds a Word report that compares users' interactive, remote interactive and network logon
 * counts between two assessment snapshots, newData and oldData. GenerateDocument switches the
 * thread culture, creates the document with its headers and cover page, and then calls
 * MainSection. MainSection writes a table of contents, then one numbered section for each domain
 * or workgroup that has users, then a No Domain section. For each user, AddUserSection collects
 * per-computer logon rows for each logon type from both snapshots. AddUserLogonSection sorts and
 * diffs those rows into added, deleted and changed groups, and AddUserLogonSectionTable renders
 * each group as a table. The PageChunkManager and the rVariables object, which holds the custom
 * template and the bookmark dictionary, are passed through every step.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Data.DTOs;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using static NetworkAssessment.Reports.SecurityAssessmentReports.UserBehaviorAnalysisChangeReport2;
using static NetworkAssessment.Reports.SecurityAssessmentReports.UserBehaviorAnalysisReport;
using static NetworkAssessment.Reports.SecurityAssessmentReports.UserBehaviorAnalysisReport2;

namespace NetworkAssessment.Reports.SecurityAssessmentReports
{
    /// <summary>
    /// Report generator for logon changes between two assessments. It keeps no instance state, so
    /// everything a run needs travels in the parameters, and above all in the shared variables
    /// object.
    /// </summary>
    public class UserBehaviorAnalysisChangeReport
    {
        /// <summary>
        /// Localization category. Every IL8NHelper lookup in this class passes it together with an
        /// "S" key and an English default, so changing it changes which translated strings are
        /// found.
        /// </summary>
        public const string category = "UserBehaviorChanges";
        /// <summary>
        /// Entry point that returns the report as bytes. It creates a fresh variables object from
        /// the style and the optional custom template, so each call starts with its own bookmark
        /// dictionary. It then runs GenerateDocument against an in-memory stream.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle,
           AssessmentData newData, AssessmentData oldData,
            PageChunkManager pcm, CustomReportTemplate passedCustomReportTemplate = null)
        {
            var outStream = new MemoryStream();
            UserBehaviorAnalysisChangeReport2Variables rVariables = new UserBehaviorAnalysisChangeReport2Variables(reportStyle, passedCustomReportTemplate);
            GenerateDocument(theme, reportStyle, outStream, newData, oldData, pcm, rVariables);
            return outStream.ToArray();
        }
        /// <summary>
        /// Builds the whole report. The current thread culture is saved first and restored after
        /// the try/catch. Because the catch handles every exception, the caller's culture is put
        /// back even when generation fails partway through.
        /// </summary>
        public void GenerateDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream,
           AssessmentData newData, AssessmentData oldData, PageChunkManager pcm, UserBehaviorAnalysisChangeReport2Variables rVariables)
        {
            System.Globalization.CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            // The style object is stored in rVariables and then changed in place, so the header
            // padding and the portrait orientation stay set on the caller's reportStyle after this
            // method returns.
            rVariables._reportStyle = reportStyle;
            rVariables._reportStyle.HeaderPadding = 81;
            rVariables._reportStyle.IsLandscape = false;
            try
            {
                // A null or empty culture on the new snapshot falls back to en-US. Otherwise the
                // snapshot's own culture name is used, and it governs how numbers are formatted by
                // the ToString calls in the table cells.
                if (string.IsNullOrEmpty(newData.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(newData.culture);
                OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs charter = new ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();
                // The section takes the shared default margins and the portrait page size, which
                // matches IsLandscape being set to false above.
                PageMargins jsonDataMargins = OfficeWordAPIUtil.Margins;
                Section articleSection = new Section();
                articleSection.PageMargins = jsonDataMargins;
                articleSection.PageSize = rVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = articleSection;
                doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
                // Each of the four texts comes from the custom template under its own key and
                // falls back to a localized default. The header title and the cover title both
                // default to key S2, while the header and cover assessment texts use different
                // keys (S3 and S1).
                string customHeaderTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    rVariables.customReportTemplate, "Header Title",
                    IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S2", "User Behavior Analysis Changes")
                );
                string customHeaderAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    rVariables.customReportTemplate, "Header Assessment Text",
                    IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S3", "SECURITY ASSESSMENT")
                );
                string customCoverTitle = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    rVariables.customReportTemplate, "Cover Page Title",
                    IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S2", "User Behavior Analysis Changes")
                );
                string customCoverAssessmentText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    rVariables.customReportTemplate, "Cover Page Assessment Text",
                    IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S1", "Security Assessment")
                );

                // The report name list holds the cover assessment text first and the cover title
                // second. It is set before the headers, footers and cover table are built.
                rVariables._reportStyle.ReportName = new List<string> { customCoverAssessmentText, customCoverTitle };
                rVariables._reportStyle.SetHeadersAndFooters(doc, customHeaderTitle, customHeaderAssessmentText);
                rVariables._reportStyle.AddCoverTable(doc);
                // A chunkable page break after the cover, so the table of contents in MainSection
                // starts on a new page.
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

                // main data
                MainSection(ref doc, newData, oldData, pcm, rVariables);
                // Saving the chunk and rewriting bookmarks must come after MainSection. Every
                // AddBookmark call during generation adds an entry to
                // rVariables.bookmarkidAndTargetDict, and that filled dictionary is what the first
                // .docx is overwritten with.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(rVariables.bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Writes the "Table of Contents" heading and an empty paragraph, then hands the domain
        /// list and a counter starting at 1 to TableOfContentsNonmodernized. The counter is passed
        /// by ref.
        /// </summary>
        public void TableOfContents(ref WordDocument doc, AssessmentData newData, PageChunkManager pcm,
          UserBehaviorAnalysisChangeReport2Variables rVariables)
        {
            int c = 1;

            List<SqlDomain> domains = newData.GetDomains();

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S4", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            TableOfContentsNonmodernized(ref doc, newData, pcm, rVariables, domains, ref c);
        }

        public void MainSection(ref WordDocument doc, AssessmentData newData, AssessmentData oldData, PageChunkManager pcm,
          UserBehaviorAnalysisChangeReport2Variables reportVariables)
        {
            if (newData == null) return;
            TableOfContents(ref doc, newData, pcm, reportVariables);

            // Retention flags are read separately for each snapshot. Each snapshot's pair of
            // dictionaries goes only into the LoginData objects built from that same snapshot.
            LoginRetentionDataByComputerId newRetentionData = newData.GetLoginRetentionDataByComputerId();
            Dictionary<int, bool> has7DayDataByComputerid = newRetentionData.Has7DayDataByComputerid;
            Dictionary<int, bool> has30DayDataByComputerId = newRetentionData.Has30DayDataByComputerId;

            LoginRetentionDataByComputerId oldRetentionData = oldData.GetLoginRetentionDataByComputerId();
            Dictionary<int, bool> old_has7DayDataByComputerid = oldRetentionData.Has7DayDataByComputerid;
            Dictionary<int, bool> old_has30DayDataByComputerId = oldRetentionData.Has30DayDataByComputerId;

            int j = 1;
            List<SqlDomain> domains = newData.GetDomains();
            // Domain id -1 selects users without a domain. Their count, user list and LoginData
            // pair are prepared before the domain loop but are used only in the No Domain block
            // after it.
            int noDomainUsersCount = AssessmentData.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(newData, -1);
            List<string> noDomainUsers = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(newData, -1, true);

            LoginData newData_No_Domain = new LoginData(newData, -1, has7DayDataByComputerid, has30DayDataByComputerId);
            LoginData oldData_No_Domain = new LoginData(oldData, -1, old_has7DayDataByComputerid, old_has30DayDataByComputerId);
            foreach (SqlDomain domain in domains)
            {
                // usersCount is read separately from the user list. The 5000 threshold further
                // down compares this count, not the length of domainUsers.
                int usersCount = AssessmentData.GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomainCount(newData, domain.id);
                List<string> domainUsers = GetUsernamesWithInteractiveOrRemoteInteractiveLogonEventsForDomain(newData, domain.id, true);
                // A domain with no listed users is skipped before any page break, bookmark or
                // heading is written, and j is not advanced for it.
                if (domainUsers.Count < 1)
                    continue;
                LoginData newData_domain = new LoginData(newData, domain.id, has7DayDataByComputerid, has30DayDataByComputerId);
                LoginData oldData_domain = new LoginData(oldData, domain.id, old_has7DayDataByComputerid, old_has30DayDataByComputerId);
                // Every domain section except the first starts on a new page, so the first one
                // follows the table of contents directly.
                if (j != 1)
                    OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                // The bookmark name is the localized "Domain" text followed by j, for example
                // "Domain2" in English when j is 2. The bookmark goes into the shared dictionary
                // that the chunk manager uses at the end.
                OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S7", "Domain") + (j).ToString(), doc, reportVariables.bookmarkidAndTargetDict, pcm);
                // Workgroups and domains use different template keys and default titles,
                // "Workgroup" (S24) and "Domain" (S7). When the template excludes the matching
                // key, the rest of this domain, including its users, is skipped.
                if (!domain.IsWorkgroup)
                {
                    if (!(CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Domain")))
                        continue;
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        reportVariables.customReportTemplate, "Domain",
                        IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S7", "Domain"));
                    OfficeWordAPIUtil.AddParagraphStyle(doc, (j).ToString() + " - " + sectionTitle + ": " + domain.Name, "Heading 1");
                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        reportVariables.customReportTemplate, "Domain", "");
                    OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, sectionText);
                }
                else
                {
                    if (!(CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Workgroup")))
                        continue;
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        reportVariables.customReportTemplate, "Workgroup",
                        IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S24", "Workgroup"));
                    OfficeWordAPIUtil.AddParagraphStyle(doc, (j).ToString() + " - " + sectionTitle + ": " + domain.Name, "Heading 1");
                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        reportVariables.customReportTemplate, "Workgroup", "");
                    OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, sectionText);
                }
                // At 5000 or more users a note is added that only the most recent users are
                // analyzed, placed after the section's own text.
                if (usersCount >= 5000)
                {
                    OfficeWordAPIUtil.AddEmptyPara(doc);
                    AddParaOnlyTheMostRecentUsersAreAnalyzed(doc);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int sectionTitleNumber = 1;
                // sectionTitleNumber restarts at 1 for each domain and goes up once for each user.
                // AddUserSection uses it both for the "j.m" heading and to decide whether the user
                // needs a leading page break.
                foreach (string domainUser in domainUsers)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    AddUserSection(ref doc, newData_domain, oldData_domain, domain.name, domain.id, domainUser, j, sectionTitleNumber, pcm, reportVariables);
                    sectionTitleNumber += 1;
                }
                // j advances only after a domain's users are written, so it always names the next
                // section number.
                j += 1;
            }

            // The No Domain section comes after all domains and takes the current j. For example,
            // if two domains were written, j is 3 and the heading reads "3 - ...". It is written
            // only when the template includes "No Domain" and there is at least one user without a
            // domain.
            if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "No Domain"))
            {
                if (noDomainUsers.Count > 0)
                {
                    if (j != 1)
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                    OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S7", "Domain") + (j).ToString(), doc, reportVariables.bookmarkidAndTargetDict, pcm);
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                            reportVariables.customReportTemplate, "No Domain",
                            IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S5", "Domain: No Domain")
                            );
                    // The title is passed by ref so SetReplacedOtherSectionTitle can rewrite it
                    // before it goes into the heading. Unlike the domain headings, no domain name
                    // is appended here.
                    SetReplacedOtherSectionTitle(ref sectionTitle);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, (j).ToString() + " - " + sectionTitle, "Heading 1");
                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        reportVariables.customReportTemplate, "No Domain",
                        ""
                    );
                    OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, sectionText);
                    if (noDomainUsersCount >= 5000)
                    {
                        OfficeWordAPIUtil.AddEmptyPara(doc);
                        AddParaOnlyTheMostRecentUsersAreAnalyzed(doc);
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    int sectionTitleNumber = 1;
                    foreach (string domainUser in noDomainUsers)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        // The localized "No Domain" string is passed as the domain name together
                        // with id -1. AddUserSection compares against that same string and drops
                        // the domain prefix from these users' headings.
                        AddUserSection(ref doc, newData_No_Domain, oldData_No_Domain, IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S11", "No Domain"), -1, domainUser, j, sectionTitleNumber, pcm, reportVariables);
                        sectionTitleNumber += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Writes one user's section. The parameter c is the section number and m is the user's
        /// position within it. Logon rows for the interactive, remote interactive and network types
        /// are looked up in both LoginData objects under the same domain id and user name, so the
        /// new and old dictionaries can be compared type by type.
        /// </summary>
        public void AddUserSection(ref WordDocument doc, LoginData newData, LoginData oldData,
            string domainName, int domainId, string userName, int c, int m,
            PageChunkManager pcm, UserBehaviorAnalysisChangeReport2Variables reportVariables)
        {
            SortedDictionary<string, LogonReportRow> newInteractiveData = GetLogonsForUserInDomainByType(newData, domainId, userName, LogonTypes.Interactive);
            SortedDictionary<string, LogonReportRow> newRemoteInteractiveData = GetLogonsForUserInDomainByType(newData, domainId, userName, LogonTypes.Remote);
            SortedDictionary<string, LogonReportRow> newNetworkData = GetLogonsForUserInDomainByType(newData, domainId, userName, LogonTypes.Network);

            SortedDictionary<string, LogonReportRow> oldInteractiveData = GetLogonsForUserInDomainByType(oldData, domainId, userName, LogonTypes.Interactive);
            SortedDictionary<string, LogonReportRow> oldRemoteInteractiveData = GetLogonsForUserInDomainByType(oldData, domainId, userName, LogonTypes.Remote);
            SortedDictionary<string, LogonReportRow> oldNetworkData = GetLogonsForUserInDomainByType(oldData, domainId, userName, LogonTypes.Network);

            // Each user after the first in a section starts on a new page. The first user follows
            // the section heading.
            if (m != 1)
                OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);

            // The bookmark id is the localized "User" text followed by c and m with no separator,
            // for example "User23" in English for section 2, user 3.
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S6", "User") + c.ToString() + m.ToString(), doc, reportVariables.bookmarkidAndTargetDict, pcm);
            if (domainName.Equals(IL8NHelper._getstring(UserBehaviorAnalysisChangeReport.category, "S11", "No Domain")))
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c.ToString() + "." + m.ToString() + " - " + userName, "Heading 2");
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, c.ToString() + "." + m.ToString() + " - " + domainName + "\\" + userName, "Heading 2");
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The interactive block calls AddUserLogonSection even when the new snapshot has no
            // interactive rows. That method then prints "No Changes Detected" if the diff finds
            // nothing.
            if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Interactive Logon"))
            {
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        reportVariables.customReportTemplate, "Interactive Logon",
                        IL8NHelper._getstring(category, "S8", "Interactive Logon (logon at keyboard and screen of system)")
                );
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
                string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    reportVariables.customReportTemplate, "Interactive Logon", "");
                OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, sectionText);
                AddUserLogonSection(ref doc, newInteractiveData, oldInteractiveData, userName, pcm, reportVariables);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                
            }
            if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Remote Logon"))
            {
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        reportVariables.customReportTemplate, "Remote Logon",
                        IL8NHelper._getstring(category, "S9", "Remote Interactive Logon (Terminal Services, Remote Desktop, or Remote Assistance)")
                );
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
                string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    reportVariables.customReportTemplate, "Remote Logon", "");
                OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, sectionText);
                // For the remote and network blocks, emptiness is judged on the new snapshot's
                // rows only. When that is empty, a centered "not found" message replaces the
                // comparison, and the old rows are not looked at.
                if (newRemoteInteractiveData.Count > 0)
                {
                    AddUserLogonSection(ref doc, newRemoteInteractiveData, oldRemoteInteractiveData, userName, pcm, reportVariables);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                else
                {
                    Paragraph noDataFound = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "No remote interactive logons found."), HorizontalAlignmentType.Center, false, true, false);
                    OfficeWordAPIUtil.ChangeParagraphFontSize(noDataFound, 20);
                    doc.Body.Add(noDataFound);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }
            if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Network Logon"))
            {
                string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        reportVariables.customReportTemplate, "Network Logon",
                        IL8NHelper._getstring(category, "S10", "Network (logon for remote access to a system resource, such as a shared folder)")
                );
                OfficeWordAPIUtil.AddParagraphStyle(doc, sectionTitle, "Heading 3");
                string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                    reportVariables.customReportTemplate, "Network Logon", "");
                OfficeWordAPIUtil.AddNewlineSectionTextNewlineIfNotNullEmpty(doc, sectionText);
                if (newNetworkData.Count > 0)
                {
                    AddUserLogonSection(ref doc, newNetworkData, oldNetworkData, userName, pcm, reportVariables);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                else
                {
                    // The network "not found" message gets its spacing before the message, while
                    // the remote one gets two empty paragraphs after it.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    Paragraph noDataFound = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "No network interactive logons found."), HorizontalAlignmentType.Center, false, true, false);
                    OfficeWordAPIUtil.ChangeParagraphFontSize(noDataFound, 20);
                    doc.Body.Add(noDataFound);
                }
            }
        }

        public void AddUserLogonSection(ref WordDocument doc, SortedDictionary<string, LogonReportRow> newComputerDictionary, SortedDictionary<string, LogonReportRow> oldComputerDictionary, string key,
            PageChunkManager pcm, UserBehaviorAnalysisChangeReport2Variables reportVariables)
        {
            int[] columnWidths =
            {
                40, 10, 10, 10, 10, 10, 10
            };
            Table table = OfficeWordAPIUtil.BasicTable();
            Cell[] column = new Cell[4];
            column[0] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Computer"), HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "center");
            column[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Past 24 hours"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);
            column[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Past 7 days"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2]);
            column[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Past 30 days"), HorizontalAlignmentType.Left, true, false, false, columnWidths[3]);

            Row firstHeaderRow = new Row();
            firstHeaderRow.Add(column[0]);
            firstHeaderRow.Add(column[1]);
            firstHeaderRow.Add(column[2]);
            firstHeaderRow.Add(column[3]);
            int cellIndex = 0;
            foreach (Cell cell in firstHeaderRow.Content)
            {
                if (cellIndex == 0 || cellIndex == 1 || cellIndex == 3 || cellIndex == 5)
                    cell.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Start };
                else
                    cell.HorizontallyMergedCell = new HorizontallyMergedCell() { Type = MergeCellType.Continue };
                cellIndex += 1;
            }
            OfficeWordAPIUtil.AddHeaderRowToTable(table, firstHeaderRow);

            // second header row
            Cell[] columnsCells = new Cell[7];
            columnsCells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "center");
            columnsCells[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Success"), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
            columnsCells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failure"), HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);
            columnsCells[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Success"), HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);
            columnsCells[4] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failure"), HorizontalAlignmentType.Left, false, false, false, columnWidths[4]);
            columnsCells[5] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Success"), HorizontalAlignmentType.Left, false, false, false, columnWidths[5]);
            columnsCells[6] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failure"), HorizontalAlignmentType.Left, false, false, false, columnWidths[6]);

            Row secondHeaderRow = new Row();
            secondHeaderRow.Add(columnsCells[0]);
            secondHeaderRow.Add(columnsCells[1]);
            secondHeaderRow.Add(columnsCells[2]);
            secondHeaderRow.Add(columnsCells[3]);
            secondHeaderRow.Add(columnsCells[4]);
            secondHeaderRow.Add(columnsCells[5]);
            secondHeaderRow.Add(columnsCells[6]);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, secondHeaderRow);

            // Both dictionaries are flattened into lists, taking values in the SortedDictionary's
            // key order, and then sorted with the same success-count comparer. The old and new
            // lists are therefore in matching order before they are diffed.
            List<LogonReportRow> newRows = new List<LogonReportRow>();
            foreach (string computerName in newComputerDictionary.Keys)
            {
                LogonReportRow logonRow = newComputerDictionary[computerName];
                newRows.Add(logonRow);
            }

            LogonReportRowComparerBySuccessCount comparer = new LogonReportRowComparerBySuccessCount();
            newRows.Sort(comparer);
            List<LogonReportRow> oldRows = new List<LogonReportRow>();
            foreach (string computerName in oldComputerDictionary.Keys)
            {
                LogonReportRow logonRow = oldComputerDictionary[computerName];
                oldRows.Add(logonRow);
            }
            oldRows.Sort(comparer);
            // The lists are held in object variables so they can be passed by ref to the differ.
            // The loops below read the original newRows and oldRows list objects and pick rows by
            // the DiffStatus left on each row.
            object oldRows_object = oldRows;
            object newRows_object = newRows;
            NetworkAssessmentDiffer.ApplyDifference(ref oldRows_object, ref newRows_object);
            List<LogonReportRow> addedRows = new List<LogonReportRow>();
            List<LogonReportRow> deletedRows = new List<LogonReportRow>();
            List<LogonReportRow> changedRows = new List<LogonReportRow>();
            // Added and changed rows are taken from the new snapshot and deleted rows from the old
            // one. A row with any other status appears in none of the three groups.
            if (newRows != null)
            {
                foreach (LogonReportRow logonReportRow in newRows)
                {
                    if (logonReportRow.DiffStatus == Diffable.DiffStatusOptions.Added)
                    {
                        addedRows.Add(logonReportRow);
                    }
                }
                foreach (LogonReportRow logonReportRow in newRows)
                {
                    if (logonReportRow.DiffStatus == Diffable.DiffStatusOptions.Changed)
                    {
                        changedRows.Add(logonReportRow);
                    }
                }
            }
            if (oldRows != null)
            {
                foreach (LogonReportRow logonReportRow in oldRows)
                {
                    if (logonReportRow.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                    {
                        deletedRows.Add(logonReportRow);
                    }
                }
            }
            // Groups are written in a fixed order: Added, Deleted, Changed. A group appears only
            // when it has rows and the template includes its key, and each gets its own table
            // built by AddUserLogonSectionTable.
            if (addedRows.Count > 0)
            {
                if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Added"))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        reportVariables.customReportTemplate, "Added",
                        IL8NHelper._getstring(category, "S16", "Added")
                    );
                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        reportVariables.customReportTemplate, "Added", "");
                    AddUserLogonSectionTable(ref doc, addedRows, sectionTitle, sectionText, Diffable.DiffStatusOptions.Added, pcm);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }

            if (deletedRows.Count > 0)
            {
                if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Deleted"))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        reportVariables.customReportTemplate, "Deleted",
                        IL8NHelper._getstring(category, "S17", "Deleted")
                    );
                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        reportVariables.customReportTemplate, "Deleted", "");
                    AddUserLogonSectionTable(ref doc, deletedRows, sectionTitle, sectionText, Diffable.DiffStatusOptions.Deleted, pcm);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
            }

            if (changedRows.Count > 0)
            {
                if (CustomReportHelperNA.IncludeSection(reportVariables.customReportTemplate, "Changed"))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    string sectionTitle = CustomReportHelperNA.GetCustomOrOriginalSectionTitle(
                        reportVariables.customReportTemplate, "Changed",
                        IL8NHelper._getstring(category, "S18", "Changed")
                    );
                    string sectionText = CustomReportHelperNA.GetCustomOrOriginalSectionText(
                        reportVariables.customReportTemplate, "Changed", "");
                    AddUserLogonSectionTable(ref doc, changedRows, sectionTitle, sectionText, Diffable.DiffStatusOptions.Changed, pcm);
                }
            }

            // The "No Changes Detected" message depends only on all three groups being empty. If a
            // group has rows but the template excludes it, the user section shows neither that
            // table nor this message.
            if (addedRows.Count == 0 && deletedRows.Count == 0 && changedRows.Count == 0)
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S19", "No Changes Detected"), HorizontalAlignmentType.Center, false, true, false));
            }
        }

        /// <summary>
        /// Writes one table for a single diff group under a Heading 4 title, with optional section
        /// text. For the Changed group, each count cell is built from the current value and its
        /// difference from the previous row. For Added and Deleted, cells show plain counts.
        /// Footnotes explain the markers used for 7-day and 30-day windows that are not available.
        /// </summary>
        public void AddUserLogonSectionTable(ref WordDocument doc, List<LogonReportRow> reportRows, string header, string sectionText, Diffable.DiffStatusOptions diffStatus,
          PageChunkManager pcm)
        {
            OfficeWordAPIUtil.AddParagraphStyle(doc, header, "Heading 4");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddSectionTextAndNewlineIfNotNullEmpty(doc, sectionText);

            // The seven widths add up to 100 (28 + 6 × 12): one computer column and a success and
            // a failure column for each of the three periods.
            int[] columnWidths = { 28, 12, 12, 12, 12, 12, 12 };
            Table table = OfficeWordAPIUtil.BasicTable();
            Cell[] column = new Cell[4];
            column[0] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S12", "Computer"), HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "center");
            column[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S15", "Past 24 hours"), HorizontalAlignmentType.Left, true, false, false, columnWidths[1]);
            column[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S14", "Past 7 days"), HorizontalAlignmentType.Left, true, false, false, columnWidths[2]);
            column[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S13", "Past 30 days"), HorizontalAlignmentType.Left, true, false, false, columnWidths[3]);

            // First header row: Computer starts a vertical merge, and each period heading spans
            // two grid columns. That gives 1 + 2 + 2 + 2 = 7 grid columns, matching the seven
            // cells of the second row.
            column[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            column[1].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            column[2].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            column[3].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Start);
            column[1].GridSpan = 2;
            column[2].GridSpan = 2;
            column[3].GridSpan = 2;

            Row firstHeaderRow = new Row();
            firstHeaderRow.Add(column[0]);
            firstHeaderRow.Add(column[1]);
            firstHeaderRow.Add(column[2]);
            firstHeaderRow.Add(column[3]);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, firstHeaderRow);

            // second header row
            Cell[] columnsCells = new Cell[7];
            columnsCells[0] = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, true, false, false, columnWidths[0], "center");
            columnsCells[1] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Success"), HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
            columnsCells[2] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failure"), HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);
            columnsCells[3] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Success"), HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);
            columnsCells[4] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failure"), HorizontalAlignmentType.Left, false, false, false, columnWidths[4]);
            columnsCells[5] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "Success"), HorizontalAlignmentType.Left, false, false, false, columnWidths[5]);
            columnsCells[6] = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Failure"), HorizontalAlignmentType.Left, false, false, false, columnWidths[6]);

            // The blank first cell of the second row continues the vertical merge, so "Computer"
            // spans both header rows.
            columnsCells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
            RightBorder wBorderRight = new RightBorder();
            wBorderRight.Style = StandardBorderStyle.Single;
            wBorderRight.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 255, 255));
            BottomBorder wBorderBottom = new BottomBorder();
            wBorderBottom.Style = StandardBorderStyle.Single;
            wBorderBottom.Color = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 255, 255));
            Row secondHeaderRow = new Row();
            secondHeaderRow.Add(columnsCells[0]);
            secondHeaderRow.Add(columnsCells[1]);
            secondHeaderRow.Add(columnsCells[2]);
            secondHeaderRow.Add(columnsCells[3]);
            secondHeaderRow.Add(columnsCells[4]);
            secondHeaderRow.Add(columnsCells[5]);
            secondHeaderRow.Add(columnsCells[6]);
            OfficeWordAPIUtil.AddHeaderRowToTable(table, secondHeaderRow);
            // White right borders go on the period headings and on the Failure cells of the first
            // two periods, and white bottom borders go under the period headings. They are set on
            // the same Cell objects that were already added to the rows.
            columnsCells[2].RightBorder = wBorderRight;
            columnsCells[4].RightBorder = wBorderRight;
            column[1].RightBorder = wBorderRight;
            column[2].RightBorder = wBorderRight;
            column[3].RightBorder = wBorderRight;
            column[1].BottomBorder = wBorderBottom;
            column[2].BottomBorder = wBorderBottom;
            column[3].BottomBorder = wBorderBottom;

            //body
            int count = 1;
            LogonReportRowComparerBySuccessCount comparer = new LogonReportRowComparerBySuccessCount();
            // The rows are sorted again with the success-count comparer, so the table order does
            // not depend on the order in which the group lists were filled.
            reportRows.Sort(comparer);

            // These flags turn true when any row lacks a window, and they control whether the
            // footnotes are written once after the table.
            bool HasMissing7Days = false;
            bool HasMissing30Days = false;
            foreach (LogonReportRow logonReportRow in reportRows)
            {
                Row row = new Row();
                Cell[] newCell = { new Cell(), new Cell(), new Cell(), new Cell(), new Cell(), new Cell(), new Cell() };

                if (diffStatus == Diffable.DiffStatusOptions.Changed)
                {
                    // For changed rows the previous value is cast back to a LogonReportRow. Each
                    // difference is new minus old; for example, 5 successful logins now against 3
                    // before gives +2. The 30-day columns use the Overall counts.
                    LogonReportRow oldRow = (LogonReportRow)logonReportRow.GetPreviousValue();
                    int sLogins24HoursChange = logonReportRow.SuccessfulLogins24Hours - oldRow.SuccessfulLogins24Hours;
                    int fLogins24HoursChange = logonReportRow.FailedLogins24Hours - oldRow.FailedLogins24Hours; ;
                    int sLogins7DaysChange = logonReportRow.SuccessfulLogins7Days - oldRow.SuccessfulLogins7Days; ;
                    int fLogins7DaysChange = logonReportRow.FailedLogins7Days - oldRow.FailedLogins7Days; ;
                    int sLogins30DaysChange = logonReportRow.OverallSuccessfulLogins - oldRow.OverallSuccessfulLogins; ;
                    int fLogins30DaysChange = logonReportRow.OverallFailedLogins - oldRow.OverallFailedLogins; ;

                    string computerName = logonReportRow.ComputerName ?? "";
                    // For changed rows, a window counts as available only when both snapshots have
                    // it. " ¶" marks a missing 7-day window and " *" a missing 30-day window, so a
                    // name can end in both, as in "PC01 ¶ *".
                    if (!(logonReportRow.Has7DaysData && oldRow.Has7DaysData))
                    {
                        computerName += " ¶";
                        HasMissing7Days = true;
                    }
                    if (!(logonReportRow.Has30DaysData && oldRow.Has30DaysData))
                    {
                        computerName += " *";
                        HasMissing30Days = true;
                    }
                    newCell[0] = OfficeWordAPIUtil.CreateCell(computerName, HorizontalAlignmentType.Center, false, false, false, columnWidths[0]);
                    // The fourth argument is true for success columns and false for failure
                    // columns. The last argument is the window's availability, which is always
                    // true for the 24-hour columns and the combined old-and-new flags for the
                    // 7-day and 30-day columns.
                    newCell[1] = GetChangeTableCell(logonReportRow.SuccessfulLogins24Hours, sLogins24HoursChange, columnWidths[1], true, true);
                    newCell[2] = GetChangeTableCell(logonReportRow.FailedLogins24Hours, fLogins24HoursChange, columnWidths[2], false, true);
                    newCell[3] = GetChangeTableCell(logonReportRow.SuccessfulLogins7Days, sLogins7DaysChange, columnWidths[3], true, logonReportRow.Has7DaysData && oldRow.Has7DaysData);
                    newCell[4] = GetChangeTableCell(logonReportRow.FailedLogins7Days, fLogins7DaysChange, columnWidths[4], false, logonReportRow.Has7DaysData && oldRow.Has7DaysData);
                    newCell[5] = GetChangeTableCell(logonReportRow.OverallSuccessfulLogins, sLogins30DaysChange, columnWidths[5], true, logonReportRow.Has30DaysData && oldRow.Has30DaysData);
                    newCell[6] = GetChangeTableCell(logonReportRow.OverallFailedLogins, fLogins30DaysChange, columnWidths[6], false, logonReportRow.Has30DaysData && oldRow.Has30DaysData);
                }
                else
                {
                    // Added and deleted rows have a single snapshot, so only that row's flags
                    // decide the markers and the "-" cells.
                    string computerName = logonReportRow.ComputerName ?? "";
                    if (!(logonReportRow.Has7DaysData))
                    {
                        computerName += " ¶";
                        HasMissing7Days = true;
                    }
                    if (!(logonReportRow.Has30DaysData))
                    {
                        computerName += " *";
                        HasMissing30Days = true;
                    }
                    newCell[0] = OfficeWordAPIUtil.CreateCell(computerName, HorizontalAlignmentType.Center, false, false, false, columnWidths[0]);
                    // Plain counts get green text when a success count is above zero and red text
                    // when a failure count is above zero. Zero stays uncolored.
                    if (logonReportRow.SuccessfulLogins24Hours > 0)
                    {
                        newCell[1] = OfficeWordAPIUtil.CreateCell(logonReportRow.SuccessfulLogins24Hours.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);
                        OfficeWordAPIUtil.ColorCellText(newCell[1], "green");
                    }
                    else
                        newCell[1] = OfficeWordAPIUtil.CreateCell(logonReportRow.SuccessfulLogins24Hours.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[1]);

                    if (logonReportRow.FailedLogins24Hours > 0)
                    {
                        newCell[2] = OfficeWordAPIUtil.CreateCell(logonReportRow.FailedLogins24Hours.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);
                        OfficeWordAPIUtil.ColorCellText(newCell[2], "red");
                    }
                    else
                        newCell[2] = OfficeWordAPIUtil.CreateCell(logonReportRow.FailedLogins24Hours.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[2]);
                    
                    // When the row has no 7-day data, both 7-day cells show "-" instead of a
                    // count, whatever the stored value. The 30-day cells below follow the same
                    // rule with Has30DaysData.
                    if (!(logonReportRow.Has7DaysData))
                        newCell[3] = OfficeWordAPIUtil.CreateCell("-", HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);
                    else if (logonReportRow.SuccessfulLogins7Days > 0)
                    {
                        newCell[3] = OfficeWordAPIUtil.CreateCell(logonReportRow.SuccessfulLogins7Days.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);
                        OfficeWordAPIUtil.ColorCellText(newCell[3], "green");
                    }
                    else
                        newCell[3] = OfficeWordAPIUtil.CreateCell(logonReportRow.SuccessfulLogins7Days.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[3]);
                    
                    if (!(logonReportRow.Has7DaysData))
                        newCell[4] = OfficeWordAPIUtil.CreateCell("-", HorizontalAlignmentType.Left, false, false, false, columnWidths[4]);
                    else if (logonReportRow.FailedLogins7Days > 0)
                    {
                        newCell[4] = OfficeWordAPIUtil.CreateCell(logonReportRow.FailedLogins7Days.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[4]);
                        OfficeWordAPIUtil.ColorCellText(newCell[4], "red");
                    }
                    else
                        newCell[4] = OfficeWordAPIUtil.CreateCell(logonReportRow.FailedLogins7Days.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[4]);

                    if (!(logonReportRow.Has30DaysData))
                        newCell[5] = OfficeWordAPIUtil.CreateCell("-", HorizontalAlignmentType.Left, false, false, false, columnWidths[5]);
                    else if (logonReportRow.OverallSuccessfulLogins > 0)
                    {
                        newCell[5] = OfficeWordAPIUtil.CreateCell(logonReportRow.OverallSuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[5]);
                        OfficeWordAPIUtil.ColorCellText(newCell[5], "green");
                    }
                    else
                        newCell[5] = OfficeWordAPIUtil.CreateCell(logonReportRow.OverallSuccessfulLogins.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[5]);
                    
                    if (!(logonReportRow.Has30DaysData))
                        newCell[6] = OfficeWordAPIUtil.CreateCell("-", HorizontalAlignmentType.Left, false, false, false, columnWidths[6]);
                    else if (logonReportRow.OverallFailedLogins > 0)
                    {
                        newCell[6] = OfficeWordAPIUtil.CreateCell(logonReportRow.OverallFailedLogins.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[6]);
                        OfficeWordAPIUtil.ColorCellText(newCell[6], "red");
                    }
                    else
                        newCell[6] = OfficeWordAPIUtil.CreateCell(logonReportRow.OverallFailedLogins.ToString() ?? "", HorizontalAlignmentType.Left, false, false, false, columnWidths[6]);
                    
                }

                // Cells are added in index order 0 to 6, matching the seven columns of the second
                // header row.
                for (int i = 0; i < newCell.Length; i++)
                    row.Add(newCell[i]);
                OfficeWordAPIUtil.AddRowToTable(table, row);
                if (logonReportRow.SuccessfulLogins24Hours > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(newCell[1], "green");
                }
                if (logonReportRow.FailedLogins24Hours > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(newCell[2], "red");
                }
                if (logonReportRow.SuccessfulLogins7Days > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(newCell[3], "green");
                }
                if (logonReportRow.FailedLogins7Days > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(newCell[4], "red");
                }
                if (logonReportRow.OverallSuccessfulLogins > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(newCell[5], "green");
                }
                if (logonReportRow.OverallFailedLogins > 0)
                {
                    OfficeWordAPIUtil.SetCellTextColor(newCell[6], "red");
                }
                count++;
            }

            // The text size is applied once to the whole table, after all body rows exist.
            OfficeWordAPIUtil.TableTextSize(table);
            // The table goes into the document through the chunk manager instead of directly into
            // doc.Body.
            OfficeWordAPIUtil.docBodyAddTableMultiOrSingle(ref doc, pcm, table, 1);

            // Each footnote repeats its table marker ("¶ " or "* ") in front of the localized
            // explanation. It is written once per table when at least one row used that marker.
            if (HasMissing7Days)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("¶ " + IL8NHelper._getstring(category, "S25", "Data for 7 day window is not available due to System Audit Log retention being set to less than 7 days. This is typically due to event log rotation."), HorizontalAlignmentType.Center, false, true, false);
                doc.Body.Add(paragraph);
            }

            if (HasMissing30Days)
            {
                OfficeWordAPIUtil.AddEmptyPara(doc);
                Paragraph paragraph = OfficeWordAPIUtil.CreateParagraph("* " + IL8NHelper._getstring(category, "S26", "Data for 30 day window is not available due to System Audit Log retention being set to less than 30 days. This is typically due to event log rotation."), HorizontalAlignmentType.Center, false, true, false);
                doc.Body.Add(paragraph);
            }
        }
    }
}
