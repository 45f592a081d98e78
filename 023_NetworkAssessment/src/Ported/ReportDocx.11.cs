/*
 * Builds Word report tables for two assessment sections: per-domain listening-port grids and
 * printer listings. The port table first removes duplicate scan records by a sortable IP key. A
 * first pass finds which of eighteen fixed TCP ports appear on any host, and a second pass over
 * the same sorted records writes one row per host with marker text under only those columns. The
 * printer section reads printer and shared-printer dictionaries from the model, sends each
 * non-empty domain list to a table builder, and passes a firstTable flag so a blank paragraph goes
 * before every table after the first. Both table builders limit data rows with GetMaxRows and, in
 * summary mode, add a paragraph giving the count of rows left out.
 */
using Independentsoft.Office.OpenDocument;
using Independentsoft.Office.OpenDocument.Presentation.Animations;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Styles;
using Independentsoft.Office.Word.Tables;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NLog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Linq;
using System.Security.Policy;
using System.Web;
using Utility;

namespace NetworkAssessment.Ported
{ 
    public partial class ReportDocx {

        #region Tables

        /// <summary>
        /// Appends one domain's listening-port grid to the document. The grid has a centred domain
        /// heading, then a header row with IP Address, Computer Name and one column for each known
        /// port that is open on at least one host in the list, then one row per distinct IP. Ports
        /// outside the fixed set of eighteen are ignored entirely. Results go straight into
        /// assessmentDoc.Body, so the order of calls decides the order of tables in the report.
        /// networkAssessment is used only to look up computer names by IP.
        /// </summary>
        public static void AddListeningPortsTable(WordDocument assessmentDoc, bool onlySummary, string domainName,
                    List<ScanRecord> list, bool firstTable, NetworkAssessmentModel networkAssessment)
        {
            // Every table after the first gets a blank paragraph first, so consecutive domain
            // tables do not run together. The caller owns the firstTable flag and must clear it
            // after the first call.
            if (!firstTable)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }

            // The heading uses domianHeadingSize here, while the printer tables take their heading
            // size as a parameter.
            OfficeApiUtil.AddParagraph(assessmentDoc, domainName, (HorizontalAlignmentType)ParagraphAlignment.Center,
                _defaultFontName, domianHeadingSize, false, true, new Independentsoft.Office.Word.Color(domianHeadingColor));

            // Single-line borders on every cell. The margins and width below are set on the table
            // object before any rows are added.
            Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(Independentsoft.Office.Word.StandardBorderStyle.Single);

