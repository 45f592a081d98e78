/*
 * Builds the PCI DSS requirement 2.3 evidence section of a Word report: bordered requirement and
 * guidance boxes, then a finding for each of the sub-requirements 2.3.a, 2.3.b and 2.3.c. Findings
 * come from three surveys found by title: the pre-survey, the compensating controls worksheet and
 * the verify survey. If any of the three is absent, output stops after the 2.3.a requirement box.
 * AddReportSection writes content in document order and calls AddListeningPortsTable partway
 * through for 2.3.b, which builds a per-system port table from worksheet topics and scan records.
 * CheckForCompensation marks individual port cells that have a compensating control.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.PCI;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;

namespace NetworkAssessment.SQLite.Reports.PCI.Evidence
{
    /// <summary>
    /// Static report-section writer with no state of its own; every method appends directly to the
    /// WordDocument it is given.
    /// </summary>
    public class DssSection2_3
    {
        /// <summary>
        /// Appends the whole 2.3 section to doc in reading order, so the order of the calls below
        /// is the order in the report. surveys is searched by title for the three surveys the
        /// findings need, and ad supplies the scan records used by the 2.3.b table.
        /// </summary>
        public static void AddReportSection(WordDocument doc, List<Survey.Model.Survey> surveys, AssessmentData ad)
        {
            // The bookmark has to be written before the heading so that links to it land on the
            // heading.
            OfficeApiUtil.AddBookmark("Section2.2.2", doc);
            OfficeApiUtil.AddParagraph(doc, "2.2.2 Encrypt all non-console administrative access using strong cryptography", "Heading41", PciEvidence._defaultFontName);

            // pList gathers the paragraphs for one bordered box and is reused for each box: it is
            // filled, handed to AddBorderedTextBlock, then cleared.
            List<Paragraph> pList = new List<Paragraph>();

            // The requirement and guidance paragraphs are built by OfficeApiUtil helpers with the
            // report font and size 22, so this section matches the other PCI sections.
            pList.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("2.3", "Encrypt all non-console administrative access using strong cryptography.", PciEvidence._defaultFontName, 22));
            pList.Add(new Paragraph());

            Paragraph notePara = new Paragraph();

            Run noteRun1 = new Run("Note: ");
            noteRun1.Underline = new Underline(UnderlinePattern.Single);
            noteRun1.Bold = ExtendedBoolean.False;

            notePara.Add(noteRun1);

            Run noteRun2 = new Run("Where SSL/early TLS is used, the requirements in Appendix A2 must be completed.");
            noteRun2.Underline = new Underline(UnderlinePattern.Single);

            notePara.Add(noteRun2);

            pList.Add(new Paragraph());

            // Blank paragraphs between entries give spacing inside the box, because everything in
            // pList lands in a single bordered block.
            pList.Add(OfficeApiUtil.GetPCiDssGuidanceParagraph("If non-console (including remote) administration does not use secure authentication and encrypted communications, sensitive administrative or operational level information (like administrator's IDs and passwords) can be revealed to an eavesdropper. A malicious individual could use this information to access the network, become administrator, and steal data.", PciEvidence._defaultFontName, 22));
            pList.Add(new Paragraph());

            // The guidance paragraphs that follow are built by hand from a Run with Italic set to
            // False rather than through the guidance helper.
            Paragraph guidanceClearTextPara = new Paragraph();
            Run guidanceClearTextRun = new Run("Clear-text protocols (such as HTTP, telnet, etc.) do not encrypt traffic or logon details, making it easy for an eavesdropper to intercept this information.");
            guidanceClearTextRun.Italic = ExtendedBoolean.False;
            guidanceClearTextPara.Add(guidanceClearTextRun);
            pList.Add(guidanceClearTextPara);

            pList.Add(new Paragraph());
            Paragraph guidanceDefinitionPara = new Paragraph();
            Run guidanceDefinitionRun = new Run("To be considered \"strong cryptography,\" industry-recognized protocols with appropriate key strengths and key management should be in place as applicable for the type of technology in use. (Refer to \"strong cryptography\" in the PCI DSS and PA-DSS Glossary of Terms, Abbreviations, and Acronyms, and industry standards and best practices such as NIST SP 800-52 and SP 800-57, OWASP, etc.)");
            guidanceDefinitionRun.Italic = ExtendedBoolean.False;
            guidanceDefinitionPara.Add(guidanceDefinitionRun);
            pList.Add(guidanceDefinitionPara);

            // Emits the first box, holding the requirement, its guidance and the clear-text and
            // strong-cryptography paragraphs; the empty paragraph after it separates it from the
            // next box.
            OfficeApiUtil.AddBorderedTextBlock(doc, pList);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // The list is cleared before reuse so that the 2.3.a box holds only its own
            // requirement and not the paragraphs already written.
            pList.Clear();
            pList.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("2.3.a", "Observe an administrator log on to each system and examine system configurations to verify that a strong encryption method is invoked before the administrator's password is requested. ", PciEvidence._defaultFontName, 22));
            OfficeApiUtil.AddBorderedTextBlock(doc, pList);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // Each lookup returns the first survey whose title matches the PciConstants title, or
            // null when there is none.
            Survey.Model.Survey preSurveyAnswers = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_PRESQ);
            Survey.Model.Survey compensatingControlsWorksheetAnswers = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_COMPENSATINGCONTROLSWORKSHEET);
            Survey.Model.Survey verifyAnswers = SurveyHelper.GetFirstSurveyWithTitle(surveys, PciConstants.TITLE_VERIFYQ);

            // If any of the three surveys is missing, the method returns here. The 2.3.a
            // requirement box has already been written, but no finding, 2.3.b table or 2.3.c table
            // follows.
            if (preSurveyAnswers == null || compensatingControlsWorksheetAnswers == null || verifyAnswers == null)
            {
                return;
            }

            // These defaults apply when no matching topics exist. For example, with no
            // ADMINLOGIN_OBSERVED topic and no CCW_2_3_a response, the flag stays false,
            // observedIssues stays empty, and the red not-invoked finding is written with an empty
            // issues paragraph.
            bool unencryptedLogin = false;
            string observedIssues = string.Empty;
            bool hasCompensatingControls = false;
            string compensatingControls = string.Empty;

            // Only the first ADMINLOGIN_OBSERVED topic is considered, because the loop always ends
            // with the break at its bottom.
            foreach (var topic in SurveyHelper.GetTopicWithId(preSurveyAnswers, "ADMINLOGIN_OBSERVED"))
            {
                // The comparison is case-insensitive through ToUpper, so "yes" and "Yes" also set
                // the flag, and that flag selects the statement that strong encryption is invoked.
                if (topic.Response.ToUpper() == "YES")
                {
                    unencryptedLogin = true;
                }
                else
                {
                    // For any answer other than YES, the first ADMINLOGIN_ISSUEDETAIL topic found
                    // by the topic-or-follow-up lookup supplies the issue text.
                    foreach (var issueDetailTopic in SurveyHelper.GetTopicOrFollowupTopicWithId(preSurveyAnswers, "ADMINLOGIN_ISSUEDETAIL"))
                    {
                        if (issueDetailTopic.Response != null)
                        {
                            observedIssues = issueDetailTopic.Response;
                        }

                        // Only the first issue-detail topic is read; a null response leaves
                        // observedIssues as the empty string.
                        break;
                    }
                }

                break;
            }

            // Every CCW_2_3_a topic is scanned without a break, so when several have non-empty
            // responses the last one becomes the text shown.
            foreach (var topic in SurveyHelper.GetTopicWithId(compensatingControlsWorksheetAnswers, "CCW_2_3_a"))
            {
                if (!string.IsNullOrEmpty(topic.Response))
                {
                    hasCompensatingControls = true;
                    compensatingControls = topic.Response;
                }
            }

            // There are three outcomes, checked in order: a YES answer gives the compliant
            // statement; otherwise, with no compensating controls, the red not-invoked finding
            // plus the observed issues is written; otherwise the not-invoked finding is followed
            // by the compensating control text.
            if (unencryptedLogin)
            {
                OfficeApiUtil.AddParagraph(doc, "Observations have confirmed that administrator log on to each system, including an examination of each system's configuration, ensures that a strong encryption method is invoked before the administrator's password is requested.", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, false);
            }
            else if (!hasCompensatingControls)
            {
                // This finding and the observed-issues text after it are written in red through
                // the Color argument.
                OfficeApiUtil.AddParagraph(doc, "Based upon observing administrator log on procedures and the further examination of system configurations, it has been determined that a strong encryption method is not invoked before the administrator's password is requested. Further action should be taken to ensure the situation is remediated.  ", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, true, new Color("red"));
                OfficeApiUtil.AddEmptyParagraph(doc);

                Paragraph p = OfficeApiUtil.CreateParagraph("Observed Issues: ", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, true, true);
                OfficeApiUtil.SetParagraphTextColor(p, System.Drawing.Color.Red);
                // The issue text goes straight into doc as its own red paragraph; it is empty when
                // no issue detail was recorded.
                OfficeApiUtil.AddParagraph(doc, observedIssues, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false, new Color("red"));
            }
            else
            {
                // Unlike the red branch, this one passes no color, so the finding and the
                // compensating control text use the helper's default color.
                OfficeApiUtil.AddParagraph(doc, "Based upon observing administrator log on procedures and the further examination of system configurations, it has been determined that a strong encryption method is not invoked before the administrator's password is requested. However, the following compensating controls are in place:", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, true);
                OfficeApiUtil.AddEmptyParagraph(doc);
                OfficeApiUtil.AddParagraph(doc, compensatingControls, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, false, false);
            }

            OfficeApiUtil.AddEmptyParagraph(doc);

            pList.Clear();
            // The 2.3.b requirement box comes before the port table that AddListeningPortsTable
            // writes as its evidence.
            pList.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("2.3.b", "Review services and parameter files on systems to determine that Telnet and other insecure remote-login commands are not available for non-console access.", PciEvidence._defaultFontName, 22));
            OfficeApiUtil.AddBorderedTextBlock(doc, pList);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // Receives the worksheet survey, whose CCW_2_3_b topics decide both which systems
            // appear as rows and which port columns are shown.
            AddListeningPortsTable(doc, ad, compensatingControlsWorksheetAnswers);

            pList.Clear();
            // The 2.3.c box introduces the web management interface table built below.
            pList.Add(OfficeApiUtil.GetPCiDssRequirementParagraph("2.3.c", "Observe an administrator log on to each system to verify that administrator access to any web-based management interfaces is encrypted with strong cryptography.", PciEvidence._defaultFontName, 22));
            OfficeApiUtil.AddBorderedTextBlock(doc, pList);
            OfficeApiUtil.AddEmptyParagraph(doc);

            // The table spans the full page width. The left and right cell margins are given in
            // the library's fiftieth-percent unit with a value of 50.
            Table webUrlTable = new Table(StandardBorderStyle.SingleTable);
            webUrlTable.CellLeftMargin = new Width(TableWidthUnit.FiftiethPercent, 50);
            webUrlTable.CellRightMargin = new Width(TableWidthUnit.FiftiethPercent, 50);
            webUrlTable.Width = new Width(TableWidthUnit.Percent, 100);

            // These are the column width values for the URL and Observed Secure columns; they are
            // passed with every row so each row has the same layout.
            int[] width3 = { 75, 25 };

            // Maps a URL, taken from the first tag of a CCW_2_3_c topic, to that worksheet topic;
            // it is filled before any rows are written so each row can look up its URL.
            Dictionary<string, Topic> compensationDict = new Dictionary<string, Topic>();

            // Topics that have no tags are skipped because they have no URL to key on.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(compensatingControlsWorksheetAnswers, "CCW_2_3_c"))
            {
                if (topic.Tags != null && topic.Tags.Count > 0)
                {
                    string id = topic.Tags[0];
                    // When two topics share a URL tag, the first one is kept and the later ones
                    // are ignored.
                    if (!compensationDict.ContainsKey(id))
                    {
                        compensationDict.Add(id, topic);
                    }
                }
            }

            // Whether the table is written depends only on CCW_2_3_c entries. With none, the "No
            // web-based management interfaces" sentence is written even if WEBURL topics exist in
            // the verify survey.
            if (compensationDict.Count > 0)
            {
                OfficeApiUtil.AddParagraph(doc, "The following table lists web-based management interfaces along with observations for the administrative logins.", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22);
                OfficeApiUtil.AddEmptyParagraph(doc);

                bool hasCompensation = false;

                // The header row goes through the same helper as the data rows, with the same
                // widths.
                OfficeApiUtil.AddRowToTable(webUrlTable, new string[] { "URL", "Observed Secure" }, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, false, width3);

                // Each WEBURL topic in the verify survey becomes one row, showing its Name as the
                // URL and its Response as the observed result.
                foreach (var topic in SurveyHelper.GetTopicWithId(verifyAnswers, "WEBURL"))
                {
                    Row tempRow = OfficeApiUtil.AddRowToTable(webUrlTable, new string[] { topic.Name, topic.Response }, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, false, width3);
                    // Rows whose URL has no worksheet entry keep their default formatting.
                    if (compensationDict.ContainsKey(topic.Name))
                    {
                        Topic compensation = compensationDict[topic.Name];
                        // A worksheet entry with an empty response turns the Observed Secure cell
                        // red; one with a response instead gets a superscript asterisk that points
                        // to the footnote.
                        if (string.IsNullOrEmpty(compensation.Response))
                        {
                            OfficeApiUtil.SetCellTextColor(tempRow, 1, System.Drawing.Color.Red);
                        }
                        else
                        {
                            // The asterisk goes into the first paragraph of the second cell.
                            // hasCompensation is set before those casts, so the footnote still
                            // appears if adding the asterisk throws and the exception is
                            // swallowed.
                            try
                            {
                                hasCompensation = true;
                                Run r = OfficeApiUtil.CreateRun("*", PciEvidence._defaultFontName, 22);
                                r.VerticalAlignment = VerticalAlignment.Superscript;
                                Cell c = tempRow.Content[1] as Cell;
                                Paragraph p = c.Content[0] as Paragraph;
                                p.Add(r);
                            }
                            catch (Exception)
                            { }
                        }
                    }
                }

                // Styling is applied after every row exists, and only then is the table added to
                // the body.
                PciEvidence.ApplyBlueTableStyle(webUrlTable);
                doc.Body.Add(webUrlTable);

                OfficeApiUtil.AddEmptyParagraph(doc);

                // The footnote is written only when at least one row received an asterisk.
                if (hasCompensation)
                {
                    OfficeApiUtil.AddParagraph(doc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22);
                    OfficeApiUtil.AddEmptyParagraph(doc);
                }
            }
            else
            {
                // This sentence replaces the table entirely when no CCW_2_3_c topic carries a URL
                // tag.
                OfficeApiUtil.AddParagraph(doc, "No web-based management interfaces were identified.", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22, true, false);
                OfficeApiUtil.AddEmptyParagraph(doc);
            }
        }

        /// <summary>
        /// Builds the 2.3.b table with one row per scan record referenced by CCW_2_3_b worksheet
        /// topics and one column for each of 18 fixed TCP ports that qualifies. Each topic uses its
        /// first tag as the scan record id and its second tag as the port number.
        /// </summary>
        public static void AddListeningPortsTable(WordDocument assessmentDoc, AssessmentData data, Survey.Model.Survey ccw)
        {
            // Groups the CCW_2_3_b topics by port number; the first pass below uses it only to
            // decide which columns to show.
            Dictionary<int, List<Topic>> portTopicDict = new Dictionary<int, List<Topic>>();
            // Maps a scan record id string to the ports for which that system has a non-empty
            // compensating control response; CheckForCompensation reads it when the cells are
            // built.
            Dictionary<string, List<int>> compensationDictionary = new Dictionary<string, List<int>>();

            // First pass: topics with fewer than two tags are skipped, because both the port in
            // tag 1 and the system id in tag 0 are needed.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(ccw, "CCW_2_3_b"))
            {
                if (topic.Tags != null && topic.Tags.Count > 1)
                {
                    try
                    {
                        // If Convert.ToInt32 throws on a tag that is not numeric, the empty catch
                        // drops just that topic.
                        int port = Convert.ToInt32(topic.Tags[1]);
                        // The list for a port is created the first time that port appears, so
                        // later topics for the same port are appended to it.
                        if (!portTopicDict.ContainsKey(port))
                        {
                            portTopicDict.Add(port, new List<Topic>());
                        }

                        portTopicDict[port].Add(topic);
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            Table serverTable = new Table(StandardBorderStyle.SingleTable);
            serverTable.CellLeftMargin = new Width(TableWidthUnit.FiftiethPercent, 50);
            serverTable.CellRightMargin = new Width(TableWidthUnit.FiftiethPercent, 50);
            serverTable.Width = new Width(TableWidthUnit.Percent, 100);

            // Holds one flag per fixed port column, in header order: 21, 22, 23, 25, 53, 67, 80,
            // 110, 115, 143, 443, 1433, 1521, 3306, 3389, 5900, 8080 and 39720.
            bool[] hasColumn = new bool[18];

            // Decides for each port found in the worksheet whether its column is shown.
            foreach (int port in portTopicDict.Keys)
            {
                // A port is matched to a column by comparing its decimal string with the literals
                // below.
                string portString = port.ToString() ?? "";
                bool portHasCompensation = false;
                // The loop looks for any topic on this port whose response is empty; finding one
                // sets portHasCompensation and ends the search.
                foreach (Topic topic in portTopicDict[port])
                {
                    if (string.IsNullOrEmpty(topic.Response))
                    {
                        portHasCompensation = true;
                        break;
                    }
                }

                // If every topic for the port has a response, the string becomes "0", which
                // matches none of the literals, so no column is added. For example, port 23 with
                // responses "" and "VPN" shows a column, while port 80 whose responses are all
                // non-empty does not.
                if (!portHasCompensation)
                {
                    portString = "0";
                }


                // Ports outside this fixed list of 18 never get a column, whatever the worksheet
                // holds.
                if (portString == "21")
                {
                    hasColumn[0] = true;
                }
                else if (portString == "22")
                {
                    hasColumn[1] = true;
                }
                else if (portString == "23")
                {
                    hasColumn[2] = true;
                }
                else if (portString == "25")
                {
                    hasColumn[3] = true;
                }
                else if (portString == "53")
                {
                    hasColumn[4] = true;
                }
                else if (portString == "67")
                {
                    hasColumn[5] = true;
                }
                else if (portString == "80")
                {
                    hasColumn[6] = true;
                }
                else if (portString == "110")
                {
                    hasColumn[7] = true;
                }
                else if (portString == "115")
                {
                    hasColumn[8] = true;
                }
                else if (portString == "143")
                {
                    hasColumn[9] = true;
                }
                else if (portString == "443")
                {
                    hasColumn[10] = true;
                }
                else if (portString == "1433")
                {
                    hasColumn[11] = true;
                }
                else if (portString == "1521")
                {
                    hasColumn[12] = true;
                }
                else if (portString == "3306")
                {
                    hasColumn[13] = true;
                }
                else if (portString == "3389")
                {
                    hasColumn[14] = true;
                }
                else if (portString == "5900")
                {
                    hasColumn[15] = true;
                }
                else if (portString == "8080")
                {
                    hasColumn[16] = true;
                }
                else if (portString == "39720")
                {
                    hasColumn[17] = true;
                }
            }

            // The header row always starts with the IP Address and Computer Name columns, each 10%
            // wide; every shown port column adds 5%.
            Row headerRow = new Row();
            Cell ipCell = new Cell();
            ipCell.Width = new Width(TableWidthUnit.Percent, 10);
            ipCell.Add(OfficeApiUtil.CreateParagraph("IP Address", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 16));
            headerRow.Add(ipCell);

            Cell compNameCell = new Cell();
            compNameCell.Width = new Width(TableWidthUnit.Percent, 10);
            compNameCell.Add(OfficeApiUtil.CreateParagraph("Computer Name", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 16));
            headerRow.Add(compNameCell);

            // Each port header cell holds two centered paragraphs, the service label and the port
            // with /TCP. Cells are added in the same order as the hasColumn indices, and the data
            // rows below must add theirs in that same order to stay aligned.
            if (hasColumn[0])
            {
                Cell ftpCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                ftpCell.Add(OfficeApiUtil.CreateParagraph("FTP", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                ftpCell.Add(OfficeApiUtil.CreateParagraph("(21/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(ftpCell);
            }

            if (hasColumn[1])
            {
                Cell sshCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                sshCell.Add(OfficeApiUtil.CreateParagraph("SSH", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                sshCell.Add(OfficeApiUtil.CreateParagraph("(22/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(sshCell);
            }

            if (hasColumn[2])
            {
                Cell telnetCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                telnetCell.Add(OfficeApiUtil.CreateParagraph("Telnet", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                telnetCell.Add(OfficeApiUtil.CreateParagraph("(23/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(telnetCell);
            }

            if (hasColumn[3])
            {
                Cell smtpCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                smtpCell.Add(OfficeApiUtil.CreateParagraph("SMTP", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                smtpCell.Add(OfficeApiUtil.CreateParagraph("(25/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(smtpCell);
            }

            if (hasColumn[4])
            {
                Cell dnsCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                dnsCell.Add(OfficeApiUtil.CreateParagraph("DNS", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                dnsCell.Add(OfficeApiUtil.CreateParagraph("(53/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(dnsCell);
            }

            if (hasColumn[5])
            {
                Cell dhcpCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                dhcpCell.Add(OfficeApiUtil.CreateParagraph("DHCP", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                dhcpCell.Add(OfficeApiUtil.CreateParagraph("(67/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(dhcpCell);
            }

            if (hasColumn[6])
            {
                Cell httpCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                httpCell.Add(OfficeApiUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                httpCell.Add(OfficeApiUtil.CreateParagraph("(80/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(httpCell);
            }

            if (hasColumn[7])
            {
                Cell popCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                popCell.Add(OfficeApiUtil.CreateParagraph("POP", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                popCell.Add(OfficeApiUtil.CreateParagraph("(110/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(popCell);
            }

            if (hasColumn[8])
            {
                Cell sftpCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                sftpCell.Add(OfficeApiUtil.CreateParagraph("SFTP", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                sftpCell.Add(OfficeApiUtil.CreateParagraph("(115/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(sftpCell);
            }

            if (hasColumn[9])
            {
                Cell imapCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                imapCell.Add(OfficeApiUtil.CreateParagraph("IMAP", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                imapCell.Add(OfficeApiUtil.CreateParagraph("(143/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(imapCell);
            }

            if (hasColumn[10])
            {
                Cell httpsCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                httpsCell.Add(OfficeApiUtil.CreateParagraph("HTTPS", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                httpsCell.Add(OfficeApiUtil.CreateParagraph("(443/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(httpsCell);
            }

            if (hasColumn[11])
            {
                Cell sqlCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                sqlCell.Add(OfficeApiUtil.CreateParagraph("SQLServer", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                sqlCell.Add(OfficeApiUtil.CreateParagraph("(1433/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(sqlCell);
            }

            if (hasColumn[12])
            {
                Cell oracleCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                oracleCell.Add(OfficeApiUtil.CreateParagraph("Oracle", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                oracleCell.Add(OfficeApiUtil.CreateParagraph("(1521/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(oracleCell);
            }

            if (hasColumn[13])
            {
                Cell mySqlCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                mySqlCell.Add(OfficeApiUtil.CreateParagraph("MySQL", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                mySqlCell.Add(OfficeApiUtil.CreateParagraph("(3306/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(mySqlCell);
            }

            if (hasColumn[14])
            {
                Cell rdpCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                rdpCell.Add(OfficeApiUtil.CreateParagraph("RDP", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                rdpCell.Add(OfficeApiUtil.CreateParagraph("(3389/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(rdpCell);
            }

            if (hasColumn[15])
            {
                Cell vncCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                vncCell.Add(OfficeApiUtil.CreateParagraph("VNC", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                vncCell.Add(OfficeApiUtil.CreateParagraph("(5900/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(vncCell);
            }

            if (hasColumn[16])
            {
                Cell http2Cell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                http2Cell.Add(OfficeApiUtil.CreateParagraph("HTTP", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                http2Cell.Add(OfficeApiUtil.CreateParagraph("(8080/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(http2Cell);
            }

            if (hasColumn[17])
            {
                Cell limCell = new Cell() { Width = new Width(TableWidthUnit.Percent, 5) };
                limCell.Add(OfficeApiUtil.CreateParagraph("LimeWire", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                limCell.Add(OfficeApiUtil.CreateParagraph("(39720/TCP)", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 16));
                headerRow.Add(limCell);
            }

            // The header row is set up through OfficeApiUtil as a repeating heading before it is
            // added as the first row of the table.
            OfficeApiUtil.AddTableHeadingRowRepeat(headerRow);
            serverTable.Add(headerRow);

            int count = 1;

            // Maps a scan record id to its SqlScanRecord. The first topic for a system adds it and
            // later topics for the same id are ignored, so each system gets exactly one row.
            Dictionary<string, SqlScanRecord> systemDictionary = new Dictionary<string, SqlScanRecord>();

            // Second pass over the same CCW_2_3_b topics, this time collecting the systems and the
            // ports that have compensating controls.
            foreach (Topic topic in SurveyHelper.GetTopicWithId(ccw, "CCW_2_3_b"))
            {
                if (topic.Tags != null && topic.Tags.Count > 1)
                {
                    try
                    {
                        int port = Convert.ToInt32(topic.Tags[1]);
                        // Tag 0 is used as the scan record id both for the lookup in data and as
                        // the key that CheckForCompensation later matches against
                        // scanRecord.id.ToString().
                        string scanRecordId = topic.Tags[0];
                        // The record is fetched before the dictionaries are updated, so a topic
                        // whose port tag fails to parse adds nothing at all.
                        SqlScanRecord scanRecord = data.GetScanRecordById(scanRecordId);
                        // Every valid topic gives its system an entry, even an empty one, so
                        // systems with no compensated port still get a row.
                        if (!systemDictionary.ContainsKey(scanRecordId))
                        {
                            systemDictionary.Add(scanRecordId, scanRecord);
                        }
                        if (!compensationDictionary.ContainsKey(scanRecordId))
                        {
                            compensationDictionary.Add(scanRecordId, new List<int>());
                        }

                        // Only topics with a non-empty response add their port, which is the
                        // opposite test from the one used for column visibility above.
                        if (!string.IsNullOrEmpty(topic.Response))
                        {
                            compensationDictionary[scanRecordId].Add(port);
                        }
                    }
                    catch (Exception)
                    { }
                }
            }

            // Receives one flag per port for each system row, 18 per system in total, and is
            // tested afterwards only to decide whether the footnote is printed.
            List<bool> hasCompensation = new List<bool>();

            // Each system gets a row. All 18 port cells are built every time, but only those whose
            // column flag is set are attached to the row.
            foreach (SqlScanRecord scanRecord in systemDictionary.Values)
            {
                Row row = new Row();

                Cell ipAddress = new Cell();
                Cell computerName = new Cell();
                Cell port21 = new Cell();
                Cell port22 = new Cell();
                Cell port23 = new Cell();
                Cell port25 = new Cell();
                Cell port53 = new Cell();
                Cell port67 = new Cell();
                Cell port80 = new Cell();
                Cell port110 = new Cell();
                Cell port115 = new Cell();
                Cell port143 = new Cell();
                Cell port443 = new Cell();
                Cell port1433 = new Cell();
                Cell port1521 = new Cell();
                Cell port3306 = new Cell();
                Cell port3389 = new Cell();
                Cell port5900 = new Cell();
                Cell port8080 = new Cell();
                Cell port39720 = new Cell();

                // The IP address and computer name cells use size 16, the same as the header; the
                // port cells below use size 20.
                ipAddress.Add(OfficeApiUtil.CreateParagraph(scanRecord.ip, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 16));

                string compName = "";
                // When the hostname equals the IP, the computer name cell is left blank instead of
                // repeating the address. Otherwise it holds the short name in upper case.
                if (scanRecord.ip != scanRecord.hostname) compName = Utility.GetComputerShortName(scanRecord.hostname).ToUpper();

                computerName.Add(OfficeApiUtil.CreateParagraph(compName, HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 16));
                // If the record's listeningPorts contains the port string, the cell gets the
                // literal marker text; otherwise it is empty. Either way its text is red.
                port21.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("21") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                // The compensation check runs on every port cell, including cells that are later
                // left out of the row because their column is hidden. The key used is
                // scanRecord.id.ToString().
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port21, scanRecord.id.ToString() ?? "", 21));
                port22.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("22") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port22, scanRecord.id.ToString() ?? "", 22));
                port23.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("23") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port23, scanRecord.id.ToString() ?? "", 23));
                port25.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("25") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port25, scanRecord.id.ToString() ?? "", 25));
                port53.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("53") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port53, scanRecord.id.ToString() ?? "", 53));
                port67.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("67") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port67, scanRecord.id.ToString() ?? "", 67));
                port80.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("80") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port80, scanRecord.id.ToString() ?? "", 80));
                port110.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("110") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port110, scanRecord.id.ToString() ?? "", 110));
                port115.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("115") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port115, scanRecord.id.ToString() ?? "", 115));
                port143.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("143") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port143, scanRecord.id.ToString() ?? "", 143));
                port443.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("443") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port443, scanRecord.id.ToString() ?? "", 443));
                port1433.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("1433") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port1433, scanRecord.id.ToString() ?? "", 1433));
                port1521.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("1521") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port1521, scanRecord.id.ToString() ?? "", 1521));
                port3306.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("3306") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port3306, scanRecord.id.ToString() ?? "", 3306));
                port3389.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("3389") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port3389, scanRecord.id.ToString() ?? "", 3389));
                port5900.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("5900") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port5900, scanRecord.id.ToString() ?? "", 5900));
                port8080.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("8080") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port8080, scanRecord.id.ToString() ?? "", 8080));
                port39720.Add(OfficeApiUtil.CreateParagraph(scanRecord.listeningPorts.Contains("39720") ? "!!checkmark-True!!" : "", HorizontalAlignmentType.Center, PciEvidence._defaultFontName, 20, false, false, new Color("Red")));
                hasCompensation.Add(CheckForCompensation(compensationDictionary, port39720, scanRecord.id.ToString() ?? "", 39720));

                // Cells are added in the same order as the header cells and with the same
                // hasColumn tests, so each value lines up with its column.
                row.Add(ipAddress);
                row.Add(computerName);

                if (hasColumn[0])
                {
                    row.Add(port21);
                }

                if (hasColumn[1])
                {
                    row.Add(port22);
                }

                if (hasColumn[2])
                {
                    row.Add(port23);
                }

                if (hasColumn[3])
                {
                    row.Add(port25);
                }

                if (hasColumn[4])
                {
                    row.Add(port53);
                }

                if (hasColumn[5])
                {
                    row.Add(port67);
                }

                if (hasColumn[6])
                {
                    row.Add(port80);
                }

                if (hasColumn[7])
                {
                    row.Add(port110);
                }

                if (hasColumn[8])
                {
                    row.Add(port115);
                }

                if (hasColumn[9])
                {
                    row.Add(port143);
                }

                if (hasColumn[10])
                {
                    row.Add(port443);
                }

                if (hasColumn[11])
                {
                    row.Add(port1433);
                }

                if (hasColumn[12])
                {
                    row.Add(port1521);
                }

                if (hasColumn[13])
                {
                    row.Add(port3306);
                }

                if (hasColumn[14])
                {
                    row.Add(port3389);
                }

                if (hasColumn[15])
                {
                    row.Add(port5900);
                }

                if (hasColumn[16])
                {
                    row.Add(port8080);
                }

                if (hasColumn[17])
                {
                    row.Add(port39720);
                }

                // count is incremented once per row and is not read anywhere in this method.
                serverTable.Add(row);
                count++;
            }

            // The table is styled and then added to the body, with a spacing paragraph after it,
            // before the optional footnote.
            PciEvidence.ApplyBlueTableStyle(serverTable);
            assessmentDoc.Body.Add(serverTable);
            OfficeApiUtil.AddEmptyParagraph(assessmentDoc);

            // The footnote is written when any system-port pair was marked, including pairs whose
            // column is hidden.
            if (hasCompensation.Contains(true))
            {
                OfficeApiUtil.AddParagraph(assessmentDoc, "* See Compensating Control Worksheet", HorizontalAlignmentType.Justify, PciEvidence._defaultFontName, 22);
                OfficeApiUtil.AddEmptyParagraph(assessmentDoc);
            }
        }

        /// <summary>
        /// Marks a port cell as having a compensating control when compensationDictionary lists
        /// that port for the given scan record id, and returns whether it did. The cell must
        /// already hold its paragraph, because the mark is appended to the first paragraph in the
        /// cell.
        /// </summary>
        private static bool CheckForCompensation(Dictionary<string, List<int>> compensationDictionary, Cell cell, string scanRecordId, int port)
        {
            bool hasCompensation = false;

            // A missing scan record id and a port absent from its list both give false, leaving
            // the cell unchanged.
            if (compensationDictionary.ContainsKey(scanRecordId) && compensationDictionary[scanRecordId].Contains(port))
            {
                // The cell text is switched from the red used for the marker text to black,
                // whether or not the cell shows the marker.
                OfficeApiUtil.SetCellTextColor(cell, System.Drawing.Color.Black);
                // hasCompensation is set to true before the asterisk is added, so the method still
                // returns true if the cast or the Add throws and the catch swallows it.
                try
                {
                    hasCompensation = true;
                    Paragraph p = cell.Content[0] as Paragraph;
                    Run r = OfficeApiUtil.CreateRun("*", PciEvidence._defaultFontName, 22);
                    r.VerticalAlignment = VerticalAlignment.Superscript;
                    p.Add(r);
                }
                catch (Exception)
                {
                }
            }

            // Returns false unless the system has a compensating control for this port.
            return hasCompensation;
        }
    }
}
