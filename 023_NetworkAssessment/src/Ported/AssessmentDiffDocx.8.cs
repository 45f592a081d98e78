using NetworkAssessment;
using NetworkAssessment.IL8N;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Paragraph = Independentsoft.Office.Word.Paragraph;
using System;
using System.Linq;

namespace NetworkAssessment.Ported
{
    public partial class AssessmentDiffDocx
    {
        /// <summary>
        /// Adds the listening port comparison table to the document body. Columns are limited to
        /// tracked ports that appear in the new scan, and rows are limited to computers whose
        /// listed ports changed. Both assessments are dereferenced without checks, so neither may
        /// be null.
        /// </summary>
        public static void AddListeningPortsTable(WordDocument assessmentDoc, NetworkAssessmentModel networkAssessment, NetworkAssessmentModel oldNetworkAssessment)
        {
            // The table style is chosen here. Cell colors for the header are set separately after
            // the header row is added.
            Table table = new Table(StandardBorderStyle.GridTable1LightAccent1); //add listening port table #.#

            // The padding is given in twips, so 50 is a fixed width that does not depend on the
            // font size.
            table.CellLeftMargin = new Width(TableWidthUnit.Twips, 50); //sets default cell left padding. #.#
            table.CellRightMargin = new Width(TableWidthUnit.Twips, 50); //sets default cell right padding. #.#
            // add ips - ports
            bool[] knownPorts = new bool[18]; //array of if ports are used. #.#
            // The flags come from the new scan only. A port seen only in the old scan gets no
            // column, so its removal is not shown in this table.
            foreach (ScanRecord record in networkAssessment.ScanRecords) //loop through scan records #.#
            {
                foreach (Port port in record.Ports) //loop through ports #.#
                {
                    // Port numbers are compared as exact strings, so a value with padding, leading
                    // zeros or a protocol suffix does not match and gets no column.
                    if (port.Number == "21") //FTP #.#
                    {
                        knownPorts[0] = true; //port is used #.#
                    }
                    else if (port.Number == "22") //SSH #.#
                    {
                        knownPorts[1] = true; //port is used #.#
                    }
                    else if (port.Number == "23") //Telnet #.#
                    {
                        knownPorts[2] = true; //port is used #.#
                    }
                    else if (port.Number == "25") //SMTP #.#
                    {
                        knownPorts[3] = true; //port is used #.#
                    }
                    else if (port.Number == "53") //DNS #.#
                    {
                        knownPorts[4] = true; //port is used #.#
                    }
                    else if (port.Number == "67") //DHCP #.#
                    {
                        knownPorts[5] = true; //port is used #.#
                    }
                    else if (port.Number == "80") //HTTP #.#
                    {
                        knownPorts[6] = true; //port is used #.#
                    }
                    else if (port.Number == "110") //POP #.#
                    {
                        knownPorts[7] = true; //port is used #.#
                    }
                    else if (port.Number == "115") //SFTP #.#
                    {
                        knownPorts[8] = true; //port is used #.#
                    }
                    else if (port.Number == "143") //IMAP #.#
                    {
                        knownPorts[9] = true; //port is used #.#
                    }
                    else if (port.Number == "443") //HTTPS #.#
                    {
                        knownPorts[10] = true; //port is used #.#
                    }
                    else if (port.Number == "1433") //SQL Server #.#
                    {
                        knownPorts[11] = true; //port is used #.#
                    }
                    else if (port.Number == "1521") //Oracle #.#
                    {
                        knownPorts[12] = true; //port is used #.#
                    }
                    else if (port.Number == "3306") //MySQL #.#
                    {
                        knownPorts[13] = true; //port is used #.#
                    }
                    else if (port.Number == "3389") //RD #.#
                    {
                        knownPorts[14] = true; //port is used #.#
                    }
                    else if (port.Number == "5900") //VNC #.#
                    {
                        knownPorts[15] = true; //port is used #.#
                    }
                    else if (port.Number == "8080") //HTTP #.#
                    {
                        knownPorts[16] = true; //port is used #.#
                    }
                    else if (port.Number == "39720") //LimeWire #.#
                    {
                        knownPorts[17] = true; //port is used #.#
                    }
                }
            }
            // The header row is built only after all flags are known, because its cells depend on
            // which ports appear anywhere in the new scan.
            Row headerRow = new Row();
            // The computer column takes 10 percent and each port column 5 percent. With all 18
            // ports present the widths add up to 100 percent; with fewer, the layout is left to
            // the document renderer.
            Cell headerRowCell = new Cell
            {
                Width = new Width
                {
                    Type = TableWidthUnit.Percentage,
                    Value = 10
                }
            };
            // The column title is looked up by key S101 with "Computer" as the fallback text.
            headerRowCell.Add(OfficeApiUtil.CreateParagraph(IL8NHelper._getstring(category, "S101", "Computer"), HorizontalAlignmentType.Center, _defaultFontName, 16, false, false)); //S101 Computer #.#
            headerRow.Add(headerRowCell);
            // Header cells are added in flag order so that column positions line up with the row
            // cells added below under the same conditions.
            if (knownPorts[0] == true) //port 21 FTP is used #.#
            {
                // Each port header cell holds two paragraphs: the service label and the port with
                // its protocol.
                Cell headerRow21Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow21Cell.Add(OfficeApiUtil.CreateParagraph("FTP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "FTP" #.#
                headerRow21Cell.Add(OfficeApiUtil.CreateParagraph("21/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "21/TCP" #.#
                headerRow.Add(headerRow21Cell);
            }
            if (knownPorts[1] == true) //port 22 SSH is used #.#
            {
                Cell headerRow22Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow22Cell.Add(OfficeApiUtil.CreateParagraph("SSH", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "SSH" #.#
                headerRow22Cell.Add(OfficeApiUtil.CreateParagraph("22/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "22/TCP" #.#
                headerRow.Add(headerRow22Cell);
            }
            if (knownPorts[2] == true) //port 23 Telnet is used #.#
            {
                Cell headerRow23Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow23Cell.Add(OfficeApiUtil.CreateParagraph("Telnet", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "Telnet" #.#
                headerRow23Cell.Add(OfficeApiUtil.CreateParagraph("23/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "23/TCP" #.#
                headerRow.Add(headerRow23Cell);
            }
            if (knownPorts[3] == true) //port 25 SMTP is used #.#
            {
                Cell headerRow25Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow25Cell.Add(OfficeApiUtil.CreateParagraph("SMTP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "SMTP" #.#
                headerRow25Cell.Add(OfficeApiUtil.CreateParagraph("25/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "25/TCP" #.#
                headerRow.Add(headerRow25Cell);
            }
            if (knownPorts[4] == true) //port 53 DNS is used #.#
            {
                Cell headerRow53Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow53Cell.Add(OfficeApiUtil.CreateParagraph("DNS", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "DNS" #.#
                headerRow53Cell.Add(OfficeApiUtil.CreateParagraph("53/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "53/TCP" #.#
                headerRow.Add(headerRow53Cell);
            }
            if (knownPorts[5] == true) //port 67 DHCP is used #.#
            {
                Cell headerRow67Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                // The header text shown for this column is "67/TCP", written exactly as given
                // here.
                headerRow67Cell.Add(OfficeApiUtil.CreateParagraph("DHCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "DHCP" #.#
                headerRow67Cell.Add(OfficeApiUtil.CreateParagraph("67/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "67/TCP" #.#
                headerRow.Add(headerRow67Cell);
            }
            if (knownPorts[6] == true) //port 80 HTTP is used #.#
            {
                Cell headerRow80Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow80Cell.Add(OfficeApiUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "HTTP" #.#
                headerRow80Cell.Add(OfficeApiUtil.CreateParagraph("80/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "80/TCP" #.#
                headerRow.Add(headerRow80Cell);
            }
            if (knownPorts[7] == true) //port 110 POP is used #.#
            {
                Cell headerRow110Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow110Cell.Add(OfficeApiUtil.CreateParagraph("POP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "POP" #.#
                headerRow110Cell.Add(OfficeApiUtil.CreateParagraph("110/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "110/TCP" #.#
                headerRow.Add(headerRow110Cell);
            }
            if (knownPorts[8] == true) //port 115 SFTP is used #.#
            {
                Cell headerRow115Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow115Cell.Add(OfficeApiUtil.CreateParagraph("SFTP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "SFTP" #.#
                headerRow115Cell.Add(OfficeApiUtil.CreateParagraph("115/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "115/TCP" #.#
                headerRow.Add(headerRow115Cell);
            }
            if (knownPorts[9] == true) //port 143 IMAP is used #.#
            {
                Cell headerRow143Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow143Cell.Add(OfficeApiUtil.CreateParagraph("IMAP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "IMAP" #.#
                headerRow143Cell.Add(OfficeApiUtil.CreateParagraph("143/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "143/TCP" #.#
                headerRow.Add(headerRow143Cell);
            }
            if (knownPorts[10] == true) //port 443 HTTPS is used #.#
            {
                Cell headerRow443Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow443Cell.Add(OfficeApiUtil.CreateParagraph("HTTPS", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "HTTPS" #.#
                headerRow443Cell.Add(OfficeApiUtil.CreateParagraph("443/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "443/TCP" #.#
                headerRow.Add(headerRow443Cell);
            }
            if (knownPorts[11] == true) //port 1433 SQL Server is used #.#
            {
                Cell headerRow1433Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                // The label is written as one word, as given here.
                headerRow1433Cell.Add(OfficeApiUtil.CreateParagraph("SQLServer", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "SQLServer" #.#
                headerRow1433Cell.Add(OfficeApiUtil.CreateParagraph("1433/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "1433/TCP" #.#
                headerRow.Add(headerRow1433Cell);
            }
            if (knownPorts[12] == true) //port 1521 Oracle is used #.#
            {
                Cell headerRow1521Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow1521Cell.Add(OfficeApiUtil.CreateParagraph("Oracle", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "Oracle" #.#
                headerRow1521Cell.Add(OfficeApiUtil.CreateParagraph("1521/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "1521/TCP" #.#
                headerRow.Add(headerRow1521Cell);
            }
            if (knownPorts[13] == true) //port 3306 MySQL is used #.#
            {
                Cell headerRow1306Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow1306Cell.Add(OfficeApiUtil.CreateParagraph("MySQL", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "MySQL" #.#
                headerRow1306Cell.Add(OfficeApiUtil.CreateParagraph("3306/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "3306/TCP" #.#
                headerRow.Add(headerRow1306Cell);
            }
            if (knownPorts[14] == true) //port 3389 RD is used #.#
            {
                Cell headerRow3389Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                // The header label is "RDP" although the flag comment names this port differently.
                headerRow3389Cell.Add(OfficeApiUtil.CreateParagraph("RDP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "RDP" #.#
                headerRow3389Cell.Add(OfficeApiUtil.CreateParagraph("3389/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "3389/TCP" #.#
                headerRow.Add(headerRow3389Cell);
            }
            if (knownPorts[15] == true) //port 5900 VNC is used #.#
            {
                Cell headerRow5900Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow5900Cell.Add(OfficeApiUtil.CreateParagraph("VNC", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "VNC" #.#
                headerRow5900Cell.Add(OfficeApiUtil.CreateParagraph("5900/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "5900/TCP" #.#
                headerRow.Add(headerRow5900Cell);
            }
            if (knownPorts[16] == true) //port 8080 HTTP is used #.#
            {
                Cell headerRow8080Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                // Ports 80 and 8080 both carry the label "HTTP" in the header, so only the second
                // paragraph tells the two columns apart.
                headerRow8080Cell.Add(OfficeApiUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "HTTP" #.#
                headerRow8080Cell.Add(OfficeApiUtil.CreateParagraph("8080/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "8080/TCP" #.#
                headerRow.Add(headerRow8080Cell);
            }
            if (knownPorts[17] == true) //port 39720 LimeWire is used #.#
            {
                Cell headerRow39720Cell = new Cell //create new cell in header row. #.#
                {
                    Width = new Width
                    {
                        Type = TableWidthUnit.Percentage,
                        Value = 5
                    }
                };
                headerRow39720Cell.Add(OfficeApiUtil.CreateParagraph("LimeWire", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "LimeWire" #.#
                headerRow39720Cell.Add(OfficeApiUtil.CreateParagraph("39720/TCP", HorizontalAlignmentType.Left, _defaultFontName, 16, false, false)); //add paragraph stating "39720/TCP" #.#
                headerRow.Add(headerRow39720Cell);
            }
            // The header must be the first row, because the color call below targets row index 0.
            table.Add(headerRow); //add header row #.#
            // Applied after the header is added so that row index 0 exists when the color is set.
            OfficeApiUtil.SetRowColor(table, 0, _colorHeaderRowColor); //sets header row background color #.#
            // Every computer in the new scan is visited, but only rows passing the change test at
            // the end of this loop are added. Computers present only in the old scan are never
            // visited, so they do not appear here.
            for (int i = 0; i < networkAssessment.ScanRecords.Count; i++) //loop through scan records #.#
            {
                ScanRecord newRecord = networkAssessment.ScanRecords[i]; //new record for ScanRecord #.#
                // Always replaced below, either by the matching old record or by an empty one.
                ScanRecord oldRecord = null;
                // The old record is found with IndexOf on the new record, so the match depends on
                // how ScanRecord defines equality. The lookup is repeated on the next line rather
                // than stored. If the scan record list holds duplicates, the first equal entry is
                // the one compared against.
                if (oldNetworkAssessment.ScanRecords.IndexOf(newRecord) >= 0) //if the new record is in the old network assessment. #.#
                {
                    oldRecord = oldNetworkAssessment.ScanRecords[oldNetworkAssessment.ScanRecords.IndexOf(newRecord)]; //old record equals new record that needs compared to. #.#
                }
                else //if the new record is not in the old network assessment. #.#
                {
                    // A computer absent from the old scan is compared against an empty record, so
                    // every port it shows in the new scan is compared as if nothing was there
                    // before.
                    oldRecord = new ScanRecord(); //create blank old record. #.#
                }
                // A fresh row and cells are made for each computer so that no content carries over
                // between computers.
                Row row = new Row(); //create new row. #.#
                // All port cells are created and filled for every computer, even for ports that
                // get no column. The flags below decide which ones are attached to the row.
                Cell rowCell = new Cell(); //create new cell in row. #.#
                Cell row21Cell = new Cell(); //create new cell in row for port 21. #.#
                Cell row22Cell = new Cell(); //create new cell in row for port 22. #.#
                Cell row23Cell = new Cell(); //create new cell in row for port 23. #.#
                Cell row25Cell = new Cell(); //create new cell in row for port 25. #.#
                Cell row53Cell = new Cell(); //create new cell in row for port 53. #.#
                Cell row67Cell = new Cell(); //create new cell in row for port 67. #.#
                Cell row80Cell = new Cell(); //create new cell in row for port 80. #.#
                Cell row110Cell = new Cell(); //create new cell in row for port 110. #.#
                Cell row115Cell = new Cell(); //create new cell in row for port 115. #.#
                Cell row143Cell = new Cell(); //create new cell in row for port 143. #.#
                Cell row443Cell = new Cell(); //create new cell in row for port 443. #.#
                Cell row1433Cell = new Cell(); //create new cell in row for port 1433. #.#
                Cell row1521Cell = new Cell(); //create new cell in row for port 1521. #.#
                Cell row1306Cell = new Cell(); //create new cell in row for port 3306. #.#
                Cell row3389Cell = new Cell(); //create new cell in row for port 3389. #.#
                Cell row5900Cell = new Cell(); //create new cell in row for port 5900. #.#
                Cell row8080Cell = new Cell(); //create new cell in row for port 8080. #.#
                Cell row39720Cell = new Cell(); //create new cell in row for port 39720. #.#

                // The IP address is the fallback label when the new scan has no computer for this
                // address.
                String name = newRecord.Ip; //name of computer. #.#
                // The lookup uses the new assessment only, so the name shown is always the one
                // from the newer scan.
                Computer tempComp = networkAssessment.GetComputerByIp(newRecord.Ip); //computer for name if available. #.#
                if (tempComp != null) //if computer name available #.#
                {
                    // The computer name replaces the IP address only when the lookup finds a
                    // computer.
                    name = tempComp.Name; //name of computer. #.#
                }
                // The name is centered while port values use their own paragraph formatting.
                rowCell.Add(OfficeApiUtil.CreateParagraph(name, HorizontalAlignmentType.Center, _defaultFontName, 16, false, false)); //add paragraph stating computer name #.#
                // The last argument is a color passed for this port. The ports 21, 23, 5900 and
                // 39720 are passed "FF0000" and the rest "000000". These are the ports that the
                // report highlights as risky.
                row21Cell.Add(GetPortParagraph(newRecord, oldRecord, "21", "FF0000")); //add paragraph to cell stating new records status of port #.#
                // Passed "000000", unlike the four highlighted ports.
                row22Cell.Add(GetPortParagraph(newRecord, oldRecord, "22", "000000")); //add paragraph to cell stating new records status of port #.#
                row23Cell.Add(GetPortParagraph(newRecord, oldRecord, "23", "FF0000")); //add paragraph to cell stating new records status of port #.#
                row25Cell.Add(GetPortParagraph(newRecord, oldRecord, "25", "000000")); //add paragraph to cell stating new records status of port #.#
                row53Cell.Add(GetPortParagraph(newRecord, oldRecord, "53", "000000")); //add paragraph to cell stating new records status of port #.#
                row67Cell.Add(GetPortParagraph(newRecord, oldRecord, "67", "000000")); //add paragraph to cell stating new records status of port #.#
                row80Cell.Add(GetPortParagraph(newRecord, oldRecord, "80", "000000")); //add paragraph to cell stating new records status of port #.#
                row110Cell.Add(GetPortParagraph(newRecord, oldRecord, "110", "000000")); //add paragraph to cell stating new records status of port #.#
                row115Cell.Add(GetPortParagraph(newRecord, oldRecord, "115", "000000")); //add paragraph to cell stating new records status of port #.#
                row143Cell.Add(GetPortParagraph(newRecord, oldRecord, "143", "000000")); //add paragraph to cell stating new records status of port #.#
                row443Cell.Add(GetPortParagraph(newRecord, oldRecord, "443", "000000")); //add paragraph to cell stating new records status of port #.#
                row1433Cell.Add(GetPortParagraph(newRecord, oldRecord, "1433", "000000")); //add paragraph to cell stating new records status of port #.#
                row1521Cell.Add(GetPortParagraph(newRecord, oldRecord, "1521", "000000")); //add paragraph to cell stating new records status of port #.#
                row1306Cell.Add(GetPortParagraph(newRecord, oldRecord, "3306", "000000")); //add paragraph to cell stating new records status of port #.#
                row3389Cell.Add(GetPortParagraph(newRecord, oldRecord, "3389", "000000")); //add paragraph to cell stating new records status of port #.#
                // One of the four ports passed "FF0000" rather than "000000".
                row5900Cell.Add(GetPortParagraph(newRecord, oldRecord, "5900", "FF0000")); //add paragraph to cell stating new records status of port #.#
                row8080Cell.Add(GetPortParagraph(newRecord, oldRecord, "8080", "000000")); //add paragraph to cell stating new records status of port #.#
                // One of the four ports passed "FF0000" rather than "000000".
                row39720Cell.Add(GetPortParagraph(newRecord, oldRecord, "39720", "FF0000")); //add paragraph to cell stating new records status of port #.#
                // The computer cell is always the first cell, matching the header's first column.
                row.Add(rowCell); //add cell to row. #.#
                // Row cells are attached under the same flags and in the same order as the header
                // cells, so each value sits under its matching header. Changing one sequence
                // without the other shifts the columns.
                if (knownPorts[0] == true) //port 21 FTP is used #.#
                {
                    row.Add(row21Cell); //add cell to row. #.#
                }
                if (knownPorts[1] == true) //port 22 SSH is used #.#
                {
                    row.Add(row22Cell); //add cell to row. #.#
                }
                if (knownPorts[2] == true) //port 23 Telnet is used #.#
                {
                    row.Add(row23Cell); //add cell to row. #.#
                }
                if (knownPorts[3] == true) //port 25 SMTP is used #.#
                {
                    row.Add(row25Cell); //add cell to row. #.#
                }
                if (knownPorts[4] == true) //port 53 DNS is used #.#
                {
                    row.Add(row53Cell); //add cell to row. #.#
                }
                if (knownPorts[5] == true) //port 67 DHCP is used #.#
                {
                    row.Add(row67Cell); //add cell to row. #.#
                }
                if (knownPorts[6] == true) //port 80 HTTP is used #.#
                {
                    row.Add(row80Cell); //add cell to row. #.#
                }
                if (knownPorts[7] == true) //port 110 POP is used #.#
                {
                    row.Add(row110Cell); //add cell to row. #.#
                }
                if (knownPorts[8] == true) //port 115 SFTP is used #.#
                {
                    row.Add(row115Cell); //add cell to row. #.#
                }
                if (knownPorts[9] == true) //port 143 IMAP is used #.#
                {
                    row.Add(row143Cell); //add cell to row. #.#
                }
                if (knownPorts[10] == true) //port 443 HTTPS is used #.#
                {
                    row.Add(row443Cell); //add cell to row. #.#
                }
                if (knownPorts[11] == true) //port 1433 SQL Server is used #.#
                {
                    row.Add(row1433Cell); //add cell to row. #.#
                }
                if (knownPorts[12] == true) //port 1521 Oracle is used #.#
                {
                    row.Add(row1521Cell); //add cell to row. #.#
                }
                if (knownPorts[13] == true) //port 3306 MySQL is used #.#
                {
                    row.Add(row1306Cell); //add cell to row. #.#
                }
                if (knownPorts[14] == true) //port 3389 RD is used #.#
                {
                    row.Add(row3389Cell); //add cell to row. #.#
                }
                if (knownPorts[15] == true) //port 5900 VNC is used #.#
                {
                    row.Add(row5900Cell); //add cell to row. #.#
                }
                if (knownPorts[16] == true) //port 8080 HTTP is used #.#
                {
                    row.Add(row8080Cell); //add cell to row. #.#
                }
                if (knownPorts[17] == true) //port 39720 LimeWire is used #.#
                {
                    row.Add(row39720Cell); //add cell to row. #.#
                }
                // A row is kept only when its text contains "Added" or "Deleted", so computers
                // whose listed ports are unchanged between the two scans never reach the table.
                // The test runs on the whole row after its cells are attached, so only the port
                // cells that became columns can make a row qualify. A change on a port whose
                // column was left out (because no record in the new scan has that port) cannot
                // keep the row. Any other text in the row holding one of those words, such as a
                // computer name, would also keep it.
                if (row.ToString().Contains("Added") || row.ToString().Contains("Deleted")) //checks if row has been added or deleted and adds it to the table if so. #.#
                {
                    // Rows are appended in the order of the new scan's record list.
                    table.Add(row); //add row #.#
                }
            }
            // The table is added to the body even when no computer had a change, in which case it
            // holds only the header row.
            assessmentDoc.Body.Add(table); //add listening port table #.#
        }
    }
}
