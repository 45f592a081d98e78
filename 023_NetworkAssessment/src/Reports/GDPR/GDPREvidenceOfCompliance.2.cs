/*
 * Builds two sections of a GDPR evidence-of-compliance Word report: personal data (section 5, with
 * its 5.1 automated scan subsection) and child consent (section 6). Each method appends to the
 * WordDocument it is given, starting with a bookmark and a Heading 1 and ending with a page break,
 * so the sections appear in the order the caller invokes them. Survey answers come from
 * GDPRSurveyHelper topics and tables. Compensating-control entries from surveyHelper.Compensating,
 * picked out by issue text through GDPRCCWHelper, decide whether a finding is shown in red or in
 * the 'ccw' colour with a superscript asterisk and a matching footnote. Every visible string goes
 * through IL8NHelper._getstring with the shared category and an English fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment;
using NetworkAssessment.SQLite.Data;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.GDPR.Util;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance
    {
        /// <summary>
        /// Appends section 5 in this order: an article help box, an intro sentence, a five-column
        /// table of the Personal Data Use questionnaire rows, and footnotes for resolved findings.
        /// Then comes subsection 5.1, which lists the systems covered by the scan for each domain
        /// (plus 'No Domain' for workgroups) and shows unselected systems in red. s3dbData supplies
        /// only the domain list; surveyHelper supplies every answer.
        /// </summary>
        public static void PersonalData(WordDocument doc, GDPRSurveyHelper surveyHelper, AssessmentData s3dbData)
        {
            // The bookmark is added before the heading so that links to PersonalData land at the
            // start of the section.
            OfficeWordAPIUtil.AddBookmark("PersonalData", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "5 - " + IL8N.IL8NHelper._getstring(category, "S25", "PERSONAL DATA"), "Heading 1");

            var helpMessage = new List<string>
            {
                IL8N.IL8NHelper._getstring(category, "S26", "GDPR - Chapter 2 Article 6:  Lawfulness of processing"),
                IL8N.IL8NHelper._getstring(category, "S27", "GDPR - Chapter 2 Article 7:  Conditions for consent")
            };

            doc.Body.Add(CreateBorderParagraph(helpMessage));

            var p0 = new Paragraph();
            // The lead-in sentence is split into runs so the colour phrase can carry its own
            // colour; the shared periodRun is appended last to close the sentence.
            var r01 = new Run(IL8N.IL8NHelper._getstring(category, "S28", "The following table lists personal data collected from European Union persons and whether the data collection is the minimum necessary to achieve processing goals. Further, the table indicates if consent is given and through what means. Any issues are highlighted in "));
            var r02 = new Run(IL8N.IL8NHelper._getstring(category, "S29", "RED BOLD"))
            {
                Color = redRunContentColor,
                Bold = ExtendedBoolean.False
            };
            p0.Add(r01);
            p0.Add(r02);
            p0.Add(periodRun);

            doc.Body.Add(p0);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // When this topic is null, the whole table block and its footnotes are skipped and the
            // method goes straight on to section 5.1.
            var topic = surveyHelper.GDPRComplianceQuestionnaire_Personal_Data_Use_Topic();

            var table = OfficeWordAPIUtil.BasicTable();

            if (topic != null)
            {
                // Each GDPR_Issue call returns the compensating-control entries for one finding
                // type. GDPR_Resovled turns that list into a flag that gates both the per-cell
                // marking and the footnote for that finding. The four findings map to table
                // columns: purpose to column 1, minimum processing to column 2, consent to column
                // 3 and method of consent to column 4.
                var isNotProvidedPDResolved = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "PROCESSING PURPOSE NOT PROVIDED");
                var purposeARRPD_Resolved = GDPRCCWHelper.GDPR_Resovled(isNotProvidedPDResolved);
                var minimumProcessing_Script_list = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "NON-MINIMAL PROCESSING OF PERSONAL DATA");
                var minimumProcessing_Resolved = GDPRCCWHelper.GDPR_Resovled(minimumProcessing_Script_list);
                var hasConsentBeenProvided_Script_list = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "CONSENT NOT PROVIDED FOR THE USE OF PERSONAL DATA");
                var hasConsentBeenProvided_Resolved = GDPRCCWHelper.GDPR_Resovled(hasConsentBeenProvided_Script_list);
                var methodConsentProvided_Script_list = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "METHOD OF CONSENT NOT PROVIDED FOR THE USE OF PERSONAL DATA");
                var methodConsentProvided_Resolved = GDPRCCWHelper.GDPR_Resovled(methodConsentProvided_Script_list);


                // Five widths of 20 split the table evenly across its five columns; the same array
                // is reused for the header, the data rows and the no-entries row.
                int[] tableWidths = new int[] { 20, 20, 20, 20, 20 };
                var headerLine1 = new Paragraph[5];
                // Only the first two headers are left-aligned; the three answer-style columns are
                // centred.
                headerLine1[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S410", "Description of Personal Data"), HorizontalAlignmentType.Left, true, false, false);
                headerLine1[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S411", "Processing Purpose"), HorizontalAlignmentType.Left, true, false, false);
                headerLine1[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S412", "Minimum Necessary?"), HorizontalAlignmentType.Center, true, false, false);
                headerLine1[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S413", "Is consent provided?"), HorizontalAlignmentType.Center, true, false, false);
                headerLine1[4] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S414", "How?"), HorizontalAlignmentType.Center, true, false, false);

                OfficeWordAPIUtil.CreateHeaderRow(headerLine1, tableWidths, "center", table);

                // Cells are read by position 0 to 4, so each topic row is expected to carry at
                // least five cells in this order; a null value becomes an empty string.
                foreach (var tableRow in topic.Table.Rows)
                {
                    var rowParagraph = new Paragraph[5];

                    var rowDataName = tableRow.Cells[0].Value == null ? "" : tableRow.Cells[0].Value.ToString();
                    rowParagraph[0] = OfficeWordAPIUtil.CreateParagraph(rowDataName, HorizontalAlignmentType.Left, false, false, false);

                    var rowData1 = tableRow.Cells[1].Value == null ? "" : tableRow.Cells[1].Value.ToString();
                    // A cell is marked only when the finding's flag is set and a resolved entry
                    // has an issueText equal to this row's description in cell 0. For example, a
                    // row 'Customer email' with a resolved PROCESSING PURPOSE NOT PROVIDED entry
                    // whose issueText is 'Customer email' shows its purpose in the ccw colour,
                    // followed by a superscript ' *'.
                    if (purposeARRPD_Resolved && isNotProvidedPDResolved.Any(x => x.issueText == rowDataName && x.resolved == true))
                    {
                        // The paragraph starts empty, and the value run is added before the marker
                        // run so the asterisks follow the text.
                        var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                        var r = new Run(" *");
                        r.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        r.VerticalAlignment = VerticalAlignment.Superscript;
                        var v = new Run(rowData1);
                        v.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        p.Add(v);
                        p.Add(r);
                        rowParagraph[1] = p;
                    }
                    else
                    {
                        rowParagraph[1] = OfficeWordAPIUtil.CreateParagraph(rowData1, HorizontalAlignmentType.Left, false, false, false);
                    }

                    var rowData2 = tableRow.Cells[2].Value == null ? "" : tableRow.Cells[2].Value.ToString();
                    // Column 2 uses two asterisks, which ties it to footnote 2. Without a resolved
                    // control, a cell whose text is exactly 'No' gets the third flag set and the
                    // 'red' colour; any other value, including a translated no, stays plain.
                    if (minimumProcessing_Resolved && minimumProcessing_Script_list.Any(x => x.issueText == rowDataName && x.resolved == true))
                    {
                        var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                        var r = new Run(" **");
                        r.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        r.VerticalAlignment = VerticalAlignment.Superscript;
                        var v = new Run(rowData2);
                        v.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        p.Add(v);
                        p.Add(r);
                        rowParagraph[2] = p;
                    }
                    else
                    {
                        rowParagraph[2] = OfficeWordAPIUtil.CreateParagraph(rowData2, HorizontalAlignmentType.Left, rowData2 == "No", false, false, rowData2 == "No" ? "red" : "");
                    }

                    var rowData3 = tableRow.Cells[3].Value == null ? "" : tableRow.Cells[3].Value.ToString();
                    // Column 3 follows the same pattern with three asterisks and the same red rule
                    // for an exact 'No'.
                    if (hasConsentBeenProvided_Resolved && hasConsentBeenProvided_Script_list.Any(x => x.issueText == rowDataName && x.resolved == true))
                    {
                        var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                        var r = new Run(" ***");
                        r.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        r.VerticalAlignment = VerticalAlignment.Superscript;
                        var v = new Run(rowData3);
                        v.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        p.Add(v);
                        p.Add(r);
                        rowParagraph[3] = p;
                    }
                    else
                    {
                        rowParagraph[3] = OfficeWordAPIUtil.CreateParagraph(rowData3, HorizontalAlignmentType.Left, rowData3 == "No", false, false, rowData3 == "No" ? "red" : "");
                    }

                    var rowData4 = tableRow.Cells[4].Value == null ? "" : tableRow.Cells[4].Value.ToString();
                    // Column 4 uses four asterisks, and its fallback branch applies no red marking
                    // whatever the value.
                    if (methodConsentProvided_Resolved && methodConsentProvided_Script_list.Any(x => x.issueText == rowDataName && x.resolved == true))
                    {
                        var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                        var r = new Run(" ****");
                        r.VerticalAlignment = VerticalAlignment.Superscript;
                        r.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        var v = new Run(rowData4);
                        v.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                        p.Add(v);
                        p.Add(r);
                        rowParagraph[4] = p;
                    }
                    else
                    {
                        rowParagraph[4] = OfficeWordAPIUtil.CreateParagraph(rowData4, HorizontalAlignmentType.Left, false, false, false);
                    }

                    OfficeWordAPIUtil.CreateRow(rowParagraph, tableWidths, table);
                }

                // The header row is the table's first content item, so a count above 1 means at
                // least one data row was written. Otherwise, a single row carrying the no-entries
                // text in its first cell is added under the header, and the table is followed by a
                // red note.
                if (table.Content.Count > 1)
                    doc.Body.Add(table);
                else
                {
                    var paragraph = new Paragraph[5];
                    paragraph[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S468", "No entries for Personal Data Use documented in the GDPR Compliance Questionnaire"), HorizontalAlignmentType.Left, false, false, false);
                    OfficeWordAPIUtil.CreateRow(paragraph, tableWidths, table);
                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                    OfficeWordAPIUtil.AddParagraphRed(doc, IL8N.IL8NHelper._getstring(category, "S366", "NOTE: If personal data from a European Union citizen is not collected from external sources, it does not mean that your organisation does not collect personal data.  Most organisations collect data about customers, employees, and third-party suppliers."), HorizontalAlignmentType.Left, true, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Each footnote number matches the asterisk count used in its column. The flags
                // describe the whole issue list rather than a single row, so a footnote is written
                // whenever its flag is set, whether or not any cell in the table carries that
                // marker.
                if (purposeARRPD_Resolved)
                {
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S454", "Processing Purpose Not Provided")));
                }

                if (minimumProcessing_Resolved)
                {
                    doc.Body.Add(CCWFootNote(2, IL8N.IL8NHelper._getstring(category, "S455", "Non-Minimal Processing of Personal Data")));
                }

                if (hasConsentBeenProvided_Resolved)
                {
                    doc.Body.Add(CCWFootNote(3, IL8N.IL8NHelper._getstring(category, "S456", "Consent Not Provided for the Use of Personal Data")));
                }

                if (methodConsentProvided_Resolved)
                {
                    doc.Body.Add(CCWFootNote(4, IL8N.IL8NHelper._getstring(category, "S457", "Method of Consent Not Provided for the Use of Personal Data")));
                }
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Subsection 5.1 is written whether or not the questionnaire topic exists.
            OfficeWordAPIUtil.AddBookmark("AutomatedScanForPersonalData", doc);
            AddLightBlueTitle(doc, "5.1 - " + IL8N.IL8NHelper._getstring(category, "S30", "AUTOMATED SCAN FOR PERSONAL DATA"));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var p1 = new Paragraph();
            var r1 = new Run(IL8N.IL8NHelper._getstring(category, "S31", "A systematic scan for personal data was also performed along with verification.  See the "));
            var r2 = new Run(IL8N.IL8NHelper._getstring(category, "S32", "Personal Data Validation Worksheet"));
            r2.Underline = singleUnderline;
            var r3 = new Run(IL8N.IL8NHelper._getstring(category, "S33", " for additional details."));
            p1.Add(r1);
            p1.Add(r2);
            p1.Add(r3);

            doc.Body.Add(p1);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S34", "The following systems were scanned:"), HorizontalAlignmentType.Left, false, false, false);

            // allMatch is shared by the domain loop and the No Domain block below. Any listed
            // system whose selection answer is not Yes clears it, and a cleared flag produces the
            // red explanatory note after both blocks.
            var allMatch = true;
            foreach (SqlDomain d in s3dbData.domains)
            {
                // A domain without a scan-selection topic gets no heading or list, only the empty
                // paragraph added at the end of each pass.
                var topicScan = surveyHelper.SelectionScanTopic(d.Name);
                if (topicScan != null)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // Workgroup entries are labelled Workgroup and all others Domain, each under a
                    // Heading 4 followed by the name.
                    if (!d.IsWorkgroup)
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S228", "Domain") + ": " + d.Name, "Heading 4");
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + d.Name, "Heading 4");
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // When the rows report a capacity of zero, a single 'No systems were scanned'
                    // paragraph takes the place of the list.
                    if (topicScan.Table.Rows.Capacity > 0)
                    {
                        foreach (var row in topicScan.Table.Rows)
                        {
                            // Cell 11 holds the selection answer and cell 0 the system name. The
                            // answer goes through TranslationsExteral before it is compared with
                            // the localised Yes, so the stored value and the report language may
                            // differ.
                            string s = ComplianceHelper.TranslationsExteral(row.Cells[11].Value.ToString(), category);
                            if (s == IL8N.IL8NHelper._getstring(category, "S207", "Yes"))
                            {
                                OfficeWordAPIUtil.AddListParagraph(doc, row.Cells[0].Value?.ToString() ?? "", 0, false, "", false, false, false);
                            }
                            else
                            {
                                // An unselected system is listed in red with a superscript
                                // asterisk that points to the note written after both blocks.
                                allMatch = false;
                                var r = new Run();
                                var s01 = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                                s01.VerticalAlignment = VerticalAlignment.Superscript;
                                r.AddText(row.Cells[0].Value.ToString());
                                var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                p.Add(r);
                                p.Add(s01);
                                OfficeWordAPIUtil.AddListParagraph(doc, p, 0, "red");
                            }
                        }
                    }
                    else
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S369", "No systems were scanned in this domain"), HorizontalAlignmentType.Left, false, false, false, "", false);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // Only the No Domain block is guarded. An exception here is logged and the method
            // carries on with the note and the page break, keeping any list items already added.
            try
            {
                Topic topicScan2 = null;
                // The No Domain topic is looked up only when the survey is marked as a workgroup.
                if (surveyHelper.isWorkGroup)
                {
                    topicScan2 = surveyHelper.SelectionScanTopic("No Domain");
                    if (topicScan2 != null)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        if (topicScan2.Table.Rows.Capacity > 0)
                        {
                            foreach (var row in topicScan2.Table.Rows)
                            {
                                // Here cell 11 is compared directly with the localised Yes through
                                // Equals, without the TranslationsExteral step used in the domain
                                // loop.
                                if (row.Cells[11].Value.Equals(IL8N.IL8NHelper._getstring(category, "S207", "Yes")))
                                {
                                    OfficeWordAPIUtil.AddListParagraph(doc, row.Cells[0].Value?.ToString() ?? "", 0, false, "", false, false, false);
                                }
                                else
                                {
                                    allMatch = false;
                                    var r = new Run();
                                    var s01 = OfficeWordAPIUtil.CreateRun("*", false, false, false);
                                    s01.VerticalAlignment = VerticalAlignment.Superscript;
                                    r.AddText(row.Cells[0].Value.ToString());
                                    var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false);
                                    p.Add(r);
                                    p.Add(s01);
                                    OfficeWordAPIUtil.AddListParagraph(doc, p, 0, "red");
                                }
                            }
                        }
                        else
                            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S369", "No systems were scanned in this domain"), HorizontalAlignmentType.Left, false, false, false, "", false);
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error adding section: " + ex);
            }

            // The note is written once, after both blocks, and only when at least one listed
            // system was not selected.
            if (!allMatch)
            {
                var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true, false, false);
                var r = OfficeWordAPIUtil.CreateRun("* ", true, false, false);
                r.VerticalAlignment = VerticalAlignment.Superscript;
                var r1a = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S353", "The systems listed in red text were not selected to be scanned for personal data."), true, false, false);
                var r1b = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S355", "See the "), true, false, false);
                var r1c = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S354", "Personal Data Scan System Selection Worksheet"), true, false, true);
                var r1d = OfficeWordAPIUtil.CreateRun(".", true, false, false);
                p.Add(r);
                p.Add(r1a);
                p.Add(r1b);
                p.Add(r1c);
                p.Add(r1d);
                // The assembled paragraph is coloured red as a whole after all five runs are
                // added.
                OfficeWordAPIUtil.SetFooterColor(p, "red");
                doc.Body.Add(p);
            }

            // The page break puts the next section on a fresh page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Appends section 6 from two questionnaire answers read by position. The first answer
        /// states whether data is collected from children and the second whether parental consent
        /// is obtained. Missing consent is shown either as a red finding or, when a compensating
        /// control resolves it, as plain text with a marker, the resolved mitigations and footnote
        /// 1.
        /// </summary>
        public static void ChildConsent(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("ChildConsent", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "6 - " + IL8N.IL8NHelper._getstring(category, "S35", "CHILD CONSENT"), "Heading 1");

            var helpMessage = new List<string>
            {
                IL8N.IL8NHelper._getstring(category, "S36", "GDPR – Chapter 2 Article 8:  Conditions applicable to child's consent in relation to information society services")
            };

            doc.Body.Add(CreateBorderParagraph(helpMessage));

            // ElementAt needs at least one answer, and a second one whenever the first answer is
            // neither empty nor No.
            var childConsent = surveyHelper.GDPRComplianceQuestionnaire_Child_Consent();

            // An empty first answer counts as No. Both sides are upper-cased after translation, so
            // a difference in letter case does not change the branch.
            if (childConsent.ElementAt(0).Value == "" || ComplianceHelper.TranslationsExteral(childConsent.ElementAt(0).Value, category).ToUpper() == IL8N.IL8NHelper._getstring(category, "S338", "No").ToUpper())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S37", "Our organisation does not collect data from children under the age of 16."), HorizontalAlignmentType.Left, false, false, false);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S38", "Our organisation collects data from children under the age of 16."), HorizontalAlignmentType.Left, false, false, false);
                AddEmptyPara(doc);
                // Any second answer other than a translated Yes, including an empty one, counts as
                // missing parental consent.
                if (ComplianceHelper.TranslationsExteral(childConsent.ElementAt(1).Value, category).ToUpper() != IL8N.IL8NHelper._getstring(category, "S207", "Yes").ToUpper() || childConsent.ElementAt(1).Value == "")
                {
                    var childConsentResolved = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "PARENTAL CONSENT NOT PROVIDED FOR THE COLLECTION OF DATA FROM MINORS");
                    var missing_ChildConsent_Resolved = GDPRCCWHelper.GDPR_Resovled(childConsentResolved);

                    // With a resolved control, the finding sentence gets a '* ' marker and is
                    // followed by a Compensating Control heading. After the heading comes the
                    // mitigation text of each resolved entry, one paragraph per entry, in list
                    // order.
                    if (missing_ChildConsent_Resolved)
                    {
                        var obtainingDataProcedure = new Paragraph();
                        var r1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(category, "S40", "Consent is not always acquired through the holder of parental responsibility."), false, false, false);
                        var s1 = OfficeWordAPIUtil.CreateRun("* ", true, false, false);
                        obtainingDataProcedure.Add(r1);
                        obtainingDataProcedure.Add(s1);

                        doc.Body.Add(obtainingDataProcedure);

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (var item in childConsentResolved.Where(c => c.resolved))
                        {
                            var p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                            var r = OfficeWordAPIUtil.CreateRun(item.mitigation, false, false, false);
                            p.Add(r);
                            doc.Body.Add(p);
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Footnote 1 matches the single asterisk written after the consent
                        // sentence above.
                        doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S415", "Parental Consent Not Provided for the Collection of Data from Minors")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                    {
                        // Without a resolved control, the same S40 sentence is written through
                        // AddParagraphRed, with no marker, mitigation list or footnote.
                        OfficeWordAPIUtil.AddParagraphRed(doc, IL8N.IL8NHelper._getstring(category, "S40", "Consent is not always acquired through the holder of parental responsibility."), HorizontalAlignmentType.Left, true, false, false);
                    }
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S39", "Consent is always acquired through the holder of parental responsibility."), HorizontalAlignmentType.Left, false, false, false);
                }
            }

            // Like section 5, this section ends with a page break.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
