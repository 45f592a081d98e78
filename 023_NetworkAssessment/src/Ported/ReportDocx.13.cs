/*
 * Builds several sections of a network assessment Word report with the Independentsoft Office
 * library: application tables by domain and OS type, security and backup tables, OpenVAS external
 * scan results, DHCP servers, and Hyper-V hosts with their guests. Section methods group the model
 * data, usually by domain with a localized "No Domain" group last, and call a table method for
 * each group. They pass a first-table flag so that an empty paragraph separates later tables from
 * earlier ones. Table methods share a pattern: a heading paragraph, a shaded header row that
 * repeats on each page, up to GetMaxRows data rows with alternating shading, and in summary mode a
 * footer giving the number left out. Everything is appended to assessmentDoc.Body in call order,
 * so the order of calls decides the layout of the report.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;

using Color = Independentsoft.Office.Word.Color;

namespace NetworkAssessment.Ported {
    public partial class ReportDocx
    {
        /// <summary>
        /// Writes one OS group's application table: a heading of osType plus the localized
        /// "Applications", a four-column header row, one row per application up to the GetMaxRows
        /// limit, and in summary mode a footer counting the applications left out. Rows follow
        /// appList order, so any sorting must happen before the call.
        /// </summary>
        public static void AddApplicationsTableForOs(WordDocument assessmentDoc, bool onlySummary, List<Application> appList, string osType)
        {
            // The blank paragraph separates this OS heading from the domain heading or the
            // previous table.
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            OfficeApiUtil.AddParagraph(assessmentDoc, osType + " " + IL8NHelper._getstring(category, "S382", "Applications"), HorizontalAlignmentType.Left, _defaultFontName, ReportDocx.domianHeadingSize, bBold: false, bFieldHeading: true, new Color(ReportDocx.domianHeadingColor));
            Table table = new Table(StandardBorderStyle.Single1pt);
            // The four widths add up to 100, matching the 100 percent table width set below; keep
            // that sum when resizing a column, and keep one entry per header column.
            int[] widthArray = new int[]
            {
                47,
                4,
                12,
                37
            };
            // The computer-count and computer-list headers both use key S22; the count column
            // differs only by its "# " prefix.
            Row row = OfficeApiUtil.AddRowToTable(table, new string[]
            {
                IL8NHelper._getstring(category, "S383", "Application Name"),
                IL8NHelper._getstring(category, "S346", "Version"),
                "# " + IL8NHelper._getstring(category, "S22", "Computers"),
                IL8NHelper._getstring(category, "S22", "Computers")
            }, HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, useBoldFontForHeading: false, widthArray);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50.0);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50.0);
            table.Width = new Width(TableWidthUnit.Pct, 100.0);
            // The header row repeats at the top of each page the table spans, and row 0 is given
            // the header shading.
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            int fontSize = 18;
            // Data rows start at index 1 because the header is index 0, so after each table.Add,
            // currentRow is the index of the row just added, which SetRowColor needs.
            int currentRow = 1;
            // The loop breaks once currentRow passes maxRows, so at most maxRows data rows are
            // written.
            int maxRows = GetMaxRows(onlySummary, appList.Count);
            for (int i = 0; i < appList.Count; i++)
            {
                if (currentRow > maxRows)
                {
                    break;
                }
                Application item = appList[i];
                Cell[] cells = new Cell[4];
                for (int index = 0; index < cells.Length; index++)
                {
                    cells[index] = new Cell();
                }
                string computerList = "";
                bool multipleDevicesStyle = false;
                // More than three computers collapse to the first three names plus ", ...". For
                // example, count 5 with names A to E gives "A, B, C, ..." and flags the row for
                // yellow shading. Three or fewer are joined in full. This branch reads indices 0
                // to 2 on the strength of count, so count must not exceed the number of entries in
                // computerList.
                if (item.count > 3)
                {
                    computerList = item.computerList[0];
                    for (int j = 1; j < 3; j++)
                    {
                        computerList = computerList + ", " + item.computerList[j];
                    }
                    computerList += ", ...";
                    multipleDevicesStyle = true;
                }
                else
                {
                    computerList = string.Join(", ", item.computerList.ToArray());
                }
                cells[0].Add(OfficeApiUtil.CreateParagraph(item.Name, HorizontalAlignmentType.Left, _defaultFontName, fontSize, bBold: false, bUseBoldFontForHeading: false));
                // Version and count are right-aligned so their digits line up; name and computer
                // list are left-aligned.
                cells[1].Add(OfficeApiUtil.CreateParagraph(item.Version, HorizontalAlignmentType.Right, _defaultFontName, fontSize, bBold: false, bUseBoldFontForHeading: false));
                cells[2].Add(OfficeApiUtil.CreateParagraph(item.count.ToString() ?? "", HorizontalAlignmentType.Right, _defaultFontName, fontSize, bBold: false, bUseBoldFontForHeading: false));
                cells[3].Add(OfficeApiUtil.CreateParagraph(computerList, HorizontalAlignmentType.Left, _defaultFontName, fontSize, bBold: false, bUseBoldFontForHeading: false));
                Row rowToAdd = new Row();
                for (int k = 0; k < cells.Length; k++)
                {
                    rowToAdd.Add(cells[k]);
                }
                table.Add(rowToAdd);
                // Yellow for truncated lists takes priority over the alternating shade. Otherwise
                // even data rows (2, 4, ...) get _colorAlternateRowColor, and odd rows keep the
                // default background.
                if (multipleDevicesStyle)
                {
                    OfficeApiUtil.SetRowColor(table, currentRow, System.Drawing.Color.Yellow);
                }
                else if (currentRow % 2 == 0)
                {
                    OfficeApiUtil.SetRowColor(table, currentRow, _colorAlternateRowColor);
                }
                currentRow++;
            }
            assessmentDoc.Body.Add(table);
            // The footer reports appList.Count - maxRows; for example, 12 applications with
            // maxRows 10 gives 2. It is written whenever onlySummary is true, whatever that
            // difference is.
            if (onlySummary)
            {
                int remaining = appList.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, remaining + " " + IL8NHelper._getstring(category, "S385", "additional Application") + HasS(remaining) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, bFieldHeading: true);
            }
        }

        /// <summary>
        /// Writes a domain heading, then one application table per distinct OsType in
        /// appsForDomain, in the order each OS type first appears. firstTable only decides whether
        /// a blank paragraph comes before the domain heading.
        /// </summary>
        public static void AddApplicationsTableForDomain(WordDocument assessmentDoc, bool onlySummary, string domainName, List<Application> appsForDomain, bool firstTable)
        {
            if (!firstTable)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }
            OfficeApiUtil.AddParagraph(assessmentDoc, domainName, HorizontalAlignmentType.Left, _defaultFontName, ReportDocx.domianHeadingSize, bBold: false, bFieldHeading: true, new Color(ReportDocx.domianHeadingColor));
            // Distinct OS types are gathered with List.Contains, which keeps first-seen order and
            // compares strings ordinally, so "Windows" and "windows" would form separate groups.
            List<string> osList = new List<string>();
            foreach (Application app in appsForDomain)
            {
                string osType = app.OsType;
                if (!osList.Contains(osType))
                {
                    osList.Add(osType);
                }
            }
            foreach (string currentOsType in osList)
            {
                // Filtering once per OS type keeps each application's original order within its
                // group. Every type in osList came from appsForDomain, so each group has at least
                // one entry.
                List<Application> applicationList = new List<Application>();
                foreach (Application candidate in appsForDomain)
                {
                    if (currentOsType == candidate.OsType)
                    {
                        applicationList.Add(candidate);
                    }
                }
                if (applicationList.Count > 0)
                {
                    AddApplicationsTableForOs(assessmentDoc, onlySummary, applicationList, currentOsType);
                    firstTable = false;
                }
            }
        }

        /// <summary>
        /// Appends one paragraph to cell: tag as a bold run followed directly by val as a regular
        /// run, both at size 20. No separator is inserted, so the caller puts any colon or space in
        /// tag; for example, "OS: " and "Windows" render as "OS: Windows".
        /// </summary>
        public static void AddComputerDetailItem(Cell cell, string tag, string val)
        {
            Run runTag = OfficeApiUtil.CreateRun(tag, _defaultFontName, 20, bBold: true, bUseBoldFontForHeading: true);
            Run runVal = OfficeApiUtil.CreateRun(val, _defaultFontName, 20, bBold: false, bUseBoldFontForHeading: false);
            Paragraph para = new Paragraph();
            para.Add(runTag);
            para.Add(runVal);
            cell.Add(para);
        }

        /// <summary>
        /// Writes security and backup tables: one per domain that has computers, headed by the
        /// upper-cased domain name, then one "No Domain" table for standalone Windows computers
        /// from the scan records. firstTableForDoc is true only for the first table written, so the
        /// callee can tell the first table from later ones.
        /// </summary>
        public static void AddSecurityAndBackupSection(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel data)
        {
            // One list is reused: it is filled for a domain, passed to AddSecurityAndBackupTable,
            // then cleared, so it is empty when the scan-record pass starts. The table method must
            // finish with the list before Clear runs.
            List<Computer> computerList = new List<Computer>();
            bool firstTableForDoc = true;
            foreach (Domain domain in data.Domains)
            {
                foreach (Computer computer in domain.Computers)
                {
                    computerList.Add(computer);
                }
                if (computerList.Count > 0)
                {
                    AddSecurityAndBackupTable(assessmentDoc, onlySummary, domain.Name.ToUpper(), computerList, firstTableForDoc, data.RunDate);
                    firstTableForDoc = false;
                }
                computerList.Clear();
            }
            for (int i = 0; i < data.ScanRecords.Count; i++)
            {
                ScanRecord scan = data.ScanRecords[i];
                // A scan record is used only when it has a WindowsComputer and its NonAd text is
                // anything other than the exact string "False", so "True", null or another
                // spelling all pass. The computer must also have a non-empty
                // OsVersionFromRegistry.
                if (!(scan.WindowsComputer == null) && !(scan.NonAd == "False"))
                {
                    string osRegistry = scan.WindowsComputer.OsVersionFromRegistry;
                    if (!string.IsNullOrEmpty(osRegistry))
                    {
                        computerList.Add(scan.WindowsComputer);
                    }
                }
            }
            if (computerList.Count > 0)
            {
                AddSecurityAndBackupTable(assessmentDoc, onlySummary, IL8NHelper._getstring(category, "S342", "No Domain"), computerList, firstTableForDoc, data.RunDate);
            }
        }

        /// <summary>
        /// Writes the OpenVAS results table: one row per scanned address with an overall risk word,
        /// counts of high, medium and low findings, and a comma-separated list of port names
        /// coloured by threat. No heading paragraph is written here, so callers write their own.
        /// </summary>
        public static void AddOpenVas5Table(WordDocument assessmentDoc, bool onlySummary, OpenVas5Scan[] scans)
        {
            Table table = new Table(StandardBorderStyle.Single1pt);
            // Six widths, one per header column in the order given below.
            int[] widthArray = new int[]
            {
                36,
                7,
                8,
                10,
                7,
                31
            };
            Row row = OfficeApiUtil.AddRowToTable(table, new string[]
            {
                IL8NHelper._getstring(category, "S271", "External IP Address"),
                IL8NHelper._getstring(category, "S272", "Risk"),
                IL8NHelper._getstring(category, "S403", "High Risk"),
                IL8NHelper._getstring(category, "S404", "Medium Risk"),
                IL8NHelper._getstring(category, "S405", "Low Risk"),
                IL8NHelper._getstring(category, "S275", "Port and Protocol")
            }, HorizontalAlignmentType.Center, _defaultFontName, 22, bBold: false, useBoldFontForHeading: false, widthArray);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50.0);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50.0);
            table.Width = new Width(TableWidthUnit.Pct, 100.0);
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            // Unlike the other tables in this class, currentRow starts at 0. The break test stops
            // after maxRows rows: with maxRows 10, the tenth row makes currentRow 10, which is
            // greater than 9.
            int currentRow = 0;
            int maxRows = GetMaxRows(onlySummary, scans.Length);
            foreach (OpenVas5Scan scan in scans)
            {
                // Any exception while building a row is swallowed and the scan is skipped. If it
                // is thrown before table.Add, no row is written and currentRow does not advance.
                // The summary footer still counts from scans.Length.
                try
                {
                    // The overall risk defaults to Low in _gray65. Any high finding makes it High
                    // in red bold; otherwise any medium finding makes it Medium in red. For
                    // example, 0 high, 2 medium and 5 low gives "Medium" in red, not bold.
                    string risk = IL8NHelper._getstring(category, "S71", "Low");
                    int highRisk = scan.resultHigh;
                    int medRisk = scan.resultMedium;
                    int lowRisk = scan.resultLow;
                    Color textColor = _gray65;
                    bool bBold = false;
                    if (highRisk > 0)
                    {
                        risk = IL8NHelper._getstring(category, "S103", "High");
                        textColor = new Color("Red");
                        bBold = true;
                    }
                    else if (medRisk > 0)
                    {
                        risk = IL8NHelper._getstring(category, "S153", "Medium");
                        textColor = new Color("Red");
                    }
                    Paragraph para1 = new Paragraph();
                    bool firstMarker = true;
                    // Only ports whose threat is high, medium or low are listed, compared
                    // case-insensitively through ToLower; other threat values are skipped. High
                    // ports are red with Bold set to false, medium ports are red, low ports are
                    // uncoloured, and all use font size 22.
                    foreach (OpenVas5Port markerData in scan.portList)
                    {
                        string portName = markerData.name;
                        string threat = markerData.threat;
                        if (threat.ToLower() == "high")
                        {
                            Run portRun = new Run(portName)
                            {
                                Color = new RunContentColor(new Color("Red")),
                                Bold = ExtendedBoolean.False,
                                FontSize = 22
                            };
                            // firstMarker puts a ", " separator run before every listed port
                            // except the first, so skipped ports leave no stray commas.
                            if (!firstMarker)
                            {
                                // PreserveSpace keeps the trailing space of ", " in the Word XML,
                                // where it would otherwise be dropped.
                                Text separator = new Text
                                {
                                    PreserveSpace = true,
                                    Value = ", "
                                };
                                Run separatorRun = new Run
                                {
                                    FontSize = 22
                                };
                                separatorRun.Add(separator);
                                para1.Add(separatorRun);
                            }
                            para1.Add(portRun);
                            firstMarker = false;
                        }
                        else if (threat.ToLower() == "medium")
                        {
                            Run portRun = new Run(portName)
                            {
                                Color = new RunContentColor(new Color("Red")),
                                FontSize = 22
                            };
                            if (!firstMarker)
                            {
                                Text separator = new Text
                                {
                                    Value = ", ",
                                    PreserveSpace = true
                                };
                                Run separatorRun = new Run
                                {
                                    FontSize = 22
                                };
                                separatorRun.Add(separator);
                                para1.Add(separatorRun);
                            }
                            para1.Add(portRun);
                            firstMarker = false;
                        }
                        else if (threat.ToLower() == "low")
                        {
                            Run portRun = new Run(portName)
                            {
                                FontSize = 22
                            };
                            if (!firstMarker)
                            {
                                Text separator = new Text
                                {
                                    Value = ", ",
                                    PreserveSpace = true
                                };
                                Run separatorRun = new Run
                                {
                                    FontSize = 22
                                };
                                separatorRun.Add(separator);
                                para1.Add(separatorRun);
                            }
                            para1.Add(portRun);
                            firstMarker = false;
                        }
                    }
                    string ipText = scan.ip;
                    if (!string.IsNullOrEmpty(scan.hostname))
                    {
                        ipText = ipText + " (" + scan.hostname + ")";
                    }
                    Row rowToAdd = new Row();
                    Cell ipCell = new Cell();
                    ipCell.Add(OfficeApiUtil.CreateParagraph(ipText, HorizontalAlignmentType.Left, _defaultFontName, 22, bBold: false, bUseBoldFontForHeading: false));
                    Cell riskCell = new Cell();
                    // The risk cell and the high-count cell share the chosen colour and bold flag.
                    // The medium count takes the colour without bold, and the low count keeps the
                    // default style.
                    riskCell.Add(OfficeApiUtil.CreateParagraph(risk, HorizontalAlignmentType.Center, _defaultFontName, 22, bBold, bUseBoldFontForHeading: false, textColor));
                    Cell highCell = new Cell();
                    highCell.Add(OfficeApiUtil.CreateParagraph(highRisk.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 22, bBold, bUseBoldFontForHeading: false, textColor));
                    Cell medCell = new Cell();
                    medCell.Add(OfficeApiUtil.CreateParagraph(medRisk.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 22, bBold: false, bUseBoldFontForHeading: false, textColor));
                    Cell portCell = new Cell();
                    portCell.Add(para1);
                    Cell lowCell = new Cell();
                    lowCell.Add(OfficeApiUtil.CreateParagraph(lowRisk.ToString(), HorizontalAlignmentType.Right, _defaultFontName, 22, bBold: false, bUseBoldFontForHeading: false));
                    // Cells are added in header order (address, risk, high, medium, low, ports),
                    // even though the port cell is built before the low cell.
                    rowToAdd.Add(ipCell);
                    rowToAdd.Add(riskCell);
                    rowToAdd.Add(highCell);
                    rowToAdd.Add(medCell);
                    rowToAdd.Add(lowCell);
                    rowToAdd.Add(portCell);
                    // When currentRow is odd, SetRowColor applies pale yellow at index currentRow;
                    // this runs before the new row is appended.
                    if (currentRow % 2 == 1)
                    {
                        OfficeApiUtil.SetRowColor(table, currentRow, System.Drawing.Color.FromArgb(255, 255, 220));
                    }
                    table.Add(rowToAdd);
                    currentRow++;
                    if (currentRow > maxRows - 1)
                    {
                        break;
                    }
                }
                catch
                {
                }
            }
            assessmentDoc.Body.Add(table);
            // In summary mode the footer reports scans.Length - maxRows, whatever rows were
            // skipped by exceptions.
            if (onlySummary)
            {
                int remaining = scans.Length - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, remaining + " " + IL8NHelper._getstring(category, "S276", "additional Result") + HasS(remaining) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, bFieldHeading: true);
            }
        }

        /// <summary>
        /// Writes DHCP server tables by domain, then one "No Domain" table for servers not marked
        /// Processed. If no table was written at all, it writes a "none discovered" message
        /// instead. tableHeader stays true until the first table is written, so it also serves as
        /// the "nothing written" test at the end.
        /// </summary>
        public static void AddDhcpServersSection(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel data)
        {
            List<Dhcp> dhcpForDomain = new List<Dhcp>();
            bool tableHeader = true;
            foreach (Domain domain in data.Domains)
            {
                // Every entry of data.DhcpServers is added to the current domain's list and marked
                // Processed. With at least one domain, the leftover pass below therefore finds no
                // servers.
                foreach (Dhcp dhcp in data.DhcpServers)
                {
                    Computer computer = domain.GetComputerByHostname(dhcp.Name);
                    dhcp.Processed = true;
                    dhcpForDomain.Add(dhcp);
                }
                if (dhcpForDomain.Count > 0)
                {
                    AddDhcpServersTable(assessmentDoc, onlySummary, domain.Name.ToUpper(), dhcpForDomain, tableHeader);
                    tableHeader = false;
                }
                // Clearing after each table lets the next domain start with an empty list.
                dhcpForDomain.Clear();
            }
            dhcpForDomain.Clear();
            foreach (Dhcp server in data.DhcpServers)
            {
                if (!server.Processed)
                {
                    dhcpForDomain.Add(server);
                }
            }
            if (dhcpForDomain.Count > 0)
            {
                AddDhcpServersTable(assessmentDoc, onlySummary, IL8NHelper._getstring(category, "S342", "No Domain"), dhcpForDomain, tableHeader);
                tableHeader = false;
            }
            if (tableHeader)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S406", "No DHCP servers were discovered."), HorizontalAlignmentType.Left, _defaultFontName, 22, bBold: false, bFieldHeading: true);
            }
        }

        /// <summary>
        /// Writes one DHCP table under a domain heading: IP, server name and event-log errors for
        /// up to GetMaxRows servers, followed by a footer in summary mode.
        /// </summary>
        public static void AddDhcpServersTable(WordDocument assessmentDoc, bool onlySummary, string domainName, List<Dhcp> dhcpServerList, bool firstTable)
        {
            if (!firstTable)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }
            OfficeApiUtil.AddParagraph(assessmentDoc, domainName, HorizontalAlignmentType.Left, _defaultFontName, ReportDocx.domianHeadingSize, bBold: false, bFieldHeading: true, new Color(ReportDocx.domianHeadingColor));
            Table table = new Table(StandardBorderStyle.Single1pt);
            int[] widthArray = new int[]
            {
                20,
                10,
                70
            };
            Row row = OfficeApiUtil.AddRowToTable(table, new string[]
            {
                IL8NHelper._getstring(category, "S163", "IP Address(es)"),
                IL8NHelper._getstring(category, "S353", "Server Name"),
                IL8NHelper._getstring(category, "S354", "Errors (last 24 hours)")
            }, HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, useBoldFontForHeading: false, widthArray);
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50.0);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50.0);
            table.Width = new Width(TableWidthUnit.Pct, 100.0);
            AddTableHeadingRowRepeat(row);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            // This loop runs straight to maxRows and indexes the list, so GetMaxRows must not
            // return more than dhcpServerList.Count here.
            int maxRows = GetMaxRows(onlySummary, dhcpServerList.Count);
            int currentRow = 1;
            for (int i = 0; i < maxRows; i++)
            {
                Dhcp dhcp = dhcpServerList[i];
                string errors = string.Empty;
                try
                {
                    // Each event becomes "date time id message", passes through CleanUpString and
                    // has its tabs removed, then is appended with no separator between events. If
                    // reading the entries throws, the text gathered so far is kept.
                    foreach (Event entry in dhcp.EventlogEntries)
                    {
                        string eventEntry = entry.Date + " " + entry.Time + " " + entry.Eventid + " " + entry.Message;
                        eventEntry = NetworkAssessmentModel.CleanUpString(eventEntry);
                        eventEntry = eventEntry.Replace("\t", string.Empty);
                        errors += eventEntry;
                    }
                }
                catch
                {
                }
                if (string.IsNullOrEmpty(errors))
                {
                    errors = IL8NHelper._getstring(category, "S407", "<none>");
                }
                OfficeApiUtil.AddRowToTable(table, new string[]
                {
                    dhcp.Ip,
                    dhcp.Name,
                    errors
                }, HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, useBoldFontForHeading: false, widthArray);
                // currentRow starts at 1 and is read after AddRowToTable, so it is the index of
                // the row just added; even rows 2, 4, ... get pale yellow.
                if (currentRow % 2 == 0)
                {
                    OfficeApiUtil.SetRowColor(table, currentRow, System.Drawing.Color.FromArgb(255, 255, 220));
                }
                currentRow++;
            }
            assessmentDoc.Body.Add(table);
            if (onlySummary)
            {
                int remaining = dhcpServerList.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, remaining + " " + IL8NHelper._getstring(category, "S355", "additional DHCP Server") + HasS(remaining) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, bFieldHeading: true);
            }
        }

        /// <summary>
        /// Writes Hyper-V host tables grouped by the keys from GetAllHyperVServers, or a "none
        /// discovered" message when the dictionary is empty. Keys are upper-cased for the heading.
        /// Groups with no computers are skipped, and an empty-key group is held back and written
        /// last under "No Domain".
        /// </summary>
        public static void AddHyperVServersSection(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel data)
        {
            Dictionary<string, List<Computer>> hyperVServerList = data.GetAllHyperVServers();
            if (hyperVServerList.Count < 1)
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S356", "No Hyper-V Servers were discovered."), HorizontalAlignmentType.Left, _defaultFontName, 22, bBold: false, bFieldHeading: true);
                return;
            }
            bool tableHeader = true;
            // The typed enumerator is boxed to the non-generic IDictionaryEnumerator, so Key and
            // Value come back as object and are cast back to their types.
            System.Collections.IDictionaryEnumerator myEnumerator = (System.Collections.IDictionaryEnumerator)hyperVServerList.GetEnumerator();
            List<Computer> faultyComputers = null;
            while (myEnumerator.MoveNext())
            {
                List<Computer> computerList = (List<Computer>)myEnumerator.Value;
                if (computerList.Count > 0)
                {
                    string key = (string)myEnumerator.Key;
                    if (string.IsNullOrEmpty(key))
                    {
                        // A Dictionary rejects null keys, so only the empty string passes
                        // IsNullOrEmpty here, and at most one group is held back.
                        faultyComputers = computerList;
                        continue;
                    }
                    key = key.ToUpper();
                    AddHyperVServersTable(assessmentDoc, onlySummary, key, computerList, tableHeader);
                    tableHeader = false;
                }
            }
            if (faultyComputers != null)
            {
                AddHyperVServersTable(assessmentDoc, onlySummary, IL8NHelper._getstring(category, "S342", "No Domain"), faultyComputers, tableHeader);
            }
        }

        /// <summary>
        /// Writes one Hyper-V table: two header rows, then one row per guest of each host, with the
        /// host name cell merged down across that host's guest rows. The maxRows limit from
        /// GetMaxRows counts hosts, not table rows.
        /// </summary>
        public static void AddHyperVServersTable(WordDocument assessmentDoc, bool onlySummary, string domainName, List<Computer> computerList, bool firstTable)
        {
            if (!firstTable)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }
            OfficeApiUtil.AddParagraph(assessmentDoc, domainName, HorizontalAlignmentType.Left, _defaultFontName, ReportDocx.domianHeadingSize, bBold: false, bFieldHeading: true, new Color(ReportDocx.domianHeadingColor));
            Table table = new Table(StandardBorderStyle.Single1pt);
            int[] widthArray = new int[]
            {
                15,
                15,
                10,
                25,
                35
            };
            table.CellLeftMargin = new Width(TableWidthUnit.Dxa, 50.0);
            table.CellRightMargin = new Width(TableWidthUnit.Dxa, 50.0);
            table.Width = new Width(TableWidthUnit.Pct, 100.0);
            // In row A, "Host" starts a vertical merge, and the guest header spans the four guest
            // columns through GridSpan 4, so both header rows cover five grid columns.
            Row rowA = new Row();
            Cell hostHeaderCell = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart)
            };
            Cell guestHeaderCell = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart),
                GridSpan = 4
            };
            hostHeaderCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S357", "Host"), HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: true, bUseBoldFontForHeading: false));
            guestHeaderCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S358", "Hyper-V Guest Information"), HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: true, bUseBoldFontForHeading: false));
            rowA.Add(hostHeaderCell);
            rowA.Add(guestHeaderCell);
            Row rowB = new Row();
            // Row B's first cell continues the merge from "Host", so "Host" appears once across
            // both header rows. The other four cells carry the column titles and take their widths
            // from widthArray (15 + 15 + 10 + 25 + 35 = 100 percent).
            Cell emptyCell = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue),
                Width = new Width(TableWidthUnit.Pct, widthArray[0])
            };
            Cell nameCell = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart),
                Width = new Width(TableWidthUnit.Pct, widthArray[1])
            };
            Cell stateCell = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart),
                Width = new Width(TableWidthUnit.Pct, widthArray[2])
            };
            Cell osCell = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart),
                Width = new Width(TableWidthUnit.Pct, widthArray[3])
            };
            Cell notesCell = new Cell
            {
                VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart),
                Width = new Width(TableWidthUnit.Pct, widthArray[4])
            };
            emptyCell.Add(OfficeApiUtil.CreateParagraph("", HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, bUseBoldFontForHeading: false));
            nameCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S359", "Name"), HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, bUseBoldFontForHeading: false));
            stateCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S360", "State"), HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, bUseBoldFontForHeading: false));
            osCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S165", "Operating System"), HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, bUseBoldFontForHeading: false));
            notesCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S361", "Notes"), HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, bUseBoldFontForHeading: false));
            rowB.Add(emptyCell);
            rowB.Add(nameCell);
            rowB.Add(stateCell);
            rowB.Add(osCell);
            rowB.Add(notesCell);
            // Both header rows repeat on each page and are shaded at indices 0 and 1.
            AddTableHeadingRowRepeat(rowA);
            AddTableHeadingRowRepeat(rowB);
            table.Add(rowA);
            table.Add(rowB);
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            OfficeApiUtil.SetRowColor(table, 1, _colorHeaderRowColor);
            int maxRows = GetMaxRows(onlySummary, computerList.Count);
            int fontSize = 20;
            // currentRow counts hosts, not table rows, so shading alternates per host. All guest
            // rows of the second, fourth, ... host get _colorAlternateRowColor, applied cell by
            // cell with SetCellShade.
            int currentRow = 0;
            for (int i = 0; i < maxRows; i++)
            {
                Computer computer = computerList[i];
                HyperVHost host = computer.hyperVHost;
                // A host with no guests adds no rows, but it still advances currentRow and uses
                // one of the maxRows slots.
                for (int j = 0; j < host.guestList.Count; j++)
                {
                    HyperVGuest guest = host.guestList[j];
                    Row rowToAdd = new Row();
                    Cell[] cells = new Cell[5];
                    for (int index = 0; index < cells.Length; index++)
                    {
                        cells[index] = new Cell();
                    }
                    // The first guest row holds the host name and restarts the merge. Later rows
                    // hold an empty paragraph, since a Word cell needs one, and continue the
                    // merge; for example, a host with 3 guests shows its name merged over 3 rows.
                    if (j == 0)
                    {
                        cells[0].Add(OfficeApiUtil.CreateParagraph(host.hostName, HorizontalAlignmentType.Left, _defaultFontName, fontSize, bBold: false, bUseBoldFontForHeading: false));
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        OfficeApiUtil.AddEmptyParagraph(cells[0]);
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }
                    // HyperVGetStateString turns the guest's enabledState into the text shown in
                    // the State column.
                    string state = NetworkAssessmentModel.HyperVGetStateString(guest.enabledState);
                    cells[1].Add(OfficeApiUtil.CreateParagraph(guest.elementName, HorizontalAlignmentType.Left, _defaultFontName, fontSize, bBold: false, bUseBoldFontForHeading: false));
                    cells[2].Add(OfficeApiUtil.CreateParagraph(state, HorizontalAlignmentType.Left, _defaultFontName, fontSize, bBold: false, bUseBoldFontForHeading: false));
                    cells[3].Add(OfficeApiUtil.CreateParagraph(guest.guestOperatingSystem, HorizontalAlignmentType.Left, _defaultFontName, fontSize, bBold: false, bUseBoldFontForHeading: false));
                    cells[4].Add(OfficeApiUtil.CreateParagraph(guest.notes, HorizontalAlignmentType.Left, _defaultFontName, fontSize, bBold: false, bUseBoldFontForHeading: false));
                    for (int k = 0; k < cells.Length; k++)
                    {
                        if (currentRow % 2 == 1)
                        {
                            OfficeApiUtil.SetCellShade(cells[k], _colorAlternateRowColor);
                        }
                        rowToAdd.Add(cells[k]);
                    }
                    table.Add(rowToAdd);
                }
                currentRow++;
            }
            assessmentDoc.Body.Add(table);
            // In summary mode the footer counts hosts, computerList.Count - maxRows, not guest
            // rows.
            if (onlySummary)
            {
                int remaining = computerList.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, remaining + " " + IL8NHelper._getstring(category, "S362", "additional Hyper-V Server") + HasS(remaining) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Left, _defaultFontName, 20, bBold: false, bFieldHeading: true);
            }
        }
    }
}
