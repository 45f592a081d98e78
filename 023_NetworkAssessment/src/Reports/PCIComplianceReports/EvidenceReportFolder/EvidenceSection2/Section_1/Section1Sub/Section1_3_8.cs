/*
 * Writes the evidence subsection on blocking disclosure of private IP addresses and unauthorized
 * outbound traffic from the cardholder data environment. After a heading, a bordered requirement
 * and guidance block and an intro line, it builds a five-column table with one row per computer
 * marked "yes" in the cardholder data environment survey. Each row combines the computer's
 * database record, its IPv4 addresses and a stored NAT test result. Compensating controls
 * worksheet answers keyed by computer id can then override the NAT and RFC1918 columns. Red cells
 * and the ref flags record uncompensated findings, and a footnote explains the asterisk when any
 * worksheet answer counted as a compensating control.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using SG = NetworkAssessment.Survey.Util.SurveyHelper;
using PC = NetworkAssessment.Survey.Builders.PCI.PciConstants;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Properties;
using OU = NetworkAssessment.Reports.Util.OfficeWordAPIUtil;

using System.Data.SQLite;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_1.Section1Sub
{
    class Section1_3_8
    {
        static string category = "Section1_3_8";
        static string Maincategory = "Evidence Report";

        /// <summary>
        /// Reads computer rows and NAT results through ad.db and IPv4 addresses through ad. It may
        /// set hasIssues to true and may change areMitigated, but never resets hasIssues.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            OU.AddBookmark("Section2.1.2.5", doc);
            OU.AddEmptyParagraph(doc);
            OU.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S1", "2.1.2.5 - Do not allow unauthorized outbound traffic from the cardholder data environment to the Internet"), "Heading 2");
            OU.AddEmptyParagraph(doc, 1);
            // add section 1.3.7 info here
            List<Paragraph> pl = new List<Paragraph>();
            var p1 = OU.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "1.3.7"), IL8NHelper._getstring(category, "S3", "Do not disclose private IP addresses and routing information to unauthorized parties."), Maincategory);
            var p11 = OU.CreateParagraph(IL8NHelper._getstring(category, "S4", "Note: Methods to obscure IP addressing may include, but are not limited to:"));
            var l1 = OU.CreateParagraph(IL8NHelper._getstring(category, "S5", "* Network Address Translation (NAT),"));
            var l2 = OU.CreateParagraph(IL8NHelper._getstring(category, "S6", "* Placing servers containing cardholder data behind proxy servers/firewalls,"));
            var l3 = OU.CreateParagraph(IL8NHelper._getstring(category, "S7", "* Removal or filtering of route advertisements for private networks that employ registered addressing,"));
            var l4 = OU.CreateParagraph(IL8NHelper._getstring(category, "S8", "* Internal use of RFC1918 address space instead of registered addresses."));
            var p2 = OU.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S9", "1.3.7a"), IL8NHelper._getstring(category, "S10", "Examine firewall and router configurations to verify that methods are in place to prevent the disclosure of private IP addresses and routing information from internal networks to the Internet."), Maincategory);
            var pg = OU.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S11", "Restricting the disclosure of internal or private IP addresses is essential to prevent a hacker \"learning\" the IP addresses of the internal network, and using that information to access the network. Methods used to meet the intent of this requirement may vary depending on the specific networking technology being used. For example, the controls used to meet this requirement may be different for IPv4 networks than for IPv6 networks."), Maincategory);
            pl.Add(p1);
            pl.Add(new Paragraph());
            pl.Add(p11);
            pl.Add(new Paragraph());
            pl.Add(l1);
            pl.Add(l2);
            pl.Add(l3);
            pl.Add(l4);
            pl.Add(new Paragraph());
            pl.Add(p2);
            pl.Add(new Paragraph());
            pl.Add(pg);
            OU.AddBorderedTextBlock(doc, pl);
            OU.AddEmptyParagraph(doc);
            OU.AddParagraph(doc, IL8NHelper._getstring(category, "S12", "The following servers, which have been identified as part of the Cardholder Data Environment (CDE), were checked."));
            OU.AddEmptyParagraph(doc);
            // add table here
            var t = OU.BasicTable(); // create a table and set the widths now for the cells
            int[] widths = { 20, 20, 20, 20, 20 };
            var c1 = OU.CreateCell(IL8NHelper._getstring(category, "S13", "Server Name"), bold: true, valign: "center", width: widths[0]);
            var c2 = OU.CreateCell(IL8NHelper._getstring(category, "S14", "IP Address"), bold: true, valign: "center", width: widths[1]);
            var c3 = OU.CreateCell(IL8NHelper._getstring(category, "S15", "Can Access Internet"), bold: true, valign: "center", width: widths[2]);
            var c4 = OU.CreateCell(IL8NHelper._getstring(category, "S16", "Uses Network Address Translation"), bold: true, valign: "center", width: widths[3]);
            var c5 = OU.CreateCell(IL8NHelper._getstring(category, "S17", "Only uses RFC1918 Internal Addresses"), bold: true, valign: "center", width: widths[3]);
            var r1 = new Row();
            r1.Add(c1); r1.Add(c2); r1.Add(c3); r1.Add(c4); r1.Add(c5);
            OU.AddHeaderRowToTable(t, r1);
            OU.RowAddMargin(r1);

            // add records

            var cwSurvey = SG.GetFirstSurveyWithTitle(surveys, PC.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            var cdeSurvey = SG.GetFirstSurveyWithTitle(surveys, PC.TITLE_CARDHOLDERDATAENVIRONMENT);

            // Returning here leaves the heading, requirement block and intro text in the document,
            // but the header-only table t is never added to the body.
            if (cwSurvey == null || cdeSurvey == null)
            {
                return;
            }


            // Maps a computer id, taken from a worksheet topic's first tag, to that topic. They
            // are filled before the row loop so each computer needs one lookup.
            Dictionary<int, Topic> natWorksheetUsage = new Dictionary<int, Topic>();
            Dictionary<int, Topic> rfc1918WorksheetUsage = new Dictionary<int, Topic>();
            var natTopics = SG.GetTopicWithId(cwSurvey, "CCW_NAT1000");
            foreach(var nt in natTopics)
            {
                if(nt.Tags != null && nt.Tags.Count > 0)
                {
                    try
                    {
                        // A non-numeric tag makes Convert.ToInt32 throw. The exception is logged
                        // and the topic skipped, and for a repeated id the first topic is kept.
                        int computerId = Convert.ToInt32(nt.Tags[0]);
                        if (!natWorksheetUsage.ContainsKey(computerId))
                        {
                            natWorksheetUsage.Add(computerId, nt);
                        }
                    }
                    catch (Exception ex)
                    {
                        NetworkAssessment.Util.ReportLogger.Log("Error adding computer: "+ex);
                    }
                }
            }

            var rfc1918Topics = SG.GetTopicWithId(cwSurvey, "CCW_NAT1001");
            foreach (var rt in rfc1918Topics)
            {
                if (rt.Tags != null && rt.Tags.Count > 0)
                {
                    try
                    {
                        // Same rules as the NAT map: unparsable tags are logged and skipped, and
                        // the first topic per id wins.
                        int computerId = Convert.ToInt32(rt.Tags[0]);
                        if (!rfc1918WorksheetUsage.ContainsKey(computerId))
                        {
                            rfc1918WorksheetUsage.Add(computerId, rt);
                        }
                    }
                    catch (Exception ex)
                    {
                        NetworkAssessment.Util.ReportLogger.Log("Error adding computer: "+ex);
                    }
                }
            }

            // Starts false and is set by any computer whose worksheet answer counts as
            // compensating; it is not cleared between computers. It also decides whether the
            // asterisk footnote is printed after the table.
            bool areRequirementsMitigated = false;
            List<Topic> computerTopics = SG.GetTopicWithId(cdeSurvey, "CDE_1000");

            foreach (var computer in computerTopics)
            {
                if (computer.Response?.ToLower() == "yes")  // here we just want to assign the actual computer records
                {
                    string computerId = computer.Tags[0];
                    int parsedId;
                    // A tag that is not an integer skips the computer without writing a row.
                    if (!int.TryParse(computerId, out parsedId))
                    {
                        continue;
                    }
                    DataTable dt = new DataTable();
                    // The numeric id is placed into the query text. An empty error string means
                    // success; any other value silently drops this computer's row.
                    string err = ad.db.GetDataTable("select name, hasInternetConnection from computers where id = " + parsedId, ref dt);
                    if (err == "")
                    {
                        foreach (DataRow drow in dt.Rows)
                        {
                            string name = SqliteHelper.GetStringFromDataRow(drow, "name").Trim();
                            string internet = SqliteHelper.GetStringFromDataRow(drow, "hasInternetConnection").Trim();
                            // Maps the stored value: empty gives N/A, "true" in any case gives
                            // Yes, and anything else gives No.
                            if (internet == "")
                            {
                                internet = IL8NHelper._getstring(category, "S19", "N/A");
                            }
                            else if (internet.ToLower() == "true")
                            {
                                internet = IL8NHelper._getstring(category, "S20", "Yes");
                            }
                            else
                            {
                                internet = IL8NHelper._getstring(category, "S21", "No");
                            }

                            List<string> ips = ad.GetAllIpV4AddressesFromComputer(computerId);
                            string ipaddresses = String.Join(", ", ips.ToArray());

                            string natResult = "";
                            // natResult holds the address recorded by the NAT test for this
                            // computer, or stays empty when no result was read.
                            ad.db.GetStringFromDatabase("natTest", "result", "computerId = " + parsedId, ref natResult);
                            string performsNatting = IL8NHelper._getstring(category, "S19", "N/A");
                            if (natResult != "") // then we know for a fact whether we're natting
                            {
                                if (ips.Contains(natResult))
                                {
                                    performsNatting = IL8NHelper._getstring(category, "S21", "No") + "*";  // if the ip that the app uses to get inet is in the list of ips then we're not natting
                                }
                                else
                                {
                                    performsNatting = IL8NHelper._getstring(category, "S20", "Yes");
                                }
                            }

                            // now we need to check worksheet respnoses so if there's a response there we override the above
                            int intId = Convert.ToInt32(computerId);

                            // natted worksheet
                            bool isNatted = false;
                            if(natWorksheetUsage.ContainsKey(intId))
                            {
                                // Any worksheet entry replaces the test-based answer with No. A
                                // response other than empty or no adds the asterisk and counts as
                                // mitigated; otherwise isNatted is set, which turns the cell red
                                // below.
                                var resp = natWorksheetUsage[intId];
                                performsNatting = IL8NHelper._getstring(category, "S21", "No");
                                if(!string.IsNullOrEmpty(resp.Response) && resp.Response.ToUpper() != "NO")
                                {
                                    performsNatting += "*";
                                    areRequirementsMitigated = true;
                                }
                                else
                                {
                                    isNatted = true;
                                }
                            }

                            // private rfc1918 addresses
                            string privateRfcYes = IL8NHelper._getstring(category, "S20", "Yes");
                            // The answer stays Yes only if every address is non-routable according
                            // to Utility.IsNonRoutableIpAddress; the first routable one gives No.
                            // A computer with no IPv4 addresses keeps Yes.
                            foreach (string ip in ips)
                            {
                                if (!Utility.IsNonRoutableIpAddress(ip))
                                {
                                    privateRfcYes = IL8NHelper._getstring(category, "S21", "No");
                                    break;
                                }

                            }
                            var rfc1918NattedAnswer = privateRfcYes;
                            bool isRfcNatted = false;
                            if (rfc1918WorksheetUsage.ContainsKey(intId))
                            {
                                // Works like the NAT override: No with an asterisk when the
                                // response is a compensating answer, plain No with isRfcNatted set
                                // when it is empty or no.
                                var resp = rfc1918WorksheetUsage[intId];
                                rfc1918NattedAnswer = IL8NHelper._getstring(category, "S21", "No");
                                if (!string.IsNullOrEmpty(resp.Response) && resp.Response.ToUpper() != "NO")
                                {
                                    rfc1918NattedAnswer += "*";
                                    areRequirementsMitigated = true;
                                }
                                else
                                {
                                    isRfcNatted = true;
                                }
                            }

                            var cc1 = OU.CreateCell(name, width: widths[0]);
                            // The header cells are 20 wide each, so every data cell uses the same
                            // width.
                            var cc2 = OU.CreateCell(ipaddresses, width: widths[0]);
                            var cc3 = OU.CreateCell(internet, width: widths[0]);
                            var cc4 = OU.CreateCell(performsNatting, width: widths[0]);
                            var cc5 = OU.CreateCell(rfc1918NattedAnswer, width: widths[0]);
                            var rr = new Row();
                            rr.Add(cc1); rr.Add(cc2); rr.Add(cc3); rr.Add(cc4); rr.Add(cc5);
                            OU.AddRowToTable(t, rr);
                            if (isNatted) // color cells and show note
                            {
                                OU.ColorCellText(cc4, "red");
                                hasIssues = true;
                                // An uncompensated finding clears areMitigated, and no later step
                                // in this method sets it back to true.
                                areMitigated = false;
                            }
                            if(isRfcNatted)
                            {
                                OU.ColorCellText(cc5, "red");
                                hasIssues = true;
                                areMitigated = false;
                            }
                            if(areRequirementsMitigated)
                            {

                                hasIssues = true;
                                // In this branch areRequirementsMitigated is true, so areMitigated
                                // keeps its current value and only hasIssues changes. Because the
                                // flag carries over, later computers also take this branch.
                                areMitigated = areMitigated && areRequirementsMitigated;
                            }
                        }
                    }
                }
            }

            // The table is added even when no computer qualified, in which case it holds only the
            // header row.
            doc.Body.Add(t);
            OU.AddEmptyParagraph(doc);
            if (areRequirementsMitigated)
            {
                // The footnote explains the asterisk added by worksheet overrides. An asterisk
                // that comes from the NAT test alone does not cause it to print.
                OU.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "* See the Compensating Control Worksheet (CCW) for further information on additional/alternative security measures."));
            }
        }
    }
}
