/*
 * Builds a portrait Word report with one section per assessed mobile device and writes it to a
 * stream or returns it as bytes. GenerateAssessmentDocument sets up the page, styles, header and
 * footer and cover, then writes a table of contents and one section per device. AddPhoneSection
 * builds each section from the helpers below: the issue list, two score charts, the issues, the
 * profile, memory and apps tables. The report style is kept in a static field for the whole run,
 * so the chart helpers only work after GenerateAssessmentDocument has stored it. Table of contents
 * entries and section bookmarks are both keyed by the device's line number plus its 1-based
 * position, so each link finds its section.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using Table = Independentsoft.Office.Word.Tables.Table;
using Row = Independentsoft.Office.Word.Tables.Row;
using Cell = Independentsoft.Office.Word.Tables.Cell;
using Width = Independentsoft.Office.Word.Tables.Width;
using TableWidthUnit = Independentsoft.Office.Word.Tables.TableWidthUnit;
using StandardBorderStyle = Independentsoft.Office.Word.StandardBorderStyle;
using Color = System.Drawing.Color;
using Independentsoft.Office.Word.Styles;

namespace NetworkAssessment.SQLite.Reports.Mobile
{
    public class MobileAssetDetailReport
    {
        /// <summary>
        /// Shared by every static method here; GenerateAssessmentDocument sets it, and
        /// GetRiskScoreParagraph and GetSystemIssueScoreParagraph read its chart quality, so they
        /// throw if called before any document has been generated.
        /// </summary>
        private static IReportStyle _reportStyle;

        /// <summary>
        /// Category key passed to every IL8NHelper._getstring lookup in this class; each call also
        /// supplies a string id and the English fallback text.
        /// </summary>
        private static string _category = "Mobile Asset Detail Report";
        public static string _defaultFontName = "Calibri";
        public static Independentsoft.Office.Word.Color _gray65 = new Independentsoft.Office.Word.Color(Color.FromArgb(89, 89, 89));
        public static Independentsoft.Office.Word.Color _black = new Independentsoft.Office.Word.Color(Color.Black);
        public static int _spacesBetweenSections = 3;

        /// <summary>
        /// Renders into a fresh MemoryStream that nothing else writes to. Errors are logged, not
        /// thrown, so if one occurs before doc.Save the returned array is empty.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(IReportStyle reportStyle, List<MobileAssessmentData> mobileAssessments)
        {
            var docStream = new MemoryStream();
            GenerateAssessmentDocument(reportStyle, docStream, mobileAssessments);
            return docStream.ToArray();
        }

        public static void GenerateAssessmentDocument(IReportStyle reportStyle, Stream outStream, List<MobileAssessmentData> mobileAssessments)
        {
            // remember the current culture so it can be restored afterwards
            var culture = Thread.CurrentThread.CurrentCulture;

            // Stored before anything else because the chart helpers called later in
            // AddPhoneSection read this field instead of taking the style as a parameter.
            _reportStyle = reportStyle;
            try
            {
                // These changes go on the caller's style object itself and stay after this method
                // returns.
                _reportStyle.IsLandscape = false;
                _reportStyle.HeaderPadding = 80;
                // Create a new Word document
                var doc = new WordDocument();
                var margins = OfficeWordAPIUtil.Margins;
                var body = new Section();
                body.PageMargins = margins;
                body.PageSize = _reportStyle.GetPortraitPageSize();
                doc.Body.Section = body;
                // Registers the Heading11/Heading21/Heading31 styles that later AddParagraph calls
                // refer to by name.
                CreateStyles(doc);
                _reportStyle.SetHeadersAndFooters(doc, 
                    IL8NHelper._getstring(_category, "S1", "Mobile Risk Report"), 
                    IL8NHelper._getstring(_category, "S2", "NETWORK ASSESSMENT"));
                _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(_category, "S3", "Network Assessment"), 
                    IL8NHelper._getstring(_category, "S1", "Mobile Risk Report") };
                _reportStyle.AddCoverTable(doc);

                OfficeApiUtil.AddPageBreak(doc);

                // Same 1-based numbering as AddTableOfContents, which walks the same list in the
                // same order; the bookmark names only match because both counters advance
                // together.
                int count = 1;
                AddTableOfContents(doc, mobileAssessments);
                foreach (var ma in mobileAssessments)
                {
                    // A page break before every device section, so each device starts on its own
                    // page after the table of contents.
                    OfficeApiUtil.AddPageBreak(doc);
                    AddPhoneSection(doc, ma, count);
                    count++;
                }
                // Save the document
                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // Any exception, including a missing phone property key, is logged and swallowed;
                // the document is then not saved and the caller gets no error.
                ReportLogger.Log("Error generating document: " + e);
            }

            // Placed after the try/catch, so the culture saved on entry is restored both after a
            // save and after a logged failure.
            Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// Draws a meter for the combined risk score of the issues and wraps it in a paragraph.
        /// Legacy places it at 250x100, while Standard2D and Transparent3D scale it to 250x62; any
        /// other chart quality returns an empty paragraph.
        /// </summary>
        public static Paragraph GetRiskScoreParagraph(List<IssueDetail> issueList)
        {
            int riskScore = Issue.CalculateRiskScore(issueList);
            Paragraph riskScoreParagraph = new Paragraph();
            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // The bitmap is disposed as soon as its paragraph has been built.
                Bitmap meterImage = RiskMeterBmp.GetMeterImage(riskScore);
                riskScoreParagraph = OfficeApiUtil.GetParagraphFromImage(meterImage, 250, 100);
                meterImage.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap meterImage = RiskMeterBmp.GetMeterImage(riskScore);
                riskScoreParagraph = ChartsAndGraphs.GetParagraphFromImageScale(meterImage, 250, 62);
                meterImage.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                Bitmap meterImage = RiskMeterBmp.GetMeterImage(riskScore);
                riskScoreParagraph = ChartsAndGraphs.GetParagraphFromImageScale(meterImage, 250, 62);
                meterImage.Dispose();
            }
            return riskScoreParagraph;
        }

        /// <summary>
        /// Sums the score of every unmitigated issue, each weighted by its number of additional
        /// information runs divided by three, and charts the total as a single bar labelled
        /// "Current".
        /// </summary>
        public static Paragraph GetSystemIssueScoreParagraph(List<IssueDetail> issueList)
        {
            var systemScore = new Dictionary<string, int>();
            int total = 0;

            foreach (var issue in issueList)
            {
                // if it has been mitigated, skip it
                if (!string.IsNullOrEmpty(issue.MitigationReason))
                {
                    continue;
                }
                int factor = 1;
                if (issue.AdditionalInformationRuns.Count > 0)
                {
                    // Integer division: 6 runs give factor 2, so a score of 5 adds 10. 3 to 5 runs
                    // give 1, and 1 or 2 runs give 0, so such an issue adds nothing. With no runs
                    // the factor stays 1.
                    factor = issue.AdditionalInformationRuns.Count / 3;
                }
                total += issue.Score * factor;
            }
            systemScore.Add(IL8NHelper._getstring(_category, "S4", "Current"), total);
            Paragraph riskPoints = new Paragraph();

            if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // Drawn at 640x250. Legacy places it at 350x150, and the other two qualities scale
                // it to 350x137.
                Image barChart = ChartsAndGraphs.GetBarChart(systemScore, 640, 250, "");
                riskPoints = OfficeApiUtil.GetParagraphFromImage(barChart, 350, 150);
                barChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Image barChart = ChartsAndGraphs.GetBarChart(systemScore, 640, 250, "");
                riskPoints = ChartsAndGraphs.GetParagraphFromImageScale(barChart, 350, 137);
                barChart.Dispose();
            }
            else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // Only the transparent quality draws a 3D chart, with the style's alpha value
                // passed through ChartSettings.
                Image barChart =
                    ChartsAndGraphs.GetBarChart3D(systemScore, 640, 250, "",
                        new ChartSettings(_reportStyle.GetAlphaValue()));
                riskPoints = ChartsAndGraphs.GetParagraphFromImageScale(barChart, 350, 137);
                barChart.Dispose();
            }

            // If the chart quality matches none of the three branches, the empty paragraph created
            // above is returned.
            return riskPoints;
        }

        /// <summary>
        /// Writes one device section: a numbered heading with a bookmark, a brand/model and carrier
        /// line, the two score charts side by side, then the Issues, System Profile, System Memory
        /// and Installed Apps parts. The property lookups throw KeyNotFoundException if a key is
        /// missing, which ends the whole report in GenerateAssessmentDocument's catch.
        /// </summary>
        public static void AddPhoneSection(WordDocument doc, MobileAssessmentData mad, int count)
        {
            // This list is used for both charts and is then sorted in place by IssuesSummary, so
            // the charts are built before the reorder.
            List<IssueDetail> issueList = GetIssueDetails(mad);

            Dictionary<string, string> phoneProps = mad.GetPhoneProperties();

            string topAnchor = phoneProps["line1_number"];

            string mobileName = FirstLetterToUpper(phoneProps["brand"]);
            string mobileModel = phoneProps["model"];

            string carrier = FirstLetterToUpper(phoneProps["carrier"]);

            // Bookmark name is the raw line number followed by the position, e.g. "5551234" for
            // device 2 gives "55512342". Adding the position keeps two devices with the same
            // number apart.
            OfficeApiUtil.AddBookmark(topAnchor + count.ToString(), doc);
            OfficeApiUtil.AddParagraph(doc, count.ToString() + " - " + topAnchor, "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);

            try
            {
                // Borderless full-width two-column table: the device name is centred on the left
                // and the carrier is right-aligned.
                Table summaryTable = new Table(StandardBorderStyle.None);
                summaryTable.CellLeftMargin = new Width(TableWidthUnit.Percentage, 50);
                summaryTable.CellRightMargin = new Width(TableWidthUnit.Percentage, 50);

                summaryTable.Width = new Width(TableWidthUnit.Pct, 100);
                int[] columnLength = { 50, 50 };
                Row summaryRow = OfficeApiUtil.AddRowToTable(summaryTable, new[]
                {
                    mobileName + " " + mobileModel, carrier
                }, new[]
                {
                    HorizontalAlignmentType.Center,
                    HorizontalAlignmentType.Right
                }, _defaultFontName, 22, false, false, columnLength);
                doc.Body.Add(summaryTable);

                OfficeApiUtil.AddEmptyParagraph(doc, 2);
            }
            catch (Exception e)
            {
                throw e;
            }

            try
            {
                // Both charts are built before the table, and the second AddRowToTable call puts
                // them in its cells as paragraphs, not text.
                Paragraph riskScoreParagraph = GetRiskScoreParagraph(issueList);

                Paragraph systemScoreParagraph = GetSystemIssueScoreParagraph(issueList);

                Table scores = new Table(StandardBorderStyle.None);
                scores.CellLeftMargin = new Width(TableWidthUnit.Percentage, 50);
                scores.CellRightMargin = new Width(TableWidthUnit.Percentage, 50);

                scores.Width = new Width(TableWidthUnit.Pct, 100);
                int[] columnLength = { 50, 50 };

                // Bold caption row above the charts. The left caption reuses the "S1" report-title
                // string.
                Row item = OfficeApiUtil.AddRowToTable(scores, new[]
                {
                    IL8NHelper._getstring(_category, "S1", "Mobile Risk Report"), IL8NHelper._getstring(_category, "S5", "System Issue Score")
                }, new[]
                {
                    HorizontalAlignmentType.Left,
                    HorizontalAlignmentType.Left
                }, _defaultFontName, 20, true, false, columnLength);
                OfficeApiUtil.AddRowToTable(scores, new[]
                {
                    riskScoreParagraph, systemScoreParagraph
                }, new[]
                {
                    HorizontalAlignmentType.Center,
                    HorizontalAlignmentType.Right
                }, _defaultFontName, 22, false, false, columnLength);
                doc.Body.Add(scores);

                OfficeApiUtil.AddEmptyParagraph(doc, 2);
            }
            catch (Exception e)
            {
                throw e;
            }

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S6", "Issues"), "Heading21");

            // Issues are listed before the profile tables, most significant first as IssuesSummary
            // orders them.
            IssuesSummary(doc, issueList);

            OfficeApiUtil.AddEmptyParagraph(doc, 3);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S7", "System Profile"), "Heading21");

            SystemProfile(doc, mad, phoneProps);

            OfficeApiUtil.AddEmptyParagraph(doc, 3);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S8", "System Memory"), "Heading21");

            SystemMemory(doc, mad, phoneProps);

            OfficeApiUtil.AddEmptyParagraph(doc, 3);

            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S9", "Installed Apps"), "Heading21");


            InstalledApps(doc, mad);


        }

        /// <summary>
        /// Writes a two-column name/value table of the device's properties. Three security settings
        /// are turned into Yes/No and shown in red when Yes.
        /// </summary>
        public static void SystemProfile(WordDocument doc, MobileAssessmentData mad,
            Dictionary<string, string> phoneProperties)
        {
            Table spTable = new Table(StandardBorderStyle.None);
            spTable.CellLeftMargin = new Width(TableWidthUnit.Percentage, 50);
            spTable.CellRightMargin = new Width(TableWidthUnit.Percentage, 50);

            spTable.Width = new Width(TableWidthUnit.Pct, 100);

            int[] columnLength = { 50, 50 };

            string location = string.Empty;
            // Convert.ToBoolean accepts "True"/"False" in any letter case. A missing key or a
            // value such as "1" throws here, which leaves the cell empty instead of ending the
            // report.
            try
            {
                location = Convert.ToBoolean(phoneProperties["location"]) ? "Yes" : "No";
            }
            catch (Exception) { }

            string debug = string.Empty;
            try
            {
                // Yes when the upper-cased value contains "ENABLED", so "Enabled" and
                // "adb_enabled" both count. A missing key leaves the cell empty.
                debug = phoneProperties["usb_allow"].ToUpper().Contains("ENABLED") ? "Yes" : "No";
            }
            catch (Exception) { }

            string sideload = string.Empty;
            try
            {
                // Yes only when the whole value, lower-cased, equals "install_non_market_apps";
                // any other value gives No, and a missing key gives an empty cell.
                sideload = phoneProperties["sideload_allow"].ToLower() == "install_non_market_apps" ? "Yes" : "No";
            }
            catch (Exception) { }

            // Unlike the three values above, these lookups are not guarded, so a missing key here
            // throws out of the method.
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S10", "OS"),
                phoneProperties["os"]
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S11", "Version"),
                phoneProperties["version"]
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S12", "Manufacturer"),
                FirstLetterToUpper(phoneProperties["manufacturer"])
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S13", "Model"),
                phoneProperties["model"]
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S14", "Brand"),
                FirstLetterToUpper(phoneProperties["brand"])
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S15", "Carrier"),
                FirstLetterToUpper(phoneProperties["carrier"])
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S16", "Hardware"),
                FirstLetterToUpper(phoneProperties["hardware"])
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S17", "System Locale"),
                mad.GetPhoneLocale()
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);

            Row locationRow = OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S18", "Location Services Enabled"),
                location
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);

            Row debugRow = OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S19", "USB Debugging Allowed"),
                debug
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);

            Row sideloadRow = OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S20", "Side-loading Allowed"),
                sideload
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);

            // Only the value column (index 1) is coloured, and only for an exact "Yes"; an empty
            // string from a failed parse stays uncoloured.
            if (location == "Yes")
            {
                OfficeApiUtil.SetCellTextColor(locationRow, 1, Color.Red);
            }

            if (debug == "Yes")
            {
                OfficeApiUtil.SetCellTextColor(debugRow, 1, Color.Red);
            }
            if (sideload == "Yes")
            {
                OfficeApiUtil.SetCellTextColor(sideloadRow, 1, Color.Red);
            }

            // Styled after all rows exist, because ApplyTableStyle shades rows by their position
            // in the table.
            ApplyTableStyle(spTable);

            doc.Body.Add(spTable);

        }

        /// <summary>
        /// Writes the media-mounted flag and the three internal storage values exactly as they
        /// appear in the property dictionary, without converting units. Each lookup throws if its
        /// key is missing.
        /// </summary>
        public static void SystemMemory(WordDocument doc, MobileAssessmentData mad,
            Dictionary<string, string> phoneProperties)
        {
            Table spTable = new Table(StandardBorderStyle.None);
            spTable.CellLeftMargin = new Width(TableWidthUnit.Percentage, 50);
            spTable.CellRightMargin = new Width(TableWidthUnit.Percentage, 50);

            spTable.Width = new Width(TableWidthUnit.Pct, 100);

            int[] columnLength = { 50, 50 };

            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S21", "Media Mounted"), FirstLetterToUpper(phoneProperties["media_mounted"])
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S22", "Internal Storage"), phoneProperties["internal_storage"]
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S23", "Internal Storage Free"), phoneProperties["internal_storage_free"]
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);
            OfficeApiUtil.AddRowToTable(spTable, new[]
            {
                IL8NHelper._getstring(_category, "S24", "Internal Storeage used"), phoneProperties["internal_storage_used"]
            }, new[]
            {
                HorizontalAlignmentType.Center,
                HorizontalAlignmentType.Center
            }, _defaultFontName, 18, false, false, columnLength);

            ApplyTableStyle(spTable);
            doc.Body.Add(spTable);
        }

        /// <summary>
        /// Lists each installed app with its permissions, one per line in the second column.
        /// Permissions found in the list below are shown in red, and the header row gets a blue
        /// background and white text.
        /// </summary>
        public static void InstalledApps(WordDocument doc, MobileAssessmentData mad)
        {
            // Entries use spaces and upper case because each permission is matched after
            // underscores are replaced and the text is upper-cased, e.g. "read_contacts" becomes
            // "Read Contacts", then "READ CONTACTS".
            List<string> asimovPermissions = new List<string>()
            {
                "BLUETOOTH PRIVILEGED",
                "CALL PRIVILEGED",
                "BRICK",
                "CAPTURE SECURE VIDEO OUTPUT",
                "CHANGE NETWORK STATE",
                "CHANGE WIFI STATE",
                "CLEAR APP CACHE",
                "DELETE PACKAGES",
                "FACTORY TEST",
                "FORCE BACK",
                "INJECT EVENTS",
                "INSTALL PACKAGES",
                "MOUNT FORMAT FILESYSTEMS",
                "PROCESS OUTGOING CALLS",
                "READ CONTACTS",
                "READ FRAME BUFFER",
                "READ LOGS",
                "READ PROFILE",
                "REBOOT",
                "RECORD AUDIO",
                "WRITE SECURE SETTINGS",
                "WRITE VOICEMAIL"
            };
            Table appTable = new Table(StandardBorderStyle.None);
            appTable.CellLeftMargin = new Width(TableWidthUnit.Percentage, 50);
            appTable.CellRightMargin = new Width(TableWidthUnit.Percentage, 50);

            appTable.Width = new Width(TableWidthUnit.Pct, 100);

            int[] columnLength = { 50, 50 };
            Row headerRow = OfficeApiUtil.AddRowToTable(appTable,
                new[]
                {
                    IL8NHelper._getstring(_category, "S25", "APP NAME"),
                    IL8NHelper._getstring(_category, "S26", "Allowed Permissions")
                }, new[]
                {
                    HorizontalAlignmentType.Center,
                    HorizontalAlignmentType.Center
                }, _defaultFontName, 18, true, false, columnLength);
            OfficeApiUtil.SetRowTextColor(headerRow, Color.White);

            // A fixed en-US TextInfo keeps the title-casing the same whatever the thread culture
            // is.
            TextInfo tis = new CultureInfo("en-US", false).TextInfo;

            // Sorted dictionaries, so apps come out in key order and each app's permissions in
            // alphabetical key order. The "name" entry is the app's display name and is not a
            // permission.
            SortedDictionary<string, SortedDictionary<string, string>> appPermissions = mad.GetAppsAndPermissions();
            foreach (string appid in appPermissions.Keys)
            {
                SortedDictionary<string, string> appApermissions = appPermissions[appid];
                // Throws if an app has no "name" entry, and that ends the report.
                string name = appApermissions["name"];

                var perms = new List<string>();

                foreach (string perm in appApermissions.Keys)
                {
                    if (perm == "name")
                    {
                        continue;
                    }
                    string Perm_print = perm.Replace('_', ' ');
                    // ToTitleCase leaves words that are all capitals as they are, so "READ_LOGS"
                    // stays "READ LOGS" and still matches the list.
                    Perm_print = tis.ToTitleCase(Perm_print);
                    perms.Add(Perm_print);
                }

                // The second cell is added empty and then filled below with one paragraph per
                // permission, so each permission gets its own line and colour.
                Row row = OfficeApiUtil.AddRowToTable(appTable, new[]
                {
                    name, ""
                }, new[]
                {
                    HorizontalAlignmentType.Center, HorizontalAlignmentType.Center
                }, _defaultFontName, 18, false, false, columnLength);
                try
                {
                    var cell = row.Content[1] as Cell;
                    cell.Content.Clear();
                    foreach (var perm in perms)
                    {
                        Paragraph para = new Paragraph();
                        Independentsoft.Office.Word.Run r = OfficeApiUtil.CreateRun(perm, _defaultFontName, 18, false, false);
                        if (asimovPermissions.Contains(perm.ToUpper()))
                        {
                            r.Color = new RunContentColor()
                            {
                                Color = new Independentsoft.Office.Word.Color(Color.Red)
                            };
                        }
                        para.Add(r);
                        cell.Content.Add(para);
                    }
                }
                catch (Exception) { }
            }

            // Styling runs first, and the header's blue background is set after it, so the blue
            // replaces the shading ApplyTableStyle gave row 0.
            ApplyTableStyle(appTable);

            OfficeApiUtil.SetRowColor(headerRow, Color.FromArgb(79, 129, 189));

            doc.Body.Add(appTable);
        }

        /// <summary>
        /// Sorts the caller's list in place with IssueDetailComparer and then reverses it, so
        /// issues appear in descending comparer order. Each is written with the localized "Issue: "
        /// prefix and followed by an empty paragraph.
        /// </summary>
        public static void IssuesSummary(WordDocument doc, List<IssueDetail> issueList)
        {
            string issue = IL8NHelper._getstring(_category, "S27", "Issue:") + " ";

            issueList.Sort(new IssueDetailComparer());
            issueList.Reverse();
            foreach (var item in issueList)
            {
                Issue.AddIssueParagraph(doc, item, issue);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Writes one hyperlink per device. The target is the title-cased line number plus the
        /// 1-based position, the same name AddPhoneSection gives its bookmark when the number
        /// starts with a digit, and the visible text is "number (Brand Model)" after a "n - "
        /// prefix.
        /// </summary>
        public static void AddTableOfContents(WordDocument doc, List<MobileAssessmentData> mobileAssessments)
        {
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            OfficeApiUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S28", "Table of Contents"), "Heading11", _defaultFontName);
            OfficeApiUtil.AddEmptyParagraph(doc, 1);
            int count = 1;
            foreach (var ma in mobileAssessments)
            {
                Dictionary<string, string> props = ma.GetPhoneProperties();

                string pfn = FirstLetterToUpper(props["line1_number"]);
                string pln = FirstLetterToUpper(props["brand"]);
                string phn = props["model"];

                string linkText = pfn + " (" + pln + " " + phn + ")";

                string anchorText = pfn + count.ToString();

                OfficeApiUtil.AddHyperlinkToBookmark(anchorText, linkText, count.ToString() + " - ", doc);

                count++;

            }
        }

        /// <summary>
        /// Tries every MobileIssueType value. Issue.HasIssue fills in the detail through the ref
        /// parameter, and only types it reports are kept, in enum order.
        /// </summary>
        public static List<IssueDetail> GetIssueDetails(MobileAssessmentData data)
        {
            List<IssueDetail> issueList = new List<IssueDetail>();

            foreach (Issue.MobileIssueType issueType in Enum.GetValues(typeof(Issue.MobileIssueType)))
            {
                MobileIssueDetail mid = new MobileIssueDetail();
                mid.IssueType = issueType;
                if (Issue.HasIssue(ref mid, data))
                {
                    issueList.Add(mid);
                }
            }

            return issueList;
        }

        /// <summary>
        /// Does the same as GetIssueDetails, but adds "number (Brand Model) " to the front of each
        /// issue's text so issues from several devices can be told apart in one list.
        /// </summary>
        public static List<IssueDetail> GetIssueDetailsAddNameBeforeIssueString(MobileAssessmentData data)
        {
            List<IssueDetail> issueList = new List<IssueDetail>();


            foreach (Issue.MobileIssueType issueType in Enum.GetValues(typeof(Issue.MobileIssueType)))
            {
                MobileIssueDetail mid = new MobileIssueDetail();
                mid.IssueType = issueType;
                if (Issue.HasIssue(ref mid, data))
                {
                    // Fetched again for each issue found. A missing key throws only when the
                    // device has at least one issue.
                    Dictionary<string, string> props = data.GetPhoneProperties();
                    string pfn = FirstLetterToUpper(props["line1_number"]);
                    string pln = FirstLetterToUpper(props["brand"]);
                    string phn = props["model"];
                    string linkText = pfn + " (" + pln + " " + phn + ")";
                    mid.Issue = linkText + " " + mid.Issue;

                    issueList.Add(mid);
                }
            }
            return issueList;
        }

        /// <summary>
        /// Gives every row blue borders, bolds the first column, and shades rows 0, 2, 4 and so on
        /// light blue: (count + 1) % 2 == 1 holds exactly when count is even.
        /// </summary>
        public static void ApplyTableStyle(Table table)
        {
            Color headerColor = Color.FromArgb(68, 114, 196);
            int count = 0;
            Color alternative = Color.FromArgb(217, 226, 243);
            foreach (Row row in table.Content)
            {
                if ((count + 1) % 2 == 1)
                {
                    OfficeApiUtil.SetRowColor(table, count, alternative);
                }                
                
                OfficeApiUtil.SetRowBorders(row, true, true, true, true, headerColor);

                OfficeApiUtil.SetCellTextBoldness(row, 0, true);
                count++;
            }
        }

        /// <summary>
        /// Replaces the document's whole style set with three named heading styles plus defaults:
        /// font size 20, the default font, and no spacing after paragraphs. It must run before any
        /// paragraph that uses one of these names.
        /// </summary>
        public static void CreateStyles(WordDocument doc)
        {
            StyleDefinitions styleDefinitions = new StyleDefinitions();

            // Heading11 is used for the table of contents title and each device heading.
            Style headingStyle11 = OfficeApiUtil.CreateStyleWithBackground("Heading11", 32, _defaultFontName, _black, Color.LightGray);
            styleDefinitions.Styles.Add(headingStyle11);

            // Heading21 is the sub-heading of each device section; it uses Cambria, not the
            // default font.
            Style headingStyle21 = OfficeApiUtil.CreateStyle("Heading21", 26, new Independentsoft.Office.Word.Color(Color.FromArgb(79, 129, 189)), "Cambria");
            styleDefinitions.Styles.Add(headingStyle21);

            Style headingStyle31 = OfficeApiUtil.CreateStyle("Heading31", 16, _black, _defaultFontName);
            styleDefinitions.Styles.Add(headingStyle31);

            styleDefinitions.DefaultProperties.RunProperties.FontSize = 20;
            styleDefinitions.DefaultProperties.RunProperties.Fonts.AsciiFont = _defaultFontName;

            styleDefinitions.DefaultProperties.ParagraphProperties.Spacing = new Spacing() { After = 0 };

            doc.StyleDefinitions = styleDefinitions;
        }

        /// <summary>
        /// Upper-cases only the first character and leaves the rest unchanged, e.g. "samsung"
        /// becomes "Samsung" and "iPhone" becomes "IPhone". Null returns null, and a string of one
        /// character or empty goes through ToUpper, so "" stays "".
        /// </summary>
        public static string FirstLetterToUpper(string str)
        {
            if (str == null) return null;

            if (str.Length > 1)
                return Char.ToUpper(str[0]) + str.Substring(1);

            return str.ToUpper();
        }
    }
}
