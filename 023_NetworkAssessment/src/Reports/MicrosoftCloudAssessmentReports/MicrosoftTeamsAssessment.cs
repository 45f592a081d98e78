/*
 * Builds a landscape Word report on an organization's Microsoft Teams setup from collected cloud
 * data and hands the document to a PageChunkManager. GenerateAssessmentDocument sets the thread
 * culture, adds headers, a cover page and a table of contents, then writes an overview, a summary
 * table of all teams and one detail section per team, with tables built by
 * MicrosoftCloudReportHelperNA. Headings carry bookmarks whose ids come from their full numbered
 * text, and TableOfContents builds hyperlinks from the same numbered strings, so both sides must
 * produce identical text. The many small Add* helpers wrap OfficeWordAPIUtil paragraph, style and
 * bookmark calls. Per-call state lives in a MicrosoftTeamsAssessmentVariables instance, while a
 * few formatting objects are static and shared.
 */
using System;
using System.IO;
using System.Collections.Generic;
using NetworkAssessment.Util;
using NetworkAssessment.style;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using System.Drawing;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;

using System.Linq;
using LumenWorks.Framework.IO.Csv;
using Newtonsoft.Json;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports
{
    /// <summary>
    /// Every method is static and takes the WordDocument to append to, so content lands at the end
    /// of doc.Body in the order the calls are made.
    /// </summary>
    public class MicrosoftTeamsAssessment
    {
        /// <summary>
        /// RedBoldOn assigns this one instance to every run it is given, so changing it would
        /// affect all of those runs.
        /// </summary>
        public static Independentsoft.Office.Word.RunContentColor redRunContentColor = new Independentsoft.Office.Word.RunContentColor();

        /// <summary>
        /// UnderlineOn assigns this single-pattern underline to each run it is given; one instance
        /// is shared across all calls.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlinePattern.Single);

        public static Independentsoft.Office.Word.Run periodRun = new Independentsoft.Office.Word.Run(".");

        public static Independentsoft.Office.Word.Run periodRedBoldRun = new Independentsoft.Office.Word.Run(".");

        /// <summary>
        /// Resource category passed to every IL8NHelper._getstring lookup in this class; each
        /// lookup pairs it with a string key and an English fallback text.
        /// </summary>
        public const string category = "Microsoft Cloud";

        /// <summary>
        /// Holds state for one report generation: the style in use, an optional custom template,
        /// and the bookmark map that numbered headings fill in. GenerateAssessmentDocumentBytes
        /// creates a fresh instance per call, so separate runs don't share bookmarks.
        /// </summary>
        public class MicrosoftTeamsAssessmentVariables
        {
            /// <summary>
            /// Set from the reportStyle argument at the start of GenerateAssessmentDocument; the
            /// generator then changes IsLandscape, HeaderPadding and ReportName on this same
            /// object, so the caller's style object sees those changes.
            /// </summary>
            public IReportStyle _reportStyle;

            /// <summary>
            /// Copied from the optional parameter of GenerateAssessmentDocumentBytes and stays null
            /// when none is passed.
            /// </summary>
            public NetworkAssessment.Util.CustomReports.CustomReportTemplate customReportTemplate = null;

            /// <summary>
            /// Filled through AddBM by the heading helpers that receive it, then passed to
            /// pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks after the last chunk is saved.
            /// </summary>
            public Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
        }

        /// <summary>
        /// Wraps the optional template in a new variables object, runs GenerateAssessmentDocument
        /// against an in-memory stream and returns that stream's contents. The document itself goes
        /// to pcm.SaveChunk inside the generator, and errors there are logged rather than thrown,
        /// so this method returns normally even when generation fails.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, NetworkAssessment.SQLite.Data.CloudData data, List<Survey.Model.Survey> currentSurveys, NetworkAssessment.Util.CustomReports.CustomReportTemplate passedCustomReportTemplate = null)
        {
            var microsoftTeamsAssessmentVariables = new MicrosoftTeamsAssessmentVariables();

            microsoftTeamsAssessmentVariables.customReportTemplate = passedCustomReportTemplate;
            MemoryStream memstream = new MemoryStream();
            GenerateAssessmentDocument(pcm, theme, reportStyle, memstream, data, currentSurveys, microsoftTeamsAssessmentVariables);
            // ToArray copies the whole buffer regardless of the stream's current position.
            return memstream.ToArray();
        }

        /// <summary>
        /// Builds the report in a fixed order: culture, page setup and styles, headers and cover,
        /// table of contents, overview, summary, per-team details, then trimming, cleanup and
        /// saving through pcm. Any exception inside the try is logged and swallowed, and the
        /// caller's thread culture is restored afterwards in both cases.
        /// </summary>
        public static void GenerateAssessmentDocument(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle, Stream outStream, NetworkAssessment.SQLite.Data.CloudData data, List<Survey.Model.Survey> currentSurveys, MicrosoftTeamsAssessmentVariables microsoftTeamsAssessmentVariables)
        {
            // Saved so the culture switch below, which changes number and date formatting for
            // everything on this thread, can be undone at the end.
            var oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            microsoftTeamsAssessmentVariables._reportStyle = reportStyle;

            try
            {
                // A null or empty culture name falls back to en-US; a name CultureInfo does not
                // recognize throws, which lands in the catch before anything is saved.
                if (string.IsNullOrEmpty(data.culture))
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                }
                else
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(data.culture);
                }

                // Set on the shared style object before any page, header or cover content is
                // created from it.
                microsoftTeamsAssessmentVariables._reportStyle.IsLandscape = true;
                microsoftTeamsAssessmentVariables._reportStyle.HeaderPadding = 80;

                var apiUtil = new NetworkAssessment.Reports.Util.OfficeWordAPIUtil(theme);
                var chartUtil = new NetworkAssessment.Reports.Util.ChartsAndGraphs(theme);
                WordDocument doc = new WordDocument();

                Independentsoft.Office.Word.Sections.PageMargins pageMargins = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = pageMargins;
                section.PageSize = microsoftTeamsAssessmentVariables._reportStyle.GetLandscapePageSize();
                doc.Body.Section = section;

                // Style definitions are attached before any paragraph refers to "Heading 1" or
                // "Heading 2" by name.
                doc.StyleDefinitions = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateStyles();

                // menuName and header_center use the same key S279, and the two cover strings
                // share S2; the first pair goes to SetHeadersAndFooters, the second pair into
                // ReportName.
                string menuName = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S279", "Microsoft Teams Assessment");
                string menuNameCoverPage = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");
                string header_center = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S279", "Microsoft Teams Assessment");
                string header_center_cover_page = NetworkAssessment.IL8N.IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                microsoftTeamsAssessmentVariables._reportStyle.SetHeadersAndFooters(doc, menuName, menuNameCoverPage);

                // The list holds the cover text first, then the report title, and is set just
                // before AddCoverTable runs.
                microsoftTeamsAssessmentVariables._reportStyle.ReportName = new List<string>() { header_center_cover_page, header_center };
                microsoftTeamsAssessmentVariables._reportStyle.AddCoverTable(doc);

                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                // Parallel lookups keyed by team id; teamIdAndTeamDisplayNameDict drives both the
                // table of contents and the per-team loop, so its enumeration order decides
                // section numbering.
                Dictionary<string, string> teamIdAndTeamDisplayNameDict = new Dictionary<string, string>();
                Dictionary<string, string> teamIdAndSensitivityLabelIdsJSONDict = new Dictionary<string, string>();
                Dictionary<string, string> teamIdAndMailNicknameDict = new Dictionary<string, string>();
                Dictionary<string, string> teamIdAndWebURLDict = new Dictionary<string, string>();
                Dictionary<string, string> teamIdAndDescriptionDict = new Dictionary<string, string>();
                Dictionary<string, bool> teamIdAndIsArchivedDict = new Dictionary<string, bool>();

                // Each map is passed by ref and the helper fills all six from data in one call.
                MicrosoftCloudReportHelperNA.PopulateTeamsTableData(data, ref teamIdAndTeamDisplayNameDict, ref teamIdAndSensitivityLabelIdsJSONDict
                     , ref teamIdAndMailNicknameDict, ref teamIdAndWebURLDict, ref teamIdAndDescriptionDict, ref teamIdAndIsArchivedDict);

                List<string> teamTitles = new List<string>();

                // Walks the display-name dictionary in the same order the detail loop uses further
                // down; neither loop modifies it, so TOC entry n and the heading for team n get
                // the same number.
                foreach (var teamIdAndTeamDisplayName in teamIdAndTeamDisplayNameDict)
                {
                    string teamId = teamIdAndTeamDisplayName.Key;
                    string teamDisplayName = teamIdAndTeamDisplayName.Value;
                    string sensitivityLabelIdsJSON = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(teamId, teamIdAndDescriptionDict);
                    string mailNickname = sensitivityLabelIdsJSON;
                    // Only the "Team: " prefix plus display name is stored; the numbering prefix
                    // is added by TableOfContents.
                    teamTitles.Add(IL8NHelper._getstring(category, "S281", "Team: ") + teamDisplayName);
                }

                // The TOC is written before any heading exists; its links can resolve later
                // because the bookmark ids come from the same numbered text the headings use.
                TableOfContents(doc, teamTitles);
                // ordinal numbers the top-level sections: Overview is 1, Teams Summary 2, Teams
                // Detail 3, matching the fixed numbers TableOfContents writes.
                int ordinal = 1;

                // Starts a new page after the TOC; the text "1 - Overview" (with the English
                // fallback) is both the visible title and the source of its bookmark id.
                AddPageBreakH1(doc, NumDots(ordinal) + IL8NHelper._getstring(category, "S3", "Overview"), microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict, pcm);
                ordinal = ordinal + 1;

                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S283", "Microsoft Teams is the communication suite that is part of the Microsoft Cloud offering. For most businesses, it has become the default unified communication platform for collaboration. Unlike non-commercial and casual communication platforms, the sensitivity of information being transferred over and residing in Microsoft Teams makes it a critical part of the IT infrastructure that should be managed and maintained."));
                AddEmptyPara(doc);

                AddPara(doc, IL8NHelper._getstring(category, "S284", "The empowering nature of Microsoft Teams, where individual users can create new Teams and Channels, leads to organic sprawl that bypasses traditional change control processes. This report is designed to document the current status of the entire Microsoft Teams configuration for the organization and highlight potential risks.")); OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
                // No page break here, so the summary continues on the overview's page; its heading
                // text becomes "2 - Teams Summary".
                AddH1(doc, NumDots(ordinal) + IL8NHelper._getstring(category, "S285", "Teams Summary"), microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict, pcm);
                ordinal = ordinal + 1;

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S286", "This section provides a listing of all Teams along with their description, web URL, and archiving configuration. The listing should be used both for inventory purposes and periodic reviews of the Teams in the organization. Duplicate Teams and those that are no longer needed should be archived to reduce security risks and control organic sprawl.")); OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);

                // One summary table covering every team, built from the maps filled by
                // PopulateTeamsTableData.
                Table teamsTable = MicrosoftCloudReportHelperNA.GetTeamsTable(doc, teamIdAndTeamDisplayNameDict, teamIdAndSensitivityLabelIdsJSONDict, teamIdAndMailNicknameDict, teamIdAndWebURLDict, teamIdAndIsArchivedDict);
                // Writes the table, or the given message when the helper has nothing to show.
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, teamsTable, IL8NHelper._getstring(category, "S287", "Teams Data is not available."));

                // ordinal is not incremented after this heading, so it stays 3 and becomes the
                // first number of every per-team heading, for example "3.1 - Team: Sales".
                AddPageBreakH1(doc, NumDots(ordinal) + IL8NHelper._getstring(category, "S288", "Teams Detail"), microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict, pcm);

                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S289", "The following sections list each Team and its configuration settings. Each Team has one or more Owners who create and manage the Team.  Teams conversations are grouped into Channels, and each Channel has one or more Tabs.  Tabs, beyond the normal chat tab, can be added that contain specific information and in some cases represent integrations to third party applications."));
                AddEmptyPara(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S290", "Settings for Members, Guests, Messaging, as well as Fun elements of Teams are also listed.  A review of settings per Team should be done periodically to ensure they are in line with the organization's communication and IT policies."));

                // Each lookup is loaded once for all teams and then indexed inside the loop,
                // instead of being queried team by team.
                Dictionary<string, List<MicrosoftCloudTeamOwner>> teamIdAndTeamOwnersDict = MicrosoftCloudReportHelperNA.GetTeamOwnerUserIdsAndTeamOwnersDict(data, "");
                Dictionary<string, List<MicrosoftCloudTeamMember>> teamIdAndTeamMembersDict = MicrosoftCloudReportHelperNA.GetTeamMembersDict(data, "");
                Dictionary<string, List<MicrosoftCloudTeamChannel>> teamIdAndTeamChannelsDict = MicrosoftCloudReportHelperNA.GetTeamIdAndTeamChannelsListDict(data, "");
                Dictionary<string, MicrosoftCloudTeamUserIdentityAuditEntry> teamParentIdAndTeamUserIdentityAuditEntryDict = MicrosoftCloudReportHelperNA.GetTeamParentIdsAndTeamUserIdentityAuditEntriesDict(data, "");
                Dictionary<string, MicrosoftCloudTeamMemberSettings> teamIdAndTeamMemberSettingsDict = MicrosoftCloudReportHelperNA.GetTeamIdsAndTeamMemberSettingsDict(data, "");
                Dictionary<string, MicrosoftCloudTeamGuestSettings> teamIdAndTeamGuestSettingsDict = MicrosoftCloudReportHelperNA.GetTeamIdsAndTeamGuestSettingsDict(data, "");
                Dictionary<string, MicrosoftCloudTeamMessagingSettings> teamIdAndTeamMessagingSettingsDict = MicrosoftCloudReportHelperNA.GetTeamIdsAndTeamMessagingSettingsDict(data, "");
                Dictionary<string, MicrosoftCloudTeamFunSettings> teamIdAndTeamFunSettingsDict = MicrosoftCloudReportHelperNA.GetTeamIdsAndTeamFunSettingsDict(data, "");
                Dictionary<string, List<MicrosoftCloudTeamsTab>> channelIdAndTeamsTabsDict = MicrosoftCloudReportHelperNA.GetChannelIdsTeamsTabDict(data, "");
                Dictionary<string, string> teamsTabIdAndTeamsTabConfigurationDict = MicrosoftCloudReportHelperNA.GetTeamsTabsIdsConfigurationsDict(data, "");
                // Built from the channel, display-name, tab and tab-configuration dictionaries
                // above, so this call must stay after those four.
                Dictionary<string, List<MicrosoftCloudTeamChannelTab>> channelIdAndTeamsTabValuesDict = MicrosoftCloudReportHelperNA.GetChannelIdsTeamsTabValuesDict(data, teamIdAndTeamChannelsDict, teamIdAndTeamDisplayNameDict, channelIdAndTeamsTabsDict, teamsTabIdAndTeamsTabConfigurationDict);

                // Second number of each team heading, starting at 1 and rising by one per team.
                int teamSection = 1;

                foreach (var teamIdAndTeamDisplayName in teamIdAndTeamDisplayNameDict)
                {
                    string teamId = teamIdAndTeamDisplayName.Key;
                    string teamDisplayName = teamIdAndTeamDisplayName.Value;
                    // Reads this team's entry from teamIdAndDescriptionDict; the value is used
                    // only to pick the user identity audit entries further down.
                    string sensitivityLabelIdsJSON = MicrosoftCloudReportHelperNA.GetValueIfDictContainsKey(teamId, teamIdAndDescriptionDict);

                    // The first team follows the Teams Detail introduction on the same page,
                    // separated by two empty paragraphs; each later team starts on a new page
                    // through the chunk manager.
                    if (teamSection == 1)
                    {
                        OfficeWordAPIUtil.AddTwoEmptyParaNew(doc);
                        // Like every numbered heading that the TOC links to, this passes the
                        // bookmark dictionary and pcm along with the text.
                        AddH2Real(doc, NumDots(ordinal, teamSection) + IL8NHelper._getstring(category, "S281", "Team: ") + teamDisplayName, microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict, pcm);
                    }
                    else
                    {
                        // doc is passed by ref, so the call may replace the document object;
                        // everything after it uses the variable and keeps writing to whatever doc
                        // then holds.
                        OfficeWordAPIUtil.AddChunkablePageBreak(ref doc, pcm);
                        AddH2Real(doc, NumDots(ordinal, teamSection) + IL8NHelper._getstring(category, "S281", "Team: ") + teamDisplayName, microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict, pcm);
                    }

                    teamSection = teamSection + 1;

                    // Each subsection below follows the same pattern: a bold italic label, a table
                    // from MicrosoftCloudReportHelperNA for this team, and a not-available message
                    // built from a prefix, the display name and the shared S72 suffix.
                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S25400", "Owners"));
                    AddEmptyPara(doc);

                    // Owner rows are picked from the owners dictionary by teamId.
                    Table teamOwnerTable = MicrosoftCloudReportHelperNA.GetOwnerTable(doc, teamId, teamIdAndTeamOwnersDict);
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, teamOwnerTable, IL8NHelper._getstring(category, "S292", "Team Owner Data for ") + teamDisplayName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S416", "Team Members"));
                    AddEmptyPara(doc);

                    Table teamMemberTable = MicrosoftCloudReportHelperNA.GetTeamMemberTable(doc, teamId, teamIdAndTeamMembersDict);
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, teamMemberTable, IL8NHelper._getstring(category, "S417", "Team Member Data for ") + teamDisplayName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S294", "Channels"));
                    AddEmptyPara(doc);

                    Table teamChannelTable = MicrosoftCloudReportHelperNA.GetChannelTable(doc, teamIdAndTeamChannelsDict, teamId);
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, teamChannelTable, IL8NHelper._getstring(category, "S295", "Team Channel Data for ") + teamDisplayName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S125", "Tabs"));
                    AddEmptyPara(doc);

                    // Takes both the tab-value dictionary and the team's channel dictionary
                    // together with teamId, because the tab values are grouped by channel rather
                    // than by team.
                    Table teamsTabsTable = MicrosoftCloudReportHelperNA.GetTabsTable(doc, channelIdAndTeamsTabValuesDict, teamIdAndTeamChannelsDict, teamId);
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, teamsTabsTable, IL8NHelper._getstring(category, "S297", "Team Tabs for ") + teamDisplayName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S298", "User Identity Audit Entries"));
                    AddEmptyPara(doc);

                    // Unlike the other tables, this one is selected by the value read from
                    // teamIdAndDescriptionDict at the top of the loop, matched against the
                    // parent-id keys of the audit dictionary, and its empty message does not name
                    // the team.
                    Table userIdentityAuditEntryTable = MicrosoftCloudReportHelperNA.GetUserIdentityAuditEntriesTable(doc, teamParentIdAndTeamUserIdentityAuditEntryDict, sensitivityLabelIdsJSON);
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, userIdentityAuditEntryTable, IL8NHelper._getstring(category, "S382", "No entries found."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S300", "Member Settings"));
                    AddEmptyPara(doc);

                    // The member, guest, messaging and fun settings maps hold one settings object
                    // per team id, unlike the list-valued owner, member and channel maps.
                    Table memberSettingsTable = MicrosoftCloudReportHelperNA.GetMemberSettingsTable(doc, teamIdAndTeamMemberSettingsDict, teamId);
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, memberSettingsTable, IL8NHelper._getstring(category, "S301", "Team Member Settings for ") + teamDisplayName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S302", "Guest Settings"));
                    AddEmptyPara(doc);

                    Table guestSettingsTable = MicrosoftCloudReportHelperNA.GetGuestSettingsTable(doc, teamIdAndTeamGuestSettingsDict, teamId);
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, guestSettingsTable, IL8NHelper._getstring(category, "S303", "Team Guest Settings for ") + teamDisplayName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S304", "Messaging Settings"));
                    AddEmptyPara(doc);

                    Table messagingSettingsTable = MicrosoftCloudReportHelperNA.GetMessagingSettingsTable(doc, teamIdAndTeamMessagingSettingsDict, teamId);
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, messagingSettingsTable, IL8NHelper._getstring(category, "S305", "Team Messaging Settings for ") + teamDisplayName + IL8NHelper._getstring(category, "S72", " is not available."));

                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddParaBoldItalics(doc, IL8NHelper._getstring(category, "S306", "Fun Settings"));
                    AddEmptyPara(doc);

                    Table funSettingsTable = MicrosoftCloudReportHelperNA.GetFunSettingsTable(doc, teamIdAndTeamFunSettingsDict, teamId);
                    MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, funSettingsTable, IL8NHelper._getstring(category, "S307", "Team Fun Settings for ") + teamDisplayName + IL8NHelper._getstring(category, "S72", " is not available."));
                }

                // With no teams the loop writes nothing, so a short italic note stands under the
                // Teams Detail heading instead, while the TOC still lists the three top-level
                // sections.
                if (teamIdAndTeamDisplayNameDict.Count == 0)
                {
                    AddEmptyPara(doc);
                    AddParaItalics(doc, IL8NHelper._getstring(category, "S308", "No Teams Detected."));
                }

                // Trailing breaks and empty paragraphs are trimmed before cleanup and saving, so
                // the last chunk ends on content rather than on a break.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);
                OfficeApiUtil.CleanDoc(doc);

                // The bookmark overwrite runs only after the final chunk is saved, once every
                // numbered heading has added its entry to bookmarkidAndTargetDict.
                pcm.SaveChunk(doc);
                pcm.OverWriteFirstDocxWithCorrectOtherFileBookmarks(microsoftTeamsAssessmentVariables.bookmarkidAndTargetDict);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the final SaveChunk and bookmark
                // overwrite are skipped whenever anything earlier fails.
                ReportLogger.Log("Error generating document: " + e.ToString());
            }

            // Sits after both the try and the catch, so the thread's original culture comes back
            // whether or not generation succeeded.
            System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;
        }

        /// <summary>
        /// Writes a Heading 1 title and hyperlinks whose text must match the heading text from
        /// GenerateAssessmentDocument character for character, because both sides derive the
        /// bookmark id from that text through SurveyResults.GetBookmarkId. Top-level entries use
        /// indent 0 and team entries indent 1.
        /// </summary>
        public static void TableOfContents(WordDocument doc, List<string> teamTitles)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S65", "Table of Contents"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Mirrors the numbering in GenerateAssessmentDocument: 1 Overview, 2 Teams Summary, 3
            // Teams Detail, with ordinal left at 3 for the team entries.
            int ordinal = 1;
            AddBookmarkHyperlink(doc, "", NumDots(ordinal) + IL8NHelper._getstring(category, "S3", "Overview"), 0);
            ordinal = ordinal + 1;

            AddBookmarkHyperlink(doc, "", NumDots(ordinal) + IL8NHelper._getstring(category, "S285", "Teams Summary"), 0);
            ordinal = ordinal + 1;

            AddBookmarkHyperlink(doc, "", NumDots(ordinal) + IL8NHelper._getstring(category, "S288", "Teams Detail"), 0);

            // For two teams A and B the entries become "3.1 - Team: A" and "3.2 - Team: B", the
            // same strings AddH2Real receives for those teams.
            int section = 1;
            foreach (var teamTitle in teamTitles)
            {
                AddBookmarkHyperlink(doc, "", NumDots(ordinal, section) + teamTitle, 1);
                section = section + 1;
            }
        }

        /// <summary>
        /// Builds the numbered prefix for headings and TOC entries. Optional parts are appended
        /// only when 0 or greater, so the -1 defaults leave them out: NumDots(2) gives "2 - ",
        /// NumDots(3, 1) gives "3.1 - ", NumDots(3, 1, 4) gives "3.1.4 - ". The third part is added
        /// even without a second one, so NumDots(3, -1, 4) gives "3.4 - ".
        /// </summary>
        public static string NumDots(int count, int count2 = -1, int count3 = -1)
        {
            string countText = count + "";
            if (count2 > -1)
            {
                countText = countText + "." + count2;
            }
            if (count3 > -1)
            {
                countText = countText + "." + count3;
            }
            countText = countText + " - ";
            return countText;
        }

        /// <summary>
        /// Adds the bookmark before the paragraph it names, passing no bookmark dictionary or pcm,
        /// unlike the numbered heading helpers.
        /// </summary>
        public static void AddParaBoldItalicsBM(WordDocument doc, string text)
        {
            AddBM(doc, text);
            AddParaBoldItalics(doc, text);
        }

        /// <summary>
        /// The bookmark goes in first so it sits just before the Heading 2 paragraph; its id comes
        /// from text, so a TOC link must use the identical string.
        /// </summary>
        public static void AddH2Real(WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Variant of AddH2Real that writes the heading through AddPageBreakParagraphStyle, the
        /// same call AddPageBreakH1 uses.
        /// </summary>
        public static void AddPageBreakH2Real(WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Used for Overview and Teams Detail, the two top-level sections that begin on a new page.
        /// </summary>
        public static void AddPageBreakH1(WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// AddParaBold and AddParaItalics each set one of the first two flags alone, so this sets
        /// both and leaves off the third, the one AddParaUnderline sets.
        /// </summary>
        public static void AddParaBoldItalics(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, true, false);
        }

        /// <summary>
        /// Heading 1 without a page break; used for Teams Summary so it continues on the overview's
        /// page.
        /// </summary>
        public static void AddH1(WordDocument doc, string text, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            AddBM(doc, text, bookmarkidAndTargetDict, pcm);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// Calls AddH1 without the dictionary or pcm, so its bookmark is not recorded in
        /// bookmarkidAndTargetDict.
        /// </summary>
        public static void AddH1Return(WordDocument doc, string text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Applies the Heading 3 style, one level below AddH2Real's Heading 2, and its bookmark
        /// likewise gets no dictionary or pcm.
        /// </summary>
        public static void AddH2(WordDocument doc, string text)
        {
            AddBM(doc, text);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        public static void AddH2Return(WordDocument doc, string text)
        {
            AddH2(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// One paragraph with two runs, the first bold and the second in default formatting, so
        /// ("Status: ", "Active") renders the label bold and the value plain.
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, string boldtext, string normaltext)
        {
            var paragraph = new Paragraph();
            var boldRun = new Independentsoft.Office.Word.Run(boldtext);
            boldRun.Bold = Independentsoft.Office.ExtendedBoolean.True;
            paragraph.Add(boldRun);
            paragraph.Add(new Independentsoft.Office.Word.Run(normaltext));
            doc.Body.Add(paragraph);
        }
        public static void AddParaBoldNormalReturn(WordDocument doc, string boldtext, string normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Bookmarks the text and then appends the shaded bold paragraph from
        /// CreateBorderParagraph.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, string text)
        {
            AddBM(doc, text);
            doc.Body.Add(CreateBorderParagraph(text));
        }

        /// <summary>
        /// Only delegates to AddBorderParagraph, which itself adds no trailing empty paragraph.
        /// </summary>
        public static void AddBorderParagraphNoReturn(WordDocument doc, string text)
        {
            AddBorderParagraph(doc, text);
        }

        /// <summary>
        /// The extra 360 matches the Indentation.Left that AddPara25Bullet sets; in Word's twip
        /// units that is a quarter inch.
        /// </summary>
        public static void AddPara25(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 360);
        }

        /// <summary>
        /// Builds the paragraph by hand: a 360-twip left indent, then the bullet run from
        /// GetBulletRun, then the text as a plain run.
        /// </summary>
        public static void AddPara25Bullet(WordDocument doc, string text)
        {
            Paragraph para = new Paragraph();
            para.Indentation = new Indentation();
            para.Indentation.Left = 360;
            para.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.GetBulletRun());
            para.Add(new Independentsoft.Office.Word.Run(text));
            doc.Body.Add(para);
        }

        public static void AddPara25Return(WordDocument doc, string text)
        {
            AddPara25(doc, text);
            AddEmptyPara(doc);
        }

        public static void AddPara25BulletReturn(WordDocument doc, string text)
        {
            AddPara25Bullet(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Each string becomes its own indented paragraph followed by an empty one; an empty list
        /// adds nothing.
        /// </summary>
        public static void AddPara25s(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara25Return(doc, s);
            }
        }
        public static void AddPara25sBullet(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara25BulletReturn(doc, s);
            }
        }

        /// <summary>
        /// 720 twips, twice the value AddPara25 uses, half an inch.
        /// </summary>
        public static void AddPara50(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 720);
        }
        public static void AddPara50Return(WordDocument doc, string text)
        {
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }
        public static void AddPara50s(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara50Return(doc, s);
            }
        }

        /// <summary>
        /// 1440 twips, one inch.
        /// </summary>
        public static void AddPara100(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false, 1440);
        }
        public static void AddPara100Return(WordDocument doc, string text)
        {
            AddPara100(doc, text);
            AddEmptyPara(doc);
        }
        public static void AddPara100s(WordDocument doc, List<string> text)
        {
            foreach (string s in text)
            {
                AddPara100Return(doc, s);
            }
        }

        public static void AddPara(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
        }
        /// <summary>
        /// Same paragraph call as AddPara, followed by an empty paragraph.
        /// </summary>
        public static void AddParaReturn(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, false);
            AddEmptyPara(doc);
        }

        public static void AddParaItalics(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, true, false);
        }
        /// <summary>
        /// Goes through AddParagraphRed with the first flag set; AddParaRedBoldUnderline makes the
        /// same call with the third flag set as well.
        /// </summary>
        public static void AddParaRedBold(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }
        public static void AddParaBold(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, true, false, false);
        }
        public static void AddParaRedBoldUnderline(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphRed(doc, text, HorizontalAlignmentType.Left, true, false, true);
        }
        public static void AddParaUnderline(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, HorizontalAlignmentType.Left, false, false, true);
        }
        public static void AddParaUnderlineReturn(WordDocument doc, string text)
        {
            AddParaUnderline(doc, text);
            AddEmptyPara(doc);
        }
        /// <summary>
        /// Every Return variant and the spacing in GenerateAssessmentDocument use this single empty
        /// paragraph as the blank line.
        /// </summary>
        public static void AddEmptyPara(WordDocument doc)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }


        /// <summary>
        /// Plain Heading 3 paragraph with no bookmark, so no TOC hyperlink can point at it.
        /// </summary>
        public static void AddBlueTitle(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }


        /// <summary>
        /// Same Heading 2 style as AddH2Real, but without a bookmark.
        /// </summary>
        public static void AddLightBlueTitle(WordDocument doc, string text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        /// <summary>
        /// Changes the run passed in and returns that same object so calls can be nested inline;
        /// the color assigned is the shared static instance.
        /// </summary>
        public static Independentsoft.Office.Word.Run RedBoldOn(Independentsoft.Office.Word.Run theRun)
        {
            theRun.Color = redRunContentColor;
            theRun.Bold = Independentsoft.Office.ExtendedBoolean.True;
            return theRun;
        }

        /// <summary>
        /// Same pattern for underline, using the shared single-underline instance.
        /// </summary>
        public static Independentsoft.Office.Word.Run UnderlineOn(Independentsoft.Office.Word.Run theRun)
        {
            theRun.Underline = singleUnderline;
            return theRun;
        }

        /// <summary>
        /// Bold text on a light yellow background, RGB 255, 242, 204, with 120 twips (6 pt) of
        /// space before and 240 twips (12 pt) after. The text color is applied to the paragraph
        /// once its run is in place.
        /// </summary>
        public static Paragraph CreateBorderParagraph(string text)
        {
            Paragraph paragraph = new Paragraph();

            Independentsoft.Office.Word.Run titleRun = new Independentsoft.Office.Word.Run(text);
            titleRun.Bold = Independentsoft.Office.ExtendedBoolean.True;
            paragraph.Add(titleRun);

            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeParagraphTextColor(paragraph, new Independentsoft.Office.Word.RunContentColor(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.SetColor("")));

            ShadingPattern shadingPattern = ShadingPattern.Clear;
            Shading shd = new Shading(shadingPattern);
            shd.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            paragraph.Shading = shd;

            paragraph.Spacing = new Independentsoft.Office.Word.Spacing();
            paragraph.Spacing.Before = 120;
            paragraph.Spacing.After = 240;
            return paragraph;
        }

        /// <summary>
        /// The bookmark id is derived from the visible link text, so the text passed here must
        /// equal the text given to AddBM for the target heading, numbering prefix included.
        /// </summary>
        public static void AddBookmarkHyperlink(WordDocument doc, string nonBMText, string hyperlinkText, int indent)
        {
            string textToConvertForBMid = NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(hyperlinkText);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(textToConvertForBMid, hyperlinkText, nonBMText, doc, indent);
        }

        /// <summary>
        /// Every bookmark id in this class is made from display text by
        /// SurveyResults.GetBookmarkId; the dictionary and pcm are forwarded as given and are null
        /// for the helpers that omit them.
        /// </summary>
        public static void AddBM(WordDocument doc, string textToConvertForBMid, Dictionary<string, string> bookmarkidAndTargetDict = null, PageChunkManager pcm = null)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(NetworkAssessment.Reports.Util.SurveyResults.GetBookmarkId(textToConvertForBMid), doc, bookmarkidAndTargetDict, pcm);
        }
    }
}
