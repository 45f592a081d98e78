/*
 * Builds parts of a Word network assessment report with the Independentsoft Office library: a
 * paragraph that links to a bookmark, a lookup of a domain user by display name, and a table that
 * summarizes vulnerability scan results for each host. The hyperlink and table methods append
 * straight to the given document's body, so the order of calls decides where the content lands.
 * Visible text comes from IL8NHelper under the class's shared category, with English fallbacks,
 * and fonts and colors come from the class's shared fields such as _defaultFontName.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NLog;
using Border = Independentsoft.Office.Word.Border;
using Color = Independentsoft.Office.Word.Color;
using ListItem = Independentsoft.Office.Word.ListItem;
using Table = Independentsoft.Office.Word.Tables.Table;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Ported
{
    public partial class ReportDocx
    {
        /// <summary>
        /// Appends one paragraph made of a plain text run followed by a hyperlink run, so text like
        /// "See " plus a link reads as one line.
        /// </summary>
        public static void AddHyperlinkToBookmark(string bookmarkId, string hyperlinkText, string nonHyperlinkText, WordDocument document)
        {
            Paragraph p = new Paragraph();
            // Zero spacing after the paragraph keeps the following content tight against it.
            p.Spacing = new Spacing() { After = 0 };
            Run r = new Run();
            // PreserveSpace keeps leading and trailing blanks, so the plain text does not run into
            // the link text.
            Text txt1 = new Text(nonHyperlinkText) { PreserveSpace = true };
            r.Add(txt1);
            r.AsciiFont = _defaultFontName;
            r.FontSize = 22;
            p.Add(r);

            Run r2 = new Run();
            // Anchor points the link at a bookmark inside the document rather than at an external
            // address, and the tooltip is the localized "Jump to" followed by the link text.
            Hyperlink hl = new Hyperlink() { History = Independentsoft.Office.ExtendedBoolean.False, Anchor = bookmarkId, ToolTip = IL8NHelper._getstring(category, "S52", "Jump to") + " " + hyperlinkText };
            RunProperties props = new RunProperties();
            Text txt2 = new Text(hyperlinkText) ;
            r2.Color = new RunContentColor(hyperLinkColor);
            r2.Add(txt2);
            r2.AsciiFont = _defaultFontName;
            r2.FontSize = 22;
            hl.Add(r2);
            p.Add(hl);
            document.Body.Add(p);
        }

        /// <summary>
        /// Scans the domain's users in order and returns the first whose DisplayName matches
        /// exactly, case included; returns null when nothing matches or the list is empty.
        /// </summary>
        public static User GetDomainUser(Domain domain, string displayName)
        {
            User u = null;

            foreach (User user in domain.Users)
            {
                if (user.DisplayName == displayName)
                {
                    u = user;
                    break;
                }
            }

            return u;
        }


        /// <summary>
        /// Adds a header row, then one row per host. When onlySummary is set, the row count is
        /// capped by GetMaxRows and a note about the hosts left out follows the table.
        /// </summary>
        public static void AddVulnerabilityTable(WordDocument assessmentDoc,
            bool onlySummary, VulnerabilityScan vulnData)
        {
            Table t1 =
                   new Table(StandardBorderStyle.GridTable4Accent3);
            // Five equal column shares that add up to 100 percent.
            int[] percentages = new int[] { 20, 20, 20, 20, 20 };
            Row r0 = OfficeApiUtil.AddRowToTable(t1,
                new string[] { IL8NHelper._getstring(category, "S271", "External IP Address"), IL8NHelper._getstring(category, "S272", "Risk"),
                    "# " + IL8NHelper._getstring(category, "S70", "Security Holes"), "# " + IL8NHelper._getstring(category, "S73", "Warnings"),IL8NHelper._getstring(category, "S275", "Port and Protocol") },
                HorizontalAlignmentType.Center, _defaultFontName, 22, false, false,
                percentages, ShadingPattern.Clear);
            t1.CellLeftMargin =
                new Width(TableWidthUnit.Percent, 50);
            t1.CellRightMargin =
                new Width(TableWidthUnit.Percent, 50);
            t1.Width = new Width(TableWidthUnit.Pct, 100);
            // Marks the header row to repeat at the top of each page the table spans.
            AddTableHeadingRowRepeat(r0);
            OfficeApiUtil.SetRowColor(t1, 0, _colorHeaderRowColor);
            int rows = GetMaxRows(onlySummary, vulnData.HostList.Count);
            var etr = vulnData.HostList.GetEnumerator();
            int counter = 0;
            while (etr.MoveNext())
            {
                try
                {
                    // Any exception while building a host's row, including a failed cast, is
                    // caught below, so that host gets no row and the counter does not advance.
                    VulnerabilityHost vh = (VulnerabilityHost)etr.Value;

                    string oRisklevel = IL8NHelper._getstring(category, "S71", "Low");
                    string oPortandProtocol = "";
                    int iHoleCount = 0;
                    int iWarningCount = 0;
                    List<string> ListOfPorts = new List<string>();
                    // Type is compared case-insensitively. Only vulnerabilities and warnings are
                    // counted, and their ports are collected once each, in first-seen order.
                    foreach (IssueAndFix issueAndFix in vh.IssueList)
                    {
                        if (issueAndFix.Type.ToLower() == "vulnerability")
                        {
                            if (!ListOfPorts.Contains(issueAndFix.Port))
                                ListOfPorts.Add(issueAndFix.Port);
                            iHoleCount++;
                        }
                        else if (issueAndFix.Type.ToLower() == "warning")
                        {
                            if (!ListOfPorts.Contains(issueAndFix.Port))
                                ListOfPorts.Add(issueAndFix.Port);
                            iWarningCount++;
                        }
                    }

                    // Joins the ports with commas, for example "A" and "B" become "A, B".
                    foreach (string oValue in ListOfPorts)
                    {
                        if (oPortandProtocol == "")
                            oPortandProtocol = oValue;
                        else
                            oPortandProtocol += ", " + oValue;
                    }


                    Independentsoft.Office.Word.Color ofontColor = _gray65;
                    bool bIsBold = false;
                    // Any hole makes the risk High in bold red. Otherwise any warning makes it
                    // Medium in red. With neither, it stays Low in gray.
                    if (iHoleCount > 0)
                    {
                        oRisklevel = IL8NHelper._getstring(category, "S103", "High");
                        ofontColor = new Independentsoft.Office.Word.Color("Red");
                        bIsBold = true;
                    }
                    else if (iWarningCount > 0)
                    {
                        oRisklevel = IL8NHelper._getstring(category, "S153", "Medium");
                        ofontColor = new Independentsoft.Office.Word.Color("Red");
                    }
                    var oParagraph1 = new Independentsoft.Office.Word.Paragraph();
                    oParagraph1.Add(new Independentsoft.Office.Word.Run(vh.Ip));


                    var oParagraph2 = new Independentsoft.Office.Word.Paragraph();
                    var oRun = OfficeApiUtil.CreateRun(oRisklevel, _defaultFontName, 22, bIsBold, false);
                    oRun.Color = new Independentsoft.Office.Word.RunContentColor(ofontColor);
                    oParagraph2.Add(oRun);

                    var oParagraph3 = new Independentsoft.Office.Word.Paragraph();
                    oParagraph3.Add(new Independentsoft.Office.Word.Run(iHoleCount.ToString()));

                    var oParagraph4 = new Independentsoft.Office.Word.Paragraph();
                    oParagraph4.Add(new Independentsoft.Office.Word.Run(iWarningCount.ToString()));

                    var oParagraph5 = new Independentsoft.Office.Word.Paragraph();
                    oParagraph5.Add(new Independentsoft.Office.Word.Run(oPortandProtocol));

                    OfficeApiUtil.AddRowToTable(t1,
                        new[]
                    {   
                        oParagraph1,oParagraph2,oParagraph3,oParagraph4,oParagraph5 
                    },
                        new[]
                   {
                        HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center, HorizontalAlignmentType.Center,
                        HorizontalAlignmentType.Center
                   },
                        _defaultFontName, 22, false, false, percentages, ShadingPattern.Clear);
                    // counter still holds the number of hosts added before this one, so for
                    // counter 1, 3, ... the light yellow color goes to row index counter - 1.
                    if (counter % 2 == 1)
                    {
                        OfficeApiUtil.SetRowColor(t1, counter - 1, System.Drawing.Color.FromArgb(255, 255, 220));
                    }
                    // With rows = 5, the break comes right after the fifth host row is added.
                    if (++counter > rows - 1) break;
                }
                catch
                {
                }
            }

            assessmentDoc.Body.Add(t1);
            if (onlySummary)
            {
                // For example, 12 hosts with rows = 10 gives 2, and HasS adds the plural ending to
                // the localized text.
                int remainingItems = vulnData.HostList.Count - rows;
                OfficeApiUtil.AddParagraph(assessmentDoc, remainingItems.ToString() + " " + IL8NHelper._getstring(category, "S276", "additional Result") + HasS(remainingItems) + " " + IL8NHelper._getstring(category, "S157", "with Full Report."), HorizontalAlignmentType.Center, _defaultFontName, 20, false, true);
            }

        }


    }
}
