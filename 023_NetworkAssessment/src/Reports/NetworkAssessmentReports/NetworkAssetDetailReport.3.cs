/*
 * Builds Word report content for one scanned asset and supplies the small helpers the report code
 * shares. AddListeningPortsTable reads the ports a scan record lists and keeps only those in a
 * fixed set of 18. It turns them into a two-row table, with a header row of service names and a
 * data row of marks, and appends it to the document body. AddBookmark and AddHyperlinkToBookmark
 * work as a pair: a hyperlink jumps to the bookmark whose name equals its anchor string. The
 * remaining helpers cap row counts, pick a plural suffix, rank MBSA results, localize yes/no and
 * on/off values, tidy whitespace and zero-pad IPv4 octets. Every visible string comes from
 * IL8NHelper._getstring, which takes the class-level category, a key and fallback text.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;
using Independentsoft.Office.Word.Tables;


namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
	public partial class NetworkAssetDetailReport
	{
        /// <summary>
        /// Returns the table it appended, or null after writing a localized "None Detected"
        /// paragraph when sr is null or has no listening ports. Columns are IP address, computer
        /// name, then one column per recognized port found in listeningPorts, always in the fixed
        /// order of the flag array below.
        /// </summary>
        public static Table AddListeningPortsTable(WordDocument assessmentDoc, NetworkAssessment.SQLite.Data.SqlScanRecord sr, NetworkAssessment.SQLite.Data.AssessmentData networkAssessment)
		{
			if(sr != null && sr.listeningPorts != null && sr.listeningPorts.Count > 0)
			{
				Table detailTable = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.BasicTable();
			
				// Holds one flag per recognized port, indexed in column order (0 is 21, 17 is
				// 39720). For example, listeningPorts {"443", "22", "9999"} sets ports[1] and
				// ports[10]. Port 9999 is ignored, so the table gets four columns: IP, name, SSH
				// and HTTPS. A duplicate entry only sets the same flag again.
				bool[] ports = new bool[18];
				foreach(var port in sr.listeningPorts)
				{
					// The match is exact string equality, so a value such as "080" or " 80"
					// matches no slot and produces no column.
					if(port == "21")
					{
						ports[0] = true;
					}
					else if (port == "22")
					{
						ports[1] = true;
					}
					else if (port == "23")
					{
						ports[2] = true;
					}
					else if (port == "25")
					{
						ports[3] = true;
					}
					else if (port == "53")
					{
						ports[4] = true;
					}
					else if (port == "67")
					{
						ports[5] = true;
					}
					else if (port == "80")
					{
						ports[6] = true;
					}
					else if (port == "110")
					{
						ports[7] = true;
					}
					else if (port == "115")
					{
						ports[8] = true;
					}
					else if (port == "143")
					{
						ports[9] = true;
					}
					else if (port == "443")
					{
						ports[10] = true;
					}
					else if (port == "1433")
					{
						ports[11] = true;
					}
					else if (port == "1521")
					{
						ports[12] = true;
					}
					else if (port == "3306")
					{
						ports[13] = true;
					}
					else if (port == "3389")
					{
						ports[14] = true;
					}
					else if (port == "5900")
					{
						ports[15] = true;
					}
					else if (port == "8080")
					{
						ports[16] = true;
					}
					else if (port == "39720")
					{
						ports[17] = true;
					}
				}
                                
				// The header cells must be added in the same order, and under the same flags, as
				// the data cells added to portsRow later. If either sequence changes alone, the
				// labels no longer sit above their marks.
				Row headerRow = new Row();                
				
				// The IP and computer-name headings are always present and right-aligned. A
				// trailing space is appended to each localized label.
				Cell ipHeadingCell = new Cell();
				ipHeadingCell.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S40", "IP Address") + " ", HorizontalAlignmentType.Right, true, false, false));
				ipHeadingCell.VerticalAlignment = VerticalAlignmentType.Center;
				headerRow.Add(ipHeadingCell);

				Cell compNameHeadingCell = new Cell();
				compNameHeadingCell.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "Computer Name") + " ", HorizontalAlignmentType.Right, true, false, false));
				compNameHeadingCell.VerticalAlignment = VerticalAlignmentType.Center;
				headerRow.Add(compNameHeadingCell);

				// Each port heading is a cell with two bold, centered paragraphs: the service name
				// and the "(port/TCP)" label, both localized.
				if(ports[0] == true)
				{
					Cell cell21 = new Cell();
					cell21.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S48","FTP"), HorizontalAlignmentType.Center, true, false, false ));					
					cell21.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S49","(21/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell21);
				}

				if(ports[1] == true)
				{
					Cell cell22 = new Cell();
					cell22.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S50","SSH"), HorizontalAlignmentType.Center, true, false, false ));
					cell22.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S51","(22/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell22);
				}

				if(ports[2] == true)
				{
					Cell cell23 = new Cell();
					cell23.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S52","Telnet "), HorizontalAlignmentType.Center, true, false, false ));
					cell23.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S53","(23/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell23);
				}

				if(ports[3] == true)
				{
					Cell cell25 = new Cell();
					cell25.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S54","SMTP"), HorizontalAlignmentType.Center, true, false, false ));
					cell25.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S55","(25/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell25);
				}

				if(ports[4] == true)
				{
					Cell cell53 = new Cell();
					cell53.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S56","DNS"), HorizontalAlignmentType.Center, true, false, false ));
					cell53.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S57","(53/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell53);
				}

				if(ports[5] == true)
				{
					Cell cell67 = new Cell();
					cell67.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S58","DHCP"), HorizontalAlignmentType.Center, true, false, false ));
					cell67.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S59","(67/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell67);
				}

				if(ports[6] == true)
				{
					Cell cell80 = new Cell();
					cell80.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S60","HTTP"), HorizontalAlignmentType.Center, true, false, false ));
					cell80.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S61","(80/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell80);
				}

				if(ports[7] == true)
				{
					Cell cell110 = new Cell();
					cell110.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S62","POP"), HorizontalAlignmentType.Center, true, false, false ));
					cell110.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S63","(110/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell110);
				}

				if(ports[8] == true)
				{
					Cell cell115 = new Cell();
					cell115.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S64","SFTP"), HorizontalAlignmentType.Center, true, false, false ));
					cell115.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S65","(115/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell115);
				}

				if(ports[9] == true)
				{
					Cell cell143 = new Cell();
					cell143.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S66","IMAP"), HorizontalAlignmentType.Center, true, false, false ));
					cell143.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S67","(143/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell143);
				}

				if(ports[10] == true)
				{
					Cell cell443 = new Cell();
					cell443.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S68","HTTPS"), HorizontalAlignmentType.Center, true, false, false ));
					cell443.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S69","(443/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell443);
				}

				if(ports[11] == true)
				{
					Cell cell1433 = new Cell();
					cell1433.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S70","SQLServer"), HorizontalAlignmentType.Center, true, false, false ));
					cell1433.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S71","(1433/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell1433);
				}

				if(ports[12] == true)
				{
					Cell cell1521 = new Cell();
					cell1521.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S72","Oracle"), HorizontalAlignmentType.Center, true, false, false ));
					cell1521.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S73","(1521/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell1521);
				}

				if(ports[13] == true)
				{
					Cell cell3306 = new Cell();
					cell3306.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S74","MySQL"), HorizontalAlignmentType.Center, true, false, false ));
					cell3306.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S75","(3306/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell3306);
				}

				if(ports[14] == true)
				{
					Cell cell3389 = new Cell();
					cell3389.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S76","RDP"), HorizontalAlignmentType.Center, true, false, false ));
					cell3389.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S77","(3389/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell3389);
				}

				if(ports[15] == true)
				{
					Cell cell5900 = new Cell();
					cell5900.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S78","VNC"), HorizontalAlignmentType.Center, true, false, false ));
					cell5900.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S79","(5900/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell5900);
				}

				if(ports[16] == true)
				{
					Cell cell8080 = new Cell();
					// Port 8080 reuses the S60 "HTTP" service-name key that port 80 uses. Only its
					// port label has a key of its own.
					cell8080.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S60","HTTP"), HorizontalAlignmentType.Center, true, false, false ));
					cell8080.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S80","(8080/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell8080);
				}

				if(ports[17] == true)
				{
					Cell cell39720 = new Cell();
					cell39720.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S81","LimeWire"), HorizontalAlignmentType.Center, true, false, false ));
					cell39720.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category,"S82","(39720/TCP)"), HorizontalAlignmentType.Center, true, false, false ));
					headerRow.Add(cell39720);
				}

                // The row is marked as not being a Word header row before AddHeaderRowToTable
                // places it at index 0.
                headerRow.Header = Independentsoft.Office.ExtendedBoolean.False;
				NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHeaderRowToTable(detailTable, headerRow, 0);

				// All twenty data cells are created up front. Only the IP cell, the name cell and
				// the cells whose port flag is set are added to the row further down.
				Row portsRow = new Row();
				Cell ipCell = new Cell();
				Cell compNameCell = new Cell();
				Cell cell21col = new Cell();
				Cell cell22col = new Cell();
				Cell cell23col = new Cell();
				Cell cell25col = new Cell();
				Cell cell53col = new Cell();
				Cell cell67col = new Cell();
				Cell cell80col = new Cell();
				Cell cell110col = new Cell();
				Cell cell115col = new Cell();
				Cell cell143col = new Cell();
				Cell cell443col = new Cell();
				Cell cell1433col = new Cell();
				Cell cell1521col = new Cell();
				Cell cell3306col = new Cell();
				Cell cell3389col = new Cell();
				Cell cell5900col = new Cell();
				Cell cell8080col = new Cell();
				Cell cell39720col = new Cell();

                // Three template paragraphs are built once: a blank one, a check mark
                // (okParagraph) and a check mark colored "red" (notOkParagraph). Both mark
                // paragraphs use Check_MarkRun and differ only in the color argument passed to
                // CreateRunColor.
                var noParagraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);                

                var okParagraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false,false,false);
                var okCheckMark = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Check_MarkRun();                
                okCheckMark = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(okCheckMark, "");
                okParagraph.Add(okCheckMark);

                var notOkParagraph = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                var notOkXMark = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Check_MarkRun();
                notOkXMark = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateRunColor(notOkXMark, "red");
                notOkParagraph.Add(notOkXMark);

                // The computer name is looked up from the assessment data using the record's IP
                // and shown in the second column.
                string computerName = networkAssessment.GetComputersNameByIp(sr.Ip);
				

				ipCell.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(sr.Ip, HorizontalAlignmentType.Right, false, false, false ));
				compNameCell.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateParagraph(computerName, HorizontalAlignmentType.Right, false, false, false ));
				// The mark comes from sr.IsPortUp, not from listeningPorts. A column shown because
				// the port was listed still gets the blank paragraph if IsPortUp is false. Ports
				// 21, 23, 5900 and 39720 get the red mark and the others the plain one. Each cell
				// receives a Clone so that it holds its own paragraph rather than sharing one
				// element.
				cell21col.Add((sr.IsPortUp("21")) ? notOkParagraph.Clone() : noParagraph.Clone());
				cell22col.Add((sr.IsPortUp("22")) ? okParagraph.Clone() : noParagraph.Clone());
				cell23col.Add((sr.IsPortUp("23")) ? notOkParagraph.Clone() : noParagraph.Clone());
				cell25col.Add((sr.IsPortUp("25")) ? okParagraph.Clone() : noParagraph.Clone());
				cell53col.Add((sr.IsPortUp("53")) ? okParagraph.Clone() : noParagraph.Clone());
				cell67col.Add((sr.IsPortUp("67")) ? okParagraph.Clone() : noParagraph.Clone());
				cell80col.Add((sr.IsPortUp("80")) ? okParagraph.Clone() : noParagraph.Clone());
				cell110col.Add((sr.IsPortUp("110")) ? okParagraph.Clone() : noParagraph.Clone());
				cell115col.Add((sr.IsPortUp("115")) ? okParagraph.Clone() : noParagraph.Clone());
				cell143col.Add((sr.IsPortUp("143")) ? okParagraph.Clone() : noParagraph.Clone());
				cell443col.Add((sr.IsPortUp("443")) ? okParagraph.Clone() : noParagraph.Clone());
				cell1433col.Add((sr.IsPortUp("1433")) ? okParagraph.Clone() : noParagraph.Clone());
				cell1521col.Add((sr.IsPortUp("1521")) ? okParagraph.Clone() : noParagraph.Clone());
				cell3306col.Add((sr.IsPortUp("3306")) ? okParagraph.Clone() : noParagraph.Clone());
				cell3389col.Add((sr.IsPortUp("3389")) ? okParagraph.Clone() : noParagraph.Clone());
				cell5900col.Add((sr.IsPortUp("5900")) ? notOkParagraph.Clone() : noParagraph.Clone());
				cell8080col.Add((sr.IsPortUp("8080")) ? okParagraph.Clone() : noParagraph.Clone());
				cell39720col.Add((sr.IsPortUp("39720")) ? notOkParagraph.Clone() : noParagraph.Clone());

				portsRow.Add(ipCell);
				portsRow.Add(compNameCell);

                // colCount starts at 2 for the IP and name columns and rises by one per set flag.
                // With SSH and HTTPS set, it ends at 4.
                int colCount = 2;

				if(ports[0] == true)
				{
					portsRow.Add(cell21col);
                    colCount++;
				}

				if(ports[1] == true)
				{
					portsRow.Add(cell22col);
                    colCount++;
				}

				if(ports[2] == true)
				{
					portsRow.Add(cell23col);
                    colCount++;
				}

				if(ports[3] == true)
				{
					portsRow.Add(cell25col);
                    colCount++;
				}

				if(ports[4] == true)
				{
					portsRow.Add(cell53col);
                    colCount++;
				}

				if(ports[5] == true)
				{
					portsRow.Add(cell67col);
                    colCount++;
				}

				if(ports[6] == true)
				{
					portsRow.Add(cell80col);
                    colCount++;
				}

				if(ports[7] == true)
				{
					portsRow.Add(cell110col);
                    colCount++;
				}

				if(ports[8] == true)
				{
					portsRow.Add(cell115col);
                    colCount++;
				}

				if(ports[9] == true)
				{
					portsRow.Add(cell143col);
                    colCount++;
				}

				if(ports[10] == true)
				{
					portsRow.Add(cell443col);
                    colCount++;
				}

				if(ports[11] == true)
				{
					portsRow.Add(cell1433col);
                    colCount++;
				}

				if(ports[12] == true)
				{
					portsRow.Add(cell1521col);
                    colCount++;
				}

				if(ports[13] == true)
				{
					portsRow.Add(cell3306col);
                    colCount++;
				}

				if(ports[14] == true)
				{
					portsRow.Add(cell3389col);
                    colCount++;
				}

				if(ports[15] == true)
				{
					portsRow.Add(cell5900col);
                    colCount++;
				}

				if(ports[16] == true)
				{
					portsRow.Add(cell8080col);
                    colCount++;
				}

				if(ports[17] == true)
				{
					portsRow.Add(cell39720col);
                    colCount++;
				}                                         				

				// The data row goes in at index 1, under the header. Text size, check-mark font
				// size (28) and alignment are applied to the whole table only after both rows
				// exist, so they also cover the cells added here. Only then is the table appended
				// to the body.
				NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddRowToTable(detailTable, portsRow, 1);
				NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableTextSize(detailTable);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(detailTable,28);
				NetworkAssessment.Reports.Util.OfficeWordAPIUtil.TableAlignment(detailTable);
				assessmentDoc.Body.Add(detailTable);

				return detailTable;
			}
			else
			{
				// This branch also covers a null sr, so callers must accept a null return.
				NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S12", "None Detected"), HorizontalAlignmentType.Right, false, true, false);
				return null;
			}
		}

        /// <summary>
        /// Same as the three-argument overload with a cap of 2.
        /// </summary>
        private static int GetMaxRows(bool onlySummary, int rowCount)
        {
            return GetMaxRows(onlySummary, rowCount, 2);
        }

        /// <summary>
        /// When onlySummary is true the result is min(rowCount, defaultCount), otherwise rowCount
        /// unchanged. With rowCount 5 and default 2 it returns 2, with rowCount 1 it returns 1, and
        /// with onlySummary false and rowCount 5 it returns 5.
        /// </summary>
        private static int GetMaxRows(bool onlySummary, int rowCount, int defaultCount)
        {
            int rows_count = rowCount;
            if (onlySummary)
            {
                rows_count = (rowCount >= defaultCount) ? defaultCount : rowCount;
            }

            return rows_count;
        }

        /// <summary>
        /// Returns the localized plural suffix for every count except exactly 1, so both 0 and 2
        /// get it.
        /// </summary>
        private static string HasS(int count)
        {
            string s = IL8NHelper._getstring(category, "S83", "s");
            if (count == 1)
                s = "";

            return s;
        }

        //Get overall mbsa issue
        //returns 0 if all passes
        //returns 1 if at least one issue is noncritical
        //returns 2 if at least one issue is critical
        public static int GetOverallCritical(List<MbsaIssue> list)
        {
            // Starts at 0 (all pass) and rises to 1 on a noncritical failure. It never drops back.
            int mbsaIssue = 0;
            foreach (MbsaIssue mi in list)
            {
                // Finding "failed" is case-insensitive because Score is lowercased here. The
                // "non-critical" test below runs on the original Score and is case-sensitive. Only
                // a lowercase "non-critical" marks a failure as noncritical, and any other failure
                // returns 2 at once without reading the rest of the list.
                if (mi.Score.ToLower().IndexOf("failed") >= 0)
                {
                    if (mi.Score.IndexOf("non-critical") >= 0)
                        mbsaIssue = 1;

                    else
                        return 2; //return 2 if it has at least one critical failure    
                }
            }

            return mbsaIssue;
        }

		public static void AddBookmark(string bookmarkName, WordDocument document)
		{
            // When the class-level withHyperLinks flag is off, no bookmark is written.
            // AddHyperlinkToBookmark does not check this flag.
            if (!withHyperLinks) return;

			//I know it's a weird way to find an unique id but for some unknown reason, GetHashCode returns a negative number so I took the absolute value and now it's working!
			long bookmarkId = Math.Abs(bookmarkName.GetHashCode());

            // The start and end are appended back to back at body level, so the bookmark marks the
            // current end of the document. The heading or content added next follows that point.
            BookmarkStart bmStart = new BookmarkStart();
            bmStart.Name = bookmarkName;
            // BookmarkStart and BookmarkEnd are paired by the same numeric ID. The name is what a
            // hyperlink anchor refers to.
            bmStart.ID = bookmarkId;            
            document.Body.Add(bmStart);


            BookmarkEnd bmEnd = new BookmarkEnd();
            bmEnd.ID = bookmarkId;
			document.Body.Add(bmEnd);
		}

		/// <summary>
		/// Writes one paragraph made of nonHyperlinkText as plain text, followed by hyperlinkText
		/// as an internal link. The link's anchor is the bookmarkId string, which must equal the
		/// bookmarkName given to AddBookmark for the jump to resolve.
		/// </summary>
		public static void AddHyperlinkToBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document)
		{
			Paragraph paragraph = new Paragraph();

            // Zero spacing after the paragraph keeps consecutive link lines tight.
            paragraph.Spacing = new Spacing { After = 0 };

			Independentsoft.Office.Word.Run run1 = new Independentsoft.Office.Word.Run();
            Text text1 = new Text(nonHyperlinkText);
			// PreserveSpace keeps leading and trailing spaces in nonHyperlinkText. Without it Word
			// may drop them, and the plain text would run into the link.
			text1.PreserveSpace = true;
			run1.Add(text1);
            paragraph.Add(run1);
			
			Independentsoft.Office.Word.Run run2 = new Independentsoft.Office.Word.Run();
            Hyperlink hyperlink = new Hyperlink();
			
			hyperlink.History = Independentsoft.Office.ExtendedBoolean.False;
			// Anchor makes this a jump within the same document, to a bookmark, rather than a link
			// to an external address.
			hyperlink.Anchor = bookmarkId;
            // The tooltip is the localized "Jump to " prefix followed by the link text.
            hyperlink.ToolTip = IL8NHelper._getstring(category, "S84", "Jump to ") + hyperlinkText;
		
			RunProperties runProperties = new RunProperties();
            Text text2 = new Text(hyperlinkText);

            // The link text is colored with the class-level hyperLinkColor.
            run2.Color = new RunContentColor(hyperLinkColor);

			run2.Add(text2);
			hyperlink.Add(run2);

			paragraph.Add(hyperlink);

            

			document.Body.Add(paragraph);
		}

		/// <summary>
		/// Linear search through domain.Users using exact, case-sensitive DisplayName equality.
		/// Returns the first match, or null when no user matches.
		/// </summary>
		public static User GetDomainUser(Domain domain, string displayName)
		{
			User retUser = null;
			foreach(User u in domain.Users)
			{
				if(u.DisplayName == displayName)
				{
					retUser = u;
					break;
				}
			}
			return retUser;
		}

        public static string CleanUpString(string inStr)
        {
            string curStr = "";

            try
            {
                // Matches runs of two or more plain spaces. Tabs and single spaces are left alone,
                // so "a    b" becomes "a b".
                System.Text.RegularExpressions.Regex pack = new System.Text.RegularExpressions.Regex("[ ]{2,}", System.Text.RegularExpressions.RegexOptions.None);

            //Replace multiple spaces with single space
                curStr = pack.Replace(inStr, " ");

            //Replace multiline breaks with single linebreak
            curStr = System.Text.RegularExpressions.Regex.Replace(curStr, @"([\r\n|\n]{2,})", System.Environment.NewLine);
             }
            catch
            {
                // If either replacement throws, for example on a null input, the input is returned
                // unchanged.
                curStr = inStr;
            }
            return curStr;
        }

        public static string GetYesOrNo(string val)
        {
            // Case-insensitive: "True", "yes" and "YES" map to the localized Yes. Everything else,
            // including "1" and "", maps to No. A null val throws, because nothing here catches
            // it.
            if (val.ToLower() == "true" || val.ToLower() == "yes")
                return IL8NHelper._getstring(category, "S85", "Yes");
            else
                return IL8NHelper._getstring(category, "S86", "No");
        }

        public static string GetOnOrOff(string val)
       {
            // Case-insensitive: "true" and "on" map to the localized On, and any other value to
            // Off. A null val throws.
            if (val.ToLower() == "true" || val.ToLower() == "on")
                return IL8NHelper._getstring(category, "S105", "On");
            else
                return IL8NHelper._getstring(category, "S164", "Off");
        }

        /// <summary>
        /// Left-pads one- or two-character strings with zeros to three characters: "7" becomes
        /// "007" and "42" becomes "042". Empty strings and strings of three or more characters come
        /// back unchanged. A null input throws inside the try, is caught, and is returned as null.
        /// </summary>
        public static string Make3Digits(string val)
        {
            string fix_val = val;
            try
            {

                if (val.Length == 1)
                    fix_val = "00" + val;

                else if (val.Length == 2)
                    fix_val = "0" + val;

            }
            catch { }

            return fix_val;
        }

        public static string MakeSortableIp(string ip)
        {
            string newIp = "";
            try
            {

                // A string with no dots yields one part, which is padded on its own. A null ip
                // throws here and falls to the catch, which returns it unchanged.
                string[] parts = ip.Split('.');
                newIp = Make3Digits(parts[0]);
                for (int i = 1; i < parts.Length; i++)
                    newIp += "." + Make3Digits(parts[i]);

            }

            catch
            {
                newIp = ip;
            }
            return newIp;


        }
    }
}
