/*
 * Writes the Wireless (section 8) and Business Associates (section 9) chapters of a HIPAA
 * evidence-of-compliance Word document. Wireless and Business are the entry points, and each calls
 * its subsection writers in a fixed order. Every writer appends straight to doc.Body, so call
 * order is document order. Each subsection opens with a bookmark and a styled heading, then a
 * bordered block quoting the HIPAA citation, then findings taken from survey answers or from
 * class-level fields. Those fields are the service-used flags, the agreement flags and the
 * exception explanation strings, and none of them is assigned here. Findings use plain text when a
 * requirement is met, the "ccw" color when an exception explanation exists, and red otherwise.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.TextFields;
using MindFusion.Charting.WinForms;
using MindFusion.Diagramming;
using NetworkAssessment.IL8N;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NLog;
using NLog.Targets;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using MindFusion.Diagramming.Export.Visio;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        #region Wireless
        /// <summary>
        /// Writes subsection 8.3 under bookmark "Wireless3". It adds a sentence on whether the
        /// wireless key changed after the latest high-risk employee termination, or a statement
        /// that no wireless is offered. The site interview is used when present; the onsite survey
        /// is read only when siteInterview is null.
        /// </summary>
        private static void WirelessWorkforceSecurity(WordDocument doc, NetworkAssessment.Survey.Model.Survey siteInterview, NetworkAssessment.Survey.Model.Survey onsiteSurvey)
        {
            //Wireless 3
            OfficeWordAPIUtil.AddBookmark("Wireless3", doc);
            //text
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S370", "8.3 - Workforce Security"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The citation paragraph holds two runs: the section reference, created with the extra
            // true argument, then the rule text. The pair is wrapped in one bordered block.
            Paragraph p1 = new Paragraph();
            Run run_1;
            run_1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S371", "§164.308(a)(3)(ii)(c): "), true);
            Run run_2;
            run_2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S372", "Termination Procedures - Implement procedures for terminating access to electronic protected health information when the employment of a workforce member ends or as required by determinations made as specified in paragraph (a)(3)(ii)(b)."));
            p1.Add(run_1);
            p1.Add(run_2);

            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph> { p1 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Picks which of the two outcomes is written. It starts false, so when no matching
            // answer is found the "no wireless" sentence is used.
            Boolean employeeTermination = false;

            if (siteInterview != null)
            {
                // Any matching topic with a non-empty note sets the flag. The note's content is
                // not checked on this pass, and nothing in this loop resets the flag once it is
                // true.
                foreach (Topic topic in SurveyHelper.GetTopicOrFollowupTopicWithId(siteInterview, "SI_W1001"))
                {
                    if (!String.IsNullOrEmpty(topic.GetNote()))
                    {
                        employeeTermination = true;
                    }
                }
            }
            else
            {
                // Without a site interview, answers to OSS_WIFI1002 decide instead. The comparison
                // is case-insensitive, and every non-empty note overwrites the flag, so the last
                // matching topic wins. Example: notes "Yes" then "No" leave it false.
                List<Topic> topicWirelessLocated = SurveyHelper.GetTopicOrFollowupTopicWithId(onsiteSurvey, "OSS_WIFI1002");
                foreach (Topic topic in topicWirelessLocated)
                {
                    if (!String.IsNullOrEmpty(topic.GetNote()))
                    {
                        String note = topic.GetNote();

                        if (note.ToUpper() == "YES")
                        {
                            employeeTermination = true;
                        }
                        else
                        {
                            employeeTermination = false;
                        }
                    }
                }
            }

            // A second pass reads the actual answer for SI_W1001. When siteInterview is null, that
            // same ID is looked up in the onsite survey.
            if (employeeTermination)
            {
                // Stays empty if no non-empty note is found. Neither the "NO" nor the "YES" branch
                // then matches, and nothing is written under the heading.
                String note = string.Empty;

                if (siteInterview != null)
                {
                    // When several topics match, the last non-empty note wins.
                    foreach (Topic topic in SurveyHelper.GetTopicOrFollowupTopicWithId(siteInterview, "SI_W1001"))
                    {
                        if (!String.IsNullOrEmpty(topic.GetNote()))
                        {
                            note = topic.GetNote();
                        }
                    }
                }
                else
                {
                    List<Topic> topicT1030 = SurveyHelper.GetTopicOrFollowupTopicWithId(onsiteSurvey, "SI_W1001");
                    foreach (Topic topic in topicT1030)
                    {
                        if (!String.IsNullOrEmpty(topic.GetNote()))
                        {
                            note = topic.GetNote();
                        }
                    }
                }

                // The comparison is case-insensitive. "NO" produces the statement that the key has
                // been changed, and "YES" produces the red warning that it has not. Any other
                // answer writes no sentence.
                if (note.ToUpper() == "NO")
                {
                    Paragraph p = new Paragraph();
                    Run a1;
                    a1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S373", "The wireless key "));
                    Run a2;
                    // Only the middle of the three runs is underlined, so "has been changed"
                    // stands out inside one paragraph.
                    a2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S374", "has been changed"), underline: true);
                    Run a3;
                    a3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S375", " since the latest high risk employee termination."));
                    p.Add(a1);
                    p.Add(a2);
                    p.Add(a3);
                    doc.Body.Add(p);
                }
                else if (note.ToUpper() == "YES")
                {
                    // The unmet result is written bold, red and justified as a single paragraph.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S376", "The wireless key has not been changed since the latest high risk employee termination."), alignment: HorizontalAlignmentType.Justified, bold: true, color: "red");
                }
            }
            else
            {
                // Reached whenever employeeTermination stayed false, including when no matching
                // topic exists at all.
                Paragraph p3 = new Paragraph();
                Run c1;
                c1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S472", "We do not provide wireless to employees or vendors."));
                p3.Add(c1);
                doc.Body.Add(p3);
            }
        }

        /// <summary>
        /// Writes section 8 under bookmark "Wireless": a Heading 1 followed by three subsections.
        /// wifiScans and ccwIssue go only to the access-authorization subsection.
        /// </summary>
        private static void Wireless(WordDocument doc, NetworkAssessment.Survey.Model.Survey siteInterview, NetworkAssessment.Survey.Model.Survey onsiteSurvey, List<WifiScan> wifiScans, List<HIPAACCW> ccwIssue)
        {
            //2
            OfficeWordAPIUtil.AddBookmark("Wireless", doc);
            //text
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S377", "8 - Wireless"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            WirelessAccessAuthorization(doc, siteInterview, onsiteSurvey, wifiScans, ccwIssue);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            WirelessAccessEstablishment(doc, siteInterview, onsiteSurvey);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // Workforce security is written last, after access authorization and access
            // establishment, each preceded by a blank paragraph.
            WirelessWorkforceSecurity(doc, siteInterview, onsiteSurvey);
        }
        #endregion

        #region Business
        /// <summary>
        /// Writes section 9 under bookmark "Business". The service-provider, data-center and fax
        /// subsections take only the document and read class-level fields. Cloud services and
        /// sync-folder contracts also receive the assessment data, survey data and the ccwIssue
        /// list.
        /// </summary>
        private static void Business(WordDocument doc, AssessmentData ad, NetworkAssessment.Survey.Model.Survey onsiteSurvey, NetworkAssessment.Survey.Model.Survey computerIdentificationSurvey, NetworkAssessment.Survey.Model.Survey inactiveComputerIdentificationWorksheet, List<HIPAACCW> ccwIssue)
        {
            //9
            OfficeWordAPIUtil.AddBookmark("Business", doc);
            //text
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S378", "9 - Business Associates"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            BusinessServiceProviders(doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            BusinessDataCenterAndCloudServers(doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The fax subsection and its trailing blank paragraph appear only if faxes are sent or
            // received. Otherwise cloud services follows the blank paragraph above, so spacing
            // stays single.
            if (sendeFax || receiveeFax)
            {
                BusinessFaxService(doc);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            BusinessCloudServices(doc, ad, computerIdentificationSurvey, ccwIssue);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            BusinessAssociateContractsForSyncFolders(doc, ad, onsiteSurvey, computerIdentificationSurvey, ccwIssue);
        }

        /// <summary>
        /// Writes subsection 9.1, listing which service providers have a Business Associate
        /// Agreement. It reads three service-used flags (hasDataCenter, sendeFax, receiveeFax),
        /// three matching agreement flags and three exception explanation strings, and none are set
        /// here. Their values at call time decide which wording and colors appear.
        /// </summary>
        private static void BusinessServiceProviders(WordDocument doc)
        {
            //1
            OfficeWordAPIUtil.AddBookmark("Business1", doc);
            //text
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S379", "9.1 - Business Associate Agreements with Service Providers"), "Heading 2");
            // Adds two blank paragraphs after the heading, where the other subsections add one.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            Paragraph p = new Paragraph();
            Run run_1;
            run_1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S410", "§164.308(b)(1): "), true);
            string text = IL8NHelper._getstring(_category, "S411", "Business Associate Agreements and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in ");
            string text1 = IL8NHelper._getstringSectional(_category, "S4110", "§160.103. The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with ");
            string text2 = IL8NHelper._getstringSectional(_category, "S41100", "§164.314(a)(1) standards.");
            // Three separately looked-up pieces are joined into one run, so the citation reads as
            // one continuous sentence after the section reference run.
            string combinedText = text + text1 + text2;
            Run run_2;
            run_2 = OfficeWordAPIUtil.CreateRun(combinedText);
            p.Add(run_1);
            p.Add(run_2);

            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph> { p });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Branch 1 needs all three agreement flags true. Each service is then listed only if
            // it is both used and covered, all in plain text.
            if (hasDataCenterBA && sendeFaxBA && receiveeFaxBA)
            {
                Paragraph ppp1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S432", "Our organization has one or more Business Associates Agreements. Please refer to the provided copies of the BAAs in the attached documentation."), alignment: HorizontalAlignmentType.Justified);
                doc.Body.Add(ppp1);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // A true agreement flag for a service that is not used adds no line.
                if (hasDataCenter)
                {
                    if (hasDataCenterBA)
                    {
                        Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S437", "Business Associate Agreement with the Data Center."), alignment: HorizontalAlignmentType.Justified);
                        OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                        doc.Body.Add(pp3);
                    }
                }

                if (sendeFax)
                {
                    if (sendeFaxBA)
                    {
                        Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S438", "Business Associate Agreement with the eFax Service used to send faxes."), alignment: HorizontalAlignmentType.Justified);
                        OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                        doc.Body.Add(pp3);
                    }
                }

                if (receiveeFax)
                {
                    if (receiveeFaxBA)
                    {
                        Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S439", "Business Associate Agreement with the eFax Service used to receive faxes."), alignment: HorizontalAlignmentType.Justified);
                        OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                        doc.Body.Add(pp3);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else if (hasDataCenter && !hasDataCenterBA && !sendeFaxBA && !receiveeFaxBA)
            {
                // Branch 2: a data center is used but none of the three agreement flags is set, so
                // the "not applicable" text is written in red. Branch 3 below writes the same text
                // uncolored when there is no data center either.
                Paragraph ppp1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S433", "Our organization does not have any Business Associates that meet the requirements of the 2013 HIPAA Omnibus Final Rule. This compliance requirement is not applicable."), alignment: HorizontalAlignmentType.Justified, color: "red");
                doc.Body.Add(ppp1);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else if (!hasDataCenter && !hasDataCenterBA && !sendeFaxBA && !receiveeFaxBA)
            {
                // Only hasDataCenter and the agreement flags are tested, so this also covers fax
                // services used without any agreement.
                Paragraph ppp1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S433", "Our organization does not have any Business Associates that meet the requirements of the 2013 HIPAA Omnibus Final Rule. This compliance requirement is not applicable."), alignment: HorizontalAlignmentType.Justified);
                doc.Body.Add(ppp1);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                // By De Morgan this equals hasDataCenterBA || sendeFaxBA || receiveeFaxBA. The
                // earlier branches take every all-true and all-false combination, so only mixed
                // ones arrive here. Example: data center agreement true and send-fax agreement
                // false leads to the S434 paragraph and a per-service list.
                if (!(!hasDataCenterBA && !sendeFaxBA) || receiveeFaxBA)
                {
                    Paragraph ppp1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S434", "We do not have a Business Associate Agreement with one or more of our Service Providers."), alignment: HorizontalAlignmentType.Justified);
                    doc.Body.Add(ppp1);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    // Each used service gets one line, colored by a three-way rule. The line is
                    // plain when its agreement flag is true, "ccw" when there is no agreement but
                    // its explanation string is non-empty, and red otherwise.
                    if (hasDataCenter)
                    {
                        if (hasDataCenterBA)
                        {
                            Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S437", "Business Associate Agreement with the Data Center."), alignment: HorizontalAlignmentType.Justified);
                            OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                            doc.Body.Add(pp3);
                        }
                        else if (!string.IsNullOrEmpty(dataCenterCCWBA))
                        {
                            Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S437", "Business Associate Agreement with the Data Center."), alignment: HorizontalAlignmentType.Justified, color: "ccw");
                            OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                            doc.Body.Add(pp3);
                        }
                        else
                        {
                            Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S437", "Business Associate Agreement with the Data Center."), alignment: HorizontalAlignmentType.Justified, color: "red");
                            OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                            doc.Body.Add(pp3);
                        }
                    }

                    // The send and receive fax services follow the same three-way rule. A service
                    // that is not used gets no line at all.
                    if (sendeFax)
                    {
                        if (sendeFaxBA)
                        {
                            Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S438", "Business Associate Agreement with the eFax Service used to send faxes."), alignment: HorizontalAlignmentType.Justified);
                            OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                            doc.Body.Add(pp3);
                        }
                        else if (!string.IsNullOrEmpty(sendCCWBA))
                        {
                            Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S438", "Business Associate Agreement with the eFax Service used to send faxes."), alignment: HorizontalAlignmentType.Justified, color: "ccw");
                            OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                            doc.Body.Add(pp3);
                        }
                        else
                        {
                            Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S438", "Business Associate Agreement with the eFax Service used to send faxes."), alignment: HorizontalAlignmentType.Justified, color: "red");
                            OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                            doc.Body.Add(pp3);
                        }
                    }

                    if (receiveeFax)
                    {
                        if (receiveeFaxBA)
                        {
                            Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S439", "Business Associate Agreement with the eFax Service used to receive faxes."), alignment: HorizontalAlignmentType.Justified);
                            OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                            doc.Body.Add(pp3);
                        }
                        else if (!string.IsNullOrEmpty(receiveCCWBA))
                        {
                            Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S439", "Business Associate Agreement with the eFax Service used to receive faxes."), alignment: HorizontalAlignmentType.Justified, color: "ccw");
                            OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                            doc.Body.Add(pp3);
                        }
                        else
                        {
                            Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S439", "Business Associate Agreement with the eFax Service used to receive faxes."), alignment: HorizontalAlignmentType.Justified, color: "red");
                            OfficeWordAPIUtil.ParagraphIndentation(pp3, 1);
                            doc.Body.Add(pp3);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            // Runs after whichever branch was taken. Any non-empty explanation string adds this
            // pointer to the Security Exception Worksheet, even in branches that list no
            // ccw-colored line.
            if (!string.IsNullOrEmpty(dataCenterCCWBA) || !string.IsNullOrEmpty(sendCCWBA) || !string.IsNullOrEmpty(receiveCCWBA))
            {
                Paragraph pa2 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S435", "Please refer to our explanation of how we handle Business Associates in the Security Exception Worksheet."), alignment: HorizontalAlignmentType.Justified, color: "ccw");
                doc.Body.Add(pa2);
            }
        }

        /// <summary>
        /// Writes subsection 9.2 under bookmark "Business2". Subsection 9.2.1 is always written.
        /// The contact table, the 9.2.2 heading with bookmark "Business2.2" and the agreement
        /// status exist only when hasDataCenter is true; otherwise one sentence follows 9.2.1.
        /// </summary>
        private static void BusinessDataCenterAndCloudServers(WordDocument doc)
        {
            //2
            OfficeWordAPIUtil.AddBookmark("Business2", doc);
            //text
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S380", "9.2 - Cloud Servers and Data Centers"), "Heading 2");

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph p = new Paragraph();
            Run run_1;
            run_1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S381", "§164.308(a)(7)(ii)(a): "), true);
            string text = IL8NHelper._getstring(_category, "S382", "Data Backup Plan - Establish and implement procedures to create and maintain retrievable exact copies of electronic protected health information. ");
            string text1 = IL8NHelper._getstringSectional(_category, "S3820", "§164.308(a)(7)(ii)(b): ");
            string text2 = IL8NHelper._getstring(_category, "S3821", "Establish (and implement as needed) procedures to restore any loss of data.");
            string combinedText = text + text1 + text2;
            Run run_2;
            run_2 = OfficeWordAPIUtil.CreateRun(combinedText);
            p.Add(run_1);
            p.Add(run_2);

            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph> { p });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //Asterisk for CCW
            Run r2 = OfficeWordAPIUtil.CreateRun(" *");
            // The asterisk is a superscript " *" in the ccw color. It is built up front but
            // attached only in the exception branch, to mark the unmet item and tie it to the
            // footnote paragraph written there.
            OfficeWordAPIUtil.CreateRunColor(r2, "ccw");
            r2.VerticalAlignment = VerticalAlignment.Superscript;

            OfficeWordAPIUtil.AddBookmark("Business2.1", doc);
            // The "9.2.1 - " numbering is a fixed prefix joined to the looked-up title; 9.2.2
            // below works the same way.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "9.2.1 - " + IL8NHelper._getstring(_category, "S383", "Cloud Servers"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (hasDataCenter)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S384", "We host computers at an external hosted facility/data center that could possibly contain ePHI."), alignment: HorizontalAlignmentType.Justified);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The table has a single row: a label cell of width 30 and a value cell of width
                // 70. When dataCenterInfo is null or empty, the value cell shows a bold "None
                // provided." instead of being left blank.
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                int[] widths = { 30, 70 };
                Row r1 = new Row();
                Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S385", "Contact Information: "), alignment: HorizontalAlignmentType.Justified, width: 30);
                r1.Content.Add(c1);

                if (string.IsNullOrEmpty(dataCenterInfo))
                {
                    Cell c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S386", "None provided."), alignment: HorizontalAlignmentType.Justified, bold: true, width: 70);
                    r1.Content.Add(c2);
                }
                else
                {
                    Cell c2 = OfficeWordAPIUtil.CreateCell(dataCenterInfo, alignment: HorizontalAlignmentType.Justified, width: 70);
                    r1.Content.Add(c2);
                }

                // The row is added with the same table type used to create the table. The table's
                // text size is set before the table is appended to the body.
                ReportModernUtil.AddRowToTableReportModernization(table, r1, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                OfficeWordAPIUtil.TableTextSize(table);
                doc.Body.Add(table);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddBookmark("Business2.2", doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, "9.2.2 - " + IL8NHelper._getstring(_category, "S387", "Data Center"), "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S468", "We use an data center."), alignment: HorizontalAlignmentType.Justified);


                // The agreement status follows the same three-way rule as 9.1. An existing
                // agreement gives plain text. An explanation string gives ccw text with the
                // asterisk, the explanation and the footnote. Otherwise the text is bold red.
                if (hasDataCenterBA)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S389", "We have a Business Associate Agreement with the Data Center."), alignment: HorizontalAlignmentType.Justified);
                }
                else if (!string.IsNullOrEmpty(dataCenterCCWBA))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    Paragraph pp3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S390", "We do not have a Business Associate Agreement with the Data Center."), alignment: HorizontalAlignmentType.Justified, color: "ccw");
                    //Add asterisk to incomplete comp item
                    pp3.Add(r2);
                    doc.Body.Add(pp3);

                    //Add CCW Explanation
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // The explanation string is written as stored, after the fixed "Explanation: "
                    // prefix, in italic ccw color.
                    OfficeWordAPIUtil.AddParagraph(doc, "Explanation: " + dataCenterCCWBA, alignment: HorizontalAlignmentType.Justified, color: "ccw", italic: true);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), alignment: HorizontalAlignmentType.Justified, color: "ccw", italic: true);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S390", "We do not have a Business Associate Agreement with the Data Center."), alignment: HorizontalAlignmentType.Justified, bold: true, color: "red");
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                // Without a data center, only this sentence follows the 9.2.1 heading, and no
                // table or 9.2.2 heading is written.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S471", "Our organization does not use a cloud-based EHR system."), alignment: HorizontalAlignmentType.Justified);
            }
        }
        #endregion
    }
}
