/*
 * Builds a Word table of listening TCP ports per scanned host for survey section 2.3 and appends
 * it to the assessment document, with a footnote when compensating controls are referenced. It
 * makes two passes over the survey topics with id "CCW_2_3_b", where each topic's first tag is a
 * scan record id and its second tag is a port number. The first pass decides which of 18 known
 * ports get a column. The second pass collects one scan record per id and the ports that have a
 * survey response. The shared bool array ports keeps the header cells and each host row's cells in
 * the same column order.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using Word = Independentsoft.Office.Word;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle
    {
        /// <summary>
        /// Takes the document to append to, the assessment data used to look up scan records by id,
        /// and the survey holding the port topics. The table is added to the body only after every
        /// row is built and formatted.
        /// </summary>
        public static void AddListeningPortsTable(WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey ccw)
        {
            // Every localized string in this method is looked up under this section key, and the
            // third argument is the fallback text.
            string section = "Section2_3";

            // Groups topics by parsed port number, so that one port can be judged across every
            // host that reported it.
            Dictionary<int, List<Topic>> topics = new Dictionary<int, List<Topic>>();

            foreach (Topic topic in SurveyHelper.GetTopicWithId(ccw, "CCW_2_3_b"))
            {
                // Topics with fewer than two tags are skipped, because Tags[0] must hold the scan
                // record id and Tags[1] the port.
                if (topic.Tags != null && topic.Tags.Count > 1)
                {
                    try
                    {
                        // Convert.ToInt32 throws on non-numeric or out-of-range text, and the
                        // catch below logs that and skips the topic. A null tag converts to 0,
                        // which matches no case in the switch further down.
                        int portNum = Convert.ToInt32(topic.Tags[1]);

                        // The first topic seen for a port creates that port's list, and later
                        // topics for the same port are appended to it.
                        if (!topics.ContainsKey(portNum))
                        {
                            topics.Add(portNum, new List<Topic>());
                        }

                        topics[portNum].Add(topic);
                    }
                    catch (Exception ex)
                    {
                        // A bad topic is logged and the loop goes on, so one malformed tag does
                        // not stop the report.
                        ReportLogger.Log("Error adding port: " + ex);
                    }
                }
            }

            Table assessmentTable = OfficeWordAPIUtil.BasicTable();

            // There is one flag per supported port, indexed in the order of the switch below: 0 is
            // port 21 and 17 is port 39720. The header blocks and row blocks test these flags in
            // the same order, so their cells line up.
            bool[] ports = new bool[18];

            foreach (int tag in topics.Keys)
            {
                // The int key is turned into text so the string switch below can match it.
                string portName = tag.ToString() ?? "";
                // This becomes true as soon as any topic for the port has a null or empty
                // response. For example, if port 22 has topics with responses "" and "filtered",
                // the flag turns true at the first one and the loop breaks.
                bool notNull = false;
                foreach (Topic topic in topics[tag])
                {
                    if (string.IsNullOrEmpty(topic.Response))
                    {
                        notNull = true;
                        break;
                    }
                }
                // When every topic for the port has a response, the name is replaced with "0".
                // That matches no case, so the port gets no column.
                if (!notNull)
                {
                    portName = "0";
                }

                // Ports outside these 18 values fall through with no effect, so they never get a
                // column, whatever their responses.
                switch (portName)
                {
                    case "21": { ports[0] = true; break; }
                    case "22": { ports[1] = true; break; }
                    case "23": { ports[2] = true; break; }
                    case "25": { ports[3] = true; break; }
                    case "53": { ports[4] = true; break; }
                    case "67": { ports[5] = true; break; }
                    case "80": { ports[6] = true; break; }
                    case "110": { ports[7] = true; break; }
                    case "115": { ports[8] = true; break; }
                    case "143": { ports[9] = true; break; }
                    case "443": { ports[10] = true; break; }
                    case "1433": { ports[11] = true; break; }
                    case "1521": { ports[12] = true; break; }
                    case "3306": { ports[13] = true; break; }
                    case "3389": { ports[14] = true; break; }
                    case "5900": { ports[15] = true; break; }
                    case "8080": { ports[16] = true; break; }
                    case "39720": { ports[17] = true; break; }
                }
            }

            // The header row always starts with the IP Address and Computer Name columns, and then
            // adds one column per flagged port.
            Row titleRow = new Row();

            // The trailing argument 10 is passed to CreateCell along with centre alignment and the
            // bold flag, for both fixed header cells.
            Cell ipTitle = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S20", "IP Address"), HorizontalAlignmentType.Center, true, false, false, 10);
            titleRow.Add(ipTitle);
            Cell computerNameTitle = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(section, "S21", "Computer Name"), HorizontalAlignmentType.Center, true, false, false, 10);
            titleRow.Add(computerNameTitle);
            // Each port header cell is fixed at 5 percent width and holds two bold paragraphs: a
            // service label and a "(port/TCP)" label, each with its own localization key.
            if (ports[0])
            {
                Cell tcp21 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp21.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S22", "FTP"), HorizontalAlignmentType.Left, true, false, false));
                tcp21.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S23", "(21/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp21);
            }
            if (ports[1])
            {
                Cell tcp22 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp22.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S24", "SSH"), HorizontalAlignmentType.Left, true, false, false));
                tcp22.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S25", "(22/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp22);
            }
            if (ports[2])
            {
                Cell tcp23 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp23.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S26", "Telnet"), HorizontalAlignmentType.Left, true, false, false));
                tcp23.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S27", "(23/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp23);
            }
            if (ports[3])
            {
                Cell tcp25 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp25.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S28", "SMTP"), HorizontalAlignmentType.Left, true, false, false));
                tcp25.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S29", "(25/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp25);
            }
            if (ports[4])
            {
                Cell tcp53 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp53.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S30", "DNS"), HorizontalAlignmentType.Left, true, false, false));
                tcp53.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S31", "(53/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp53);
            }
            if (ports[5])
            {
                Cell tcp67 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp67.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S32", "DHCP"), HorizontalAlignmentType.Left, true, false, false));
                tcp67.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S33", "(67/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp67);
            }
            if (ports[6])
            {
                Cell tcp80 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp80.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S34", "HTTP"), HorizontalAlignmentType.Left, true, false, false));
                tcp80.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S35", "(80/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp80);
            }
            if (ports[7])
            {
                Cell tcp110 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp110.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S36", "POP"), HorizontalAlignmentType.Left, true, false, false));
                tcp110.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S37", "(110/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp110);
            }
            if (ports[8])
            {
                Cell tcp115 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp115.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S38", "SFTP"), HorizontalAlignmentType.Left, true, false, false));
                tcp115.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S39", "(115/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp115);
            }
            if (ports[9])
            {
                Cell tcp143 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp143.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S40", "IMAP"), HorizontalAlignmentType.Left, true, false, false));
                tcp143.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S41", "(143/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp143);
            }
            if (ports[10])
            {
                Cell tcp443 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp443.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S42", "HTTPS"), HorizontalAlignmentType.Left, true, false, false));
                tcp443.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S43", "(443/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp443);
            }
            if (ports[11])
            {
                Cell tcp1433 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp1433.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S44", "SQLServer"), HorizontalAlignmentType.Left, true, false, false));
                tcp1433.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S45", "(1433/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp1433);
            }
            if (ports[12])
            {
                Cell tcp1521 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp1521.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S46", "Oracle"), HorizontalAlignmentType.Left, true, false, false));
                tcp1521.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S47", "(1521/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp1521);
            }
            if (ports[13])
            {
                Cell tcp3306 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp3306.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S48", "MySQL"), HorizontalAlignmentType.Left, true, false, false));
                tcp3306.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S49", "(3306/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp3306);
            }
            if (ports[14])
            {
                Cell tcp3389 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp3389.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S50", "RDP"), HorizontalAlignmentType.Left, true, false, false));
                tcp3389.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S51", "(3389/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp3389);
            }
            if (ports[15])
            {
                Cell tcp5900 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp5900.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S52", "VNC"), HorizontalAlignmentType.Left, true, false, false));
                tcp5900.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S53", "(5900/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp5900);
            }
            if (ports[16])
            {
                Cell tcp8080 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                // Port 8080 uses the same default label as port 80 but has its own key, S54, so
                // the two can be translated apart.
                tcp8080.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S54", "HTTP"), HorizontalAlignmentType.Left, true, false, false));
                tcp8080.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S55", "(8080/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp8080);
            }
            if (ports[17])
            {
                Cell tcp39720 = new Cell
                {
                    Width = new Width(Word.Tables.TableWidthUnit.Pct, 5)
                };
                tcp39720.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S56", "LimeWire"), HorizontalAlignmentType.Left, true, false, false));
                tcp39720.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(section, "S57", "(39720/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                titleRow.Add(tcp39720);
            }

            // The header row is registered with the table first, and then its cell margins are
            // adjusted.
            OfficeWordAPIUtil.AddHeaderRowToTable(assessmentTable, titleRow);
            OfficeWordAPIUtil.RowAddMargin(titleRow);

            int index = 1;

            // Maps each scan record id to the record looked up for it. Only the first lookup per
            // id is kept, so each host gets exactly one row even when several topics name it.
            Dictionary<string, SqlScanRecord> srmap = new Dictionary<string, SqlScanRecord>();

            // Maps each scan record id to the ports whose topic for that host has a non-empty
            // response. An id with no answered topics still gets an empty list.
            Dictionary<string, List<int>> compensatingReferences = new Dictionary<string, List<int>>();

            // Reads the same topic set as the first pass, but keyed by host instead of by port.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(ccw, "CCW_2_3_b"))
            {
                if (topic.Tags != null && topic.Tags.Count > 1)
                {
                    try
                    {
                        // The port is parsed before anything else, so a bad port tag skips the
                        // whole topic, including its scan record. Any exception in this block,
                        // including from the lookup, is swallowed without logging.
                        int portNum = Convert.ToInt32(topic.Tags[1]);
                        string id = topic.Tags[0];
                        // The lookup runs for every topic, even when the id is already in the map
                        // and its result will be thrown away.
                        SqlScanRecord scanRecord = data.GetScanRecordById(id);

                        if (!srmap.ContainsKey(id))
                        {
                            srmap.Add(id, scanRecord);
                        }

                        if (!compensatingReferences.ContainsKey(id))
                        {
                            compensatingReferences.Add(id, new List<int>());
                        }

                        // Only topics with a response add their port. For example, tags ["7","22"]
                        // with response "filtered" give "7" → [22], while tags ["5","22"] with an
                        // empty response leave "5" → [].
                        if (!string.IsNullOrEmpty(topic.Response))
                        {
                            compensatingReferences[id].Add(portNum);
                        }
                    }
                    catch(Exception)
                    { }
                }
            }

            // Gets one entry for each of the 18 ports for every host, whether or not that port has
            // a column. Its only use is the footnote check at the end.
            List<bool> needCompensatingReference = new List<bool>();

            // Builds one table row per distinct scan record. When there are no records, the table
            // holds only the header row.
            foreach (SqlScanRecord sr in srmap.Values)
            {
                // All 18 port cells are created for every host, but only the flagged ones are
                // added to the row, in the header's order.
                Row lineForAssessment = new Row();
                Cell ipCell = new Cell();
                Cell computerNameCell = new Cell();
                Cell tcp21cell = new Cell();
                Cell tcp22cell = new Cell();
                Cell tcp23cell = new Cell();
                Cell tcp25cell = new Cell();
                Cell tcp53cell = new Cell();
                Cell tcp67cell = new Cell();
                Cell tcp80cell = new Cell();
                Cell tcp110cell = new Cell();
                Cell tcp115cell = new Cell();
                Cell tcp143cell = new Cell();
                Cell tcp443cell = new Cell();
                Cell tcp1433cell = new Cell();
                Cell tcp1521cell = new Cell();
                Cell tcp3306cell = new Cell();
                Cell tcp3389cell = new Cell();
                Cell tcp5900cell = new Cell();
                Cell tcp8080cell = new Cell();
                Cell tcp39720cell = new Cell();

                // The IP cell is filled straight from the scan record and centred.
                ipCell.Add(OfficeWordAPIUtil.CreateParagraph(sr.ip, HorizontalAlignmentType.Center, false, false, false));

                // The computer name stays blank when the scan stored the IP as the hostname.
                // Otherwise it is the short name from Utility.GetComputerShortName, upper-cased.
                string hostname = "";

                if (sr.ip != sr.hostname)
                    hostname = Utility.GetComputerShortName(sr.hostname).ToUpper();

                // IP and computer name come first, just as in the header, followed by port cells
                // gated by the same ports flags.
                lineForAssessment.Add(ipCell);
                lineForAssessment.Add(computerNameCell);

                if (ports[0])
                {
                    lineForAssessment.Add(tcp21cell);
                }
                if (ports[1])
                {
                    lineForAssessment.Add(tcp22cell);
                }
                if (ports[2])
                {
                    lineForAssessment.Add(tcp23cell);
                }
                if (ports[3])
                {
                    lineForAssessment.Add(tcp25cell);
                }
                if (ports[4])
                {
                    lineForAssessment.Add(tcp53cell);
                }
                if (ports[5])
                {
                    lineForAssessment.Add(tcp67cell);
                }
                if (ports[6])
                {
                    lineForAssessment.Add(tcp80cell);
                }
                if (ports[7])
                {
                    lineForAssessment.Add(tcp110cell);
                }
                if (ports[8])
                {
                    lineForAssessment.Add(tcp115cell);
                }
                if (ports[9])
                {
                    lineForAssessment.Add(tcp143cell);
                }
                if (ports[10])
                {
                    lineForAssessment.Add(tcp443cell);
                }
                if (ports[11])
                {
                    lineForAssessment.Add(tcp1433cell);
                }
                if (ports[12])
                {
                    lineForAssessment.Add(tcp1521cell);
                }
                if (ports[13])
                {
                    lineForAssessment.Add(tcp3306cell);
                }
                if (ports[14])
                {
                    lineForAssessment.Add(tcp3389cell);
                }
                if (ports[15])
                {
                    lineForAssessment.Add(tcp5900cell);
                }
                if (ports[16])
                {
                    lineForAssessment.Add(tcp8080cell);
                }
                if (ports[17])
                {
                    lineForAssessment.Add(tcp39720cell);
                }

                // The row is handed to the table before the computer name and port marks are added
                // to its cells. The same Cell objects are filled in below.
                OfficeWordAPIUtil.AddRowToTable(assessmentTable, lineForAssessment);

                // The hostname paragraph gets the "tabletext" style argument, which the IP
                // paragraph does not.
                computerNameCell.Add(OfficeWordAPIUtil.CreateParagraph(hostname, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                // For each port, the mark from GetMarkRed depends on whether the record's
                // listeningPorts contains the port as text. CheckForCompensation then gets the
                // id-to-answered-ports map, the same cell, the host id and the port, and its bool
                // is recorded. This happens for all 18 ports, including cells that are not in the
                // row.
                tcp21cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("21")));
                // The id passed here is sr.id as text. Entries in compensatingReferences are only
                // found when this text equals the topic's Tags[0] used as the key above.
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp21cell, sr.id.ToString() ?? "", 21));
                tcp22cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("22")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp22cell, sr.id.ToString() ?? "", 22));
                tcp23cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("23")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp23cell, sr.id.ToString() ?? "", 23));
                tcp25cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("25")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp25cell, sr.id.ToString() ?? "", 25));
                tcp53cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("53")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp53cell, sr.id.ToString() ?? "", 53));
                tcp67cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("67")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp67cell, sr.id.ToString() ?? "", 67));
                tcp80cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("80")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp80cell, sr.id.ToString() ?? "", 80));
                tcp110cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("110")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp110cell, sr.id.ToString() ?? "", 110));
                tcp115cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("115")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp115cell, sr.id.ToString() ?? "", 115));
                tcp143cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("143")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp143cell, sr.id.ToString() ?? "", 143));
                tcp443cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("443")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp443cell, sr.id.ToString() ?? "", 443));
                tcp1433cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("1433")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp1433cell, sr.id.ToString() ?? "", 1433));
                tcp1521cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("1521")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp1521cell, sr.id.ToString() ?? "", 1521));
                tcp3306cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("3306")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp3306cell, sr.id.ToString() ?? "", 3306));
                tcp3389cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("3389")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp3389cell, sr.id.ToString() ?? "", 3389));
                tcp5900cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("5900")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp5900cell, sr.id.ToString() ?? "", 5900));
                tcp8080cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("8080")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp8080cell, sr.id.ToString() ?? "", 8080));
                tcp39720cell.Add(OfficeWordAPIUtil.GetMarkRed(sr.listeningPorts.Contains("39720")));
                needCompensatingReference.Add(CheckForCompensation(compensatingReferences, tcp39720cell, sr.id.ToString() ?? "", 39720));

                index++;
            }

            // Formatting is applied once all rows exist: table text size, then the check and X
            // mark font size set to 28, then alignment. After that the table goes into the body,
            // followed by a blank paragraph.
            OfficeWordAPIUtil.TableTextSize(assessmentTable);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(assessmentTable, 28);
            OfficeWordAPIUtil.TableAlignment(assessmentTable);
            assessmentDoc.Body.Add(assessmentTable);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // The compensating-control footnote and its trailing blank paragraph are written only
            // if at least one CheckForCompensation call returned true. When there are no hosts the
            // list is empty, so no footnote is written.
            if (needCompensatingReference.Contains(true))
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(section, "S58", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }
        }
    }
}
