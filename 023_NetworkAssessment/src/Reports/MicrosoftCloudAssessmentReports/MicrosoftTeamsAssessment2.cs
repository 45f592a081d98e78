/*
 * Builds a landscape Word report on Microsoft Teams from collected cloud data. The report has a
 * cover, a table of contents, an overview, a summary table of all teams, and one detail section
 * per team with tables for owners, members, channels, tabs, audit entries and settings.
 * GenerateAssessmentDocumentBytes creates the per-run MicrosoftTeamsAssessmentVariables and calls
 * GenerateAssessmentDocument, which sets the thread culture, lays out the document and hands it to
 * the PageChunkManager. Each heading registers a bookmark in the shared bookmark dictionary. The
 * table of contents builds its hyperlink ids from the same numbered heading text, so the section
 * numbering in both places must stay in step.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    public class MicrosoftTeamsAssessment2
    {
        /// <summary>
        /// Category key passed to every IL8NHelper lookup in this class, so all localized strings
        /// here come from the same namespace.
        /// </summary>
        public const string category = "Microsoft Cloud";

        /// <summary>
        /// Wraps the optional custom template in a fresh variables object and runs the full
        /// generation into a MemoryStream. The bytes returned are whatever
        /// GenerateAssessmentDocument wrote to that stream; errors are logged inside and never
        /// reach the caller.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, CloudData data, List<Survey.Model.Survey> currentSurveys, CustomReportTemplate passedCustomReportTemplate = null)
        {
            MicrosoftTeamsAssessmentVariables microsoftTeamsAssessmentVariables = new MicrosoftTeamsAssessmentVariables();
            microsoftTeamsAssessmentVariables.customReportTemplate = passedCustomReportTemplate;

            // The stream is kept in memory so its contents can be copied out with ToArray once
            // generation finishes.
            MemoryStream m = new MemoryStream();
            GenerateAssessmentDocument(pcm, theme, reportStyle, m, data, currentSurveys, microsoftTeamsAssessmentVariables);

            return m.ToArray();
        }

        /// <summary>
        /// Lays out the whole report in order and saves it through the PageChunkManager. It also
        /// rewrites cross-file bookmarks from the dictionary in microsoftTeamsAssessmentVariables.
        /// Any exception is caught and logged, and the caller's thread culture is restored
        /// afterwards in both cases.
        /// </summary>
        public static void GenerateAssessmentDocument(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, System.IO.Stream outStream, CloudData data, List<Survey.Model.Survey> currentSurveys, MicrosoftTeamsAssessmentVariables microsoftTeamsAssessmentVariables)
        {
            // The caller's culture is saved first so it can be put back after the try/catch, even
            // when generation fails.
            CultureInfo ci = Thread.CurrentThread.CurrentCulture;
            microsoftTeamsAssessmentVariables._reportStyle = reportStyle;

            try
            {
                // An empty or null culture string falls back to en-US, so number and date
                // formatting stays predictable. A culture name that CultureInfo rejects throws
                // here and ends in the catch block.
                if (String.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(data.culture); //set client culture

                // This changes the style object that was passed in, not a copy. It must be set
                // before the page size and headers below are built from it.
                microsoftTeamsAssessmentVariables._reportStyle.IsLandscape = true;

                microsoftTeamsAssessmentVariables._reportStyle.HeaderPadding = 80;

                OfficeWordAPIUtil ou = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs cg = new ChartsAndGraphs(theme);

                Independentsoft.Office.Word.WordDocument doc = new Independentsoft.Office.Word.WordDocument();

                PageMargins margins = OfficeWordAPIUtil.Margins;

                Section section = new Section();
                section.PageMargins = margins;
                // The landscape page size matches the IsLandscape flag set above, so the section
                // and the header layout agree.
                section.PageSize = microsoftTeamsAssessmentVariables._reportStyle.GetLandscapePageSize();

                doc.Body.Section = section;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();

                // The subtitle and the report name share key S279, and the title and the cover
                // name share S2. The same text therefore appears in the header and on the cover.
                string subtitle = IL8NHelper._getstring(category, "S279", "Microsoft Teams Assessment");
                string title = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");
                string reportName = IL8NHelper._getstring(category, "S279", "Microsoft Teams Assessment");
                string coverReportName = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                // The modernized header and footer variant also needs the style and the theme; the
                // classic one only needs the two strings.
                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    microsoftTeamsAssessmentVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, subtitle, title, reportStyle, theme);
                else
                    microsoftTeamsAssessmentVariables._reportStyle.SetHeadersAndFooters(doc, subtitle, title);

                // The cover table reads ReportName in this order: the cover heading first, then
                // the report name.
                microsoftTeamsAssessmentVariables._reportStyle.ReportName = new List<string>() { coverReportName, reportName };
                microsoftTeamsAssessmentVariables._reportStyle.AddCoverTable(doc);

                // Forces the table of contents onto its own page after the cover.
                OfficeWordAPIUtil.AddPageBreak(doc);

                #region get Team data

                Dictionary<string, string > teamIdAndTeamNameDict = new Dictionary<string, string>();
                Dictionary<string, string> teamIdAndDescriptionDict = new Dictionary<string, string>();
                Dictionary<string, string> teamIdAndArchiveRoleDict = new Dictionary<string, string>();
                Dictionary<string, string> teamIdAndWebURLDict = new Dictionary<string, string>();
                Dictionary<string, string> teamTeamIdAndObjectIdDict = new Dictionary<string, string>();
                Dictionary<string, bool> teamTeamIdAndDeletedDict = new Dictionary<string, bool>();

                // Fills the six dictionaries, keyed by team id, in one pass over the data. Later
                // code looks teams up by that id and reads the object id from
                // teamTeamIdAndObjectIdDict.
                MicrosoftCloudReportHelperNA.PopulateTeamsTableData(data, ref teamIdAndTeamNameDict, ref teamIdAndDescriptionDict,
                        ref teamIdAndArchiveRoleDict, ref teamIdAndWebURLDict, ref teamTeamIdAndObjectIdDict, ref teamTeamIdAndDeletedDict);
                #endregion

                List<string> teamTitles = new List<string>();

                // Titles are collected in the dictionary's enumeration order. The detail loop
                // further down enumerates the same unchanged dictionary, so TOC entry n and detail
                // heading n refer to the same team.
                foreach (KeyValuePair<string, string> keyValue in teamIdAndTeamNameDict)
                {
                    var tId = keyValue.Key;
                    var teamName = keyValue.Value;

                    var teamObjectId = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(tId, teamTeamIdAndObjectIdDict);

                    teamTitles.Add(IL8NHelper._getstring(category, "S281", "Team: ") + teamName);
                }

                #region TOC
                TableOfContents(doc, teamTitles);
                #endregion

                // Top-level section counter. Overview is 1 and Teams Summary is 2. Teams Detail is
                // 3 and is not incremented afterwards, so team headings are numbered 3.1, 3.2 and
                // so on.
                int count = 1;

                #region overview
                // Uses the page-break H1 so the overview starts on a new page after the table of
                // contents. Its text must equal the TOC entry, for example "1 - Overview", for the
                // link to resolve.
                AddPageBreakH1(doc, NumDots(count) + IL8NHelper._getstring(category, "S3", "Overview"), microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict, pcm);
                count++;

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S283", "Microsoft Teams is the communication suite that is part of the Microsoft Cloud offering. For most businesses, it has become the default unified communication platform for collaboration. Unlike non-commercial and casual communication platforms, the sensitivity of information being transferred over and residing in Microsoft Teams makes it a critical part of the IT infrastructure that should be managed and maintained."));

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S284", "The empowering nature of Microsoft Teams, where individual users can create new Teams and Channels, leads to organic sprawl that bypasses traditional change control processes. This report is designed to document the current status of the entire Microsoft Teams configuration for the organization and highlight potential risks." ));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                #endregion

                #region Teams summary
                // Plain H1 with no page break, so the summary follows the overview on the same
                // page.
                AddH1(doc, NumDots(count) + IL8NHelper._getstring(category, "S285", "Teams Summary"), microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict, pcm);
                count++;

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S286", "This section provides a listing of all Teams along with their description, web URL, and archiving configuration. The listing should be used both for inventory purposes and periodic reviews of the Teams in the organization. Duplicate Teams and those that are no longer needed should be archived to reduce security risks and control organic sprawl."));

                OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                Table table = MicrosoftCloudReportHelperNA.GetTeamsTableReportModernization(doc, teamIdAndTeamNameDict, teamIdAndDescriptionDict,
                        teamIdAndArchiveRoleDict, teamIdAndWebURLDict, teamTeamIdAndDeletedDict);

                // The helper either inserts the table or prints the localized "not available" text
                // in its place.
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table, IL8NHelper._getstring(category, "S287", "Teams Data is not available."));

                #endregion

                #region Teams Detail and TOC
                // The counter stays at 3 here because the team subheadings below are numbered
                // under it.
                AddPageBreakH1(doc, NumDots(count) + IL8NHelper._getstring(category, "S288", "Teams Detail"), microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict, pcm);

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S289", "The following sections list each Team and its configuration settings. Each Team has one or more Owners who create and manage the Team.  Teams conversations are grouped into Channels, and each Channel has one or more Tabs.  Tabs, beyond the normal chat tab, can be added that contain specific information and in some cases represent integrations to third party applications." ));

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S290", "Settings for Members, Guests, Messaging, as well as Fun elements of Teams are also listed.  A review of settings per Team should be done periodically to ensure they are in line with the organization's communication and IT policies." ));

                // All lookup dictionaries are built once before the loop, so each team only does
                // key lookups instead of rescanning data. Most are keyed by team id; the tab
                // dictionaries are keyed by channel id.
                Dictionary<string, List<MicrosoftCloudTeamOwner>> teamsOwnersByTeamIdDict = MicrosoftCloudReportHelperNA.GetTeamOwnerUserIdsAndTeamOwnersDict(data);
                Dictionary<string, List<MicrosoftCloudTeamMember>> teamsMembersByTeamIdDict = MicrosoftCloudReportHelperNA.GetTeamMembersDict(data);
                Dictionary<string, List<MicrosoftCloudTeamChannel>> teamChannelsByTeamIdDict = MicrosoftCloudReportHelperNA.GetTeamIdAndTeamChannelsListDict(data);
                Dictionary<string, MicrosoftCloudTeamUserIdentityAuditEntry> userIdentityAuditEntryByTeamIdDict = MicrosoftCloudReportHelperNA.GetTeamParentIdsAndTeamUserIdentityAuditEntriesDict(data);
                Dictionary<string, MicrosoftCloudTeamMemberSettings> teamMemberSettingsByTeamIdDict = MicrosoftCloudReportHelperNA.GetTeamIdsAndTeamMemberSettingsDict(data);
                Dictionary<string, MicrosoftCloudTeamGuestSettings> teamGuestSettingsByTeamIdDict = MicrosoftCloudReportHelperNA.GetTeamIdsAndTeamGuestSettingsDict(data);
                Dictionary<string, MicrosoftCloudTeamMessagingSettings> teamMessagingSettingsByTeamIdDict = MicrosoftCloudReportHelperNA.GetTeamIdsAndTeamMessagingSettingsDict(data);
                Dictionary<string, MicrosoftCloudTeamFunSettings> teamFunSettingsByTeamIdDict = MicrosoftCloudReportHelperNA.GetTeamIdsAndTeamFunSettingsDict(data);
                Dictionary<string, List<MicrosoftCloudTeamsTab>> channelsTeamsTabsByChannelIdDict = MicrosoftCloudReportHelperNA.GetChannelIdsTeamsTabDict(data);
                Dictionary<string, string> teamsTabsIdsConfigurationsDict = MicrosoftCloudReportHelperNA.GetTeamsTabsIdsConfigurationsDict(data);
                // Joins channels, tabs and tab configurations into a per-channel list of tab rows.
                // It depends on the dictionaries built on the lines just above.
                Dictionary<string, List<MicrosoftCloudTeamChannelTab>> teamChannelTabsDictByChannelId = MicrosoftCloudReportHelperNA.GetChannelIdsTeamsTabValuesDict(data, teamChannelsByTeamIdDict,
                        teamIdAndTeamNameDict, channelsTeamsTabsByChannelIdDict, teamsTabsIdsConfigurationsDict);


                // Subsection counter for the second number in team headings; it starts at 1 to
                // match secondSubsectionCount and secondCount in TableOfContents.
                int teamCount = 1;

                foreach (KeyValuePair<string, string> keyValue in teamIdAndTeamNameDict)
                {
                    var tId = keyValue.Key;
                    var teamName = keyValue.Value;

                    // Object id for this team, or whatever the helper returns when the id is
                    // missing. It is the key used for the audit-entry lookup further down, which
                    // is not keyed by team id.
                    var teamObjectId = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(tId, teamTeamIdAndObjectIdDict);

                    #endregion

                    #region Team Summary 
                    // The first team heading follows the Teams Detail intro on the same page.
                    // Every later team starts on a new page through the chunk-aware helper. In
                    // both paths the heading text, for example "3.2 - Team: Sales", becomes the
                    // bookmark id.
                    if (teamCount == 1)
                    {
                        OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
                        AddH2Real(doc, NumDots(count, teamCount) + IL8NHelper._getstring(category, "S281", "Team: ") + teamName, microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict, pcm);
                    }
                    else
                    {
                        // doc is passed by ref, so the helper can hand back a different document
                        // object. Every later call in this iteration and in the loop then uses
                        // whatever doc holds at that point.
                        OfficeWordAPIUtil.AddChunkablePageBreakParagraphStyle(ref doc, NumDots(count, teamCount) + IL8NHelper._getstring(category, "S281", "Team: ") + teamName, "Heading 2", pcm, microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict);
                    }
                    teamCount++;


                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S25400", "Owners"));

                    AddEmptyPara(doc);
                    // Owners are looked up by team id; the helper builds the table from
                    // teamsOwnersByTeamIdDict.
                    Table ownerTable = MicrosoftCloudReportHelperNA.GetOwnerTableReportModernization(doc, tId, teamsOwnersByTeamIdDict);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, ownerTable, IL8NHelper._getstring(category, "S292", "Team Owner Data for ") + teamName + IL8NHelper._getstring(category, "S72", " is not available.") );

                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S416", "Team Members"));

                    AddEmptyPara(doc);
                    Table memberTable = MicrosoftCloudReportHelperNA.GetTeamMemberTableReportModernization(doc, tId, teamsMembersByTeamIdDict);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, memberTable, IL8NHelper._getstring(category, "S417", "Team Member Data for ") + teamName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);

                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S294", "Channels"));

                    AddEmptyPara(doc);
                    // Channels for this team come from the dictionary built before the loop. The
                    // tab table below reuses the same dictionary to find this team's channel ids.
                    Table channelTable = MicrosoftCloudReportHelperNA.GetChannelTableReportModernization(doc, teamChannelsByTeamIdDict, tId);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, channelTable, IL8NHelper._getstring(category, "S295", "Team Channel Data for ") + teamName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);

                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S125", "Tabs"));

                    AddEmptyPara(doc);
                    // Tabs are stored per channel, so the helper needs both the per-channel tab
                    // rows and this team's channel list to collect them.
                    Table tabTable = MicrosoftCloudReportHelperNA.GetTabsTableReportModernization(doc, teamChannelTabsDictByChannelId, teamChannelsByTeamIdDict, tId);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, tabTable, IL8NHelper._getstring(category, "S297", "Team Tabs for ") + teamName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);

                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S298", "User Identity Audit Entries"));

                    AddEmptyPara(doc);
                    // Audit entries are keyed by the team's object id rather than tId. The
                    // fallback message that follows is generic and does not name the team.
                    Table userIdentityAuditEntriesTable = MicrosoftCloudReportHelperNA.GetUserIdentityAuditEntriesTableReportModernization(doc, userIdentityAuditEntryByTeamIdDict, teamObjectId);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, userIdentityAuditEntriesTable, IL8NHelper._getstring(category, "S382", "No entries found."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);

                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S300", "Member Settings"));

                    AddEmptyPara(doc);
                    // Each settings table is built from a single settings object per team id,
                    // unlike the list-based tables above.
                    Table teamMemberSettingsTable = MicrosoftCloudReportHelperNA.GetMemberSettingsTable(doc, teamMemberSettingsByTeamIdDict, tId);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, teamMemberSettingsTable, IL8NHelper._getstring(category, "S301", "Team Member Settings for ") + teamName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);

                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S302", "Guest Settings"));

                    AddEmptyPara(doc);
                    Table teamGuestSettingsTable = MicrosoftCloudReportHelperNA.GetGuestSettingsTable(doc, teamGuestSettingsByTeamIdDict, tId);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, teamGuestSettingsTable, IL8NHelper._getstring(category, "S303", "Team Guest Settings for ") + teamName + IL8NHelper._getstring(category, "S72", " is not available."));


                    AddEmptyPara(doc);
                    AddEmptyPara(doc);

                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S304", "Messaging Settings"));

                    AddEmptyPara(doc);
                    Table teamMessagingSettingsTable = MicrosoftCloudReportHelperNA.GetMessagingSettingsTable(doc, teamMessagingSettingsByTeamIdDict, tId);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, teamMessagingSettingsTable, IL8NHelper._getstring(category, "S305", "Team Messaging Settings for ") + teamName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);

                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S306", "Fun Settings"));

                    AddEmptyPara(doc);
                    Table teamFunSettingsTable = MicrosoftCloudReportHelperNA.GetFunSettingsTable(doc, teamFunSettingsByTeamIdDict, tId);

                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, teamFunSettingsTable, IL8NHelper._getstring(category, "S307", "Team Fun Settings for ") + teamName + IL8NHelper._getstring(category, "S72", " is not available."));

                    // Runs after every team so the end of the document, which ends in a table at
                    // this point, is tidied before the next team's heading is appended.
                    OfficeWordAPIUtil.FixEndOfDocTableNewline(doc);
                    OfficeWordAPIUtil.RemoveNewlinesAtEndOfDocx(doc);

                }

                #endregion
                
                // With no teams, the TOC has no team entries and the detail section holds only
                // this note under its intro text.
                if (teamIdAndTeamNameDict.Count == 0)
                {
                    AddEmptyPara(doc);
                    AddParaItalics(doc, IL8NHelper._getstring(category, "S308", "No Teams Detected."));
                }
                // Strips trailing page breaks or blank lines so the final page does not come out
                // empty.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                OfficeApiUtil.CleanDoc(doc);

                // The last chunk is saved first. The bookmark rewrite then uses the dictionary
                // filled by every heading to fix links that point into other chunk files.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict);
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller sees no error and only the
                // culture restore below still runs.
                ReportLogger.Log("Error generating document: " + ex);
            }

            // Restores the culture saved at the start, whether generation succeeded or failed.
            Thread.CurrentThread.CurrentCulture = ci;
        }

        #region misc Methods

        public static Independentsoft.Office.Word.RunContentColor redRunContentColor = new Independentsoft.Office.Word.RunContentColor();
        public static Independentsoft.Office.Word.Underline singleUnderline = new Underline(UnderlinePattern.Single);
        public static Independentsoft.Office.Word.Run periodRun = new Independentsoft.Office.Word.Run(".");
        public static Independentsoft.Office.Word.Run periodRedBoldRun = new Independentsoft.Office.Word.Run(".");

        #endregion

        #region Helper Methods

        /// <summary>
        /// Writes the TOC in one of two layouts, depending on whether report modernization is
        /// enabled. Both number the entries 1 Overview, 2 Teams Summary, 3 Teams Detail and 3.n per
        /// team, matching the numbering used by the headings. Each link id is derived from that
        /// numbered text.
        /// </summary>
        public static void TableOfContents(Independentsoft.Office.Word.WordDocument doc, List<string> teamTitles)
        {
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                int subsectionCount = 1;

                // Overview
                AddBookmarkHyperlinkModernization(doc, IL8NHelper._getstring(category, "S3", "Overview"), subsectionCount);
                subsectionCount++;

                // Teams Summary
                AddBookmarkHyperlinkModernization(doc, IL8NHelper._getstring(category, "S285", "Teams Summary"), subsectionCount);
                subsectionCount++;

                // Each pair holds a bookmark id and the display text for one team, and is rendered
                // as a nested entry under Teams Detail.
                List<KeyValuePair<string, string>> teamsSummarySubsections = new List<KeyValuePair<string, string>>() { };
                int secondSubsectionCount = 1;

                // Each team
                foreach (string teamTitle in teamTitles)
                {
                    // The id comes from the same string the team heading uses. For example,
                    // subsection 3 and team 2 give "3.2 - Team: Sales", which matches the heading
                    // created in the detail loop.
                    teamsSummarySubsections.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(NumDots(subsectionCount, secondSubsectionCount) + teamTitle), NumDots(subsectionCount, secondSubsectionCount) + teamTitle));
                    secondSubsectionCount++;
                }

                // subsectionCount is 3 here, so the Teams Detail link resolves to the "3 - Teams
                // Detail" heading.
                AddBookmarkHyperlinkModernization(doc, IL8NHelper._getstring(category, "S288", "Teams Detail"), subsectionCount, teamsSummarySubsections);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int count = 1;

                // The classic layout puts the number into the hyperlink text itself and passes an
                // empty prefix. Indent 0 marks top-level entries and indent 1 marks team entries.
                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S3", "Overview"), 0);
                count++;
                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S285", "Teams Summary"), 0);
                count++;
                AddBookmarkHyperlink(doc, "", NumDots(count) + IL8NHelper._getstring(category, "S288", "Teams Detail"), 0);

                int secondCount = 1;

                foreach (string teamTitle in teamTitles)
                {
                    AddBookmarkHyperlink(doc, "", NumDots(count, secondCount) + teamTitle, 1);
                    secondCount++;
                }
            }
        }

        /// <summary>
        /// Builds the section prefix used in both headings and link ids. Any argument below zero is
        /// skipped and each remaining one is joined with a dot, then " - " is appended. For
        /// example, NumDots(1) gives "1 - ", NumDots(3, 2) gives "3.2 - ", and NumDots(1, -1, 4)
        /// gives "1.4 - ". A count2 of 0 is kept, giving "3.0 - ".
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            string returnStr = count.ToString() ?? "";

            if (count2 > -1)
            {
                returnStr += "." + count2.ToString();
            }
            if (count3 > -1)
            {
                returnStr += "." + count3.ToString();
            }

            returnStr += " - ";

            return returnStr;
        }

        /// <summary>
        /// Places the bookmark before the heading paragraph so a link lands on the heading. It uses
        /// the same text for both, and that text must match the TOC text exactly.
        /// </summary>
        public static void AddH2Real(Independentsoft.Office.Word.WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);

            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Same as AddH1, but the heading paragraph also carries a page break so the section starts
        /// on a new page.
        /// </summary>
        public static void AddPageBreakH1(Independentsoft.Office.Word.WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);

            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// Comparing this with AddPara and AddParaItalics shows the first two flags select bold and
        /// italics.
        /// </summary>
        public static void AddParaBoldItalics(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, true, false);
        }

        public static void AddH1(Independentsoft.Office.Word.WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);

            OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        public static void AddPara(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }

        public static void AddParaItalics(Independentsoft.Office.Word.WordDocument doc, string text)
        {
            OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);
        }

        public static void AddEmptyPara(Independentsoft.Office.Word.WordDocument doc)
        {
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// The id is computed from the numbered text, for example count 2 gives "2 - Teams
        /// Summary", while the visible link text has no number. The id therefore matches the H1
        /// heading even though the number is not part of the hyperlink text.
        /// </summary>
        public static void AddBookmarkHyperlinkModernization(Independentsoft.Office.Word.WordDocument doc, string hyperlinkText, int count, List<KeyValuePair<string, string>> subsections = null)
        {
            string id = SurveyResults.GetBookmarkId(NumDots(count, -1, -1) + hyperlinkText);

            ReportModernUtil.AddHyperlinkToBookmarkReportModernization(id, hyperlinkText, count, doc, subsections);
        }

        /// <summary>
        /// Unlike the modernized variant, the id comes from hyperlinkText as given, so callers must
        /// include the number in it. nonBMText is extra unlinked text, and the callers here pass it
        /// empty.
        /// </summary>
        public static void AddBookmarkHyperlink(Independentsoft.Office.Word.WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string id = SurveyResults.GetBookmarkId(hyperlinkText);
            OfficeWordAPIUtil.AddHyperlinkToBookmark(id, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// Converts the heading text to an id with SurveyResults.GetBookmarkId, the same conversion
        /// the TOC links use. It also records the bookmark in the dictionary and the chunk manager
        /// when they are provided.
        /// </summary>
        public static void AddBM(Independentsoft.Office.Word.WordDocument doc, string textToConvertForBMid, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc, bookmarkidAndTargetDict, pcm);
        }
        #endregion

        /// <summary>
        /// Per-run state shared by the generation methods. A new instance per report keeps the
        /// bookmark dictionary from carrying entries over between runs.
        /// </summary>
        public class MicrosoftTeamsAssessmentVariables
        {
            public IReportStyle _reportStyle;
            public CustomReportTemplate customReportTemplate = null;

            /// <summary>
            /// Filled by every heading bookmark during generation and read at the end by
            /// OverWriteFirstDocxWithCorrectOtherFileBookmarks.
            /// </summary>
            public Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
        }

    }
}
