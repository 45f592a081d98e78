using Ionic.Zlib;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting;
using MindFusion.Charting.WinForms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.Export;
using MindFusion.Drawing;
using NetworkAssessment.Survey;
using Utility;
using Cursors = System.Windows.Forms.Cursors;
using Independentsoft.Office.Drawing;
#if COMPLIANCE
using ComplianceMonitor.Core;
#endif

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkLargeFullDetail
    {
        public static void AddExchangeServersTable(ref WordDocument assessmentDoc, AssessmentData data, String domainName, List<ExchangeServer> servers, bool firstTable, PageChunkManager pcm)
        {
            if (!firstTable)
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Left, default(bool), true);
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table t = OfficeWordAPIUtil.BasicTable();
            int[] widths = { 50, 50 };

            Paragraph[] headerRow =
                {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S336", "Exchange Server Name"), HorizontalAlignmentType.Left,
                                    true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S278", "Type"), HorizontalAlignmentType.Left,
                                    true, false, false) };
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, widths, "", t);

            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);
            int counter = 1;

            for (int i = 0; i < servers.Count; i++)
            {
                ExchangeServer server = servers[i];

                if (counter > maxRows)
                {
                    break;
                }

                Paragraph[] rows =
                {
                        OfficeWordAPIUtil.CreateParagraph(server.Name, HorizontalAlignmentType.Left),
                        OfficeWordAPIUtil.CreateParagraph(server.Version, HorizontalAlignmentType.Left),
                    };
                OfficeWordAPIUtil.CreateRow(rows, widths, t, "", 1);
                counter++;
            }

            OfficeWordAPIUtil.TableTextSize(t);

            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, t);

            if (data.onlySummary)
            {
                int remaining = servers.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    remaining.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S351", "additional Exchange Server") + ComplianceHelper.HasS(remaining, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, default(bool), true);
            }


            Profiler.Trace("End");
        }

        public static void AddDhcpServersSection(
              ref WordDocument assessmentDoc,
              AssessmentData data,
              PageChunkManager pcm)
        {
            List<Dhcp> servers = data.GetDhcpServers();

            if (servers.Count > 0)
            {
                AddDhcpServersTable(ref assessmentDoc, data, servers, pcm);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                                             IL8NHelper._getstring("Full Detail Report", "S352", "No DHCP Servers were discovered."),
                                             HorizontalAlignmentType.Left, default(bool), true);
            } // if

            Profiler.Trace("End");
        }

        public static void AddDhcpServersTable(
                ref WordDocument assessmentDoc,
                AssessmentData data,
                List<Dhcp> servers,
                PageChunkManager pcm)
        {
            Table t = OfficeWordAPIUtil.BasicTable();
            int[] widths = { 20, 30, 50 };

            Paragraph[] headerRow =
            {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S163", "IP Address(es)"),
                                                  HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S353", "Server Name"),
                                                  HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S354", "Errors (last 24 hours)"),
                                                  HorizontalAlignmentType.Left, true, false, false)
            };
            OfficeWordAPIUtil.CreateHeaderRow(headerRow, widths, "", t);

            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);
            int counter = 1;

            for (int i = 0; i < servers.Count; i++)
            {
                Dhcp server = servers[i];
                if (counter > maxRows)
                {
                    break;
                }
                Paragraph[] rows =
                {
                    OfficeWordAPIUtil.CreateParagraph(server.Ip, HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph(server.Name, HorizontalAlignmentType.Left),
                    OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left)
                };

                OfficeWordAPIUtil.CreateRow(rows, widths, t, 1);
                counter++;
            }

            OfficeWordAPIUtil.TableTextSize(t);

            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, t);

            if (data.onlySummary)
            {
                int remaining = servers.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    remaining.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S355", "additional DHCP Server") + ComplianceHelper.HasS(remaining, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                    HorizontalAlignmentType.Left, default(bool), true);
            }

            Profiler.Trace("End");
        }

        public static void AddHyperVServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            SortedDictionary<string, List<SqlHyperVServer>> servers = data.GetHyperVServers(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables));

            bool first = true;
            foreach (KeyValuePair<string, List<SqlHyperVServer>> pair in servers)
            {
                string key = pair.Key;
                if (key == "No Domain")
                {
                    continue;
                }
                List<SqlHyperVServer> domainServers = pair.Value;
                if (domainServers.Count > 0)
                {
                    AddHyperVServersTable(ref assessmentDoc, data, key.ToUpper(), domainServers, first, pcm);
                    first = false;
                }
            }
            if (NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables))
            {
                if (servers.ContainsKey("Other"))
                {
                    AddHyperVServersTable(ref assessmentDoc, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), servers["Other"], first, pcm);
                    first = false;
                }
            }
            else
            {
                if (servers.ContainsKey("No Domain"))
                {
                    AddHyperVServersTable(ref assessmentDoc, data, NetworkLargeFullDetail2.GetOtherOrNoDomainString(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), servers["No Domain"], first, pcm);
                    first = false;
                }
            }

            if (first)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                                            IL8NHelper._getstring("Full Detail Report", "S356", "No Hyper-V Servers were discovered."),
                                            HorizontalAlignmentType.Left, default(bool), true);
            } // if
            Profiler.Trace("End");
        }

        public static void AddHyperVServersTable(
            ref WordDocument assessmentDoc,
            AssessmentData data,
            String domainName,
            List<SqlHyperVServer> list,
            bool firstTable, PageChunkManager pcm)
        {
            if (!firstTable)
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            SqlHyperVServerComparer comp = new SqlHyperVServerComparer();
            list.Sort(comp);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            Table t = OfficeWordAPIUtil.BasicTable();

            int[] widths = { 15, 15, 10, 25, 35 };
            Row hr1 = new Row();
            Cell hostCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S357", "Host"), HorizontalAlignmentType.Center, true, false, false, 15, "center");
            Cell guestCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S358", "Hyper-V Guest Information"), HorizontalAlignmentType.Center, true, false, false, 15);
            guestCell.GridSpan = 4;
            hr1.Add(hostCell); hr1.Add(guestCell);

            Row hr2 = new Row();
            Cell noneCell = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Center, false, false, false, 15);
            Cell nameCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S359", "Name"), HorizontalAlignmentType.Left, false, false, false, 15);

            Cell stateCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S360", "State"), HorizontalAlignmentType.Center, false, false, false, 10);
            Cell osCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S165", "Operating System"), HorizontalAlignmentType.Left, false, false, false, 25);
            Cell noteCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring("Full Detail Report", "S361", "Notes"), HorizontalAlignmentType.Left, false, false, false, 25);
            hr2.Add(noneCell); hr2.Add(nameCell); hr2.Add(stateCell); hr2.Add(osCell); hr2.Add(noteCell);


            OfficeWordAPIUtil.AddHeaderRowToTable(t, hr1, 0);
            OfficeWordAPIUtil.AddHeaderRowToTable(t, hr2, 0);
            int maxRows = ComplianceHelper.GetMaxRows(data.onlySummary, list.Count);
            int counter = 0;
            for (int i = 0; i < maxRows; i++)
            {
                SqlHyperVServer server = list[i];
                for (int j = 0; j < server.hypervGuestRows.Count; j++)
                {
                    DataRow dr = server.hypervGuestRows[j];

                    Row r = new Row();
                    Cell[] cells = new Cell[5];
                    for (int k = 0; k < cells.Length; k++) cells[k] = new Cell();
                    if (j == 0)
                    {
                        cells[0].Add(OfficeWordAPIUtil.CreateParagraph(server.name, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        if (server.os != "")
                        {
                            cells[0].Add(OfficeWordAPIUtil.CreateParagraph("(" + server.os + ")", HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        }
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Restart);
                    }
                    else
                    {
                        OfficeApiUtil.AddEmptyParagraph(cells[0]);
                        cells[0].VerticallyMergedCell = new VerticallyMergedCell(MergeCellType.Continue);
                    }

                    string name = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(dr, "elementName");
                    string os = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(dr, "guestOperatingSystem");
                    string notes = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(dr, "notes");
                    string enabledState = SQLite.Data.SQLiteDatabase.GetStringFromDataRow(dr, "enabledState");
                    string state = AssessmentData.HyperVGetStateString(enabledState);

                    cells[1].Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cells[2].Add(OfficeWordAPIUtil.CreateParagraph(state, HorizontalAlignmentType.Center, false, false, false, "tabletext"));
                    cells[3].Add(OfficeWordAPIUtil.CreateParagraph(os, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    cells[4].Add(OfficeWordAPIUtil.CreateParagraph(notes, HorizontalAlignmentType.Left, false, false, false, "tabletext"));

                    for (int k = 0; k < cells.Length; k++)
                    {
                        if (counter % 2 == 1)
                            OfficeWordAPIUtil.SetCellShade(cells[k]);
                        r.Add(cells[k]);
                    }
                    t.Add(r);
                }
                counter++;

            }
            OfficeWordAPIUtil.ApplyTableStyle(t, 0, true);
            OfficeWordAPIUtil.SetRowColor(t, 1, "tablebackground", "tablecolor");

            OfficeWordAPIUtil.TableTextSize(t);

            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, t);

            if (data.onlySummary)
            {
                int remaining = list.Count - maxRows;
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                   remaining.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S362", "additional Hyper-V Server") + ComplianceHelper.HasS(remaining, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."),
                   HorizontalAlignmentType.Left, default(bool), true);
            }

            Profiler.Trace("End");
        }



        public static List<Independentsoft.Office.Word.Tables.Table> AddPrintersSection(ref WordDocument assessmentDoc, AssessmentData data, int headingFontSize, int tableFontSize, PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            List<Independentsoft.Office.Word.Tables.Table> cachedTables = new List<Independentsoft.Office.Word.Tables.Table>();
            try
            {
                SortedDictionary<string, List<SqlPrinter>> printers = data.GetPrinters(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables));
                SortedDictionary<string, List<SqlShare>> shares = data.GetSharedPrinters(NetworkLargeFullDetail2.GetRenameNoDomainToOther(networkLargeFullDetail2Variables));

                if (printers.Count < 1)
                {
                    OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                        IL8NHelper._getstring("Full Detail Report", "S363", "No printers were discovered."),
                        HorizontalAlignmentType.Left, default(bool), true);
                    return cachedTables;
                }

                bool first = true;
                foreach (var pair in printers)
                {
                    string key = pair.Key;
                    List<SqlPrinter> domainPrinters = pair.Value;

                    if (domainPrinters.Count > 0)
                    {
                        if (key == "Networked (from SNMP)")
                            continue;

                        Table printersTable = AddPrintersTable(ref assessmentDoc, data, key, domainPrinters, first,
                                        headingFontSize, tableFontSize, pcm);
                        if (printersTable != null)
                        {
                            cachedTables.Add(printersTable);
                        }
                        first = false;
                    }
                }

                if (printers.ContainsKey("Networked (from SNMP)"))
                {
                    Table networkedPrintersTable = AddNetworkedPrintersTable(ref assessmentDoc, data,
                        IL8NHelper._getstring("Full Detail Report", "S364", "Networked (from SNMP)"),
                        printers["Networked (from SNMP)"],
                        first, headingFontSize, tableFontSize, pcm);
                    OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                    if (networkedPrintersTable != null)
                    {
                        cachedTables.Add(networkedPrintersTable);
                    }
                    first = false;
                }

                foreach (var pair in shares)
                {
                    string key = pair.Key;
                    List<SqlShare> shareList = pair.Value;

                    if (shareList.Count > 0)
                    {
                        Table sharedPrinterTable = AddSharedPrinterTable(ref assessmentDoc, key, shareList, first,
                            headingFontSize,
                            tableFontSize, pcm);
                        if (sharedPrinterTable != null)
                        {
                            cachedTables.Add(sharedPrinterTable);
                        }
                        first = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }

            Profiler.Trace("End");

            return cachedTables;
        }
    }



}
