/*
 * Appends the report section on not disclosing private IP addresses: bookmark, heading and a
 * bordered block with the requirement, a note listing ways to hide addressing, a testing procedure
 * and guidance. A table then lists each cardholder data environment server answered "yes" under
 * CDE_1000, looked up by the computer id held in the topic's first tag. Each row shows the name
 * and internet access from the computers table, the IPv4 addresses from AssessmentData, NAT use
 * from the natTest table, and whether every address is non-routable. Worksheet topics CCW_NAT1000
 * and CCW_NAT1001, keyed by the same computer id, override the NAT and RFC1918 columns: an answer
 * other than NO marks "No*" and adds a footnote, and any other answer gives "No" in red.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.SQLite.Reports.PCI.Evidence;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Survey.Builders;
using NetworkAssessment.Survey.Builders.PCI;
using System.Drawing;
using NetworkAssessment.Ported;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    // Requirement 1.3.7
    public static class DssSection1_3_8
    {
        
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            OfficeApiUtil.AddBookmark("Section2.1.2.5", doc);
            OfficeApiUtil.AddParagraph(doc, "2.1.2.5 Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet", "Heading41", PciEvidence._defaultFontName);
            
            //================================================
            // DSS Reqmnt 1.3.7
            //================================================
            
            List<Paragraph> dssBlock = new List<Paragraph>();
            Paragraph p = OfficeApiUtil.GetPCiDssRequirementParagraph("1.3.7", "Do not disclose private IP addresses and routing information to unauthorized parties.", PciEvidence._defaultFontName, 22);
            // The note lines are plain paragraphs whose bullets are literal asterisks and spaces
            // in the text, not list formatting.
            Paragraph note = OfficeApiUtil.GetParagraph("Note: Methods to obscure IP addressing may include, but are not limited to:", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false);
            Paragraph noteLine1 = OfficeApiUtil.GetParagraph("*      Network Address Translation (NAT),", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false);
            Paragraph noteLine2 = OfficeApiUtil.GetParagraph("*      Placing servers containing cardholder data behind proxy servers/firewalls,", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false);
            Paragraph noteLine3 = OfficeApiUtil.GetParagraph("*      Removal or filtering of route advertisements for private networks that employ registered addressing,", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false);
            Paragraph noteLine4 = OfficeApiUtil.GetParagraph("*      Internal use of RFC1918 address space instead of registered addresses.", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false);
            Paragraph pa = OfficeApiUtil.GetPCiDssRequirementParagraph("1.3.7a", "Examine firewall and router configurations to verify that methods are in place to prevent the disclosure of private IP addresses and routing information from internal networks to the Internet.", PciEvidence._defaultFontName, 22);
            Paragraph pg = OfficeApiUtil.GetPCiDssGuidanceParagraph("Restricting the disclosure of internal or private IP addresses is essential to prevent a hacker \"learning\" the IP addresses of the internal network, and using that information to access the network. Methods used to meet the intent of this requirement may vary depending on the specific networking technology being used. For example, the controls used to meet this requirement may be different for IPv4 networks than for IPv6 networks.", PciEvidence._defaultFontName, 22);
            // Block order is requirement, blank, note, blank, four note lines, blank, testing
            // procedure, blank, guidance.
            dssBlock.Add(p);
            dssBlock.Add(new Paragraph());
            dssBlock.Add(note);
            dssBlock.Add(new Paragraph());
            dssBlock.Add(noteLine1);
            dssBlock.Add(noteLine2);
            dssBlock.Add(noteLine3);
            dssBlock.Add(noteLine4);
            dssBlock.Add(new Paragraph());
            dssBlock.Add(pa);          
            dssBlock.Add(new Paragraph());
            dssBlock.Add(pg);

            OfficeApiUtil.AddBorderedTextBlock(doc, dssBlock);
            OfficeApiUtil.AddEmptyParagraph(doc);


            // The intro sentence is written before the surveys are checked, so it still appears
            // when the method returns at the survey check, and no table follows it in that case.
            OfficeApiUtil.AddParagraph(doc, "The following servers, which have been identified as part of the Cardholder Data Environment (CDE), were checked.", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false);

            OfficeApiUtil.AddEmptyParagraph(doc);
			//Table - wpc.WPC_1_3_5

			//Table
			Table table = new Table(StandardBorderStyle.SmallGrid);
			table.Width = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Percent, 100);
			table.CellLeftMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fixed, 50);
			table.CellRightMargin = new Independentsoft.Office.Word.Tables.Width(TableWidthUnit.Fixed, 50);
			table.Layout = TableLayout.AutoFit;

			//Table
			int[] lstTdSize = new int[] { 20, 20, 20, 20, 20 };
			Row headerRow = OfficeApiUtil.AddRowToTable(table, new string[] { "Server Name", "IP Address", "Can Access Internet", "Uses Network Address Translation", "Only uses RFC1918 Internal Addresses" }, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false, lstTdSize);
            OfficeApiUtil.AddTableHeadingRowRepeat(headerRow);

			//Table
			HorizontalAlignmentType[] horiz = new HorizontalAlignmentType[] { HorizontalAlignmentType.Justify, HorizontalAlignmentType.Justify, HorizontalAlignmentType.Justify, HorizontalAlignmentType.Justify, HorizontalAlignmentType.Justify };
			string[] fontname = new string[] { PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName, PciEvidence._defaultFontName };
			int[] fontsize = new int[] { 22, 22, 22, 22, 22 };
			// Only the first column, the server name, is bold in data rows.
			bool[] lstTopicIsBold = new bool[] { true, false, false, false, false };
			bool[] lstTopicIsItalic = new bool[5];

			//Additional

			Survey.Model.Survey sCCW = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
			Survey.Model.Survey sCDE = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_CARDHOLDERDATAENVIRONMENT);
			if (sCCW == null || sCDE == null)
				return;

			// Both maps go from computer id to worksheet topic, so each CDE server can be matched
			// to its NAT answers; when several topics share an id, the first is kept.
			Dictionary<int, Topic> lstTopicNAT1000 = new Dictionary<int, Topic>();
			Dictionary<int, Topic> lstTopicNAT1001 = new Dictionary<int, Topic>();

			foreach (Topic t in SurveyHelper.GetTopicWithId(sCCW, "CCW_NAT1000"))
			{

				if (t.Tags != null && t.Tags.Count > 0)
				{
					try
					{
						// A first tag that is not an integer makes Convert.ToInt32 throw, and the
						// catch just skips that topic.
						int tag = Convert.ToInt32(t.Tags[0]);

						if (!lstTopicNAT1000.ContainsKey(tag))
						{
							lstTopicNAT1000.Add(tag, t);
						}
					}
					catch (Exception ex)
					{

					}
				}


			}

			foreach (Topic t in SurveyHelper.GetTopicWithId(sCCW, "CCW_NAT1001"))
			{

				if (t.Tags != null && t.Tags.Count > 0)
				{
					try
					{
						int tag = Convert.ToInt32(t.Tags[0]);

						if (!lstTopicNAT1001.ContainsKey(tag))
						{
							lstTopicNAT1001.Add(tag, t);
						}
					}
					catch (Exception ex)
					{

					}
				}


			}



			// Set by any row whose NAT or RFC1918 cell took an asterisk from a worksheet answer;
			// it decides whether the footnote is added.
			bool bCompensatingControlFound = false;
			List<Topic> lstCDE = SurveyHelper.GetTopicWithId(sCDE, "CDE_1000");	

			foreach (Topic t in lstCDE)
			{
				// Only a "yes" answer in any case puts the server in the table; null responses are
				// passed over.
				if (t.Response != null && t.Response.ToLower() == "yes")
				{
					string computerid = t.Tags[0];
					int parsedComputerId;
					// Ids that do not parse as integers are skipped before any database lookup.
					if (!int.TryParse(computerid, out parsedComputerId))
						continue;

					//Additional
					DataTable dt = new DataTable();
					// Rows are read only when the returned text is empty; any other result skips
					// this server.
					string text = ad.db.GetDataTable("select name, hasInternetConnection from computers where id = " + computerid, ref dt);
					
					if (text == "")
					{
						foreach (DataRow r in dt.Rows)
						{
							string name = NetworkAssessment.SQLite.Data.SqliteHelper.GetStringFromDataRow(r, "name").Trim();

							string hasInternetConnection = NetworkAssessment.SQLite.Data.SqliteHelper.GetStringFromDataRow(r, "hasInternetConnection").Trim();
							// The stored value maps "" to N/A, "true" in any case to Yes, and
							// anything else, such as "False", to No.
							if (hasInternetConnection == "") //No results Found
							{
								hasInternetConnection = "N/A";
							}
							else if (hasInternetConnection.ToLower() == "true")
							{
								hasInternetConnection = "Yes";
							}
							else
							{
								hasInternetConnection = "No";
							}




							List<string> lstIp = ad.GetAllIpV4AddressesFromComputer(computerid);

							// All addresses go in one cell separated by ", "; a computer with no
							// IPv4 addresses gets an empty cell.
							string strIp = string.Join(", ", lstIp.ToArray());

							//Additional
							string natcolumn = "";
                            ad.db.GetStringFromDatabase("natTest", "result", "computerId = " + computerid, ref natcolumn);

							string usesnat = "N/A";

                            if (natcolumn != "")
                            {
                                if (lstIp.Contains(natcolumn))
                                {
                                    usesnat = "No*";
                                }
                                else
                                {
                                    usesnat = "Yes";
                                }
                            }
                            

							// The worksheet override below replaces whatever the natTest step
							// produced.
							int cid = Convert.ToInt32(computerid);
							bool bRed = false;

							// A worksheet entry always resets the cell to "No". A response that is
							// non-empty and not NO adds the asterisk and the footnote flag;
							// otherwise the cell is shown in red.
							if (lstTopicNAT1000.ContainsKey(cid))
							{
							 	Topic usesnatTopic = lstTopicNAT1000[cid];
								usesnat = "No";

								if (!String.IsNullOrEmpty(usesnatTopic.Response) && usesnatTopic.Response.ToUpper() != "NO")
								{
	
									usesnat += "*";
									bCompensatingControlFound = true;
								}
								else
								{
									bRed = true;

								}
							}

							// Yes only when every address passes IsNonRoutableIpAddress; one
							// routable address gives No, and an empty list stays Yes.
							string usesnat1918 = "Yes";
							foreach (string ipaddress in lstIp)
							{
								if (!Utility.IsNonRoutableIpAddress(ipaddress))
								{
									usesnat1918 = "No";
									break;
								}
							}

							bool bRed1918 = false;
							// Same override as for NAT, applied to the RFC1918 column with its own
							// red flag.
							if (lstTopicNAT1001.ContainsKey(cid))
							{
								Topic usesnat1918Topic = lstTopicNAT1001[cid];
								usesnat1918 = "No";
								if (!String.IsNullOrEmpty(usesnat1918Topic.Response) && usesnat1918Topic.Response.ToUpper() != "NO")
								{

									usesnat1918 += "*";
									bCompensatingControlFound = true;
								}
								else
								{
									bRed1918 = true;
								}
							}
							//Table
							Row tr =  OfficeApiUtil.AddRowToTable(table, new string[] { name, strIp, hasInternetConnection, usesnat, usesnat1918 }, horiz, fontname, fontsize, lstTopicIsBold, lstTopicIsItalic, lstTdSize);
							// Cell indexes count from zero, so 3 is the NAT column and 4 is the
							// RFC1918 column.
							if (bRed == true)
							{
								OfficeApiUtil.SetCellTextColor(tr, 3, System.Drawing.Color.Red);
							}

							if (bRed1918 == true)
							{
								OfficeApiUtil.SetCellTextColor(tr, 4, System.Drawing.Color.Red);
							}
						}
					}
				}
			}

            // Apply new Style to table
            PciEvidence.ApplyBlueTableStyle(table);

            // The table is added even when no server qualified, in which case only the header row
            // shows.
            doc.Body.Add(table);
            OfficeApiUtil.AddEmptyParagraph(doc);

			// Only worksheet answers set the flag; a "No*" that comes from natTest alone does not
			// add the footnote.
			if (bCompensatingControlFound == true)
			{
				OfficeApiUtil.AddParagraph(doc, "* See the Compensating Control Worksheet (CCW) for further information on additional/alternative security measures.", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false);
			}



        }
    }
}
