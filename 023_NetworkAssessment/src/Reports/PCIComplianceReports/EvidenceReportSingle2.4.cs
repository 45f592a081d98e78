/*
 * Builds a Word table for an evidence report that shows, for each scanned computer, which of 18
 * fixed TCP ports were found listening, with a footnote when any survey answer triggers a
 * compensating control. Survey topics with id "CCW_2_3_b" carry a computer id in their first tag
 * and a port in their second. They feed two maps: topics grouped by port, which decides which port
 * columns appear, and answered ports per computer, which goes to CheckForCompensation. Scan
 * records fetched from the assessment data by computer id give each row its IP, host name and
 * listening ports. The header and data rows must add port cells in the same order and under the
 * same flags, or the columns shift.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.Reports.PCIComplianceReports
{
    public partial class EvidenceReportSingle2
    {
        /// <summary>
        /// Only appends to assessmentDoc: the table, an empty paragraph and possibly a footnote.
        /// Topics with fewer than two tags are ignored in both passes over the survey. With no
        /// usable topics the table keeps only the IP Address and Computer Name headers, has no data
        /// rows and gets no footnote, because hasCompensation stays empty.
        /// </summary>
        public static void AddListeningPortsTable(WordDocument assessmentDoc, AssessmentData data,
            Survey.Model.Survey ccw)
        {
            // Section name passed to every IL8NHelper._getstring call below, each paired with a
            // key from S20 to S58 and an English string.
            string fileName = "Section2_3";

            //dictionary of port numbers to list of topics
            Dictionary<int, List<Topic>> ports = new Dictionary<int, List<Topic>>();
            // Maps a computer id, taken from the first tag, to the ports whose topic has a
            // non-empty response. It is filled only in the second pass over the topics and read
            // only by CheckForCompensation.
            Dictionary<string, List<int>> ccwPorts = new Dictionary<string, List<int>>();
            // The same list is walked twice: first to choose which port columns exist, then to
            // collect computers and their answered ports.
            List<Topic> topics = SurveyHelper.GetTopicWithId(ccw, "CCW_2_3_b");
            foreach (Topic topic in topics)
            {
                // Topics without tags cannot be tied to a port or a computer, so they are skipped.
                if (topic.Tags != null)
                {
                    // Both the computer tag and the port tag are needed. A topic with a single tag
                    // is skipped here and again in the second pass.
                    if (topic.Tags.Count > 1)
                    {
                        //the first is the type, the second is the port
                        try
                        {
                            // Convert.ToInt32 throws on text that is not a number or does not fit
                            // an int, such as "http". The catch below logs it and drops only that
                            // topic, so the grouping of the others still completes.
                            int port = Convert.ToInt32(topic.Tags[1]);
                            // Several computers can report the same port, so each port key
                            // collects all their topics. For example, tags ["A","22"] and
                            // ["B","22"] both end up in ports[22].
                            if (!ports.ContainsKey(port))
                            {
                                ports.Add(port, new List<Topic>());
                            }
                            ports[port].Add(topic);
                        }
                        catch (Exception e)
                        {
                            // The logged text includes the exception, so the offending tag value
                            // shows up in the report log rather than stopping the report.
                            ReportLogger.Log("Error adding port: " + e);
                        }
                    }
                }
            }
            //create a table with each port number in a column header
            Table table = ReportModernUtil.BasicTableReportModernization(
                OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            //check to see if each port has any responses
            bool[] portsResponded = new bool[18];
            // Each grouped port sets at most one of the 18 flags. A port outside the fixed list,
            // such as 8443, sets none and never gets a column.
            foreach (int port in ports.Keys)
            {
                // The port number becomes text because the branches below compare strings, not
                // ints.
                string portStr = port.ToString() ?? "";
                // older ends up true when at least one topic for this port has a null or empty
                // Response.
                bool older = false;
                foreach (Topic portTopic in ports[port])
                {
                    if (string.IsNullOrEmpty(portTopic.Response))
                    {
                        // The first unanswered topic is enough to decide, so the remaining topics
                        // for this port are not examined.
                        older = true;
                        break;
                    }
                }
                // When every topic for the port has a response, portStr becomes "0", which matches
                // none of the branches below, so that port's flag stays false. Example: two topics
                // for port 22, one with an empty response, give older = true and set index 1. If
                // both are answered, there is no SSH column.
                if (!older)
                {
                    portStr = "0";
                }

                // The index each port maps to here (21→0, 22→1 … 39720→17) is the same index the
                // header block and the row block test, so the three lists must stay in step.
                if (portStr == "21")
                {
                    portsResponded[0] = true;
                }
                else if (portStr == "22")
                {
                    portsResponded[1] = true;
                }
                else if (portStr == "23")
                {
                    portsResponded[2] = true;
                }
                else if (portStr == "25")
                {
                    portsResponded[3] = true;
                }
                else if (portStr == "53")
                {
                    portsResponded[4] = true;
                }
                else if (portStr == "67")
                {
                    portsResponded[5] = true;
                }
                else if (portStr == "80")
                {
                    portsResponded[6] = true;
                }
                else if (portStr == "110")
                {
                    portsResponded[7] = true;
                }
                else if (portStr == "115")
                {
                    portsResponded[8] = true;
                }
                else if (portStr == "143")
                {
                    portsResponded[9] = true;
                }
                else if (portStr == "443")
                {
                    portsResponded[10] = true;
                }
                else if (portStr == "1433")
                {
                    portsResponded[11] = true;
                }
                else if (portStr == "1521")
                {
                    portsResponded[12] = true;
                }
                else if (portStr == "3306")
                {
                    portsResponded[13] = true;
                }
                else if (portStr == "3389")
                {
                    portsResponded[14] = true;
                }
                else if (portStr == "5900")
                {
                    portsResponded[15] = true;
                }
                else if (portStr == "8080")
                {
                    portsResponded[16] = true;
                }
                else if (portStr == "39720")
                {
                    portsResponded[17] = true;
                }
            }

            //add a header row 
            Row headerRow = new Row();
            // The IP Address and Computer Name headers are always present and centered. The port
            // headers follow in index order from 0 to 17.
            Cell ipHeader = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(fileName, "S20", "IP Address"),
                HorizontalAlignmentType.Center, true, false, false, 10, "");
            // Header cells are appended in display order, so this order becomes the column order
            // of the table.
            headerRow.Add(ipHeader);
            Cell hostnameHeader = OfficeWordAPIUtil.CreateCell(
                IL8NHelper._getstring(fileName, "S21", "Computer Name"),
                HorizontalAlignmentType.Center, true, false, false, 10, "");
            headerRow.Add(hostnameHeader);
            // Each port header is added only when its flag was set above. For example, if only 22
            // and 443 were flagged, the header reads IP Address, Computer Name, SSH (22/TCP),
            // HTTPS (443/TCP).
            if (portsResponded[0])
            {
                // Each port header is a cell with a fixed width of 5 twips, holding two bold,
                // left-aligned paragraphs.
                Cell ftpHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                // First line of the header: the service name.
                ftpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S22", "FTP"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                // Second line of the header: the port number and protocol, in parentheses.
                ftpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S23", "(21/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                // Only added when flagged, which keeps the column count equal to the number of
                // cells each data row adds for the same flags.
                headerRow.Add(ftpHeader);
            }
            if (portsResponded[1])
            {
                Cell sshHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                sshHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S24", "SSH"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                sshHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S25", "(22/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(sshHeader);
            }
            if (portsResponded[2])
            {
                Cell telnetHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                telnetHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S26", "Telnet"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                telnetHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S27", "(23/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(telnetHeader);
            }
            if (portsResponded[3])
            {
                Cell smtpHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                smtpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S28", "SMTP"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                smtpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S29", "(25/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(smtpHeader);
            }
            if (portsResponded[4])
            {
                Cell dnsHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                dnsHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S30", "DNS"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                dnsHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S31", "(53/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(dnsHeader);
            }
            if (portsResponded[5])
            {
                Cell dhcpHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                dhcpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S32", "DHCP"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                dhcpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S33", "(67/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(dhcpHeader);
            }
            if (portsResponded[6])
            {
                Cell httpHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                httpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S34", "HTTP"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                httpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S35", "(80/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(httpHeader);
            }
            if (portsResponded[7])
            {
                Cell popHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                popHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S36", "POP"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                popHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S37", "(110/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(popHeader);
            }
            if (portsResponded[8])
            {
                Cell sftpHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                sftpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S38", "SFTP"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                sftpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S39", "(115/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(sftpHeader);
            }
            if (portsResponded[9])
            {
                Cell imapHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                imapHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S40", "IMAP"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                imapHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S41", "(143/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(imapHeader);
            }
            if (portsResponded[10])
            {
                Cell httpsHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                httpsHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S42", "HTTPS"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                httpsHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S43", "(443/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(httpsHeader);
            }
            if (portsResponded[11])
            {
                Cell sqlHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                sqlHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S44", "SQLServer"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                sqlHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S45", "(1433/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(sqlHeader);
            }
            if (portsResponded[12])
            {
                Cell oracleHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                oracleHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S46", "Oracle"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                oracleHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S47", "(1521/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(oracleHeader);
            }
            if (portsResponded[13])
            {
                Cell mysqlHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                mysqlHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S48", "MySQL"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                mysqlHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S49", "(3306/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(mysqlHeader);
            }
            if (portsResponded[14])
            {
                Cell rdpHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                rdpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S50", "RDP"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                rdpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S51", "(3389/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(rdpHeader);
            }
            if (portsResponded[15])
            {
                Cell vncHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                vncHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S52", "VNC"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                vncHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S53", "(5900/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(vncHeader);
            }
            // Index 16 reuses the label "HTTP" under its own key, S54. Its second line,
            // "(8080/TCP)", is what tells it apart from index 6.
            if (portsResponded[16])
            {
                Cell httpHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                httpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S54", "HTTP"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                httpHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S55", "(8080/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(httpHeader);
            }
            if (portsResponded[17])
            {
                Cell limeWireHeader = new Cell()
                {
                    Width = new Width(TableWidthUnit.Twips, 5),
                };
                limeWireHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S56", "LimeWire"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                limeWireHeader.Add(OfficeWordAPIUtil.CreateParagraph(
                    IL8NHelper._getstring(fileName, "S57", "(39720/TCP)"),
                    HorizontalAlignmentType.Left,
                    true, false, false));
                headerRow.Add(limeWireHeader);
            }

            // The header row is placed at index 0 before any data row is built, so data rows
            // follow it.
            ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0,
                OfficeWordAPIUtil.ReportModernizationTableType,
                true, false, null, -1, -1, false);

            int count = 1;
            //the results table lists every computer from the survey, regardless of listening ports
            Dictionary<string, SqlScanRecord> existingSystems = new Dictionary<string, SqlScanRecord>();
            // Second pass over the same topics. It produces one entry per distinct computer id
            // instead of one per port.
            foreach (Topic topic in topics)
            {
                if (topic.Tags != null)
                {
                    if (topic.Tags.Count > 1)
                    {
                        //the first is the type, the second is the port
                        try
                        {
                            // Any exception in this block, whether from the port conversion or
                            // from GetScanRecordById, drops that topic without logging. The first
                            // pass logs the same failure.
                            int port = Convert.ToInt32(topic.Tags[1]);
                            // The first tag is the computer id. It is used both to fetch the scan
                            // record and as the key of both maps.
                            string computerId = topic.Tags[0];
                            // The record is fetched for every topic, including repeats of a
                            // computer already seen, but only the first record for each id is
                            // kept.
                            SqlScanRecord r = data.GetScanRecordById(computerId);
                            // Each computer appears once in existingSystems, so a computer with
                            // five port topics still produces a single table row.
                            if (!existingSystems.ContainsKey(computerId))
                            {
                                existingSystems.Add(computerId, r);
                            }
                            // A computer gets an entry here even when none of its topics are
                            // answered, so its list can be empty.
                            if (!ccwPorts.ContainsKey(computerId))
                            {
                                ccwPorts.Add(computerId, new List<int>());
                            }
                            // A port is recorded for a computer only when its topic has an answer.
                            // A computer whose topics are all unanswered still gets a row, with an
                            // empty list here.
                            if (!string.IsNullOrEmpty(topic.Response))
                            {
                                ccwPorts[computerId].Add(port);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            // Gets one value per port per computer, 18 for each row, whether or not that port's
            // column is shown. The footnote only asks whether any value is true.
            List<bool> hasCompensation = new List<bool>();

            //add a row per computer
            foreach (SqlScanRecord r in existingSystems.Values)
            {
                // All 18 port cells are created for every row, but only the cells whose flag is
                // set are put into the row below.
                Row row = new Row();
                Cell ipDataCell = new Cell();
                Cell hostnameDataCell = new Cell();
                Cell ftpCell = new Cell();
                Cell sshCell = new Cell();
                Cell telnetCell = new Cell();
                Cell smtpCell = new Cell();
                Cell dnsCell = new Cell();
                Cell dhcpCell = new Cell();
                Cell httpCell = new Cell();
                Cell popCell = new Cell();
                Cell sftpCell = new Cell();
                Cell imapCell = new Cell();
                Cell httpsCell = new Cell();
                Cell sqlCell = new Cell();
                Cell oracleCell = new Cell();
                Cell mysqlCell = new Cell();
                Cell rdpCell = new Cell();
                Cell vncCell = new Cell();
                Cell httpAltCell = new Cell();
                Cell limeWireCell = new Cell();
                // The IP is written straight from the scan record, centered and not bold.
                ipDataCell.Add(OfficeWordAPIUtil.CreateParagraph(r.ip,
                    HorizontalAlignmentType.Center,
                    false, false, false));
                string hostname = "";
                if (r.ip != r.hostname)
                    hostname = Utility.GetComputerShortName(r.hostname).ToUpper();

                // IP and host name come first, in the same order as the two fixed header cells.
                row.Add(ipDataCell);
                row.Add(hostnameDataCell);
                // Port cells are added in index order under the same flags as the header, so each
                // data cell sits under its header.
                if (portsResponded[0])
                {
                    row.Add(ftpCell);
                }
                if (portsResponded[1])
                {
                    row.Add(sshCell);
                }
                if (portsResponded[2])
                {
                    row.Add(telnetCell);
                }
                if (portsResponded[3])
                {
                    row.Add(smtpCell);
                }
                if (portsResponded[4])
                {
                    row.Add(dnsCell);
                }
                if (portsResponded[5])
                {
                    row.Add(dhcpCell);
                }
                if (portsResponded[6])
                {
                    row.Add(httpCell);
                }
                if (portsResponded[7])
                {
                    row.Add(popCell);
                }
                if (portsResponded[8])
                {
                    row.Add(sftpCell);
                }
                if (portsResponded[9])
                {
                    row.Add(imapCell);
                }
                if (portsResponded[10])
                {
                    row.Add(httpsCell);
                }
                if (portsResponded[11])
                {
                    row.Add(sqlCell);
                }
                if (portsResponded[12])
                {
                    row.Add(oracleCell);
                }
                if (portsResponded[13])
                {
                    row.Add(mysqlCell);
                }
                if (portsResponded[14])
                {
                    row.Add(rdpCell);
                }
                if (portsResponded[15])
                {
                    row.Add(vncCell);
                }
                if (portsResponded[16])
                {
                    row.Add(httpAltCell);
                }
                if (portsResponded[17])
                {
                    row.Add(limeWireCell);
                }
                // The row is handed to the table while its cells are still empty. The host name
                // and the marks below are written into the same Cell objects the row holds.
                ReportModernUtil.AddRowToTableReportModernization(table, row, 0,
                    OfficeWordAPIUtil.ReportModernizationTableType,
                    -1, -1, false, -1, "");

                //now add the data
                hostnameDataCell.Add(OfficeWordAPIUtil.CreateParagraph(hostname,
                    HorizontalAlignmentType.Center,
                    false, false, false, "tabletext"));
                //now add the data into the cells
                ftpCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("21")));
                // CheckForCompensation receives the answered-port map, the cell that was just
                // marked, the record id as text and the port number. Its result is collected for
                // the footnote. This pattern repeats for all 18 ports, including cells that were
                // never added to the row.
                hasCompensation.Add(CheckForCompensation(ccwPorts, ftpCell, r.id.ToString() ?? "", 21));
                // SSH follows the same pattern as FTP: the mark depends on whether the scan record
                // lists "22", then the compensation check for port 22.
                sshCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("22")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, sshCell, r.id.ToString() ?? "", 22));
                telnetCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("23")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, telnetCell, r.id.ToString() ?? "", 23));
                smtpCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("25")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, smtpCell, r.id.ToString() ?? "", 25));
                dnsCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("53")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, dnsCell, r.id.ToString() ?? "", 53));
                dhcpCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("67")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, dhcpCell, r.id.ToString() ?? "", 67));
                httpCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("80")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, httpCell, r.id.ToString() ?? "", 80));
                popCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("110")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, popCell, r.id.ToString() ?? "", 110));
                sftpCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("115")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, sftpCell, r.id.ToString() ?? "", 115));
                imapCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("143")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, imapCell, r.id.ToString() ?? "", 143));
                httpsCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("443")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, httpsCell, r.id.ToString() ?? "", 443));
                sqlCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("1433")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, sqlCell, r.id.ToString() ?? "", 1433));
                oracleCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("1521")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, oracleCell, r.id.ToString() ?? "", 1521));
                mysqlCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("3306")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, mysqlCell, r.id.ToString() ?? "", 3306));
                rdpCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("3389")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, rdpCell, r.id.ToString() ?? "", 3389));
                vncCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("5900")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, vncCell, r.id.ToString() ?? "", 5900));
                httpAltCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("8080")));
                hasCompensation.Add(CheckForCompensation(ccwPorts, httpAltCell, r.id.ToString() ?? "", 8080));
                limeWireCell.Add(OfficeWordAPIUtil.GetMarkRed(r.listeningPorts.Contains("39720")));
                // The last of the 18 checks. Each row therefore adds exactly 18 entries to
                // hasCompensation.
                hasCompensation.Add(CheckForCompensation(ccwPorts, limeWireCell, r.id.ToString() ?? "", 39720));

                count++;

            }
            // The formatting calls run after all rows exist: table text size first, then check and
            // X mark font size 28, then table alignment.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            OfficeWordAPIUtil.TableAlignment(table);
            // The table reaches the document body only now, after it has been filled and
            // formatted.
            assessmentDoc.Body.Add(table);
            // An empty paragraph separates the table from whatever follows, whether or not a
            // footnote is added.
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            // The footnote is added once if any port of any computer returned true, including
            // ports whose column is not shown.
            if (hasCompensation.Contains(true))
            {
                // The footnote text is localized through the same section and key scheme as the
                // headers and is centered.
                OfficeWordAPIUtil.AddParagraph(assessmentDoc,
                    IL8NHelper._getstring(fileName, "S58", "* See Compensating Control Worksheet"),
                HorizontalAlignmentType.Center, false, false, false);
                // A second empty paragraph follows the footnote so the spacing after it matches
                // the spacing after the table.
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }
        }
    }
}
