/*
 * Builds a full-detail assessment workbook from collected assessment data and writes it to a
 * stream, and holds the shared cell, column and sheet helpers the sheet builders use.
 * GenerateAssessmentDocument resets the shared state, sets the thread culture and registers the
 * base cell formats. It then calls the section builders in a fixed sequence: summary, cloud and
 * Azure data, per-domain sheets, server and device sections, then charts. The AddToSheet,
 * Checkmark, CreateWorksheet and column helpers write rows through static fields: format1,
 * format2, the Wingdings formats, row colours, workSheetNames and _onlySummary. Those fields must
 * be set before the builders run.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using Independentsoft.Office.Spreadsheet;
using Independentsoft.Office.Spreadsheet.Styles;
using NetworkAssessment.Openvas;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Util;
using static NetworkAssessment.Reports.ComplianceManagerGRC.AssetInventory;
using HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment;

namespace NetworkAssessment.SQLite.Reports {
    public partial class FullDetailExcelReport {
        /// <summary>
        /// Entry point for one report. The thread culture is swapped for the duration and restored
        /// at the end. Any exception is logged and swallowed rather than rethrown, so callers
        /// cannot tell from the return whether the workbook was written to outStream.
        /// </summary>
        public static void GenerateAssessmentDocument(AssessmentData data, OpenVasBuilder openVasBuilder,
            Stream outStream, IReportStyle reportStyle, string[] savedServices, int reportType) {
            // Captured before anything else so the caller's culture is put back after the
            // try/catch, whether generation succeeded or failed.
            var formerCulture = Thread.CurrentThread.CurrentCulture;
            _reportStyle = data.reportStyle;
            try {
                Init();
                // Clearing the name counters makes duplicate-title numbering in CreateWorksheet
                // start fresh for each report, since the dictionary is static and outlives a
                // single call.
                workSheetNames.Clear();
                // _onlySummary drives GetMaxRows, which caps row counts when only a summary is
                // wanted.
                _onlySummary = data.onlySummary;
                _runDate = data.runDate;
                _createTables = false;
                // The culture chosen here affects every culture-sensitive conversion below,
                // including the DateTime.Now.ToString() log stamps and the double.TryParse checks
                // that decide whether a cell is numeric. With no culture given, en-US is used.
                if (string.IsNullOrEmpty(data.culture))
                    Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture =
                        new System.Globalization.CultureInfo(data.culture);

                var book = new Independentsoft.Office.Spreadsheet.Workbook();

                // Must run before any sheet builder, because it assigns format1 and format2, which
                // CreateCell hands to new cells.
                SetMasterCellFormats(book);

                // The domain list is fetched up front so it can be extended below when empty and
                // later passed to AddProductSerialKeySection.
                var domains = data.GetDomainsAddOtherWorkgroupIfNegativeComputers(GetRenameNoDomainToOther(reportType));
                DiscoveryTasks(book, data);
                LogExcelExport(DateTime.Now.ToString() + " DiscoveryTasks finished");
                AssessmentSummary(book, data, openVasBuilder, reportType);
                LogExcelExport(DateTime.Now.ToString() + " AssessmentSummary finished");
                CloudData cloudData = null;
                AzureData azureData = null;
                // Cloud and Azure sections are independent: either block runs when its own data
                // object is present, so a report can hold one, both or neither.
                if (data != null && (data.azureData != null || data.cloudData != null)) {
                    cloudData = data.cloudData;
                    azureData = data.azureData;
                    if (cloudData != null) {
                        CloudOrganization(book, cloudData);
                        LogExcelExport(DateTime.Now.ToString() + " CloudOrganization finished");
                        CloudDomains(book, cloudData);
                        LogExcelExport(DateTime.Now.ToString() + " CloudDomains finished");
                        CloudSupportedServices(book, cloudData);
                        LogExcelExport(DateTime.Now.ToString() + " CloudSupportedServices finished");
                        CloudOnPremiseSync(book, cloudData, reportStyle);
                        LogExcelExport(DateTime.Now.ToString() + " CloudOnPremiseSync finished");
                        CloudApplications(book, cloudData, savedServices);
                        LogExcelExport(DateTime.Now.ToString() + " CloudApplications finished");
                        CloudWebURLs(book, cloudData);
                        LogExcelExport(DateTime.Now.ToString() + " CloudWebURLs finished");
                        CloudOrganizationContacts(book, cloudData);
                        LogExcelExport(DateTime.Now.ToString() + " CloudOrganizationContacts finished");
                        CloudProxyAddresses(book, cloudData);
                        LogExcelExport(DateTime.Now.ToString() + " CloudProxyAddresses finished");
                        CloudServicePlans(book, cloudData);
                        LogExcelExport(DateTime.Now.ToString() + " CloudServicePlans finished");
                        CloudSubscribedSKUs(book, cloudData);
                        LogExcelExport(DateTime.Now.ToString() + " CloudSubscribedSKUs finished");
                        CloudGroupsCloudOnly(book, cloudData);
                        LogExcelExport(DateTime.Now.ToString() + " CloudGroupsCloudOnly finished");
                        CloudGroupsOnPremiseSynced(book, cloudData, reportStyle);
                        LogExcelExport(DateTime.Now.ToString() + " CloudGroupsOnPremiseSynced finished");
                        CloudUsers(book, cloudData, reportStyle);
                        LogExcelExport(DateTime.Now.ToString() + " CloudUsers finished");
                        GuestUsers(book, cloudData, reportStyle);
                        LogExcelExport(DateTime.Now.ToString() + "GuestUsers finished");
                        CloudDevices(book, cloudData, reportStyle);
                        LogExcelExport(DateTime.Now.ToString() + " CloudDevices finished");
                    }

                    if (azureData != null) {
                        AzureSubscriptions(book, azureData);
                        LogExcelExport(DateTime.Now.ToString() + " AzureSubscriptions finished");
                        AzureResourceGroups(book, azureData);
                        LogExcelExport(DateTime.Now.ToString() + " AzureResourceGroups finished");
                        AzureLoadBalancers(book, azureData);
                        LogExcelExport(DateTime.Now.ToString() + " AzureLoadBalancers finished");
                        AzureVirtualMachines(book, azureData);
                        LogExcelExport(DateTime.Now.ToString() + " AzureVirtualMachines finished");
                        AzureAppServices(book, azureData);
                        LogExcelExport(DateTime.Now.ToString() + " AzureAppServices finished");
                        AzureCloudServiceSlots(book, azureData);
                        LogExcelExport(DateTime.Now.ToString() + " AzureCloudServiceSlots finished");
                        AzureCloudServiceRoles(book, azureData);
                        LogExcelExport(DateTime.Now.ToString() + " AzureCloudServiceRoles finished");
                        AzureSQLServers(book, azureData);
                        LogExcelExport(DateTime.Now.ToString() + " AzureSQLServers finished");
                        AzureDatabases(book, azureData);
                        LogExcelExport(DateTime.Now.ToString() + " AzureDatabases finished");
                        AzureCloudServices(book, azureData);
                        LogExcelExport(DateTime.Now.ToString() + " AzureCloudServices finished");
                    }
                }

                // Every domain gets the same ordered set of sheet builders, each followed by a
                // progress log line naming the domain's ShortName.
                if (data != null && domains != null) {
                    // An empty domain list is not left empty. If any active computer exists, a
                    // workgroup entry is synthesized from the first one returned. Otherwise a
                    // default SqlDomain is added, so the per-domain loop still runs once.
                    if (domains.Count == 0) {
                        var active = data.GetActiveComputers(1);
                        if (active.Count > 0) {
                            var dom = new SqlDomain();
                            // A computer with no workgroup value gives the name "WORKGROUP".
                            dom.name = GetWorkgroupNameOrWORKGROUP(active[0]);
                            dom.IsWorkgroup = true;
                            // The synthesized workgroup has an empty ShortName, so its progress
                            // log lines show no domain name.
                            dom.ShortName = "";
                            domains.Add(dom);
                        }
                        else 
                        {
                            domains.Add(new SqlDomain());
                        }
                    }

                    foreach (var domain in domains) {
                        LogExcelExport(DateTime.Now.ToString() + " STARTING DOMAIN  " + domain.ShortName);
                        DomainControllers(book, data, domain);
                        LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                       " DomainControllers finished");
                        FsmoRoles(book, data, domain);
                        LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                       " FsmoRoles finished");
                        var notCloudAndDoesHaveUseAccount = true;
                        if (notCloudAndDoesHaveUseAccount) {
                            // Workgroup entries get the workgroup user sheet. Real domains get the
                            // directory user sheet, with false as the fourth argument; the later
                            // call passes true for service accounts.
                            if (domain.IsWorkgroup) {
                                WorkgroupUsers(book, data, domain);
                                LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                               " WorkgroupUsers finished");
                            }
                            else {
                                Users(book, data, domain, false, reportStyle);
                                LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                               " Users finished");
                            }
                        }

                        LocalAccounts(book, data, domain, reportStyle);
                        // The macOS account and group sheets are only built when the data has
                        // macOS tables; the same check guards the macOS database and share
                        // sections further down.
                        if (data.HasMacDataTables()) {
                            MacOsAccounts(book, data, domain, reportStyle);
                            MacOsGroups(book, data, domain);
                        }

                        LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                       " LocalAccounts finished");
                        if (notCloudAndDoesHaveUseAccount) {
                            Users(book, data, domain, true, reportStyle);
                            LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                           " Users for Service Accounts finished");
                            SecurityGroups(book, data, domain);
                            LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                           " SecurityGroups finished");
                        }

                        GroupPolicies(book, data, domain, reportStyle);
                        LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                       " GroupPolicies finished");
                        Computers(book, data, domain, reportStyle);
                        LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                       " Computers finished");
                        ServerAging(book, data, domain, reportStyle);
                        LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                       " ServerAging finished");
                        WorkstationAging(book, data, domain, reportStyle);
                        DomainDns(book, data, domain);

                        WindowsServices(book, data, domain);
                        LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                       " WindowsServices finished");
                        WindowsServerFeatures(book, data, domain);
                        LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                       " WindowsServerFeatures finished");
                        WindowsOptionalFeatures(book, data, domain);
                        LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                       " WindowsOptionalFeatures finished");
                        WindowsStartupPrograms(book, data, domain);
                        LogExcelExport(DateTime.Now.ToString() + " domain: " + domain.ShortName +
                                       " WindowsStartupPrograms finished");
                    }
                }

                // From here on the sections cover the whole assessment rather than a single
                // domain, so they run once after the domain loop.
                NonAdDevices(book, data);
                AddSqlServersSection(book, data, reportType);
                AddWebServersSection(book, data, reportType);
                AddTimeServersSection(book, data, reportType);
                AddExchangeServersSection(book, data, reportType);
                AddDhcpServersSection(book, data);
                AddHyperVServersSection(book, data, reportType);
                AddVMwareServersSection(book, data);
                if (data.HasMacDataTables()) {
                    AddMacOsDatabaseServersSection(book, data, reportType);
                }

                AddPrinterSection(book, data, reportType);
             
                AddNetworkSharesSection(book, data, reportType);
                if (data.HasMacDataTables()) {
                    AddMacOsSharesSection(book, data, reportType);
                }

                AddMajorAppsSection(book, data, reportType);
                AddProductSerialKeySection(book, data, domains);
                // The password assessment sheet is added when that check either ran or left values
                // behind.
                if (data.WasMBSAPasswordsRun() || data.MBSAPasswordsHasValues()) {
                    MbsaAssessment(book, data);
                }

                if (data != null) {
                    PatchSheets(book, data);
                }

                AddEndpointSecurityAndBackupSection(book, data, savedServices, reportType);
                AddListeningPortsSection(book, data, reportType);
                LoginSessions(book, data);
                // The vulnerability summary and details come from the OpenVAS builder and are
                // interleaved with the computer details sheet in this order.
                openVasBuilder.AddFullDetailExcelVulnerabilitySummary(book, data);
                ComputerDetails(book, data, reportStyle, reportType);
                openVasBuilder.AddFullDetailExcelVulnerabilityDetails(book, data);
                CreateCharts(book, data);
                SummaryCharts.DiskCapacityCharts(book, data);
                DriveDetails(book, data, reportType);
                // Cleanup and page setup come after all sections are added so they apply to every
                // sheet in the finished workbook.
                OfficeApiXlsUtil.CleanWorkbook(book);
                
                OfficeApiXlsUtil.SetA4LetterLandscape(reportStyle, ref book, true);
                // Save is the last step in the try block. An exception thrown by any earlier
                // builder means the workbook is never written to outStream.
                book.Save(outStream);
            }
            catch (Exception exception) {
                // Errors are logged and not rethrown, so control still reaches the culture restore
                // below.
                ReportLogger.Log(exception);
            }

            Thread.CurrentThread.CurrentCulture = formerCulture;
        }

        /// <summary>
        /// Returns the computer's Workgroup when it has a non-blank value. A null computer, or a
        /// null, empty or whitespace-only workgroup, falls back to the literal "WORKGROUP".
        /// </summary>
        public static string GetWorkgroupNameOrWORKGROUP(Computer computer) {
            if (computer != null && !string.IsNullOrWhiteSpace(computer.Workgroup)) {
                return computer.Workgroup;
            }
            return "WORKGROUP";
        }

        /// <summary>
        /// Registers two workbook-level master formats, both left aligned and unwrapped with black
        /// text on a solid white fill. The first has thin black borders on all four sides; the
        /// second has no border. It also creates the shared format1 and format2 cell formats that
        /// CreateCell relies on.
        /// </summary>
        public static void SetMasterCellFormats(Independentsoft.Office.Spreadsheet.Workbook book) {
            var masterCellFormat2 = new Independentsoft.Office.Spreadsheet.Styles.MasterCellFormat() {
                Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() {
                    HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left,
                    WrapText = false
                },
                Font = new Independentsoft.Office.Spreadsheet.Font() {
                    Color = new Independentsoft.Office.Spreadsheet.DataBarColor() {
                        Color = Color.Black
                    }
                },
                Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill() {
                    Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill() {
                        Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                        ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() {
                            Color = Color.White
                        }
                    }
                }
            };
            var blackBorder = new Independentsoft.Office.Spreadsheet.Styles.Border();
            blackBorder.Color = new BorderColor(Color.Black);
            blackBorder.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.None;
            // The second assignment overrides the first, so the border ends up thin.
            blackBorder.Style = Independentsoft.Office.Spreadsheet.Styles.BorderStyle.Thin;

            var masterCellFormat3 = new Independentsoft.Office.Spreadsheet.Styles.MasterCellFormat() {
                Alignment = new Independentsoft.Office.Spreadsheet.Styles.CellAlignment() {
                    HorizontalAlignment = Independentsoft.Office.Spreadsheet.Styles.HorizontalAlignment.Left,
                    WrapText = false
                },
                Font = new Independentsoft.Office.Spreadsheet.Font() {
                    Color = new Independentsoft.Office.Spreadsheet.DataBarColor() {
                        Color = Color.Black
                    }
                },
                Fill = new Independentsoft.Office.Spreadsheet.Styles.Fill() {
                    Pattern = new Independentsoft.Office.Spreadsheet.Styles.PatternFill() {
                        Type = Independentsoft.Office.Spreadsheet.Styles.PatternType.Solid,
                        ForegroundColor = new Independentsoft.Office.Spreadsheet.Styles.ForegroundColor() {
                            Color = Color.White
                        }
                    }
                },
                Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder {
                    Bottom = blackBorder,
                    Left = blackBorder,
                    Right = blackBorder,
                    Top = blackBorder
                },
                ApplyBorder = true
            };
            // The bordered format is added before the plain one, so it comes first in the
            // MasterCellFormats collection.
            book.Styles.MasterCellFormats.Add(masterCellFormat3);

            book.Styles.MasterCellFormats.Add(masterCellFormat2);

            // format1 and format2 differ only in NumberFormatID (1 versus 2). CreateCell picks
            // between them by its withBorder flag.
            format1 = new CellFormat() {
                NumberFormatID = 1
            };
            format2 = new CellFormat() {
                NumberFormatID = 2
            };
        }

        /// <summary>
        /// Convenience overload that builds a non-italic format by passing false for isItalic.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor,
            Color backgroundColor, bool bold,
            VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName) {
            return BuildCellFormat(foregroundColor, backgroundColor, bold, verticalAlignment, horizontalAlignment, fontName, false);
        }

        /// <summary>
        /// Builds a new, unshared format: wrapped text, thin black borders on all four sides, the
        /// given alignment, and a font with the given name, boldness and italics. Because the
        /// format is new on each call, changes to it don't leak into other cells.
        /// </summary>
        public static CellFormat BuildCellFormat(Color foregroundColor,
            Color backgroundColor, bool bold,
            VerticalAlignment verticalAlignment, HorizontalAlignment horizontalAlignment, string fontName, bool isItalic) {
            var pf = new PatternFill();
            pf.Type = PatternType.Solid;
            pf.ForegroundColor = new ForegroundColor();
            // For a solid pattern fill, the spreadsheet format takes the cell's background from
            // the pattern's foreground colour, which is why backgroundColor is stored here.
            pf.ForegroundColor.Color = backgroundColor;
            var fill = new Independentsoft.Office.Spreadsheet.Styles.Fill();
            fill.Pattern = pf;
            var font = new Independentsoft.Office.Spreadsheet.Font();
            font.Color = new DataBarColor();
            font.Color.Color = foregroundColor;
            font.Bold = bold;
            font.Name = fontName;
            font.Italic = isItalic;
            var format = new CellFormat();
            format.Fill = fill;
            format.Font = font;

            var border = new Independentsoft.Office.Spreadsheet.Styles.Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;
            border.Style = BorderStyle.Thin;

            var borderNoRight = new Independentsoft.Office.Spreadsheet.Styles.Border();
            borderNoRight.Color = new BorderColor(Color.Black);
            borderNoRight.Style = BorderStyle.None;
            borderNoRight.Style = BorderStyle.Thin;

            format.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
            format.Border.Bottom = border;
            format.Border.Left = border;
            // The right edge gets the same thin black style as the other three sides.
            format.Border.Right = borderNoRight;
            format.Border.Top = border;
            format.ApplyBorder = true;

            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = horizontalAlignment;
            format.Alignment.VerticalAlignment = verticalAlignment;
            format.Alignment.WrapText = true;
            return format;
        }

        /// <summary>
        /// Returns a cell holding the text as given. With withBorder it uses format2, otherwise
        /// format1. Both are the shared instances set in SetMasterCellFormats, so this must not be
        /// called before that method has run.
        /// </summary>
        public static Cell CreateCell(string text, bool withBorder) {
            var cell = new Cell(text);
            if (withBorder) {
                cell.Format = format2;
            }
            else {
                cell.Format = format1;
            }

            return cell;
        }

        /// <summary>
        /// Gives the cell a new format of its own: black text on solid white, left aligned, no
        /// wrapping. Thin black borders are defined on all sides but are applied only when
        /// withBorder is true.
        /// </summary>
        public static void FormatCell(Cell cell, bool withBorder) {
            var pf = new PatternFill();
            pf.Type = PatternType.Solid;
            pf.ForegroundColor = new ForegroundColor();
            pf.ForegroundColor.Color = Color.White;
            var fill = new Independentsoft.Office.Spreadsheet.Styles.Fill();
            fill.Pattern = pf;
            var font = new Independentsoft.Office.Spreadsheet.Font();
            font.Color = new DataBarColor();
            font.Color.Color = Color.Black;
            var format = new CellFormat();
            format.Fill = fill;
            format.Font = font;

            var border = new Independentsoft.Office.Spreadsheet.Styles.Border();
            border.Color = new BorderColor(Color.Black);
            border.Style = BorderStyle.None;
            border.Style = BorderStyle.Thin;
            format.Border = new Independentsoft.Office.Spreadsheet.Styles.CellBorder();
            format.Border.Bottom = border;
            format.Border.Left = border;
            format.Border.Right = border;
            format.Border.Top = border;
            format.ApplyBorder = withBorder;

            cell.Format = format;
            // The alignment is set on the format object after it is assigned to the cell. It still
            // reaches the cell because the cell holds that same format object.
            format.Alignment = new CellAlignment();
            format.Alignment.HorizontalAlignment = HorizontalAlignment.Left;
            format.Alignment.WrapText = false;
        }

        /// <summary>
        /// Sets vertical alignment on rows rowStart up to, but not including, rowEnd in one column.
        /// Indexing is [column, row]. A cell that throws, for example because it has no format or
        /// alignment, is skipped silently.
        /// </summary>
        public static void SetCellVerticalAlignment(ref Worksheet sheet, int rowStart,
            int rowEnd, int col, VerticalAlignment verticalAlignment) {
            for (var x = rowStart; x < rowEnd; x++) {
                try {
                    sheet[col, x].Format.Alignment.VerticalAlignment = verticalAlignment;
                }
                catch {
                }
            }
        }

        /// <summary>
        /// Pairs column[i] with width[i]. The width array must be at least as long as the column
        /// array, or indexing past its end throws.
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int[] column, int[] width) {
            for (var current = 0; current < column.Length; current++) {
                SetColumnWidth(ref sheet, column[current], width[current]);
            }
        }

        /// <summary>
        /// Both ends are inclusive. For example, startColumn 2 and endColumn 4 give three columns
        /// (2, 3, 4) the same width.
        /// </summary>
        public static void SetColumnWidths(ref Worksheet sheet, int startColumn, int endColumn, int width) {
            for (var current = startColumn; current <= endColumn; current++) {
                SetColumnWidth(ref sheet, current, width);
            }
        }

        /// <summary>
        /// Adds a one-column definition that both sets visibility and fixes the width. Each call
        /// adds a new Column entry rather than updating an existing one.
        /// </summary>
        public static void SetColumnHidden(ref Worksheet sheet, int column, bool hide, int width) {
            var column1 = new Independentsoft.Office.Spreadsheet.Column();
            column1.FirstColumn = column;
            column1.LastColumn = column;
            column1.IsHidden = hide;
            column1.Width = width;
            sheet.Columns.Add(column1);
        }

        /// <summary>
        /// Uses a width of 30 when no width is given.
        /// </summary>
        public static void SetColumnHidden(ref Worksheet sheet, int column, bool hide) {
            SetColumnHidden(ref sheet, column, hide, 30);
        }

        public static void SetColumnWidth(ref Worksheet sheet, int column, int width) {
            var column1 = new Independentsoft.Office.Spreadsheet.Column();
            column1.FirstColumn = column;
            column1.LastColumn = column;
            column1.Width = width;
            sheet.Columns.Add(column1);
        }

        /// <summary>
        /// Columns colStart through colEnd are inclusive; rows follow AutoSizeColumn, with rowEnd
        /// exclusive.
        /// </summary>
        public static void AutoSizeColumns(ref Worksheet sheet, int rowStart,
            int rowEnd, int colStart, int colEnd) {
            for (var current = colStart; current <= colEnd; current++) {
                AutoSizeColumn(ref sheet, rowStart, rowEnd, current);
            }
        }

        /// <summary>
        /// Width is the length of the longest cell text in rows rowStart to rowEnd-1, capped at
        /// 255. For example, values of 4, 12 and 300 characters give a width of 255. If the row
        /// range is empty, the width is 0.
        /// </summary>
        public static void AutoSizeColumn(ref Worksheet sheet, int rowStart, int rowEnd, int col) {
            var max = 0;
            for (var x = rowStart; x < rowEnd; x++) {
                // Every row in the range is read through Value.ToString(), so each such cell needs
                // a value.
                max = Math.Max(sheet[col, x].Value.ToString().Length, max);
            }

            max = Math.Min(max, 255);
            var column1 = new Independentsoft.Office.Spreadsheet.Column();
            column1.FirstColumn = col;
            column1.LastColumn = col;
            column1.Width = max;
            sheet.Columns.Add(column1);
        }

        public static void AutoSizeRows(ref Worksheet sheet, int rowStart, int rowEnd, int col) {
            var max = 0;
            for (var x = rowStart; x < rowEnd; x++) {
                max = Math.Max(sheet[col, x].Value.ToString().Length, max);
            }
        }

        /// <summary>
        /// Writes contents left to right, starting at startColumn, all sharing the given format. A
        /// null entry becomes an empty string, and every entry is trimmed. The two checkmark
        /// markers become an empty cell or a Wingdings glyph instead of their literal text.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format,
            int startColumn) {
            var column = startColumn;
            for (var current = 0; current < contents.Length; current++) {
                var content = contents[current];
                if (content == null) content = "";
                content = content.Trim();
                // Text that still contains a line break after trimming is stored as inline rich
                // text rather than as a plain value, and it skips the checkmark marker checks.
                if (content.Contains(Environment.NewLine)) {
                    var cell = new Cell();
                    cell.RichTextInline = new RichTextInline() { Text = new Text(content, true) };
                    cell.Format = format;
                    sheet[column++, row] = cell;
                }
                else {
                    var cell = new Cell(content);
                    cell.Format = format;
                    if (content == "!!checkmark-False!!")
                        cell.Value = "";
                    else if (content == "!!checkmark-True!!") {
                        // The true marker swaps in the shared Wingdings format, replacing the
                        // caller's format for this cell only.
                        cell.Format = _formatWingdings;
                        cell.Value = "\uF0FC";
                    }

                    sheet[column++, row] = cell;
                }
            }
        }

        /// <summary>
        /// Overload that starts writing at column 1.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat format) {
            AddToSheet(ref sheet, row, contents, format, 1);
        }

        /// <summary>
        /// One format per column: format[i] goes to contents[i], so the format array must be at
        /// least as long as contents. Null or empty entries become a single space, which is kept
        /// untrimmed; everything else is trimmed. Output starts at column 1.
        /// </summary>
        public static void AddToSheet(ref Worksheet sheet, int row, string[] contents, CellFormat[] format) {
            for (var current = 0; current < contents.Length; current++) {
                var content = contents[current];
                if (string.IsNullOrEmpty(content)) {
                    content = " ";
                }

                if (content != " ") {
                    content = content.Trim();
                }

                var cell = new Cell(content);
                cell.Format = format[current];
                if (content == "!!checkmark-False!!")
                    cell.Value = "";
                else if (content == "!!checkmark-True!!") {
                    cell.Format = _formatWingdings;
                    cell.Value = "\uF0FC";
                }

                sheet[current + 1, row] = cell;
            }
        }

        /// <summary>
        /// Picks one of four shared Wingdings formats from the red flag and row parity. The
        /// alternate style applies when row % 2 equals modVal; for example, modVal 0 makes even
        /// rows use it. An unchecked cell keeps its format but has an empty value, so row striping
        /// stays intact.
        /// </summary>
        public static void Checkmark(ref Worksheet sheet, int col, int row, bool isChecked, bool isRed,
            int modVal) {
            var cell = new Cell("\uF0FC");
            if (isRed) {
                if (row % 2 == modVal)
                    cell.Format = _formatWingdingsAltRedCheckmark;
                else
                    cell.Format = _formatWingdingsRedCheckmark;
            }
            else {
                if (row % 2 == modVal)
                    cell.Format = _formatWingdingsAltCheckmark;
                else
                    cell.Format = _formatWingdingsCheckmark;
            }

            if (!isChecked) cell.Value = "";
            sheet[col, row] = cell;
        }

        /// <summary>
        /// Titles are cut to 31 characters first. Each title's use is counted in workSheetNames,
        /// which GenerateAssessmentDocument clears per report.
        /// </summary>
        public static Worksheet CreateWorksheet(string title) {
            var title2 = title;
            title2 = OfficeApiXlsUtil.TruncateTo31Chars(title2);

            // A repeated title only gets a suffix when its truncated form is longer than 30
            // characters. For example, the second 31-character title keeps its first 30 characters
            // and gets "1" appended. A repeated shorter title is returned unchanged.
            if (workSheetNames.ContainsKey(title2)) {
                workSheetNames[title2]++;
                if (title2.Length > 30) {
                    var temp = title2.Substring(0, 30);
                    temp += workSheetNames[title2];
                    title2 = temp;
                }
            }
            else {
                workSheetNames.Add(title2, 0);
            }

            var sheet = new Worksheet(title2);

            return sheet;
        }

        /// <summary>
        /// Expands per-row settings into per-cell arrays. Every cell is bordered with black text,
        /// and bold follows the flag. The background is the header colour when forHeading is set,
        /// else the alternate colour when forAlternateRow is set, else white; heading wins if both
        /// flags are set.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents,
            HorizontalAlignment[] horizontalAlignment, bool forHeading, bool forAlternateRow, bool bold) {
            var withBorders = new bool[contents.Length];
            var withBold = new bool[contents.Length];
            var foregroundColor = new Color[contents.Length];
            var backgroundColor = new Color[contents.Length];
            for (var current = 0; current < contents.Length; current++) {
                withBorders[current] = true;
                withBold[current] = bold;
                foregroundColor[current] = Color.Black;
                if (forHeading)
                    backgroundColor[current] = headerRowColor;
                else if (forAlternateRow)
                    backgroundColor[current] = alternateRowColor;
                else
                    backgroundColor[current] = Color.White;
            }

            AddToSheet(ref sheet, row, contents, horizontalAlignment, withBorders, withBold, foregroundColor,
                backgroundColor);
        }

        /// <summary>
        /// Writes cells from column 1 using the shared bordered format from CreateCell. A value
        /// that parses as a double under the current culture is typed numeric.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents) {
            for (var current = 0; current < contents.Length; current++) {
                var cell = CreateCell(contents[current], true);
                if (double.TryParse(contents[current], out var val)) cell.Type = CellType.Numeric;
                if (contents[current] == "!!checkmark-False!!") {
                    cell.Value = "";
                }
                else if (contents[current] == "!!checkmark-True!!") {
                    cell.Format.Font.Name = "Wingdings";
                    cell.Value = "?";
                }

                sheet[current + 1, row] = cell;
            }
        }

        /// <summary>
        /// Every array is indexed like contents, so each must be at least as long. Each cell gets
        /// its own format from FormatCell, which is then adjusted with the per-cell alignment,
        /// colours, bold and border flag.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int row, string[] contents,
            HorizontalAlignment[] horizontalAlignment, bool[] withBorders, bool[] withBold,
            System.Drawing.Color[] foregroundColor, Color[] backgroundColor) {
            for (var current = 0; current < contents.Length; current++) {
                var cell = CreateCell(contents[current], true);
                FormatCell(cell, true);

                // double.TryParse uses the thread culture set in GenerateAssessmentDocument. For
                // example, "1,5" counts as numeric under de-DE and is typed numeric, while under
                // en-US it parses as 15.
                if (double.TryParse(contents[current], out double val)) cell.Type = CellType.Numeric;
                cell.Format.Alignment.HorizontalAlignment = horizontalAlignment[current];
                cell.Format.Font.Color.Color = foregroundColor[current];
                cell.Format.Font.Bold = withBold[current];
                cell.Format.Fill.Pattern.ForegroundColor.Color = backgroundColor[current];
                cell.Format.ApplyBorder = withBorders[current];

                // The checkmark markers are compared with the untrimmed input here, so a marker
                // with surrounding spaces is written as literal text.
                if (contents[current] == "!!checkmark-False!!") {
                    cell.Value = "";
                }
                else if (contents[current] == "!!checkmark-True!!") {
                    cell.Format.Font.Name = "Wingdings";
                    cell.Value = "\uF0FC";
                }

                sheet[current + 1, row] = cell;
            }
        }

        /// <summary>
        /// Writes one cell at an explicit column and row. The caller's format replaces the one from
        /// CreateCell, and numeric typing follows the current culture.
        /// </summary>
        private static void AddToSheet(ref Worksheet sheet, int col, int row, string contents, CellFormat format) {
            var cell = CreateCell(contents, true);
            if (double.TryParse(contents, out double val)) cell.Type = CellType.Numeric;
            cell.Format = format;
            if (contents == "!!checkmark-False!!")
                cell.Value = "";
            else if (contents == "!!checkmark-True!!") {
                cell.Format.Font.Name = "Wingdings";
                cell.Value = "\uF0FC";
            }

            sheet[col, row] = cell;
        }

        /// <summary>
        /// Uses a cap of 2 rows in summary-only mode.
        /// </summary>
        private static int GetMaxRows(int rowCount) {
            return GetMaxRows(rowCount, 2);
        }

        /// <summary>
        /// Without summary mode, rowCount is returned as is. In summary mode it is capped at
        /// defaultCount: rowCount 10 with default 2 gives 2, while rowCount 1 stays 1.
        /// </summary>
        private static int GetMaxRows(int rowCount, int defaultCount) {
            var maxRows = rowCount;
            if (_onlySummary) {
                maxRows = rowCount >= defaultCount ? defaultCount : rowCount;
            }

            return maxRows;
        }
    }
}
