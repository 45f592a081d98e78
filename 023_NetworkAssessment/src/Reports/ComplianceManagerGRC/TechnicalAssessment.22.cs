/*
 * Renders three survey-driven tables into a Word report: additional users, additional assets and
 * additional applications. Each of these methods builds a localized header row, scans every survey
 * category for topics with one fixed id, and copies each survey row into new table cells as
 * strings. It then either adds the table through the page-chunk manager or writes a localized "No
 * … were found." sentence via AddNotFoundStatement. The rest is state shared across the partial
 * class: static colors, font settings, an XML namespace and one profiler logger. Small holder
 * types cover report variables, Azure summary lines, local account rows from Windows, macOS and
 * Linux, and Windows access-control flag values.
 */
using Independentsoft.Office;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Fields;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Tables;
using MindFusion.Drawing;
using Newtonsoft.Json;
using NetworkAssessment.IL8N;
using NetworkAssessment.linux;
using NetworkAssessment.macos;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Util.CustomReports;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Linq;
using Utility.Profiling;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        /// <summary>
        /// Renders the additional-users table from topics with id
        /// USER_ACCESS_TABLE_ADDITIONAL_USERS. Unlike the asset and application methods, it decides
        /// by a running row count rather than an error flag. For example, two matching topics with
        /// 3 and 0 rows still give a 3-row table, and only a total of zero writes the not-found
        /// text.
        /// </summary>
        private static void AdditionalUsers(ref WordDocument doc, global::NetworkAssessment.Survey.Model.Survey survey, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            // Sums data rows over every matching topic; the check after the loops uses it to
            // choose between the table and the not-found sentence.
            int rowcount = 0;

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // One width per header paragraph below, in the same order; each data row adds exactly
            // six cells to line up with these columns.
            int[] colPercents = new int[]
            {
                15,
                15,
                20,
                15,
                17,
                23
            };


            Paragraph[] p = new Paragraph[6];

            p[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S173", "Username"), HorizontalAlignmentType.Left, true);
            p[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S174", "Display Name"), HorizontalAlignmentType.Left, true);
            p[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S597", "Privileged (Administrator) Account"), HorizontalAlignmentType.Left, true);
            p[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S166", "Last Login"), HorizontalAlignmentType.Left, true);
            p[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S598", "Account Type"), HorizontalAlignmentType.Left, true);
            p[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S599", "Is this account authorized?"), HorizontalAlignmentType.Left, true);
            // The header row goes in before the survey is checked, so the table always has a
            // header; it only reaches the document in the rowcount > 0 branch.
            ReportModernUtil.CreateHeaderRowReportModernization(p, colPercents, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // With no survey, only the not-found sentence is written and the prepared table is
            // dropped.
            if (survey == null)
            {
                AddNotFoundStatement(ref doc, IL8NHelper._getstring(category, "S596", "Additional Users"));
            }
            else if (survey.Categories != null)
            {

                // When Categories is null, neither branch above runs, so this section writes
                // neither a table nor a not-found sentence.
                foreach (Category category in survey.Categories)
                {
                    foreach (Topic topic in category.Topics)
                    {
                        // Only topics with this exact id feed the table; several topics with the
                        // id all append to the same table in the order they are met.
                        if (topic.Id != "USER_ACCESS_TABLE_ADDITIONAL_USERS")
                        {
                            continue;
                        }

                        int rowsNumber = topic.Table.Rows.Count();
                        int colsNumber = topic.Table.Columns.Count();

                        if (rowsNumber != 0)
                        {
                            // One table row per survey row, kept in survey order.
                            for (int r = 0; r < rowsNumber; r++)
                            {
                                Row row = new Row();

                                Cell ss1 = new Cell();
                                Cell ss2 = new Cell();
                                Cell ss3 = new Cell();
                                Cell ss4 = new Cell();
                                Cell ss5 = new Cell();
                                Cell ss6 = new Cell();

                                row.Add(ss1);
                                row.Add(ss2);
                                row.Add(ss3);
                                row.Add(ss4);
                                row.Add(ss5);
                                row.Add(ss6);
                                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                                // Counted per row added, so the check after the loops sees rows
                                // from all matching topics together.
                                rowcount++;

                                // Cells are read by position 0 to 5, so the survey table's column
                                // order must match the header order. The cast keeps a null value
                                // as null but throws InvalidCastException for a non-string value,
                                // and a row with fewer than six cells throws too.
                                string userName = (string)topic.Table.Rows[r].Cells[0].Value;
                                string displayName = (string)topic.Table.Rows[r].Cells[1].Value;
                                string privAccount = (string)topic.Table.Rows[r].Cells[2].Value;
                                string lastLogin = (string)topic.Table.Rows[r].Cells[3].Value;
                                string accountType = (string)topic.Table.Rows[r].Cells[4].Value;
                                string authorized = (string)topic.Table.Rows[r].Cells[5].Value;

                                string color = "";

                                ss1.Add(OfficeWordAPIUtil.CreateParagraph(userName, HorizontalAlignmentType.Left, false, false, false, color));
                                ss2.Add(OfficeWordAPIUtil.CreateParagraph(displayName, HorizontalAlignmentType.Left, false, false, false, color));
                                ss3.Add(OfficeWordAPIUtil.CreateParagraph(privAccount, HorizontalAlignmentType.Left, false, false, false, color));
                                ss4.Add(OfficeWordAPIUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Left, false, false, false, color));
                                ss5.Add(OfficeWordAPIUtil.CreateParagraph(accountType, HorizontalAlignmentType.Left, false, false, false, color));
                                ss6.Add(OfficeWordAPIUtil.CreateParagraph(authorized, HorizontalAlignmentType.Left, false, false, false, color));
                            }
                        }
                    }
                }

                if (rowcount > 0)
                {
                    // Text size here comes from TableTextSize, while the asset table uses a fixed
                    // size of 12.
                    OfficeWordAPIUtil.TableTextSize(table);

                    // The only point where this table is written into doc.
                    OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, table);


                }
                else
                {
                    // Also reached when no topic has the id, or when all matching topics are
                    // empty.
                    AddNotFoundStatement(ref doc, IL8NHelper._getstring(category, "S596", "Additional Users"));
                }

            }

            Profiler.Trace("End");
        }


        /// <summary>
        /// Renders the ten-column additional-assets table from topics with id
        /// NIST_ADDITIONAL_ASSET_TABLE. An error flag, not a row count, gates the output: the table
        /// is written unless the survey is null or some matching topic had no rows.
        /// </summary>
        private static void AdditionalAssets(ref WordDocument doc, global::NetworkAssessment.Survey.Model.Survey survey, PageChunkManager pcm)

        {
            Profiler.Trace("Start");

            // Set to true once a not-found sentence has been written, so that the table is not
            // added as well.
            bool error = false;

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // Widths sum to 100, one per header in order, with 9 for device type and 11 for
            // classification.
            int[] colPercents = new int[10] { 10, 9, 10, 10, 10, 10, 10, 10, 11, 10 };
            Paragraph[] p = new Paragraph[10];

            p[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S601", "Device Name"), HorizontalAlignmentType.Left, true);
            p[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S185", "Device Type"), HorizontalAlignmentType.Left, true);
            p[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S163", "IP Address(es)"), HorizontalAlignmentType.Left, true);
            p[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S165", "Operating System"), HorizontalAlignmentType.Left, true);
            p[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S602", "System Description"), HorizontalAlignmentType.Left, true);
            p[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S603", "Asset Owner"), HorizontalAlignmentType.Left, true);
            p[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S604", "Acceptable Use"), HorizontalAlignmentType.Left, true);
            p[7] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S605", "Environment"), HorizontalAlignmentType.Left, true);
            p[8] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S606", "Device Classification"), HorizontalAlignmentType.Left, true);
            p[9] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S607", "Criticality"), HorizontalAlignmentType.Left, true);
            ReportModernUtil.CreateHeaderRowReportModernization(p, colPercents, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // A null survey writes the not-found sentence and sets error, which keeps the
            // header-only table out of the document.
            if (survey == null)
            {
                AddNotFoundStatement(ref doc, IL8NHelper._getstring(category, "S600", "Additional Assets"));
                error = true;
            }
            else if (survey.Categories != null)
            {
                // The loop variable is named surveyCategory, so within the loop the category
                // passed to _getstring still means the class member used as the localization key.
                foreach (Category surveyCategory in survey.Categories)
                {
                    foreach (Topic topic in surveyCategory.Topics)
                    {
                        if (topic.Id != "NIST_ADDITIONAL_ASSET_TABLE")
                        {
                            continue;
                        }

                        int rowsNumber = topic.Table.Rows.Count();
                        int colsNumber = topic.Table.Columns.Count();

                        // An empty matching topic writes the not-found sentence and sets error,
                        // which suppresses the whole table even if another matching topic already
                        // added rows. If no topic has the id, or Categories is null, error stays
                        // false and the table is added with only its header row.
                        if (rowsNumber == 0)
                        {
                            AddNotFoundStatement(ref doc, IL8NHelper._getstring(category, "S600", "Additional Assets"));
                            error = true;
                        }
                        else
                        {
                            for (int r = 0; r < rowsNumber; r++)
                            {
                                Row row = new Row();

                                Cell ss1 = new Cell();
                                Cell ss2 = new Cell();
                                Cell ss3 = new Cell();
                                Cell ss4 = new Cell();
                                Cell ss5 = new Cell();
                                Cell ss6 = new Cell();
                                Cell ss7 = new Cell();
                                Cell ss8 = new Cell();
                                Cell ss9 = new Cell();
                                Cell ss10 = new Cell();

                                row.Add(ss1);
                                row.Add(ss2);
                                row.Add(ss3);
                                row.Add(ss4);
                                row.Add(ss5);
                                row.Add(ss6);
                                row.Add(ss7);
                                row.Add(ss8);
                                row.Add(ss9);
                                row.Add(ss10);
                                // The row is added to the table first; its cells get their
                                // paragraphs below.
                                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                                // Positions 0 to 9 must follow the header order; the same cast
                                // rules as in the users table apply, so null passes and a
                                // non-string value or a short row throws.
                                string _deviceName = (string)topic.Table.Rows[r].Cells[0].Value;
                                string _deviceType = (string)topic.Table.Rows[r].Cells[1].Value;
                                string _ipAddress = (string)topic.Table.Rows[r].Cells[2].Value;
                                string _operatingSystem = (string)topic.Table.Rows[r].Cells[3].Value;
                                string _systemDescription = (string)topic.Table.Rows[r].Cells[4].Value;
                                string _assetOwner = (string)topic.Table.Rows[r].Cells[5].Value;
                                string _acceptableUse = (string)topic.Table.Rows[r].Cells[6].Value;
                                string _environment = (string)topic.Table.Rows[r].Cells[7].Value;
                                string _deviceClassification = (string)topic.Table.Rows[r].Cells[8].Value;
                                string _criticality = (string)topic.Table.Rows[r].Cells[9].Value;

                                string color = "";

                                ss1.Add(OfficeWordAPIUtil.CreateParagraph(_deviceName, HorizontalAlignmentType.Left, false, false, false, color));
                                ss2.Add(OfficeWordAPIUtil.CreateParagraph(_deviceType, HorizontalAlignmentType.Left, false, false, false, color));
                                ss3.Add(OfficeWordAPIUtil.CreateParagraph(_ipAddress, HorizontalAlignmentType.Left, false, false, false, color));
                                ss4.Add(OfficeWordAPIUtil.CreateParagraph(_operatingSystem, HorizontalAlignmentType.Left, false, false, false, color));
                                ss5.Add(OfficeWordAPIUtil.CreateParagraph(_systemDescription, HorizontalAlignmentType.Left, false, false, false, color));
                                ss6.Add(OfficeWordAPIUtil.CreateParagraph(_assetOwner, HorizontalAlignmentType.Left, false, false, false, color));
                                ss7.Add(OfficeWordAPIUtil.CreateParagraph(_acceptableUse, HorizontalAlignmentType.Left, false, false, false, color));
                                ss8.Add(OfficeWordAPIUtil.CreateParagraph(_environment, HorizontalAlignmentType.Left, false, false, false, color));
                                ss9.Add(OfficeWordAPIUtil.CreateParagraph(_deviceClassification, HorizontalAlignmentType.Left, false, false, false, color));
                                ss10.Add(OfficeWordAPIUtil.CreateParagraph(_criticality, HorizontalAlignmentType.Left, false, false, false, color));
                            }
                        }
                    }
                }
            }

            // Skipped when a not-found sentence was already written, so a section never shows
            // both.
            if (!error)
            {
                // Fixed size 12, unlike the other two tables, which call TableTextSize.
                OfficeWordAPIUtil.SetTableFontSize(table, 12);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, table);
            }

            Profiler.Trace("End");
        }



        /// <summary>
        /// Renders the four-column additional-applications table from topics with id
        /// NIST_ADDITIONAL_APPLICATION_TABLE. It follows the same error-flag rules as
        /// AdditionalAssets: a null survey or an empty matching topic writes the not-found sentence
        /// instead of the table.
        /// </summary>
        private static void AdditionalApplications(ref WordDocument doc, global::NetworkAssessment.Survey.Model.Survey survey, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            bool error = false;

            var table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            // 30 + 20 + 35 + 15 = 100, one width per header in order.
            int[] colPercents = new int[] { 30, 20, 35, 15 };
            Paragraph[] p = new Paragraph[4];

            p[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Applications"), HorizontalAlignmentType.Left, true);
            p[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S609", "Number of Computers"), HorizontalAlignmentType.Left, true);
            p[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S610", "List of Computers"), HorizontalAlignmentType.Left, true);
            p[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S607", "Criticality"), HorizontalAlignmentType.Left, true);
            ReportModernUtil.CreateHeaderRowReportModernization(p, colPercents, "", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

            // A null survey sets error, so only the not-found sentence is written.
            if (survey == null)
            {
                AddNotFoundStatement(ref doc, IL8NHelper._getstring(category, "S608", "Additional Applications"));
                error = true;
            }
            else if (survey.Categories != null)
            {

                foreach (Category surveyCategory in survey.Categories)
                {
                    foreach (Topic topic in surveyCategory.Topics)
                    {
                        if (topic.Id != "NIST_ADDITIONAL_APPLICATION_TABLE")
                        {
                            continue;
                        }

                        int rowsNumber = topic.Table.Rows.Count();
                        int colsNumber = topic.Table.Columns.Count();

                        // An empty matching topic hides the whole table, including rows added from
                        // an earlier matching topic.
                        if (rowsNumber == 0)
                        {
                            AddNotFoundStatement(ref doc, IL8NHelper._getstring(category, "S608", "Additional Applications"));
                            error = true;
                        }
                        else
                        {
                            for (int r = 0; r < rowsNumber; r++)
                            {
                                Row row = new Row();

                                Cell ss1 = new Cell();
                                Cell ss2 = new Cell();
                                Cell ss3 = new Cell();
                                Cell ss4 = new Cell();

                                row.Add(ss1);
                                row.Add(ss2);
                                row.Add(ss3);
                                row.Add(ss4);
                                ReportModernUtil.AddRowToTableReportModernization(table, row, 1, OfficeWordAPIUtil.ReportModernizationTableType);

                                // All four values, including the computer count, are taken as
                                // strings and written as text without parsing; a non-string cell
                                // value throws on the cast.
                                string app = (string)topic.Table.Rows[r].Cells[0].Value;
                                string count = (string)topic.Table.Rows[r].Cells[1].Value;
                                string computers = (string)topic.Table.Rows[r].Cells[2].Value;
                                string crit = (string)topic.Table.Rows[r].Cells[3].Value;

                                string color = "";

                                ss1.Add(OfficeWordAPIUtil.CreateParagraph(app, HorizontalAlignmentType.Left, false, false, false, color));
                                ss2.Add(OfficeWordAPIUtil.CreateParagraph(count, HorizontalAlignmentType.Left, false, false, false, color));
                                ss3.Add(OfficeWordAPIUtil.CreateParagraph(computers, HorizontalAlignmentType.Left, false, false, false, color));
                                ss4.Add(OfficeWordAPIUtil.CreateParagraph(crit, HorizontalAlignmentType.Left, false, false, false, color));

                            }
                        }
                    }
                }
            }

            // Also runs when no topic matched, which adds a table holding just the header row.
            if (!error)
            {
                OfficeWordAPIUtil.TableTextSize(table);
                OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref doc, pcm, table);
            }

            Profiler.Trace("End");
        }


        /// <summary>
        /// Builds one left-aligned sentence from two localized pieces around type. With the default
        /// strings and type "Additional Users" the text is "No Additional Users were found.". A
        /// single space on each side of type joins the parts.
        /// </summary>
        private static void AddNotFoundStatement(ref WordDocument doc, string type)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S103", "No") + " " + type + " " + IL8NHelper._getstring(category, "S117", "were found."), HorizontalAlignmentType.Left, false, true);
        }


        /// <summary>
        /// The WordprocessingML main namespace of Office Open XML, for building qualified element
        /// names with LINQ to XML.
        /// </summary>
        public static XNamespace ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        /// <summary>
        /// Light gray (242, 242, 242) for alternate rows, a darker gray (217) for header rows and a
        /// mid gray (180) for disabled content.
        /// </summary>
        public static System.Drawing.Color _colorAlternateRowColor = System.Drawing.Color.FromArgb(242, 242, 242);
        public static System.Drawing.Color _colorHeaderRowColor = System.Drawing.Color.FromArgb(217, 217, 217);
        public static System.Drawing.Color _disabledGray = System.Drawing.Color.FromArgb(180, 180, 180);
        /// <summary>
        /// A hex RGB string without a leading '#', unlike the System.Drawing colors above.
        /// </summary>
        public static string alternateRowColor = "FFFFDC";
        public static int domianHeadingSize = 28;
        public static string domianHeadingColor = "555555";
        public static bool withHyperLinks = true;
        public static string _defaultFontName = "Calibri";
        /// <summary>
        /// Word color objects built from RGB (89, 89, 89) and black, ready to pass straight to the
        /// Word API.
        /// </summary>
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(System.Drawing.Color.Black);
        public static Independentsoft.Office.Word.Color hyperLinkColor = new Independentsoft.Office.Word.Color("Blue");
        public static Bitmap imageSc = Resources.seccenter;
        public static Bitmap imageSv = Resources.wservices2;
        public static int tableFontSize = 20;
        /// <summary>
        /// A single static logger shared by every method here; each report method traces "Start"
        /// and "End" around its work.
        /// </summary>
        public static ProfilerLogger Profiler = new ProfilerLogger(false, "C:\\temp\\TechnicalAssessmentProfilerLog.txt");


        /// <summary>
        /// Holds settings for one report run: the report style, a map from bookmark ids to their
        /// targets, the category text (default "Full Detail Report") and an optional custom
        /// template that starts as null.
        /// </summary>
        public class NetworkLargeFullDetail2Variables
        {
            public IReportStyle _reportStyle;
            public Dictionary<string, string> bookmarkidAndTargetDict = new Dictionary<string, string>();
            public string affectedTextCategory = "Full Detail Report";
            public CustomReportTemplate customReportTemplate = null;
        }


        #region Azure
        /// <summary>
        /// One line of an Azure summary: a label, its value and an indent level, all set by the
        /// constructor.
        /// </summary>
        public class AzureAssessmentSummaryStorage
        {
            public string valueName = "";
            public string value = "";
            public int indent = 0;
            public AzureAssessmentSummaryStorage(string ValueName, string Value, int Indent)
            {
                valueName = ValueName;
                value = Value;
                indent = Indent;
            }
        }
        #endregion
        #region Local Accounts
        /// <summary>
        /// One local account row with a common shape for Windows, macOS and Linux sources. Each
        /// constructor fills the same fields from its source type, and HighlightLastLogin marks a
        /// last login that should be flagged.
        /// </summary>
        public class LocalAccountRow
        {
            public string Computer { get; set; }
            public string AccountName { get; set; }
            public string DisplayName { get; set; }
            public bool Enabled { get; set; }
            public string Groups { get; set; }

            public string LastLogin { get; set; }

            public bool HighlightLastLogin { get; set; } = false;

            /// <summary>
            /// Returns the localized word for the Enabled state.
            /// </summary>
            public string EnabledString()
            {
                return Enabled ? IL8NHelper._getstring(category, "S115", "enabled") : IL8NHelper._getstring(category, "S112", "disabled");
            }
            /// <summary>
            /// Windows account: Enabled is the inverse of Disabled, and the last logon is formatted
            /// through GetDateStringWithFixes.
            /// </summary>
            public LocalAccountRow(LocalAccount localAccount, AssessmentData data)
            {
                Computer = localAccount.ComputerName;
                AccountName = localAccount.Name;
                DisplayName = localAccount.FullName;
                Enabled = !localAccount.Disabled;
                Groups = localAccount.Groups;
                LastLogin = AssessmentData.GetDateStringWithFixes(localAccount.LastLogon.ToString());
                // An empty result or the literal "<never>" is swapped for the localized never
                // text, so every language shows its own wording.
                if (string.IsNullOrEmpty(LastLogin) || LastLogin == "<never>")
                {
                    LastLogin = IL8NHelper._getstring(category, "S178", "<never>");
                }

                // Flags a last logon more than 30 days before the run date; the test is strict. A
                // logon 31 days before the run gives true, and one exactly 30 days before gives
                // false.
                HighlightLastLogin = data.runDate > localAccount.LastLogon.AddDays(30);
            }
            /// <summary>
            /// macOS account: the computer name is looked up from ComputerId, and group real names
            /// are joined with ", ", so groups A and B give "A, B".
            /// </summary>
            public LocalAccountRow(MacUser macUser, AssessmentData data)
            {
                Computer = data.GetComputerName(macUser.ComputerId);
                AccountName = macUser.UserName;
                DisplayName = macUser.RealName;
                Enabled = macUser.Enabled;
                Groups = string.Join(", ", data.GetMacGroupsForUser(macUser.UserName, macUser.ComputerId).Select(g => g.GroupRealName));
                // With no last login recorded, the row shows the never text and is highlighted.
                // Otherwise the raw value gets a trailing "*" and is never highlighted, with no
                // age check.
                if (string.IsNullOrEmpty(macUser.LastLogin))
                {
                    LastLogin = IL8NHelper._getstring(category, "S178", "<never>");
                    HighlightLastLogin = true;
                }
                else
                {
                    LastLogin = macUser.LastLogin + "*";
                    HighlightLastLogin = false;
                }
            }

            /// <summary>
            /// Linux account, built the same way as the macOS row except that group names come from
            /// GroupName and users from the Linux lookups.
            /// </summary>
            public LocalAccountRow(LinuxUser linuxUser, AssessmentData data)
            {
                Computer = data.GetComputerName(linuxUser.ComputerId);
                AccountName = linuxUser.UserName;
                DisplayName = linuxUser.DisplayName;
                Enabled = linuxUser.Enabled;
                Groups = string.Join(", ", data.GetLinuxGroupsForUser(linuxUser.UserName, linuxUser.ComputerId).Select(g => g.GroupName));
                // Same rule as macOS: empty means never and highlighted; any other value gets "*"
                // appended and is not highlighted.
                if (string.IsNullOrEmpty(linuxUser.LastLogin))
                {
                    LastLogin = IL8NHelper._getstring(category, "S178", "<never>");
                    HighlightLastLogin = true;
                }
                else
                {
                    LastLogin = linuxUser.LastLogin + "*";
                    HighlightLastLogin = false;
                }
            }
        }
        #endregion


        #region Filesystem Security
        /// <summary>
        /// ACE type codes as Windows defines them: access allowed 0, access denied 1, system audit
        /// 2.
        /// </summary>
        [Flags]
        private enum AceType : int
        {
            AccessAllowed = 0,
            AccessDenied = 1,
            Audit = 2
        }

        /// <summary>
        /// Windows ACE header inheritance bits; they combine with |, so 0x03 means both object and
        /// container inherit.
        /// </summary>
        [Flags]
        private enum AceFlags : int
        {
            ObjectInheritAce = 0x01,
            ContainerInheritAce = 0x02,
            NoPropagateInheritAce = 0x04,
            InheritOnlyAce = 0x08,
            InheritedAce = 0x10,
        }

        /// <summary>
        /// Windows access-mask bits, typed uint because GenericRead uses the top bit 0x80000000,
        /// which does not fit in int. For example, 0x00120089 splits into ReadData 0x1, ReadEA 0x8
        /// and ReadAttributes 0x80 (sum 0x89), plus ReadControl 0x20000 and Synchronize 0x100000.
        /// </summary>
        [Flags]
        private enum Mask : uint
        {
            FileReadData = 0x00000001,
            FileWriteData = 0x00000002,
            FileAppendData = 0x00000004,
            FileReadEA = 0x00000008,
            FileWriteEA = 0x00000010,
            FileExecute = 0x00000020,
            FileDeleteChild = 0x00000040,
            FileReadAttributes = 0x00000080,
            FileWriteAttributes = 0x00000100,
            Delete = 0x00010000,
            ReadControl = 0x00020000,
            WriteDac = 0x00040000,
            WriteOwner = 0x00080000,
            Synchronize = 0x00100000,
            AccessSystemSecurity = 0x01000000,
            MaximumAllowed = 0x02000000,
            GenericAll = 0x10000000,
            GenericExecute = 0x20000000,
            GenericWrite = 0x40000000,
            GenericRead = 0x80000000
        }
        #endregion

    }
}
