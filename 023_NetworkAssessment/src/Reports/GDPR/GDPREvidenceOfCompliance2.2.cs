/*
 * Appends section 5 of a GDPR Word report to the document body, in call order: a heading, an
 * intro, a personal data table built from questionnaire rows, footnotes, and then subsection 5.1
 * listing the systems scanned per domain or workgroup. Items in four compensating-control issue
 * lists are matched to table rows by description. A matched cell is drawn in the "ccw" color with
 * a superscript marker of one to four asterisks, and the footnote with the same number explains
 * it. In 5.1, a system whose selection cell does not read "Yes" is listed in red with an asterisk.
 * A shared flag records this, and one explanatory note is added after all domains when it is set.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using LumenWorks.Framework.IO.Csv;
using MindFusion.Charting;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.GDPR
{
    // Evidence Of Compliance Parts 2
    public partial class GDPREvidenceOfCompliance2
    {

        /// <summary>
        /// A single shared Underline instance, applied to the worksheet-name run in the 5.1 intro.
        /// </summary>
        public static Underline singleUnderline = new Underline(UnderlineType.Single);
        /// <summary>
        /// A single shared Run holding ".", appended after the red run so the intro sentence ends
        /// with a period.
        /// </summary>
        public static Run periodRun = new Run(".");

        /// <summary>
        /// Writes all of section 5 into doc. surveyHelper supplies the personal data topic, the
        /// compensating items and the per-domain scan topics, and s3dbData supplies the domain
        /// list. The section always ends with a page break, even when the personal data topic is
        /// null.
        /// </summary>
        public static void PersonalData(WordDocument doc, GDPRSurveyHelper surveyHelper, SQLite.Data.AssessmentData s3dbData)        // 5 - PERSONAL DATA
        {
            // The bookmark is added before the heading, so a link to "PersonalData" lands at the
            // start of the section.
            OfficeWordAPIUtil.AddBookmark("PersonalData", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "5 - " + IL8NHelper._getstring(category, "S25", "PERSONAL DATA"), "Heading 1");

            List<string> ParagraphStringList = new List<string>{
                IL8NHelper._getstring(category, "S26", "GDPR - Chapter 2 Article 6:  Lawfulness of processing"),
                IL8NHelper._getstring(category, "S27", "GDPR - Chapter 2 Article 7:  Conditions for consent")
            };
            // A bordered box citing the two GDPR articles this section covers.
            doc.Body.Add(CreateBorderParagraph(ParagraphStringList));

            Paragraph paragraph = new Paragraph();
            // The sentence is split across three runs (plain text, red bold words, then the shared
            // period run), so only the words naming the highlight style take that style.
            Run runone = new Run(IL8NHelper._getstring(category, "S28", "The following table lists personal data collected from European Union persons and whether the data collection is " +
                "the minimum necessary to achieve processing goals. Further, the table indicates if consent is given and through what means. Any issues are highlighted in "));
            Run runred = new Run(IL8NHelper._getstring(category, "S29", "RED BOLD"));
            runred.Color = redRunContentColor;
            runred.Bold = ExtendedBoolean.True;
            paragraph.Add(runone);
            paragraph.Add(runred);
            paragraph.Add(periodRun);
            doc.Body.Add(paragraph);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Insert Personal Data tables here
            Topic q = surveyHelper.GDPRComplianceQuestionnaire_Personal_Data_Use_Topic();

            // The table is created before the null check, but it is added to the document only
            // inside the branch where the topic exists.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            if (q != null)
            {
                // Each of the four issue types follows the same pattern. GDPR_Issue returns the
                // CCWResolved entries for that issue name from surveyHelper.Compensating, and
                // GDPR_Resovled turns them into one flag. That flag gates both the cell marking in
                // the row loop and the footnote for the issue below the table.
                List<CCWResolved> PPNP = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "PROCESSING PURPOSE NOT PROVIDED");
                bool PPNPChecked = GDPRCCWHelper.GDPR_Resovled(PPNP);

                List<CCWResolved> NMPOPD = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "NON-MINIMAL PROCESSING OF PERSONAL DATA");
                bool NMPOPDChecked = GDPRCCWHelper.GDPR_Resovled(NMPOPD);

                List<CCWResolved> CNPFTUOPD = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "CONSENT NOT PROVIDED FOR THE USE OF PERSONAL DATA");
                bool CNPFTUOPDChecked = GDPRCCWHelper.GDPR_Resovled(CNPFTUOPD);

                List<CCWResolved> MCNPFTUOPD = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "METHOD OF CONSENT NOT PROVIDED FOR THE USE OF PERSONAL DATA");
                bool MCNPFTUOPDChecked = GDPRCCWHelper.GDPR_Resovled(MCNPFTUOPD);

                // There are five equal column widths of 20, one for each header and data cell.
                int[] col = { 20, 20, 20, 20, 20 };
                Paragraph[] ParaArr1 = new Paragraph[5];
                // The first two headers are centered and the last three are justified, while every
                // data cell is centered.
                ParaArr1[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S410", "Description of Personal Data"), HorizontalAlignmentType.Center, true);
                ParaArr1[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S411", "Processing Purpose"), HorizontalAlignmentType.Center, true);
                ParaArr1[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S412", "Minimum Necessary?"), HorizontalAlignmentType.Justify, true);
                ParaArr1[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S413", "Is consent provided?"), HorizontalAlignmentType.Justify, true);
                ParaArr1[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S414", "How?"), HorizontalAlignmentType.Justify, true);
                ReportModernUtil.CreateHeaderRowReportModernization(ParaArr1, col, "center", table, true);

                // Each questionnaire row is read by position: cell 0 is the description, then
                // purpose, minimum necessary, consent and method. A null cell becomes an empty
                // string before display or comparison.
                foreach (InformTableRow r in q.Table.Rows)
                {
                    Paragraph[] ParaArr = new Paragraph[5];

                    string PDRowName = r.Cells[0].Value == null ? "" : r.Cells[0].Value.ToString();
                    ParaArr[0] = OfficeWordAPIUtil.CreateParagraph(PDRowName, HorizontalAlignmentType.Center, false);

                    string ProcessingPurpose = r.Cells[1].Value == null ? "" : r.Cells[1].Value.ToString();
                    // A cell is marked only when the issue flag is set and some entry has
                    // issueText equal to this row's description and resolved set to true. For
                    // example, a row "Email addresses" with a PPNP entry {issueText "Email
                    // addresses", resolved true} gets its purpose shown in the ccw color, followed
                    // by a superscript " *".
                    if (PPNPChecked && PPNP.Any(x => x.issueText == PDRowName && x.resolved))
                    {
                        // The paragraph starts empty, then the value run and the marker run are
                        // added in that order, so the asterisks follow the text. Both runs are
                        // given the ccw color explicitly.
                        Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                        Run run2 = new Run(" *");
                        run2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        run2.VerticalAlignment = VerticalAlignment.Superscript;
                        Run run3 = new Run(ProcessingPurpose);
                        run3.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        paragraph1.Add(run3);
                        paragraph1.Add(run2);
                        ParaArr[1] = paragraph1;
                    }
                    else
                    {
                        // Unmarked purpose values are shown plainly, with no red highlighting,
                        // whatever their text.
                        ParaArr[1] = OfficeWordAPIUtil.CreateParagraph(ProcessingPurpose, HorizontalAlignmentType.Center, false);
                    }

                    string MinimumNecessary = r.Cells[2].Value == null ? "" : r.Cells[2].Value.ToString();
                    if (NMPOPDChecked && NMPOPD.Any(x => x.issueText == PDRowName && x.resolved))
                    {
                        Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                        // Two asterisks link this cell to footnote 2. The count of asterisks per
                        // column (1 to 4) must stay in step with the numbers passed to CCWFootNote
                        // below.
                        Run run2 = new Run(" **");
                        run2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        run2.VerticalAlignment = VerticalAlignment.Superscript;
                        Run run3 = new Run(MinimumNecessary);
                        run3.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        paragraph1.Add(run3);
                        paragraph1.Add(run2);
                        ParaArr[2] = paragraph1;
                    }
                    else
                    {
                        // A marked cell is never red. Otherwise, an exact, case-sensitive "No" is
                        // shown bold red, while "no" or any other value is plain. Both the
                        // modernization branch and the legacy branch produce that same result.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            if (MinimumNecessary == "No")
                            {
                                ParaArr[2] = OfficeWordAPIUtil.CreateParagraph(MinimumNecessary, HorizontalAlignmentType.Center, MinimumNecessary == "No", false, false, MinimumNecessary == "No" ? "red" : "");
                            }
                            else
                            {
                                ParaArr[2] = OfficeWordAPIUtil.CreateParagraph(MinimumNecessary, HorizontalAlignmentType.Center, false, false, false);
                            }
                        }
                        else
                        {
                            ParaArr[2] = OfficeWordAPIUtil.CreateParagraph(MinimumNecessary, HorizontalAlignmentType.Center, MinimumNecessary == "No", false, false, MinimumNecessary == "No" ? "red" : "");
                        }
                    }

                    // Consent follows the same rules as the minimum necessary column: a ccw marker
                    // with three asterisks when resolved, and otherwise bold red only for an exact
                    // "No".
                    string ConsentProvided = r.Cells[3].Value == null ? "" : r.Cells[3].Value.ToString();
                    if (CNPFTUOPDChecked && CNPFTUOPD.Any(x => x.issueText == PDRowName && x.resolved))
                    {
                        Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                        Run run2 = new Run(" ***");
                        run2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        run2.VerticalAlignment = VerticalAlignment.Superscript;
                        Run run3 = new Run(ConsentProvided);
                        run3.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        paragraph1.Add(run3);
                        paragraph1.Add(run2);
                        ParaArr[3] = paragraph1;
                    }
                    else
                    {
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            if (ConsentProvided == "No")
                            {
                                ParaArr[3] = OfficeWordAPIUtil.CreateParagraph(ConsentProvided, HorizontalAlignmentType.Center, ConsentProvided == "No", false, false, ConsentProvided == "No" ? "red" : "");
                            }
                            else
                            {
                                ParaArr[3] = OfficeWordAPIUtil.CreateParagraph(ConsentProvided, HorizontalAlignmentType.Center, false, false, false);
                            }
                        }
                        else
                        {
                            ParaArr[3] = OfficeWordAPIUtil.CreateParagraph(ConsentProvided, HorizontalAlignmentType.Center, ConsentProvided == "No", false, false, ConsentProvided == "No" ? "red" : "");
                        }
                    }

                    string ConsentForm = r.Cells[4].Value == null ? "" : r.Cells[4].Value.ToString();
                    if (MCNPFTUOPDChecked && MCNPFTUOPD.Any(x => x.issueText == PDRowName && x.resolved))
                    {
                        Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                        Run run2 = new Run(" ****");
                        run2.VerticalAlignment = VerticalAlignment.Superscript;
                        run2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        Run run3 = new Run(ConsentForm);
                        run3.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        paragraph1.Add(run3);
                        paragraph1.Add(run2);
                        ParaArr[4] = paragraph1;
                    }
                    else
                    {
                        // The method column is never red-highlighted. Only the four-asterisk ccw
                        // marking changes its look.
                        ParaArr[4] = OfficeWordAPIUtil.CreateParagraph(ConsentForm, HorizontalAlignmentType.Center, false, false, false);
                    }

                    // Each row is appended to the table as soon as its five cells are built.
                    ReportModernUtil.CreateRowReportModernization(ParaArr, col, table);
                }
                // The header row is the table's first entry, so a count of one means the
                // questionnaire topic had no rows.
                if (table.Content.Count > 1)
                    doc.Body.Add(table);
                else
                {
                    // For an empty topic, a single placeholder row is added with text only in the
                    // first cell; the other four array slots stay null. A red note follows the
                    // table.
                    Paragraph[] ParaArr = new Paragraph[5];
                    ParaArr[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S468", "No entries for Personal Data Use documented in the GDPR Compliance Questionnaire"), HorizontalAlignmentType.Center, false, false);

                    ReportModernUtil.CreateRowReportModernization(ParaArr, col, table);
                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraphRed(doc, IL8NHelper._getstring(category, "S366", "NOTE: If personal data from a European Union citizen is not collected from external sources, it does not mean that your organisation does not collect personal data." +
                        "  Most organisations collect data about customers, employees, and third-party suppliers."), HorizontalAlignmentType.Center, true, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Footnotes depend only on the issue flags, so a footnote appears even if no row
                // matched one of that issue's entries.
                if (PPNPChecked)
                {
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S454", "Processing Purpose Not Provided")));
                }

                if (NMPOPDChecked)
                {
                    doc.Body.Add(CCWFootNote(2, IL8NHelper._getstring(category, "S455", "Non-Minimal Processing of Personal Data")));
                }

                if (CNPFTUOPDChecked)
                {
                    doc.Body.Add(CCWFootNote(3, IL8NHelper._getstring(category, "S456", "Consent Not Provided for the Use of Personal Data")));
                }

                if (MCNPFTUOPDChecked)
                {
                    doc.Body.Add(CCWFootNote(4, IL8NHelper._getstring(category, "S457", "Method of Consent Not Provided for the Use of Personal Data")));
                }
            }

            // Two empty paragraphs separate the table area from subsection 5.1, whether or not the
            // topic existed.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            #region 5.1 - Automated Scan For Personal Data

            // The 5.1 bookmark sits before its light blue title, so links land on the title.
            OfficeWordAPIUtil.AddBookmark("AutomatedScanForPersonalData", doc);
            AddLightBlueTitle(doc, "5.1 - " + IL8NHelper._getstring(category, "S30", "AUTOMATED SCAN FOR PERSONAL DATA"));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph paragraph2 = new Paragraph();
            Run runone2 = new Run(IL8NHelper._getstring(category, "S31", "A systematic scan for personal data was also performed along with verification.  See the "));
            Run runred2 = new Run(IL8NHelper._getstring(category, "S32", "Personal Data Validation Worksheet"));
            runred2.Underline = singleUnderline;
            Run runtwo2 = new Run(IL8NHelper._getstring(category, "S33", " for additional details."));
            paragraph2.Add(runone2);
            paragraph2.Add(runred2);
            paragraph2.Add(runtwo2);
            doc.Body.Add(paragraph2);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S34", "The following systems were scanned:"));

            // This starts true and turns false at the first listed system, in any domain or in the
            // No Domain block, whose selection is not "Yes". It decides whether the explanatory
            // note is added after all domains.
            bool scanResult = true;

            // Domains with no scan topic get no heading or list, but the empty paragraph after the
            // if is still added for every domain.
            foreach (SqlDomain d in s3dbData.domains)
            {
                Topic top = surveyHelper.SelectionScanTopic(d.Name);
                if (top != null)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // The heading label is "Domain" or "Workgroup", chosen by the domain's
                    // IsWorkgroup flag, followed by its name.
                    if (!d.IsWorkgroup)
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + d.Name, "Heading 4");
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + d.Name, "Heading 4");
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // When the row collection reports zero capacity, the localized "no systems
                    // scanned" message replaces the list.
                    if (top.Table.Rows.Capacity > 0)
                    {
                        foreach (InformTableRow itr in top.Table.Rows)
                        {
                            // Cell 11 holds the selection answer. It is first passed through
                            // ComplianceHelper.TranslationsExteral and then compared with the
                            // localized "Yes", so the match works in the report's language.
                            string scannedValue = ComplianceHelper.TranslationsExteral(itr.Cells[11].Value.ToString(), category);
                            if (scannedValue == IL8NHelper._getstring(category, "S207", "Yes"))
                            {
                                // Selected systems are plain first-level list items named by cell
                                // 0, with a null name becoming empty.
                                OfficeWordAPIUtil.AddListParagraph(doc, itr.Cells[0].Value?.ToString() ?? "", 0);
                            }
                            else
                            {
                                // An unselected system is built as a name run plus a superscript
                                // asterisk and added as a red list item. The asterisk refers to
                                // the note written once at the end.
                                scanResult = false;
                                Run r = new Run();

                                Run asterisk = OfficeWordAPIUtil.CreateRun("*");
                                asterisk.VerticalAlignment = VerticalAlignment.Superscript;

                                r.AddText(itr.Cells[0].Value.ToString());

                                Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                                paragraph1.Add(r);
                                paragraph1.Add(asterisk);

                                OfficeWordAPIUtil.AddListParagraph(doc, paragraph1, 0, "red");
                            }
                        }
                    }
                    else
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S369", "No systems were scanned in this domain"), HorizontalAlignmentType.Center, false, false, false, "");
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // The No Domain block runs inside a try, so an exception is logged and the rest of the
            // section is still written. Any list items and scanResult changes made before the
            // exception are kept.
            try
            {
                Topic top = null;
                // Scan results filed under the name "No Domain" are listed only when the survey
                // marks the network as a workgroup.
                if (surveyHelper.isWorkGroup)
                {
                    top = surveyHelper.SelectionScanTopic("No Domain");
                    if (top != null)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        if (top.Table.Rows.Capacity > 0)
                        {
                            foreach (InformTableRow itr in top.Table.Rows)
                            {
                                // Here the raw cell 11 value is compared with the localized "Yes"
                                // directly, without the TranslationsExteral step used in the
                                // domain loop.
                                if (itr.Cells[11].Value.Equals(IL8NHelper._getstring(category, "S207", "Yes")))
                                {
                                    OfficeWordAPIUtil.AddListParagraph(doc, itr.Cells[0].Value?.ToString() ?? "", 0);
                                }
                                else
                                {
                                    scanResult = false;
                                    Run r = new Run();

                                    Run asterisk = OfficeWordAPIUtil.CreateRun("*");
                                    asterisk.VerticalAlignment = VerticalAlignment.Superscript;

                                    r.AddText(itr.Cells[0].Value.ToString());

                                    Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                                    paragraph1.Add(r);
                                    paragraph1.Add(asterisk);

                                    OfficeWordAPIUtil.AddListParagraph(doc, paragraph1, 0, "red");
                                }
                            }
                        }
                        else
                            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S369", "No systems were scanned in this domain"), HorizontalAlignmentType.Center, false, false, false, "");
                    }
                    // This spacing paragraph is added for any workgroup survey, even when no "No
                    // Domain" topic exists.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
            catch (System.Exception e)
            {
                ReportLogger.Log("Error adding section: " + e);
            }
            // The note appears once, however many systems or domains had unselected entries. Its
            // leading superscript asterisk matches the marks in the lists.
            if (!scanResult)
            {
                // The paragraph is built from five runs in order: asterisk, red explanation, "See
                // the ", the worksheet name, and a period. SetFooterColor then applies the red
                // color to the assembled paragraph.
                Paragraph paragraph1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, true, false, false);

                Run asterisk = OfficeWordAPIUtil.CreateRun("* ", true);
                asterisk.VerticalAlignment = VerticalAlignment.Superscript;
                Run redPart = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S353", "The systems listed in red text were not selected to be scanned for personal data."), true);
                Run blackPart = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S355", "See the "), true);
                Run blueUnderlinePart = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S354", "Personal Data Scan System Selection Worksheet"), true, false, true);
                Run period = OfficeWordAPIUtil.CreateRun(".", true);

                paragraph1.Add(asterisk);
                paragraph1.Add(redPart);
                paragraph1.Add(blackPart);
                paragraph1.Add(blueUnderlinePart);
                paragraph1.Add(period);

                OfficeWordAPIUtil.SetFooterColor(paragraph1, "red");
                doc.Body.Add(paragraph1);
            }

            // The page break closes section 5, so whatever follows starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);

            #endregion 5.1 - Automated Scan For Personal Data
        }
    }
}
