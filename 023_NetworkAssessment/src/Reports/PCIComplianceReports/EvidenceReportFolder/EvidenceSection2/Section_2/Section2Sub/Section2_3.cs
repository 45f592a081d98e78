/*
 * Writes the PCI evidence-report section on encrypting non-console administrative access into a
 * Word document, and updates the caller's issue and mitigation flags. AddReportSection first
 * writes the requirement, note and guidance text, and the 2.3.a prompt, as bordered blocks. It
 * then finds three surveys by title and turns their answers into findings. These are an
 * admin-login verdict, a per-host listening-ports table built by AddListeningPortsTable, and a
 * table of web management URLs. Compensating-control answers from the worksheet survey become
 * superscript asterisks, and a footnote follows each table that has one. CheckForCompensation
 * places the asterisks in the port table.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;


namespace NetworkAssessment.Reports.PCIComplianceReports.EvidenceReportFolder.EvidenceSection2.Section_2.Section2Sub
{
    /// <summary>
    /// Stateless apart from the two static strings below; every member is static and writes
    /// straight into the WordDocument it is given, in call order.
    /// </summary>
    internal class Section2_3
    {
        /// <summary>
        /// Passed as the category to every IL8NHelper._getstring call in this class, so the
        /// S-number keys only need to be unique within it.
        /// </summary>
        static string category = "Section2_3";
        /// <summary>
        /// Passed as the last argument to GetPCiDssRequirementParagraph and
        /// GetPCiDssGuidanceParagraph for every requirement and guidance block written here.
        /// </summary>
        static string Maincategory = "Evidence Report";

        /// <summary>
        /// Appends the whole section in document order. The ref flags accumulate across sections:
        /// this method only ever sets hasIssues to true and only ever keeps or lowers areMitigated,
        /// never raising it. For example, a caller passing areMitigated true gets false back if the
        /// admin login failed with no compensating control, even if every URL is compensated.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad, ref bool hasIssues, ref bool areMitigated)
        {
            // The bookmark is added before the heading so it sits at the start of the section.
            OfficeWordAPIUtil.AddBookmark("Section2.2.2", doc, null, null);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category,"S1", "2.2.2 - Encrypt all non-console administrative access using strong cryptography"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // One list is reused for every bordered block in this method; it is cleared before
            // each new block so earlier paragraphs are not written twice.
            List<Paragraph> ps = new List<Paragraph>();
            ps.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S2", "2.3"), IL8NHelper._getstring(category, "S3", "Encrypt all non-console administrative access using strong cryptography."), Maincategory));
            ps.Add(new Paragraph());
            // The note is built by hand from two runs, both double-underlined; only the leading
            // label is explicitly set to non-bold.
            Paragraph p = new Paragraph();
            Run r = new Run(IL8NHelper._getstring(category, "S65", "Note: "));
            r.Underline = new Underline(UnderlinePattern.Double);
            r.Bold = ExtendedBoolean.False;
            p.Add(r);
            Run r1 = new Run(IL8NHelper._getstring(category, "S62", "Where SSL/early TLS is used, the requirements in Appendix A2 must be completed."));
            r1.Underline = new Underline(UnderlinePattern.Double);
            p.Add(r1);
            ps.Add(p);
            ps.Add(new Paragraph());
            // Empty paragraphs between entries act as blank-line spacing inside the bordered
            // block.
            ps.Add(OfficeWordAPIUtil.GetPCiDssGuidanceParagraph(IL8NHelper._getstring(category, "S4", "If non-console (including remote) administration does not use secure authentication and encrypted communications, sensitive administrative or operational level information (like administrator's IDs and passwords) can be revealed to an eavesdropper. A malicious individual could use this information to access the network, become administrator, and steal data."), Maincategory));
            ps.Add(new Paragraph());
            // The two follow-up guidance paragraphs are plain runs with italics explicitly turned
            // off, unlike the helper-built guidance paragraph above them.
            Paragraph p_2 = new Paragraph();
            Run r_2 = new Run(IL8NHelper._getstring(category, "S63", "Clear-text protocols (such as HTTP, telnet, etc.) do not encrypt traffic or logon details, making it easy for an eavesdropper to intercept this information."));
            r_2.Italic = ExtendedBoolean.False;
            p_2.Add(r_2);
            ps.Add(p_2);
            ps.Add(new Paragraph());
            Paragraph p_3 = new Paragraph();
            Run r_3 = new Run(IL8NHelper._getstring(category, "S64", "To be considered \"strong cryptography,\" industry-recognized protocols with appropriate key strengths and key management should be in place as applicable for the type of technology in use. (Refer to \"strong cryptography\" in the PCI DSS and PA-DSS Glossary of Terms, Abbreviations, and Acronyms, and industry standards and best practices such as NIST SP 800-52 and SP 800-57, OWASP, etc.)"));
            r_3.Italic = ExtendedBoolean.False;
            p_3.Add(r_3);
            ps.Add(p_3);
            // All paragraphs gathered since the list was created go into a single bordered block
            // for requirement 2.3.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, ps);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            ps.Clear();
            // The 2.3.a prompt is written before the surveys are checked, so it appears even when
            // the findings below are skipped.
            ps.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S5", "2.3.a"), IL8NHelper._getstring(category, "S6", "Observe an administrator log on to each system and examine system configurations to verify that a strong encryption method is invoked before the administrator's password is requested. "), Maincategory));
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, ps);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Each lookup takes the first survey with the given title, so duplicates later in the
            // list are ignored.
            Survey.Model.Survey preSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            Survey.Model.Survey ccwSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            Survey.Model.Survey controlSurvey = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);
            // If any of the three surveys is missing, the method stops here: no 2.3.a finding, no
            // 2.3.b port table and no 2.3.c URL table are written, and both ref flags stay as the
            // caller passed them.
            if (preSurvey == null || ccwSurvey == null || controlSurvey == null) return;

            // These defaults mean that a survey with no ADMINLOGIN_OBSERVED topic is reported as a
            // failed observation with an empty issue detail.
            bool adminLoginEncrypted = false;
            string issueDetail = string.Empty;
            bool hasCompensation = false;
            string compensationText = string.Empty;

            // Only the first ADMINLOGIN_OBSERVED topic is used; the unconditional break at the end
            // of the loop body stops after one pass.
            foreach (Survey.Model.Topic t in SurveyHelper.GetTopicWithId(preSurvey, "ADMINLOGIN_OBSERVED"))
            {
                // The upper-casing makes the test case-insensitive, so "yes" and "Yes" both pass;
                // any other answer takes the failure path.
                if (t.Response.ToUpper() == "YES")
                {
                    adminLoginEncrypted = true;
                }
                else
                {
                    // Only the first matching issue-detail topic, whether top-level or follow-up,
                    // is read. A null response leaves issueDetail empty.
                    foreach (Survey.Model.Topic to in SurveyHelper.GetTopicOrFollowupTopicWithId(preSurvey, "ADMINLOGIN_ISSUEDETAIL"))
                    {
                        if (to.Response != null)
                        {
                            issueDetail = to.Response;
                        }
                        break;
                    }
                }

                break;
            }

            // Every CCW_2_3_a topic is scanned without a break, so the last non-empty response
            // wins. For example, responses "A", "" and "B" give hasCompensation true and
            // compensationText "B".
            foreach (Survey.Model.Topic t in SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_2_3_a"))
            {
                if (!string.IsNullOrEmpty(t.Response))
                {
                    hasCompensation = true;
                    compensationText = t.Response;
                }
            }

            // Three outcomes follow: encrypted, which adds one centred statement and leaves the
            // flags untouched; not encrypted without compensation, which adds red text; or not
            // encrypted with compensation, which adds the worksheet text.
            if (adminLoginEncrypted)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S7", "Observations have confirmed that administrator log on to each system, including an examination of each system's configuration, ensures that a strong encryption method is invoked before the administrator's password is requested."), HorizontalAlignmentType.Center, true, false, false);
            }
            else
            {
                if (!hasCompensation)
                {
                    // The failure statement, the "Observed Issues" label and the detail text are
                    // each coloured red before being added to the body.
                    Paragraph para_paragraph1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S8", "Based upon observing administrator log on procedures and the further examination of system configurations, it has been determined that a strong encryption method is not invoked before the administrator's password is requested. Further action should be taken to ensure the situation is remediated.  "), HorizontalAlignmentType.Center, true, true, false);
                    OfficeWordAPIUtil.SetParagraphTextColor(para_paragraph1, "red");
                    doc.Body.Add(para_paragraph1);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    Paragraph para_paragraph2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S9", "Observed Issues: "), HorizontalAlignmentType.Center, true, true, true);
                    OfficeWordAPIUtil.SetParagraphTextColor(para_paragraph2, "red");
                    doc.Body.Add(para_paragraph2);

                    // issueDetail can be empty here, in which case an empty red paragraph is still
                    // added.
                    Paragraph para_paragraph3 = OfficeWordAPIUtil.CreateParagraph(issueDetail, HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.SetParagraphTextColor(para_paragraph3, "red");
                    doc.Body.Add(para_paragraph3);
                }
                else
                {
                    // With a compensating control, the failure statement is followed by the
                    // worksheet response text rather than the observed issue detail.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S10", "Based upon observing administrator log on procedures and the further examination of system configurations, it has been determined that a strong encryption method is not invoked before the administrator's password is requested. However, the following compensating controls are in place:"), HorizontalAlignmentType.Center, true, true, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, compensationText, HorizontalAlignmentType.Center, false, false, false);
                }

                // Both failure paths record an issue. The AND means one uncompensated failure
                // keeps areMitigated false for the rest of the report, while a compensated failure
                // leaves it as it was.
                hasIssues = true;
                areMitigated = areMitigated && hasCompensation;
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            ps.Clear();
            // The 2.3.b prompt block is written just before the port table so the table appears
            // directly under it.
            ps.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S11", "2.3.b"), IL8NHelper._getstring(category, "S12", "Review services and parameter files on systems to determine that Telnet and other insecure remote-login commands are not available for non-console access."), Maincategory));
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, ps);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The port table reads only the worksheet survey and the assessment data, and it never
            // changes hasIssues or areMitigated.
            AddListeningPortsTable(doc, ad, ccwSurvey);

            ps.Clear();
            ps.Add(OfficeWordAPIUtil.GetPCiDssRequirementParagraph(" " + IL8NHelper._getstring(category, "S13", "2.3.c"), IL8NHelper._getstring(category, "S14", "Observe an administrator log on to each system to verify that administrator access to any web-based management interfaces is encrypted with strong cryptography."), Maincategory));
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, ps);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The two widths are passed to every header and data cell of the URL table, so the URL
            // column gets 75 and the result column 25.
            Table url_table = OfficeWordAPIUtil.BasicTable();
            int[] url_widths = new int[] { 75, 25 };
            // Maps a CCW_2_3_c topic's first tag to that topic. Topics without tags are skipped,
            // and when two topics share a tag, the first one is kept.
            Dictionary<string, Survey.Model.Topic> compensations = new Dictionary<string, Survey.Model.Topic>();

            foreach (Survey.Model.Topic t in SurveyHelper.GetTopicWithId(ccwSurvey, "CCW_2_3_c"))
            {
                if (t.Tags != null && t.Tags.Count > 0)
                {
                    string tag = t.Tags[0];
                    if (!compensations.ContainsKey(tag)) compensations.Add(tag, t);
                }
            }

            // The URL table is built only when at least one tagged CCW_2_3_c topic exists.
            // Otherwise the "no web-based management interfaces" message is written, whatever
            // WEBURL topics the control survey holds.
            if (compensations.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S15", "The following table lists web-based management interfaces along with observations for the administrative logins."), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                bool els_used = false;

                Cell url_cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S16", "URL"), HorizontalAlignmentType.Center, true, false, false, url_widths[0], "");
                Cell url_tf_cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S17", "Observed Secure"), HorizontalAlignmentType.Center, true, false, false, url_widths[1], "");
                Row url_table_header = new Row();
                url_table_header.Add(url_cell);
                url_table_header.Add(url_tf_cell);

                OfficeWordAPIUtil.AddHeaderRowToTable(url_table, url_table_header, 0);

                // Each WEBURL topic from the control survey becomes one row: its Name in the URL
                // column and its Response in the result column.
                foreach (Survey.Model.Topic t in SurveyHelper.GetTopicWithId(controlSurvey, "WEBURL"))
                {
                    Cell this_url_cell = OfficeWordAPIUtil.CreateCell(t.Name, HorizontalAlignmentType.Center, false, false, false, url_widths[0], "");
                    string resultText = t.Response;
                    // Only "yes" and "no", in any case, are replaced with localized text; any
                    // other response is shown as stored.
                    if (resultText.ToLower() == "yes") resultText = IL8NHelper._getstring(category, "S60", "Yes");
                    else if (resultText.ToLower() == "no") resultText = IL8NHelper._getstring(category, "S61", "No");
                    Cell this_url_tf_cell = OfficeWordAPIUtil.CreateCell(resultText, HorizontalAlignmentType.Center, false, false, false, url_widths[1], "");

                    Row url_row = new Row();
                    url_row.Add(this_url_cell);
                    url_row.Add(this_url_tf_cell);

                    OfficeWordAPIUtil.AddRowToTable(url_table, url_row, 0);

                    // A URL counts as compensated only when its Name exactly equals a CCW_2_3_c
                    // tag, because the dictionary uses default, case-sensitive string keys.
                    if (compensations.ContainsKey(t.Name))
                    {
                        Survey.Model.Topic compTopic = compensations[t.Name];

                        // An empty worksheet response turns the result text red, records an issue
                        // and forces areMitigated to false for the whole report.
                        if (string.IsNullOrEmpty(compTopic.Response))
                        {
                            OfficeWordAPIUtil.ColorCellText(this_url_tf_cell, "red");
                            hasIssues = true;
                            areMitigated = false;
                        }
                        else
                        {
                            // A non-empty response appends a superscript asterisk to the first
                            // paragraph of the row's second cell, the result cell. Any exception
                            // from the casts is swallowed, but els_used is already set, so the
                            // footnote still appears.
                            try
                            {
                                els_used = true;

                                Run star = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                                star.VerticalAlignment = VerticalAlignment.Superscript;

                                Cell cell2 = (Cell)url_row.Content[1];
                                Paragraph para_element = (Paragraph)cell2.Content[0];
                                para_element.Add(star);
                            }
                            catch (Exception ex) { }

                            hasIssues = true;
                            // Combining with true leaves areMitigated unchanged, so a compensated
                            // URL records an issue without lowering the mitigation state.
                            areMitigated = areMitigated && true;
                        }
                    }
                }
                // The table is added to the body before CheckForEmptyTable is called with its
                // no-entries text.
                doc.Body.Add(url_table);
                OfficeWordAPIUtil.CheckForEmptyTable(url_table, 1, noEntriesMesssge: IL8NHelper._getstring(category, "S59", "No entries."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                // The footnote explaining the asterisk is written only if at least one compensated
                // URL row was found.
                if (els_used)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S19", "No web-based management interfaces were identified."), HorizontalAlignmentType.Center, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Builds a host-by-port table from the worksheet's CCW_2_3_b topics. A first pass decides
        /// which of 18 known port columns to show, and a second pass decides which hosts get rows
        /// and which host and port pairs get an asterisk. Each data cell marks whether the scan
        /// record lists the port, and a footnote follows if any asterisk was placed.
        /// </summary>
        public static void AddListeningPortsTable(WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey ccw)
        {
            // Groups worksheet topics by port number. It is used only to decide which columns
            // appear.
            Dictionary<int, List<Survey.Model.Topic>> compensatingPorts = new Dictionary<int, List<Survey.Model.Topic>>();
            // Maps a scan id to the ports that have a non-empty compensating response for that
            // host. CheckForCompensation reads it to place asterisks.
            Dictionary<string, List<int>> compensatingDictionary = new Dictionary<string, List<int>>();

            // Tags[0] is read as the scan id and Tags[1] as the port number, so topics with fewer
            // than two tags are ignored in both passes.
            foreach (Survey.Model.Topic t in SurveyHelper.GetTopicWithId(ccw, "CCW_2_3_b"))
            {
                if (t.Tags != null && t.Tags.Count > 1)
                {
                    try
                    {
                        // Convert.ToInt32 throws on non-numeric or out-of-range text; such a topic
                        // is logged and left out of the grouping.
                        int port = Convert.ToInt32(t.Tags[1]);
                        if (!compensatingPorts.ContainsKey(port))
                        {
                            compensatingPorts.Add(port, new List<Survey.Model.Topic>());
                        }
                        compensatingPorts[port].Add(t);
                    }
                    catch (Exception e)
                    {
                        ReportLogger.Log("Error adding port: " + e);
                    }
                }
            }

            Table table = OfficeWordAPIUtil.BasicTable();

            // One flag per known port, indexed in the same order as the switch cases, the header
            // cells and the row cells below. Keeping these four orders in step is what keeps
            // headers and data cells aligned.
            bool[] columnExists = new bool[18];

            foreach (int port in compensatingPorts.Keys)
            {
                string port_num = port.ToString() ?? "";
                bool foundCheck = false;

                // foundCheck becomes true as soon as any topic for this port has an empty
                // response.
                foreach (Survey.Model.Topic t in compensatingPorts[port])
                {
                    if (string.IsNullOrEmpty(t.Response))
                    {
                        foundCheck = true;
                        break;
                    }
                }

                // If every topic for the port has a response, the port is rewritten as "0", which
                // matches no case, so the column stays hidden. For example, port 23 with one
                // answered and one blank topic shows a Telnet column, while port 80 with all
                // topics answered shows none.
                if (!foundCheck)
                {
                    port_num = "0";
                }

                // Ports outside these 18 values never get a column, even if they have worksheet
                // topics.
                switch (port_num)
                {
                    case "21":
                        columnExists[0] = true;
                        break;
                    case "22":
                        columnExists[1] = true;
                        break;
                    case "23":
                        columnExists[2] = true;
                        break;
                    case "25":
                        columnExists[3] = true;
                        break;
                    case "53":
                        columnExists[4] = true;
                        break;
                    case "67":
                        columnExists[5] = true;
                        break;
                    case "80":
                        columnExists[6] = true;
                        break;
                    case "110":
                        columnExists[7] = true;
                        break;
                    case "115":
                        columnExists[8] = true;
                        break;
                    case "143":
                        columnExists[9] = true;
                        break;
                    case "443":
                        columnExists[10] = true;
                        break;
                    case "1433":
                        columnExists[11] = true;
                        break;
                    case "1521":
                        columnExists[12] = true;
                        break;
                    case "3306":
                        columnExists[13] = true;
                        break;
                    case "3389":
                        columnExists[14] = true;
                        break;
                    case "5900":
                        columnExists[15] = true;
                        break;
                    case "8080":
                        columnExists[16] = true;
                        break;
                    case "39720":
                        columnExists[17] = true;
                        break;
                }
            }

            Row header_row = new Row();

            // IP Address and Computer Name are always the first two columns, whichever port
            // columns follow.
            Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S20", "IP Address"), HorizontalAlignmentType.Center, true, false, false, 10, "");
            header_row.Add(c1);
            Cell c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S21", "Computer Name"), HorizontalAlignmentType.Center, true, false, false, 10, "");
            header_row.Add(c2);

            // Each enabled port adds a 5 percent wide header cell with two left-aligned bold
            // lines: a protocol name and a port/protocol label.
            if (columnExists[0])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S22", "FTP"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S23", "(21/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[1])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24", "SSH"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "(22/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[2])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "Telnet"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S27", "(23/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[3])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "SMTP"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "(25/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[4])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S30", "DNS"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S31", "(53/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[5])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S32", "DHCP"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "(67/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[6])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "HTTP"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "(80/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[7])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S36", "POP"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S37", "(110/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[8])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S38", "SFTP"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S39", "(115/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[9])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S40", "IMAP"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S41", "(143/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[10])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S42", "HTTPS"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S43", "(443/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[11])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S44", "SQLServer"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S45", "(1433/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[12])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S46", "Oracle"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S47", "(1521/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[13])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S48", "MySQL"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S49", "(3306/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[14])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S50", "RDP"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S51", "(3389/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[15])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "VNC"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S53", "(5900/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[16])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S54", "HTTP"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S55", "(8080/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }
            if (columnExists[17])
            {
                Cell c = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S56", "LimeWire"), HorizontalAlignmentType.Left, true, false, false));
                c.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S57", "(39720/TCP)"), HorizontalAlignmentType.Left, true, false, false));
                header_row.Add(c);
            }

            // The header row is added at table index 0 and then given its margin.
            OfficeWordAPIUtil.AddHeaderRowToTable(table, header_row, 0);
            OfficeWordAPIUtil.RowAddMargin(header_row);

            // Starts at 1 to count the header row and is incremented once per host row.
            int rowCount = 1;

            // Keyed by scan id, so each host gets one row no matter how many worksheet topics
            // refer to it.
            Dictionary<string, SqlScanRecord> scanRecords = new Dictionary<string, SqlScanRecord>();

            foreach (Survey.Model.Topic t in SurveyHelper.GetTopicWithId(ccw, "CCW_2_3_b"))
            {
                if (t.Tags != null && t.Tags.Count > 1)
                {
                    try
                    {
                        // This second pass parses the same tags again; failures are swallowed
                        // silently, since the first pass has already logged them.
                        int port = Convert.ToInt32(t.Tags[1]);
                        string scanId = t.Tags[0];

                        // The record is fetched for every topic, but only the first record for
                        // each scan id is kept.
                        SqlScanRecord record = data.GetScanRecordById(scanId);
                        if (!scanRecords.ContainsKey(scanId))
                        {
                            scanRecords.Add(scanId, record);
                        }

                        // A scan id gets an entry even when none of its topics are answered,
                        // giving an empty list and so no asterisks for that host.
                        if (!compensatingDictionary.ContainsKey(scanId))
                        {
                            compensatingDictionary.Add(scanId, new List<int>());
                        }
                        // Only answered topics add their port, so an asterisk marks a host and
                        // port pair whose compensating control has text.
                        if (!string.IsNullOrEmpty(t.Response))
                        {
                            compensatingDictionary[scanId].Add(port);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Collects one result per port per host, 18 entries for each row, and is used only to
            // decide whether the footnote is needed.
            List<bool> address_els_count = new List<bool>();

            // Only hosts referenced by a CCW_2_3_b topic appear; hosts without worksheet topics
            // get no row.
            foreach (SqlScanRecord scanRecord in scanRecords.Values)
            {
                Row r = new Row();

                // All 18 port cells are always created and filled, but only those whose column is
                // enabled are added to the row.
                Cell cipAddress = new Cell();
                Cell c = new Cell();
                Cell c21 = new Cell();
                Cell c22 = new Cell();
                Cell c23 = new Cell();
                Cell c25 = new Cell();
                Cell c53 = new Cell();
                Cell c67 = new Cell();
                Cell c80 = new Cell();
                Cell c110 = new Cell();
                Cell c115 = new Cell();
                Cell c143 = new Cell();
                Cell c443 = new Cell();
                Cell c1433 = new Cell();
                Cell c1521 = new Cell();
                Cell c3306 = new Cell();
                Cell c3389 = new Cell();
                Cell c5900 = new Cell();
                Cell c8080 = new Cell();
                Cell c39720 = new Cell();

                cipAddress.Add(OfficeWordAPIUtil.CreateParagraph(scanRecord.ip, HorizontalAlignmentType.Center, false, false, false));
                string hname = "";
                // The computer-name cell stays empty when the scan recorded the IP itself as its
                // hostname; otherwise it holds the upper-cased short name.
                if (scanRecord.ip != scanRecord.hostname) hname = Utility.GetComputerShortName(scanRecord.hostname).ToUpper();

                r.Add(cipAddress);
                r.Add(c);

                // This chain must follow the same order as the header chain above, or data cells
                // would sit under the wrong port headings.
                if (columnExists[0])
                {
                    r.Add(c21);
                }
                if (columnExists[1])
                {
                    r.Add(c22);
                }
                if (columnExists[2])
                {
                    r.Add(c23);
                }
                if (columnExists[3])
                {
                    r.Add(c25);
                }
                if (columnExists[4])
                {
                    r.Add(c53);
                }
                if (columnExists[5])
                {
                    r.Add(c67);
                }
                if (columnExists[6])
                {
                    r.Add(c80);
                }
                if (columnExists[7])
                {
                    r.Add(c110);
                }
                if (columnExists[8])
                {
                    r.Add(c115);
                }
                if (columnExists[9])
                {
                    r.Add(c143);
                }
                if (columnExists[10])
                {
                    r.Add(c443);
                }
                if (columnExists[11])
                {
                    r.Add(c1433);
                }
                if (columnExists[12])
                {
                    r.Add(c1521);
                }
                if (columnExists[13])
                {
                    r.Add(c3306);
                }
                if (columnExists[14])
                {
                    r.Add(c3389);
                }
                if (columnExists[15])
                {
                    r.Add(c5900);
                }
                if (columnExists[16])
                {
                    r.Add(c8080);
                }
                if (columnExists[17])
                {
                    r.Add(c39720);
                }

                // The row is added to the table first, and its cells are filled afterwards through
                // the references held above.
                OfficeWordAPIUtil.AddRowToTable(table, r, 0);

                c.Add(OfficeWordAPIUtil.CreateParagraph(hname, HorizontalAlignmentType.Center, false, false, false, "tabletext"));

                // Each port cell gets the mark returned by GetMarkRed for whether listeningPorts
                // contains the port text, and then CheckForCompensation may add an asterisk. Ports
                // with hidden columns are still processed, so an answered control on a hidden port
                // can still trigger the footnote.
                c21.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("21")));
                // The lookup key is the record's id converted to text, so an asterisk appears only
                // when that text equals the Tags[0] value on the worksheet topic.
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c21, scanRecord.id.ToString() ?? "", 21));
                c22.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("22")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c22, scanRecord.id.ToString() ?? "", 22));
                c23.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("23")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c23, scanRecord.id.ToString() ?? "", 23));
                c25.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("25")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c25, scanRecord.id.ToString() ?? "", 25));
                c53.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("53")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c53, scanRecord.id.ToString() ?? "", 53));
                c67.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("67")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c67, scanRecord.id.ToString() ?? "", 67));
                c80.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("80")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c80, scanRecord.id.ToString() ?? "", 80));
                c110.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("110")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c110, scanRecord.id.ToString() ?? "", 110));
                c115.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("115")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c115, scanRecord.id.ToString() ?? "", 115));
                c143.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("143")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c143, scanRecord.id.ToString() ?? "", 143));
                c443.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("443")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c443, scanRecord.id.ToString() ?? "", 443));
                c1433.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("1433")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c1433, scanRecord.id.ToString() ?? "", 1433));
                c1521.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("1521")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c1521, scanRecord.id.ToString() ?? "", 1521));
                c3306.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("3306")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c3306, scanRecord.id.ToString() ?? "", 3306));
                c3389.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("3389")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c3389, scanRecord.id.ToString() ?? "", 3389));
                c5900.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("5900")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c5900, scanRecord.id.ToString() ?? "", 5900));
                c8080.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("8080")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c8080, scanRecord.id.ToString() ?? "", 8080));
                c39720.Add(OfficeWordAPIUtil.GetMarkRed(scanRecord.listeningPorts.Contains("39720")));
                address_els_count.Add(CheckForCompensation(compensatingDictionary, c39720, scanRecord.id.ToString() ?? "", 39720));

                rowCount++;
            }

            // Text size, check-mark and X-mark font size, and alignment are applied once, after
            // all rows exist.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(table, 28);
            OfficeWordAPIUtil.TableAlignment(table);

            assessmentDoc.Body.Add(table);
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // The asterisk footnote is written only when at least one CheckForCompensation call
            // returned true.
            if (address_els_count.Contains(true))
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring(category, "S58", "* See Compensating Control Worksheet"), HorizontalAlignmentType.Center, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
            }
        }

        /// <summary>
        /// Places a superscript asterisk in the cell when the host's list of answered ports
        /// contains this port, and reports whether it did. Callers pass the scan id as text, so it
        /// must match the Tags[0] key exactly.
        /// </summary>
        private static bool CheckForCompensation(Dictionary<string, List<int>> compensationDictionary, Cell cell, string scanRecordId, int port)
        {
            bool hasCompensation = false;
            // A host missing from the dictionary, or one whose list lacks the port, leaves the
            // cell untouched and returns false.
            if (compensationDictionary.ContainsKey(scanRecordId) && compensationDictionary[scanRecordId].Contains(port))
            {
                // ColorCellText is called with an empty colour before the asterisk is added.
                OfficeWordAPIUtil.ColorCellText(cell, "");

                try
                {
                    // The flag is set before the cast, so the method returns true even if the
                    // cell's first content is not a Paragraph and the swallowed exception stops
                    // the asterisk from being added.
                    hasCompensation = true;
                    Paragraph para_element = (Paragraph)cell.Content[0];
                    Run r = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                    r.VerticalAlignment = VerticalAlignment.Superscript;

                    para_element.Add(r);
                }
                catch (Exception ex) { }
            }

            return hasCompensation;
        }
    }
}