            // Left and right cell padding of 50 in twentieths of a point, the same values the
            // printer table uses.
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twentieths, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twentieths, 50);
            // Whole-table width of 100 in fiftieths-of-a-percent units. The header cells below use
            // the same unit: 10 for the IP and name columns and 5 for each port column.
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 100);

            // First, sort the listeing ports
            SortedDictionary<string, ScanRecord> allPortsList = new SortedDictionary<string, ScanRecord>();
            // Fills the sorted map so hosts come out in address order rather than scan order. Only
            // the first record seen for each key is kept, so a later duplicate record for the same
            // IP, and any ports it lists, never reaches the table.
            for (int i = 0; i < list.Count; i++)
            {
                ScanRecord scanRecord = list[i];
                // The key is the IP in a sortable form, so string order in the SortedDictionary
                // matches address order. The displayed value is still scanRecord.Ip.
                string sortableIp = NetworkAssessmentModel.MakeSortableIp(scanRecord.Ip);
                // ContainsKey guards Add, which would throw on a duplicate key.
                if (!allPortsList.ContainsKey(sortableIp))
                    allPortsList.Add(sortableIp, scanRecord);
            }
            // Each slot is a flag for one column, in the fixed order of the if-chain below: index
            // 0 is port 21 and index 17 is port 39720. The header pass and the data pass both read
            // these flags, so the index-to-port mapping must stay the same in all three places.
            bool[] commonPorts = new bool[18];
            // The non-generic enumerator gives Key and Value as object, which is why the loop
            // casts Value back to ScanRecord.
            IDictionaryEnumerator allPortsIterator = (IDictionaryEnumerator)allPortsList.GetEnumerator();
            while (allPortsIterator.MoveNext())
            {
                ScanRecord scanRecord = (ScanRecord)allPortsIterator.Value;
                // This first pass only records which ports are open on any host. A column is
                // created for a port if even one record lists it.
                foreach (Port port in scanRecord.Ports)
                {
                    // The port number is compared as an exact string. A value such as "0021" or "
                    // 21" matches no branch and produces no column.
                    if (port.Number == "21")
                    {
                        commonPorts[0] = true;
                    }
                    else if (port.Number == "22")
                    {
                        commonPorts[1] = true;
                    }
                    else if (port.Number == "23")
                    {
                        commonPorts[2] = true;
                    }
                    else if (port.Number == "25")
                    {
                        commonPorts[3] = true;
                    }
                    else if (port.Number == "53")
                    {
                        commonPorts[4] = true;
                    }
                    else if (port.Number == "67")
                    {
                        commonPorts[5] = true;
                    }
                    else if (port.Number == "80")
                    {
                        commonPorts[6] = true;
                    }
                    else if (port.Number == "110")
                    {
                        commonPorts[7] = true;
                    }
                    else if (port.Number == "115")
                    {
                        commonPorts[8] = true;
                    }
                    else if (port.Number == "143")
                    {
                        commonPorts[9] = true;
                    }
                    else if (port.Number == "443")
                    {
                        commonPorts[10] = true;
                    }
                    else if (port.Number == "1433")
                    {
                        commonPorts[11] = true;
                    }
                    else if (port.Number == "1521")
                    {
                        commonPorts[12] = true;
                    }
                    else if (port.Number == "3306")
                    {
                        commonPorts[13] = true;
                    }
                    else if (port.Number == "3389")
                    {
                        commonPorts[14] = true;
                    }
                    else if (port.Number == "5900")
                    {
                        commonPorts[15] = true;
                    }
                    else if (port.Number == "8080")
                    {
                        commonPorts[16] = true;
                    }
                    else if (port.Number == "39720")
                    {
                        commonPorts[17] = true;
                    }
                }
            }
            // Construct the headings
            Independentsoft.Office.Word.Tables.Row captionRow = new Independentsoft.Office.Word.Tables.Row();
            // The header row always starts with the IP and computer-name columns. The port columns
            // follow in the same fixed order as the flags, and each is added only when its flag is
            // set.
            Independentsoft.Office.Word.Tables.Cell ipAddressCell = new Independentsoft.Office.Word.Tables.Cell();
            ipAddressCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 10);
            // Header labels for the two fixed columns go through IL8NHelper, with the English text
            // as fallback. The port labels below are literal strings.
            ipAddressCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S154", "IP Address"),
                (HorizontalAlignmentType)ParagraphAlignment.Center, _defaultFontName, 16, false, false));
            captionRow.Add(ipAddressCell);
            Independentsoft.Office.Word.Tables.Cell machineNameCell = new Independentsoft.Office.Word.Tables.Cell();
            machineNameCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 10);
            machineNameCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S162", "Computer Name"),
                (HorizontalAlignmentType)ParagraphAlignment.Center, _defaultFontName, 16, false, false));
            captionRow.Add(machineNameCell);
            // Each optional port column header holds two left-aligned paragraphs: the service
            // label and the port number with protocol. For example, a flag set at index 0 adds a
            // cell reading "FTP" over "(21/TCP)".
            if (commonPorts[0])
            {
                Independentsoft.Office.Word.Tables.Cell ftpCell = new Independentsoft.Office.Word.Tables.Cell();
                ftpCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                ftpCell.Add(OfficeApiUtil.CreateParagraph("FTP", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                ftpCell.Add(OfficeApiUtil.CreateParagraph("(21/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(ftpCell);
            }
            if (commonPorts[1])
            {
                Independentsoft.Office.Word.Tables.Cell sshCell = new Independentsoft.Office.Word.Tables.Cell();
                sshCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                sshCell.Add(OfficeApiUtil.CreateParagraph("SSH", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                sshCell.Add(OfficeApiUtil.CreateParagraph("(22/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(sshCell);
            }
            if (commonPorts[2])
            {
                Independentsoft.Office.Word.Tables.Cell telnetCell = new Independentsoft.Office.Word.Tables.Cell();
                telnetCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                telnetCell.Add(OfficeApiUtil.CreateParagraph("Telnet", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                telnetCell.Add(OfficeApiUtil.CreateParagraph("(23/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(telnetCell);
            }
            if (commonPorts[3])
            {
                Independentsoft.Office.Word.Tables.Cell smtpCell = new Independentsoft.Office.Word.Tables.Cell();
                smtpCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                smtpCell.Add(OfficeApiUtil.CreateParagraph("SMTP", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                smtpCell.Add(OfficeApiUtil.CreateParagraph("(25/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(smtpCell);
            }
            if (commonPorts[4])
            {
                Independentsoft.Office.Word.Tables.Cell dnsCell = new Independentsoft.Office.Word.Tables.Cell();
                dnsCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                dnsCell.Add(OfficeApiUtil.CreateParagraph("DNS", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                dnsCell.Add(OfficeApiUtil.CreateParagraph("(53/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(dnsCell);
            }
            if (commonPorts[5])
            {
                Independentsoft.Office.Word.Tables.Cell dhcpCell = new Independentsoft.Office.Word.Tables.Cell();
                dhcpCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                dhcpCell.Add(OfficeApiUtil.CreateParagraph("DHCP", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                dhcpCell.Add(OfficeApiUtil.CreateParagraph("(67/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(dhcpCell);
            }
            if (commonPorts[6])
            {
                Independentsoft.Office.Word.Tables.Cell httpCell = new Independentsoft.Office.Word.Tables.Cell();
                httpCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                httpCell.Add(OfficeApiUtil.CreateParagraph("HTTP", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                httpCell.Add(OfficeApiUtil.CreateParagraph("(80/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(httpCell);
            }
            if (commonPorts[7])
            {
                Independentsoft.Office.Word.Tables.Cell popCell = new Independentsoft.Office.Word.Tables.Cell();
                popCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                popCell.Add(OfficeApiUtil.CreateParagraph("POP", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                popCell.Add(OfficeApiUtil.CreateParagraph("(110/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(popCell);
            }
            if (commonPorts[8])
            {
                Independentsoft.Office.Word.Tables.Cell sftpCell = new Independentsoft.Office.Word.Tables.Cell();
                sftpCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                sftpCell.Add(OfficeApiUtil.CreateParagraph("SFTP", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                sftpCell.Add(OfficeApiUtil.CreateParagraph("(115/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(sftpCell);
            }
            if (commonPorts[9])
            {
                Independentsoft.Office.Word.Tables.Cell imapCell = new Independentsoft.Office.Word.Tables.Cell();
                imapCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                imapCell.Add(OfficeApiUtil.CreateParagraph("IMAP", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                imapCell.Add(OfficeApiUtil.CreateParagraph("(143/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(imapCell);
            }
            if (commonPorts[10])
            {
                Independentsoft.Office.Word.Tables.Cell httpsCell = new Independentsoft.Office.Word.Tables.Cell();
                httpsCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                httpsCell.Add(OfficeApiUtil.CreateParagraph("HTTPS", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                httpsCell.Add(OfficeApiUtil.CreateParagraph("(443/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(httpsCell);
            }
            if (commonPorts[11])
            {
                Independentsoft.Office.Word.Tables.Cell sqlServerCell = new Independentsoft.Office.Word.Tables.Cell();
                sqlServerCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                sqlServerCell.Add(OfficeApiUtil.CreateParagraph("SQLServer", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                sqlServerCell.Add(OfficeApiUtil.CreateParagraph("(1433/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(sqlServerCell);
            }
            if (commonPorts[12])
            {
                Independentsoft.Office.Word.Tables.Cell oracleCell = new Independentsoft.Office.Word.Tables.Cell();
                oracleCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                oracleCell.Add(OfficeApiUtil.CreateParagraph("Oracle", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                oracleCell.Add(OfficeApiUtil.CreateParagraph("(1521/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(oracleCell);
            }
            if (commonPorts[13])
            {
                Independentsoft.Office.Word.Tables.Cell mysqlCell = new Independentsoft.Office.Word.Tables.Cell();
                mysqlCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                mysqlCell.Add(OfficeApiUtil.CreateParagraph("MySQL", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                mysqlCell.Add(OfficeApiUtil.CreateParagraph("(3306/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(mysqlCell);
            }
            if (commonPorts[14])
            {
                Independentsoft.Office.Word.Tables.Cell rdpCell = new Independentsoft.Office.Word.Tables.Cell();
                rdpCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                rdpCell.Add(OfficeApiUtil.CreateParagraph("RDP", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                rdpCell.Add(OfficeApiUtil.CreateParagraph("(3389/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(rdpCell);
            }
            if (commonPorts[15])
            {
                Independentsoft.Office.Word.Tables.Cell vncCell = new Independentsoft.Office.Word.Tables.Cell();
                vncCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                vncCell.Add(OfficeApiUtil.CreateParagraph("VNC", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                vncCell.Add(OfficeApiUtil.CreateParagraph("(5900/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(vncCell);
            }
            if (commonPorts[16])
            {
                Independentsoft.Office.Word.Tables.Cell httpAltCell = new Independentsoft.Office.Word.Tables.Cell();
                httpAltCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                // Port 8080 uses the same "HTTP" label as port 80. The two columns are told apart
                // only by the "(8080/TCP)" line under the label.
                httpAltCell.Add(OfficeApiUtil.CreateParagraph("HTTP", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                httpAltCell.Add(OfficeApiUtil.CreateParagraph("(8080/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(httpAltCell);
            }
            if (commonPorts[17])
            {
                Independentsoft.Office.Word.Tables.Cell limewireCell = new Independentsoft.Office.Word.Tables.Cell();
                limewireCell.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 5);
                limewireCell.Add(OfficeApiUtil.CreateParagraph("LimeWire", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                limewireCell.Add(OfficeApiUtil.CreateParagraph("(39720/TCP)", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 16, false, false));
                captionRow.Add(limewireCell);
            }
            // Marks the caption row to repeat at the top of each page when the table spans pages.
            // It is added before any data row, so it becomes table row 0, which the shading call
            // below relies on.
            AddTableHeadingRowRepeat(captionRow);
            table.Add(captionRow);
            // Second, color the shading and create the 'check mark' text
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor);
            // The row limit is computed from list.Count, the raw record count before duplicates
            // were removed, not from the number of distinct IPs in allPortsList.
            int maxRows = GetMaxRows(onlySummary, list.Count);
            // rowNum starts at 1 because table row 0 is the caption. Each data row's rowNum is
            // therefore also its row index for SetRowColor.
            int rowNum = 1;
            // A fresh enumerator is needed because the first pass used up the previous one. This
            // second pass walks the same sorted records in the same order.
            allPortsIterator = (IDictionaryEnumerator)allPortsList.GetEnumerator();
            while (allPortsIterator.MoveNext())
            {
                ScanRecord scanRecord = (ScanRecord)allPortsIterator.Value;
                Independentsoft.Office.Word.Tables.Row dataRow = new Independentsoft.Office.Word.Tables.Row();
                // A cell is built for every known port for each host, even for hidden columns.
                // Only the cells whose flag is set are added to the row below, so each row lines
                // up with the header.
                Independentsoft.Office.Word.Tables.Cell ipData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell nameData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell ftpData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell sshData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell telnetData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell smtpData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell dnsData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell dhcpData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell httpData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell popData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell sftpData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell imapData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell httpsData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell sqlServerData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell oracleData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell mysqlData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell rdpData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell vncData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell httpAltData = new Independentsoft.Office.Word.Tables.Cell();
                Independentsoft.Office.Word.Tables.Cell limewireData = new Independentsoft.Office.Word.Tables.Cell();
                // The computer name stays empty when the model has no computer for this IP. The
                // cell is still added, so the column count does not change.
                string machineName = "";
                Computer machine = networkAssessment.GetComputerByIp(scanRecord.Ip);
                if (machine != null)
                    machineName = machine.Name;
                ipData.Add(OfficeApiUtil.CreateParagraph(scanRecord.Ip, (HorizontalAlignmentType)ParagraphAlignment.Center,
                    _defaultFontName, 16, false, false));
                nameData.Add(OfficeApiUtil.CreateParagraph(machineName, (HorizontalAlignmentType)ParagraphAlignment.Center,
                    _defaultFontName, 16, false, false));
                // An open port gets the marker text at size 20, larger than the size-16 text
                // cells. A closed port gets an empty paragraph. Ports 21, 23, 5900 and 39720 are
                // drawn in red; the others use the default colour.
                ftpData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("21") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false, new Independentsoft.Office.Word.Color("Red")));
                sshData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("22") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                telnetData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("23") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false, new Independentsoft.Office.Word.Color("Red")));
                smtpData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("25") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                dnsData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("53") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                   _defaultFontName, 20, false, false));
                dhcpData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("67") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                httpData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("80") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                popData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("110") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                sftpData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("115") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                imapData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("143") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                httpsData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("443") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                sqlServerData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("1433") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                oracleData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("1521") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                mysqlData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("3306") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                rdpData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("3389") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                vncData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("5900") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false, new Independentsoft.Office.Word.Color("Red")));
                httpAltData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("8080") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false));
                limewireData.Add(OfficeApiUtil.CreateParagraph(scanRecord.IsPortUp("39720") == true ? "!!checkmark-True!!" : "", (HorizontalAlignmentType)ParagraphAlignment.Left,
                    _defaultFontName, 20, false, false, new Independentsoft.Office.Word.Color("Red")));
                // The limit is checked after the cells are built but before the row is added. When
                // rowNum passes maxRows the loop ends, so at most maxRows data rows reach the
                // table. For example, with maxRows 10 the eleventh host's cells are built and then
                // thrown away.
                if (rowNum > maxRows)
                    break;
                // Cells are appended in the same order as the header columns, with the same flag
                // checks, so every marker sits under its own port heading.
                dataRow.Add(ipData);
                dataRow.Add(nameData);
                if (commonPorts[0])
                {
                    dataRow.Add(ftpData);
                }
                if (commonPorts[1])
                {
                    dataRow.Add(sshData);
                }
                if (commonPorts[2])
                {
                    dataRow.Add(telnetData);
                }
                if (commonPorts[3])
                {
                    dataRow.Add(smtpData);
                }
                if (commonPorts[4])
                {
                    dataRow.Add(dnsData);
                }
                if (commonPorts[5])
                {
                    dataRow.Add(dhcpData);
                }
                if (commonPorts[6])
                {
                    dataRow.Add(httpData);
                }
                if (commonPorts[7])
                {
                    dataRow.Add(popData);
                }
                if (commonPorts[8])
                {
                    dataRow.Add(sftpData);
                }
                if (commonPorts[9])
                {
                    dataRow.Add(imapData);
                }
                if (commonPorts[10])
                {
                    dataRow.Add(httpsData);
                }
                if (commonPorts[11])
                {
                    dataRow.Add(sqlServerData);
                }
                if (commonPorts[12])
                {
                    dataRow.Add(oracleData);
                }
                if (commonPorts[13])
                {
                    dataRow.Add(mysqlData);
                }
                if (commonPorts[14])
                {
                    dataRow.Add(rdpData);
                }
                if (commonPorts[15])
                {
                    dataRow.Add(vncData);
                }
                if (commonPorts[16])
                {
                    dataRow.Add(httpAltData);
                }
                if (commonPorts[17])
                {
                    dataRow.Add(limewireData);
                }
                table.Add(dataRow);
                // Every second data row gets a light yellow fill. Because rowNum equals the row's
                // index in the table, table rows 2, 4, 6 and so on are shaded and the header is
                // left alone.
                if (rowNum % 2 == 0)
                {
                    OfficeApiUtil.SetRowColor(table, rowNum, System.Drawing.Color.FromArgb(255, 255, 220));
                }
                rowNum++;
            }
            // The table is added to the body only after all rows are in place, so it follows the
            // domain heading.
            assessmentDoc.Body.Add(table);
            // In summary mode a note gives the number of rows left out and points the reader to
            // the full report. It is added whenever onlySummary is true, whatever that number is.
            if (onlySummary)
            {
                // The left-out count is list.Count minus maxRows, for example 30 records with a
                // limit of 10 gives 20. HasS(missing) is joined straight after the localised noun.
                int missing = list.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, missing.ToString() + " " +
                    IL8NHelper._getstring(category, "S274", "additional Listening Port row") + HasS(missing)
                    + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), 
                    (HorizontalAlignmentType)ParagraphAlignment.Center, _defaultFontName, 20, false, true);
            }
        }
        // Add Printers section
        public static void AddPrintersSection(WordDocument assessmentDoc, bool onlySummary, NetworkAssessmentModel data, int headingFontSize, int tableFontSize)
        {
            // Any exception in this section is written to the console and the section stops.
            // Whatever tables were already added stay in the document.
            try
            {
                // Both dictionaries are keyed by a domain or group name, and each value is the
                // list of printers or printer shares found there.
                Dictionary<string, List<Printer>> printerList = data.GetAllPrinters();
                Dictionary<string, List<Share>> sharedList = data.GetAllSharedPrinters();
                // Only when both dictionaries are empty is a single notice written and no table
                // built. If only one of them has entries, the section continues and the empty one
                // adds nothing.
                if (printerList.Count < 1 && sharedList.Count < 1)
                {
                    OfficeApiUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S363", "No printers were discovered."),
                        (HorizontalAlignmentType)ParagraphAlignment.Center, _defaultFontName, headingFontSize, false, true);
                    return;
                }
                // Tracks whether a table has been written yet, so each table after the first gets
                // a blank separator paragraph.
                bool firstTable = true;
                IDictionaryEnumerator myEnumerator = (IDictionaryEnumerator)printerList.GetEnumerator();
                while (myEnumerator.MoveNext())
                {
                    List<Printer> list = (List<Printer>)myEnumerator.Value;
                    if (list.Count > 0)
                    {
                        string domainName = (string)myEnumerator.Key;
                        // Keys beginning with "Networked" go to AddNetworkedPrintersTable and do
                        // not clear firstTable. A following domain table is therefore still
                        // treated as the first and gets no separator. All other keys use
                        // AddPrintersTable.
                        if (domainName.StartsWith("Networked"))
                            AddNetworkedPrintersTable(assessmentDoc, onlySummary, domainName, list, firstTable, headingFontSize, tableFontSize);
                        else
                        {
                            AddPrintersTable(assessmentDoc, onlySummary, domainName, list, firstTable, headingFontSize, tableFontSize);
                            // Cleared only after a regular printer table. Lists that are empty are
                            // skipped and leave the flag as it was.
                            firstTable = false;
                        }
                    }
                }
                // The shared-printer pass has its own catch that swallows any exception without
                // logging. A failure here leaves the printer tables already written in place, and
                // the outer handler never sees the error.
                try
                {
                    myEnumerator = (IDictionaryEnumerator)sharedList.GetEnumerator();
                    while (myEnumerator.MoveNext())
                    {
                        List<Share> list = (List<Share>)myEnumerator.Value;
                        if (list.Count > 0)
                        {
                            string domainName = (string)myEnumerator.Key;
                            // Each non-empty share list gets its own table under its domain key.
                            // The flag is cleared afterwards so later tables are separated.
                            AddSharedPrinters(assessmentDoc, domainName, list, firstTable, headingFontSize, tableFontSize);
                            firstTable = false;
                        }
                    }
                }
                catch { }
            }
            catch (Exception e)
            {
                // The exception text is written to standard output only. Nothing is added to the
                // document to show the section failed.
                Console.WriteLine(e.ToString());
            }
        }

        // Add Printers table
        public static void AddPrintersTable(WordDocument assessmentDoc, bool onlySummary, string domainName, List<Printer> printerList, bool firstTable, int headingFontSize, int tableFontSize)
        {
            // Same as the full overload, using the shared default header colour.
            AddPrintersTable(assessmentDoc, onlySummary, domainName, printerList, firstTable, headingFontSize, tableFontSize, _colorHeaderRowColor);
        }

        /// <summary>
        /// Writes a heading and a five-column printer table: IP, name, accessing server, location
        /// and comment. All columns have equal width. Rows follow the list order, with no sorting
        /// or duplicate removal, and are capped by GetMaxRows. The loop indexes printerList
        /// directly, so GetMaxRows must not return more than printerList.Count.
        /// </summary>
        public static void AddPrintersTable(WordDocument assessmentDoc, bool onlySummary, string domainName, List<Printer> printerList, bool firstTable, int headingFontSize, int tableFontSize, System.Drawing.Color headerRowColor)
        {
            // Same separator rule as the listening-port table: a blank paragraph goes before every
            // table except the first.
            if (!firstTable)
            {
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }
            OfficeApiUtil.AddParagraph(assessmentDoc, domainName, (HorizontalAlignmentType)ParagraphAlignment.Center, _defaultFontName, headingFontSize, false, true, new Independentsoft.Office.Word.Color(domianHeadingColor));
            Independentsoft.Office.Word.Tables.Table table = new Independentsoft.Office.Word.Tables.Table(Independentsoft.Office.Word.StandardBorderStyle.Single);
            // Five equal widths of 20, passed to every AddRowToTable call so the header and data
            // cells share the same column widths.
            int[] cellWidths = { 20, 20, 20, 20, 20 };
            // The caption row is created through AddRowToTable on the still-empty table, which
            // makes it row 0. That is the row that header repetition and the header shading below
            // apply to.
            Independentsoft.Office.Word.Tables.Row captionRow = OfficeApiUtil.AddRowToTable(table, new string[] { IL8NHelper._getstring(category, "S154", "IP Address"), IL8NHelper._getstring(category, "S365", "Printer Name"), IL8NHelper._getstring(category, "S368", "Accessed From"), IL8NHelper._getstring(category, "S369", "Location"), IL8NHelper._getstring(category, "S370", "Comment") }, (HorizontalAlignmentType)ParagraphAlignment.Center, _defaultFontName, tableFontSize, false, false, cellWidths, Independentsoft.Office.Word.ShadingPattern.Clear);
            table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twentieths, 50);
            table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.Twentieths, 50);
            table.Width = new Independentsoft.Office.Word.Tables.Width(Independentsoft.Office.Word.Tables.TableWidthUnit.FiftiethsOfPercent, 100);
            // Lets the caption row repeat on each page when the printer table breaks across pages.
            AddTableHeadingRowRepeat(captionRow);

            // Row 0 is the caption row, coloured with the colour the caller passed in.
            OfficeApiUtil.SetRowColor(table, 0, headerRowColor);
            int rowNum = 0;
            // rowNum starts at 0 here, unlike the port table, so data row i sits at table index i
            // + 1.
            int maxRows = GetMaxRows(onlySummary, printerList.Count);
            for (int i = 0; i < maxRows; i++)
            {
                Printer printer = printerList[i];
                string Ip = string.Empty;
                // A null or empty printer IP becomes an empty string. The other fields are passed
                // to AddRowToTable as they are.
                if (!string.IsNullOrEmpty(printer.Ip))
                {
                    Ip = printer.Ip;
                }
                OfficeApiUtil.AddRowToTable(table, new string[] { Ip, printer.Name, printer.Server, printer.Location, printer.Comment }, (HorizontalAlignmentType)ParagraphAlignment.Center, _defaultFontName, tableFontSize, false, false, cellWidths, Independentsoft.Office.Word.ShadingPattern.Clear);
                // Odd rowNum values shade table index i + 1. For example, i = 1 shades table row 2
                // and i = 3 shades row 4, which gives the same banding as the port table.
                if (rowNum % 2 == 1)
                {
                    OfficeApiUtil.SetRowColor(table, i + 1, System.Drawing.Color.FromArgb(255, 255, 220));
                }
                rowNum++;
            }
            // The table is added after the heading paragraph that was written first.
            assessmentDoc.Body.Add(table);
            if (onlySummary)
            {
                // The left-out count is the full list length minus the rows shown, for example 25
                // printers with 10 shown gives 15. The sentence is built like the port table's,
                // with a printer-specific localised noun.
                int missing = printerList.Count - maxRows;
                OfficeApiUtil.AddParagraph(assessmentDoc, missing.ToString() + " " + IL8NHelper._getstring(category, "S367", "additional Printer") + HasS(missing) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), (HorizontalAlignmentType)ParagraphAlignment.Center, _defaultFontName, 20, false, true);
            }
        }

        #endregion
    }
}
