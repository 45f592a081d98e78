/*
 * Builds the System Security Plan as a landscape Word document and hands it to the page chunk
 * manager under the report's file name. A single method writes the document from top to bottom:
 * cover and table of contents, an overview filled from System Information Worksheet answers,
 * environment and inventory sections that point readers to companion reports, boundary sections
 * built from the External Information System and External Port Use worksheets, and one requirement
 * block per call for families 3.1 to 3.14. Content goes into the document in call order, so the
 * order of the calls is the layout of the report. Any exception is logged and swallowed, so no
 * chunk is saved, and the thread culture captured at entry is put back at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.CMMC.Util;
using NetworkAssessment.Reports.ComplianceManagerGRC;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NLog;
using SurveyModel = NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class CM2SystemSecurityPlan
    {
        /// <summary>
        /// Produces one report chunk from the given inputs. ad may be null and is checked before
        /// each of its uses below. surveys supplies the three worksheets, found by title. ovb goes
        /// to the summary tables. reportVariables supplies the overview and environment text, the
        /// requirement answers and the output file name. pcm receives the finished document only if
        /// no exception occurs first.
        /// </summary>
        public void GenerateAssessmentDocument(PageChunkManager pcm, ReportTheme theme, IReportStyle reportStyle,
            AssessmentData ad, string serializedRequirementsAssessment, string serializedControlsAssessment,
            string selectedStandards, string selectedControls, string poam, string iso,
            List<SurveyModel.Survey> surveys, OpenVasBuilder ovb, SSPAssessmentVariables reportVariables)
        {
            // The passed style gets the run date first, with ad passed even when it is null. The
            // style carried inside ad is set only when ad exists, because reading ad.reportStyle
            // on a null ad would throw.
            reportStyle.SetRunDateAd(ad, false);
            if (ad != null)
            {
                ad.reportStyle.SetRunDateAd(ad, false);
            }

            // The culture is captured outside the try so that it can still be restored after the
            // catch. Because the catch swallows every Exception, the restore at the end runs on
            // both the success path and the failure path.
            var prevCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                OfficeWordAPIUtil ophelps = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                // Each call builds a new document. Its body section is replaced on the next lines
                // by one that carries the shared margins, and that same section object receives
                // the landscape page size further down.
                WordDocument doc = new WordDocument();
                // IsLandscape is set on the style before the headers, footers and cover table are
                // produced from that same style.
                reportStyle.IsLandscape = true;
                var margins = OfficeWordAPIUtil.Margins;
                doc.Body.Section = new Independentsoft.Office.Word.Sections.Section { PageMargins = margins };

                // The style definitions are assigned as a whole from the modernized set. The list
                // style is then created on the document, after that assignment.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);

                // h is the localized report title. It goes into the page header and becomes the
                // second entry of ReportName, whose first entry is deliberately empty. Like every
                // _getstring call here, it passes the category, a key, and the English wording as
                // the third argument.
                string h = IL8NHelper._getstring(category, "S1", "System Security Plan");
                // HeaderPadding is set before SetHeadersAndFootersReportModernization reads the
                // style on the next call, so the headers are built with it in place.
                reportStyle.HeaderPadding = 81;

                reportStyle.SetHeadersAndFootersReportModernization(doc, h, "", reportStyle, theme, "");
                reportStyle.ReportName = new List<string> { "", h };

                // The page size comes from the style's landscape size and is applied to the
                // section created above, after the headers and footers were attached to the
                // document.
                doc.Body.Section.PageSize = reportStyle.GetLandscapePageSize();

                // The cover table comes first and is followed by a page break, so the table of
                // contents and section 1 start on a fresh page.
                reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // Each worksheet is picked by its exact title. FirstOrDefault keeps only the first
                // match and gives null when none exists. A null systemInfoSurvey skips the seven
                // overview subsections, and a null portUseSurvey produces the red "not performed"
                // message in 2.3.2.
                SurveyModel.Survey externalSystemsSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "External Information System Worksheet").FirstOrDefault();
                SurveyModel.Survey systemInfoSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "System Information Worksheet").FirstOrDefault();
                SurveyModel.Survey portUseSurvey = SurveyHelper.GetSurveysWithTitle(surveys, "External Port Use Worksheet").FirstOrDefault();
                // The flag passed here is the same condition that gates the System Information
                // subsections just below. Keep the two consistent so that the contents and the
                // body agree.
                TableOfContents(doc, systemInfoSurvey != null);

                // Section 1 is opened with AddH1 directly after the contents, unlike sections 2
                // and 3, which open through AddPageBreakH1.
                AddH1(doc, IL8NHelper._getstring(category, "S7", "1 - Overview"));
                OutputOverviewSectionText(doc, reportVariables);

                // Seven H2 subsections are written in fixed order, one for each topic SI001 to
                // SI007. Each one consists of two empty paragraphs, the heading, one empty
                // paragraph, and then that topic's answer written through AddOverviewText.
                if (systemInfoSurvey != null)
                {
                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddH2(doc, IL8NHelper._getstring(category, "S52", "System Name"));
                    AddEmptyPara(doc);
                    // The System Name body is the answer to topic SI001. The remaining subsections
                    // follow the same pattern, each with the next topic id in sequence.
                    string systemName = SurveyHelper.GetTopicOrFollowupTopicResponse(systemInfoSurvey, "SI001");
                    AddOverviewText(doc, systemName);
                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddH2(doc, IL8NHelper._getstring(category, "S53", "System Categorization"));
                    AddEmptyPara(doc);
                    string systemCategorization = SurveyHelper.GetTopicOrFollowupTopicResponse(systemInfoSurvey, "SI002");
                    AddOverviewText(doc, systemCategorization);
                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddH2(doc, IL8NHelper._getstring(category, "S54", "System Identifier"));
                    AddEmptyPara(doc);
                    string systemIdentifier = SurveyHelper.GetTopicOrFollowupTopicResponse(systemInfoSurvey, "SI003");
                    AddOverviewText(doc, systemIdentifier);
                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddH2(doc, IL8NHelper._getstring(category, "S55", "Organization Responsible for Information System"));
                    AddEmptyPara(doc);
                    // SI004 supplies the responsible organization. SI005 and SI006 follow for the
                    // information owner and the system owner. The System Owner text written here
                    // is the one that section 2.4 refers readers back to.
                    string responsibleOrganization = SurveyHelper.GetTopicOrFollowupTopicResponse(systemInfoSurvey, "SI004");
                    AddOverviewText(doc, responsibleOrganization);
                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddH2(doc, IL8NHelper._getstring(category, "S56", "Information Owner"));
                    AddEmptyPara(doc);
                    string informationOwner = SurveyHelper.GetTopicOrFollowupTopicResponse(systemInfoSurvey, "SI005");
                    AddOverviewText(doc, informationOwner);
                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddH2(doc, IL8NHelper._getstring(category, "S57", "System Owner"));
                    AddEmptyPara(doc);
                    string systemOwner = SurveyHelper.GetTopicOrFollowupTopicResponse(systemInfoSurvey, "SI006");
                    AddOverviewText(doc, systemOwner);
                    AddEmptyPara(doc);
                    AddEmptyPara(doc);
                    AddH2(doc, IL8NHelper._getstring(category, "S58", "Function and Purpose"));
                    AddEmptyPara(doc);
                    // SI007 is the last overview topic. The network diagram topic, SI008, is read
                    // later in section 2.2.2 rather than here.
                    string functionAndPurpose = SurveyHelper.GetTopicOrFollowupTopicResponse(systemInfoSurvey, "SI007");
                    AddOverviewText(doc, functionAndPurpose);
                }

                // Section 2 starts on a new page through AddPageBreakH1, which receives the
                // heading text directly. Section 3 opens the same way.
                OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S59", "2 - System Environment"));
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S60", "2.1 - System Environment"));
                AddEmptyPara(doc);
                // The environment narrative comes from reportVariables and is written before the
                // paragraph that points to the attached reports.
                OutputSystemEnvironmentSectionText(doc, reportVariables);
                AddEmptyPara(doc);
                // The first list holds the sentence in pieces, in reading order. The second list
                // repeats, by the same keys, the pieces that name the two companion reports. Key
                // S65 (" report") appears twice because it follows each report name. The remaining
                // four arguments are identical in every call of this shape in the method.
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string> {
                        IL8NHelper._getstring(category, "S63", "See the attached "),
                        IL8NHelper._getstring(category, "S64", "Technical Assessment"),
                        IL8NHelper._getstring(category, "S65", " report"),
                        IL8NHelper._getstring(category, "S67", " and "),
                        IL8NHelper._getstring(category, "S66", "Plan of Action and Milestones"),
                        IL8NHelper._getstring(category, "S65", " report")
                    },
                    new List<string> {
                        IL8NHelper._getstring(category, "S64", "Technical Assessment"),
                        IL8NHelper._getstring(category, "S66", "Plan of Action and Milestones")
                    },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true));

                // The bold summary heading and its tables are written only when both ad and ad.db
                // exist. Without them, the section moves directly to 2.2 with no heading left
                // behind.
                if (ad != null && ad.db != null)
                {
                    AddEmptyPara(doc);
                    AddParaBold(doc, IL8NHelper._getstring(category, "S69", "SYSTEM NETWORK ASSESSMENT SUMMARY"));
                    AddEmptyPara(doc);
                    // doc is passed by ref, so whatever document the call leaves in the variable
                    // is the one every later step writes into and saves.
                    AddAssessmentSummaryTablesCmmcPre20937(ref doc, ad, ovb, false, null);
                }

                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // Section 2.2 consists of fixed narrative that sends readers to other reports.
                // Only the network diagram subsection, 2.2.2, depends on survey answers.
                AddH2(doc, IL8NHelper._getstring(category, "S89", "2.2 - Computer Asset and Non-Active Directory Device Inventory"));
                AddEmptyPara(doc);
                AddH3(doc, IL8NHelper._getstring(category, "S90", "2.2.1 - System Hardware Inventory"));
                AddEmptyPara(doc);
                AddH4(doc, IL8NHelper._getstring(category, "S91", "Windows Computer Asset Inventory"));
                AddEmptyPara(doc);
                // Key S9301, "Technical Assessment Report", is shared by every inventory paragraph
                // in 2.2 and 2.3. Changing that single entry changes all of them. The pieces are
                // joined as written, so any spacing must live inside the localized strings.
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string> {
                        IL8NHelper._getstring(category, "S92", "An automated inventory of Windows computer assets in the network was performed as part of this assessment. The discovered assets can be seen in the "),
                        IL8NHelper._getstring(category, "S93", "Asset Inventory Review Worksheet"),
                        IL8NHelper._getstring(category, "S9300", " and referenced in the "),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> {
                        IL8NHelper._getstring(category, "S93", "Asset Inventory Review Worksheet"),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true));

                AddEmptyPara(doc);
                // This paragraph names a single report, so both lists carry the same one key,
                // S9301.
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string> {
                        IL8NHelper._getstring(category, "S9400", "The details associated with each Windows computer can be seen in the "),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> { IL8NHelper._getstring(category, "S9301", "Technical Assessment Report") },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true));

                AddEmptyPara(doc);
                // Non-Active Directory devices get their own H4 block, with the same layout as the
                // Windows block: heading, empty paragraph, formatted sentence.
                AddH4(doc, IL8NHelper._getstring(category, "S96", "Non-Active Directory Device Inventory"));
                AddEmptyPara(doc);
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string> {
                        IL8NHelper._getstring(category, "S97", "An automated inventory of Non-Active Directory Device assets in the network was performed as part of this assessment. The discovered assets can be seen in the "),
                        IL8NHelper._getstring(category, "S98", "Non-AD Devices section"),
                        IL8NHelper._getstring(category, "S99", " contained within the "),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> {
                        IL8NHelper._getstring(category, "S98", "Non-AD Devices section"),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true));

                AddEmptyPara(doc);
                // The printer block follows the same pattern, with S103 naming the section of the
                // Technical Assessment Report.
                AddH4(doc, IL8NHelper._getstring(category, "S101", "Printer Asset Inventory"));
                AddEmptyPara(doc);
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string> {
                        IL8NHelper._getstring(category, "S102", "An automated inventory of Printer assets in the network was performed as part of this assessment. The discovered assets can be seen in the "),
                        IL8NHelper._getstring(category, "S103", "Printers section"),
                        IL8NHelper._getstring(category, "S104", " of the "),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> {
                        IL8NHelper._getstring(category, "S103", "Printers section"),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true));

                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The network diagram subsection is always written. Its content depends on whether
                // topic SI008 exists and whether its response is exactly "Yes".
                AddH3(doc, IL8NHelper._getstring(category, "S106", "2.2.2 - Network Diagram"));
                string networkDiagramResponse = SurveyHelper.GetTopicOrFollowupTopicResponse(systemInfoSurvey, "SI008");
                // The reference text comes from the follow-up id SI008_yes. These lookups run even
                // when systemInfoSurvey is null, because this section is not gated on the
                // worksheet.
                string networkDiagramReference = SurveyHelper.GetTopicOrFollowupTopicResponse(systemInfoSurvey, "SI008_yes");
                string networkDiagramNote = SurveyHelper.GetTopicOrFollowupTopicNote(systemInfoSurvey, "SI008");
                AddEmptyPara(doc);
                // When SI008 is not found, FirstOrDefault gives null and the final else branch
                // writes only the "not referenced" sentence.
                Topic networkDiagramTopic = SurveyHelper.GetTopicWithId(systemInfoSurvey, "SI008").FirstOrDefault();
                // An absent reference becomes empty text. For example, if SI008_yes has no answer,
                // the sentence ends "Reference ." with nothing between the word and the period.
                if (string.IsNullOrEmpty(networkDiagramReference)) { networkDiagramReference = ""; }
                if (networkDiagramTopic != null)
                {
                    // The comparison is an exact, case-sensitive string match. "yes", "YES", an
                    // empty answer or any other value falls to the "not referenced" branch.
                    if (networkDiagramTopic.Response == "Yes")
                    {
                        AddPara(doc, IL8NHelper._getstring(category, "S107", "A network diagram has been included as part of this System Security Plan. Reference ") + networkDiagramReference + ".");
                        // In the Yes branch, the exhibits are listed from the first follow-up
                        // topic, not from SI008 itself. The note, however, is still read from
                        // SI008.
                        Topic followupTopic = SurveyHelper.GetFollowupTopics(networkDiagramTopic).FirstOrDefault();
                        // A note is written only when it is non-empty. It gets a "Note:" label,
                        // empty paragraphs around it, and then the note text as its own paragraph.
                        if (!string.IsNullOrEmpty(networkDiagramTopic.Note))
                        {
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S10801", "Note:"));
                            AddEmptyPara(doc);
                            AddPara(doc, networkDiagramTopic.Note);
                        }
                        // Each attachment name becomes a separate paragraph under one "Exhibit:"
                        // label. When the follow-up has no attachments, the label is still
                        // written, followed by the S10803 sentence.
                        if (followupTopic.Attachments.Count > 0)
                        {
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S10802", "Exhibit:"));
                            foreach (Attachment att in followupTopic.Attachments)
                            {
                                AddEmptyPara(doc);
                                AddPara(doc, att.Name);
                            }
                        }
                        else
                        {
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S10802", "Exhibit:"));
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S10803", "The network diagram has not been included in this System Security Plan."));
                        }
                    }
                    else
                    {
                        // For any answer other than "Yes", the "not referenced" sentence is
                        // written first. The note and exhibits that follow are taken from SI008
                        // itself.
                        AddPara(doc, IL8NHelper._getstring(category, "S108", "The organization's system network diagram is not referenced in this System Security Plan."));
                        if (!string.IsNullOrEmpty(networkDiagramTopic.Note))
                        {
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S10801", "Note:"));
                            AddEmptyPara(doc);
                            AddPara(doc, networkDiagramTopic.Note);
                        }
                        // In this branch, exhibits are read from the parent topic. When there are
                        // none, nothing follows: no "Exhibit:" label and no placeholder sentence,
                        // unlike the Yes branch.
                        if (networkDiagramTopic.Attachments.Count > 0)
                        {
                            AddEmptyPara(doc);
                            AddPara(doc, IL8NHelper._getstring(category, "S10802", "Exhibit:"));
                            foreach (Attachment att in networkDiagramTopic.Attachments)
                            {
                                AddEmptyPara(doc);
                                AddPara(doc, att.Name);
                            }
                        }
                    }
                }
                else
                {
                    // This branch covers a missing SI008 topic. It writes only the sentence, with
                    // no note or exhibit handling.
                    AddPara(doc, IL8NHelper._getstring(category, "S108", "The organization's system network diagram is not referenced in this System Security Plan."));
                }
                AddEmptyPara(doc);
                // The pointer to the System Information Worksheet is written after all three
                // network diagram cases.
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string> {
                        IL8NHelper._getstring(category, "S10804", "Refer to the "),
                        IL8NHelper._getstring(category, "S10805", "System Information Worksheet"),
                        IL8NHelper._getstring(category, "S10806", " for additional details")
                    },
                    new List<string> { IL8NHelper._getstring(category, "S10805", "System Information Worksheet") },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true));

                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The software inventory is not listed here. The paragraph only directs readers to
                // the Technical Assessment Report.
                AddH3(doc, IL8NHelper._getstring(category, "S109", "2.2.3 - Software Application Inventory"));
                AddEmptyPara(doc);
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string> {
                        IL8NHelper._getstring(category, "S110", "An automated inventory of installed software was performed as part of this assessment. The discovered software applications can be seen in the "),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> { IL8NHelper._getstring(category, "S9301", "Technical Assessment Report") },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true));

                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // Section 2.3 collects the boundary evidence. Subsections 2.3.1 and 2.3.2 are
                // driven by worksheet data, and 2.3.3 and 2.3.4 are fixed references.
                AddH2(doc, IL8NHelper._getstring(category, "S112", "2.3 - System Boundaries"));
                AddEmptyPara(doc);
                AddH3(doc, IL8NHelper._getstring(category, "S113", "2.3.1 - External Information Systems"));
                // hasTableRows becomes true only when at least one topic matches the table id and
                // the first match's table has one or more rows. Any further matches are never
                // examined.
                bool hasTableRows = false;
                List<Topic> tableTopics = SurveyHelper.GetTopicOrFollowupTopicWithId(externalSystemsSurvey, "NIST_EXTERNALINFORMATIONSYSTEMWORKSHEET_TABLE").ToList();
                Topic tableTopic = null;
                if (tableTopics.Count > 0)
                {
                    tableTopic = tableTopics[0];
                    if (tableTopic.Table.Rows.Count > 0)
                    {
                        hasTableRows = true;
                    }
                }
                if (hasTableRows)
                {
                    AddEmptyPara(doc);
                    // These two strings are looked up under the "Evidence of CMMC Compliance"
                    // category instead of the class's category. Keys S375 and S374 also appear
                    // later under the class's category with different English text.
                    AddPara(doc, IL8NHelper._getstring("Evidence of CMMC Compliance", "S375", "The following external information systems were catalogued as a part of this assessment:"));
                    if (tableTopic != null)
                    {
                        AddEmptyPara(doc);
                        // The first matching table topic is rendered by
                        // SurveyResults.GDPRTopicDetails, which also receives the worksheet's
                        // Name.
                        SurveyResults.GDPRTopicDetails(doc, tableTopic, false, true, externalSystemsSurvey.Name, true);
                    }
                }
                else
                {
                    AddEmptyPara(doc);
                    // With no catalogued rows, a centered paragraph is written and colored "red"
                    // before it is added to the body.
                    Independentsoft.Office.Word.Paragraph agp = OfficeWordAPIUtil.CreateParagraph(
                        IL8NHelper._getstring("Evidence of CMMC Compliance", "S374", "No external information systems were catalogued as a part of this assessment."),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.SetParagraphTextColor(agp, "red");
                    doc.Body.Add(agp);
                }
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // Subsection 2.3.2 builds one table per IP category from the port use worksheet.
                // It recolors flagged cells in place and then writes summary messages based on
                // flags gathered across all the tables.
                AddH3(doc, IL8NHelper._getstring(category, "S123", "2.3.2 - External IP Address and Port Use Summary"));
                AddEmptyPara(doc);

                // These two flags decide whether a row with no matching mitigation entry is still
                // flagged. In that case the row is recorded with justificationMitigationText or
                // undocumentedMitigationText. In this method they start false and both texts start
                // empty.
                bool flagMissingJustification = false;
                bool flagUndocumented = false;
                string justificationMitigationText = "";
                string undocumentedMitigationText = "";
                // The mitigation lists are looked up by IP address and port. The flagged lists
                // collect one copied entry for each match found, or one generic entry for each
                // flag-driven case.
                List<CMMCGeneralUtil.ExternalPortMitigation> justificationMitigations = new List<CMMCGeneralUtil.ExternalPortMitigation>();
                List<CMMCGeneralUtil.ExternalPortMitigation> undocumentedMitigations = new List<CMMCGeneralUtil.ExternalPortMitigation>();
                List<CMMCGeneralUtil.ExternalPortMitigation> flaggedJustifications = new List<CMMCGeneralUtil.ExternalPortMitigation>();
                List<CMMCGeneralUtil.ExternalPortMitigation> flaggedUndocumented = new List<CMMCGeneralUtil.ExternalPortMitigation>();
                // The four summary messages are looked up once, before the loop, and chosen after
                // all the tables are written.
                string notDocumentedMessage = IL8NHelper._getstring(category, "S471", "One or more services, protocols or ports in use have been implemented and are not documented within the standards, or the business justification has not been clearly specified. Please remediate immediately attention is required.");
                string compliantMessage = IL8NHelper._getstring(category, "S472", "All services, protocols or ports that are in use and/or implemented have been examined and confirmed as being compliant with the configuration standards as defined and are justified for use by a specified business reason in compliance with the policies and procedures.");
                string insecureMessage = IL8NHelper._getstring(category, "S473", "One or more insecure services have not been identified and/or one or more service's security features have not been implemented. Please remediate immediately attention is required.");
                string insecureDocumentedMessage = IL8NHelper._getstring(category, "S474", "All insecure services have been identified and each service's security features have been documented in compliance with the requirement.");
                // These two flags record whether any justification cell or documentation cell was
                // flagged in any table. They decide whether the summary messages are colored "ccw"
                // with an asterisk or colored "red".
                bool justificationFlagged = false;
                bool undocumentedFlagged = false;
                // The marker is a bold " *" run in superscript. The same run object is appended to
                // recolored port cells and to the summary paragraphs that refer to them.
                Independentsoft.Office.Word.Run asteriskRun = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                asteriskRun.VerticalAlignment = Independentsoft.Office.Word.VerticalAlignment.Superscript;

                if (portUseSurvey != null)
                {
                    // All three flags are passed by ref to every table builder call. Their values
                    // after the loop therefore reflect what every call left behind, not just the
                    // last category's.
                    bool allCompliant = true;
                    bool hasUndocumentedPorts = false;
                    bool hasInsecureServices = false;

                    // Each category produces one table. The category's Name is the value compared
                    // with each mitigation's IpAddress, so one category corresponds to one
                    // address.
                    for (int categoryIndex = 0; categoryIndex < portUseSurvey.Categories.Count; categoryIndex++)
                    {
                        SurveyModel.Category ipCategory = portUseSurvey.Categories[categoryIndex];
                        bool isMessageYellow = false;
                        // An empty paragraph goes between consecutive tables, not before the
                        // first. For example, three categories produce two separators.
                        if (categoryIndex != 0)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }

                        // The returned table is post-processed by the row loop below and appended
                        // to the body only after its cells have been updated.
                        Independentsoft.Office.Word.Tables.Table table = ComplianceHelper.AddGDPRExternalIpTableReportModernization(doc, ipCategory,
                            ref allCompliant, ref hasUndocumentedPorts, ref hasInsecureServices, true);

                        // rowIndex 0 is the header row, which is skipped. Every later row has
                        // rowIndex of at least 1, which satisfies the rowIndex > 0 checks below.
                        int rowIndex = 0;
                        foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
                        {
                            if (rowIndex == 0)
                            {
                                rowIndex++;
                                continue;
                            }

                            // Each row's first cell is expected to hold a paragraph whose first
                            // element is a run. The explicit casts throw InvalidCastException if
                            // the layout differs, and the catch at the end then abandons the whole
                            // report.
                            Independentsoft.Office.Word.Tables.Cell portCell = (Independentsoft.Office.Word.Tables.Cell)row.Content[0];
                            Independentsoft.Office.Word.Paragraph portParagraph = (Independentsoft.Office.Word.Paragraph)portCell.Content[0];
                            Independentsoft.Office.Word.Run portRun = (Independentsoft.Office.Word.Run)portParagraph.Content[0];

                            // Rows with a single cell are skipped. Any row with more than one cell
                            // must have at least four, because cells 1 and 3 are read next.
                            if (row.Content.Count == 1)
                                continue;

                            // Column 1 holds the justification text and column 3 the documentation
                            // status. Column 2 is not read here.
                            string justificationText = OfficeWordAPIUtil.TextFromCell((Independentsoft.Office.Word.Tables.Cell)row.Content[1]);
                            string documentationText = OfficeWordAPIUtil.TextFromCell((Independentsoft.Office.Word.Tables.Cell)row.Content[3]);

                            // Every Text element in the port run is treated as its own port
                            // number. A run split into several Text elements is therefore checked
                            // once per element.
                            foreach (IContentElement element in portRun.GetContentElements())
                            {
                                if (element is Independentsoft.Office.Word.Text text)
                                {
                                    string portNumber = text.Value;
                                    // The match is an exact, case-sensitive comparison against the
                                    // localized "No justification provided" text from the GDPR
                                    // category. The table builder must write that exact string for
                                    // the row to be considered.
                                    if (justificationText.Equals(IL8NHelper._getstring("GDPR Evidence Of Compliance", "S317", "No justification provided")))
                                    {
                                        bool mitigationFound = false;
                                        // The scan does not stop at the first hit. For example,
                                        // two mitigation entries for the same address and port
                                        // both set mitigationFound, and both add an entry to
                                        // flaggedJustifications.
                                        foreach (var mitigation in justificationMitigations)
                                        {
                                            if (mitigation.IpAddress.Equals(ipCategory.Name) && mitigation.PortNumber.Equals(portNumber))
                                            {
                                                mitigationFound = true;
                                                justificationFlagged = true;
                                                flaggedJustifications.Add(new CMMCGeneralUtil.ExternalPortMitigation(mitigation.IpAddress, mitigation.PortNumber, mitigation.MitigationText));
                                            }
                                        }
                                        // A matched row has its justification cell recolored
                                        // "ccw". Without a match, the row is flagged only when
                                        // flagMissingJustification is set, and it is then recorded
                                        // with the generic justification text.
                                        if (mitigationFound && rowIndex > 0)
                                        {
                                            OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[1], "ccw");
                                            isMessageYellow = true;
                                        }
                                        else
                                        {
                                            if (flagMissingJustification && rowIndex > 0)
                                            {
                                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[1], "ccw");
                                                isMessageYellow = true;
                                                justificationFlagged = true;
                                                flaggedJustifications.Add(new CMMCGeneralUtil.ExternalPortMitigation(ipCategory.Name, portNumber, justificationMitigationText));
                                            }
                                        }
                                    }
                                    // The documentation column follows the same logic, using the
                                    // localized "Undocumented" text, undocumentedMitigations and
                                    // flagUndocumented, and recolors cell 3.
                                    if (documentationText.Equals(IL8NHelper._getstring("GDPR Evidence Of Compliance", "S316", "Undocumented")))
                                    {
                                        bool mitigationFound = false;
                                        foreach (var mitigation in undocumentedMitigations)
                                        {
                                            if (mitigation.IpAddress.Equals(ipCategory.Name) && mitigation.PortNumber.Equals(portNumber))
                                            {
                                                mitigationFound = true;
                                                undocumentedFlagged = true;
                                                flaggedUndocumented.Add(new CMMCGeneralUtil.ExternalPortMitigation(mitigation.IpAddress, mitigation.PortNumber, mitigation.MitigationText));
                                            }
                                        }
                                        if (mitigationFound && rowIndex > 0)
                                        {
                                            OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[3], "ccw");
                                            isMessageYellow = true;
                                        }
                                        else
                                        {
                                            if (flagUndocumented && rowIndex > 0)
                                            {
                                                OfficeWordAPIUtil.SetCellTextColor((Independentsoft.Office.Word.Tables.Cell)row.Content[3], "ccw");
                                                isMessageYellow = true;
                                                undocumentedFlagged = true;
                                                flaggedUndocumented.Add(new CMMCGeneralUtil.ExternalPortMitigation(ipCategory.Name, portNumber, undocumentedMitigationText));
                                            }
                                        }
                                    }
                                    // The port cell's first paragraph is replaced by a new one:
                                    // the port number as a bold run followed by the asterisk
                                    // marker, all recolored "ccw". The foreach continues safely
                                    // because it walks portRun, which still belongs to the
                                    // replaced paragraph.
                                    if (isMessageYellow)
                                    {
                                        Independentsoft.Office.Word.Paragraph yellowParagraph = new Independentsoft.Office.Word.Paragraph();
                                        Independentsoft.Office.Word.Run yellowRun = OfficeWordAPIUtil.CreateRun(portNumber, true, false, false);
                                        yellowParagraph.Add(yellowRun);
                                        yellowParagraph.Add(asteriskRun);
                                        OfficeWordAPIUtil.ChangeParagraphTextColor(yellowParagraph, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                                        portCell.Content[0] = yellowParagraph;
                                    }
                                }
                            }
                            rowIndex++;
                        }
                        // The table is appended only after its row loop finishes, so all
                        // recoloring and cell replacement appear in the saved document.
                        doc.Body.Add(table);
                    }

                    // The summary follows a fixed order: the undocumented notice when any
                    // undocumented port was found, then either the compliant or the insecure
                    // message, and then the insecure-documented note.
                    if (hasUndocumentedPorts)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        Independentsoft.Office.Word.Paragraph agp = OfficeWordAPIUtil.CreateParagraph(notDocumentedMessage,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                        // The undocumented notice turns "ccw" with the asterisk only when a
                        // justification cell was flagged. Otherwise it stays "red".
                        if (justificationFlagged)
                        {
                            agp.Add(asteriskRun);
                            OfficeWordAPIUtil.SetParagraphTextColor(agp, "ccw");
                            doc.Body.Add(agp);
                        }
                        else
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(agp, "red");
                            doc.Body.Add(agp);
                        }
                    }
                    // A compliant result produces a bold, centered statement. Otherwise the
                    // insecure message is colored "ccw" with the asterisk when a documentation
                    // cell was flagged, and "red" when none was.
                    if (allCompliant)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, compliantMessage,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        Independentsoft.Office.Word.Paragraph agp = OfficeWordAPIUtil.CreateParagraph(insecureMessage,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                        if (undocumentedFlagged)
                        {
                            agp.Add(asteriskRun);
                            OfficeWordAPIUtil.SetParagraphTextColor(agp, "ccw");
                            doc.Body.Add(agp);
                        }
                        else
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(agp, "red");
                            doc.Body.Add(agp);
                        }
                    }
                    // The single & evaluates both operands, which for plain booleans gives the
                    // same result as &&. The note appears only when insecure services exist and
                    // allCompliant is still true.
                    if (hasInsecureServices & allCompliant)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, insecureDocumentedMessage,
                            Independentsoft.Office.Word.HorizontalAlignmentType.Center, true, false, false);
                    }
                }
                else
                {
                    // Without a port use worksheet, the whole subsection reduces to this one red,
                    // centered sentence, and no tables or summary messages are written.
                    Independentsoft.Office.Word.Paragraph ccw = OfficeWordAPIUtil.CreateParagraph(
                        IL8NHelper._getstring(category, "S480", "A technical assessment of external IP addresses, ports, and protocols has not been performed as part of this assessment."),
                        Independentsoft.Office.Word.HorizontalAlignmentType.Center, false, false, false);
                    OfficeWordAPIUtil.SetParagraphTextColor(ccw, "red");
                    doc.Body.Add(ccw);
                }
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The web server and mail server subsections are fixed text that sends readers to
                // sections of the Technical Assessment Report, with the same list layout as the
                // inventory paragraphs.
                AddH3(doc, IL8NHelper._getstring(category, "S142", "2.3.3 - Web Servers"));
                AddEmptyPara(doc);
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string> {
                        IL8NHelper._getstring(category, "S143", "An automated inventory of Web Servers in the network was performed as part of this assessment. The discovered assets can be seen in the "),
                        IL8NHelper._getstring(category, "S144", "Web Servers section"),
                        IL8NHelper._getstring(category, "S145", " contained within the "),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> {
                        IL8NHelper._getstring(category, "S144", "Web Servers section"),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true));

                AddEmptyPara(doc);
                AddEmptyPara(doc);
                AddH3(doc, IL8NHelper._getstring(category, "S147", "2.3.4 - Local Mail Servers"));
                AddEmptyPara(doc);
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string> {
                        IL8NHelper._getstring(category, "S148", "An automated inventory of Local Mail Servers in the network was performed as part of this assessment. The discovered assets can be seen in the "),
                        IL8NHelper._getstring(category, "S149", "Local Mail Servers section"),
                        IL8NHelper._getstring(category, "S150", " contained within the "),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> {
                        IL8NHelper._getstring(category, "S149", "Local Mail Servers section"),
                        IL8NHelper._getstring(category, "S9301", "Technical Assessment Report")
                    },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true));

                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The ownership sentence points to the System Owner in section 1. It is written
                // even when no System Information Worksheet was found, in which case section 1 has
                // no System Owner subsection.
                AddH2(doc, IL8NHelper._getstring(category, "S152", "2.4 - Hardware and Software Maintenance and Ownership"));
                AddEmptyPara(doc);
                doc.Body.Add(GetSpecialFormattingParagraphAddPeriod(
                    new List<string> {
                        IL8NHelper._getstring(category, "S153", "The system hardware and software are maintained and owned by the "),
                        IL8NHelper._getstring(category, "S154", "System Owner"),
                        IL8NHelper._getstring(category, "S155", " referenced in "),
                        IL8NHelper._getstring(category, "S156", "Section 1 - Overview"),
                        IL8NHelper._getstring(category, "S157", " of this "),
                        IL8NHelper._getstring(category, "S158", "System Security Plan")
                    },
                    new List<string> {
                        IL8NHelper._getstring(category, "S154", "System Owner"),
                        IL8NHelper._getstring(category, "S156", "Section 1 - Overview"),
                        IL8NHelper._getstring(category, "S158", "System Security Plan")
                    },
                    new List<string> { "" },
                    new List<string> { "" },
                    null,
                    true));
                // Section 3 starts on a new page. Every requirement block below is produced by
                // InsertYesNoPlannedNASspPlan, with the answers read from reportVariables.
                OfficeWordAPIUtil.AddPageBreakH1(doc, IL8NHelper._getstring(category, "S159", "3 - System Security Requirements"));
                AddEmptyPara(doc);
                // Throughout section 3, each family heading is followed by two empty paragraphs,
                // and each requirement block is followed by two more. This keeps the spacing
                // between blocks uniform.
                AddH2(doc, IL8NHelper._getstring(category, "S160", "3.1 - Access Control"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The arguments are the display number, the localized requirement text, the
                // variables, a first identifier, the plain number again, and a last identifier.
                // Requirements with both levels pass the L1 id first and the L2 id last: for 3.1.1
                // these are AC.L1-3.1.1 and AC.L2-3.1.1.
                InsertYesNoPlannedNASspPlan(doc, "3.1.1", IL8NHelper._getstring(category, "S162", "Limit system access to authorized users, processes acting on behalf of authorized users, and devices (including other systems)."), reportVariables, "AC.L1-3.1.1", "3.1.1", "AC.L2-3.1.1");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.2", IL8NHelper._getstring(category, "S180", "Limit system access to the types of transactions and functions that authorized users are permitted to execute."), reportVariables, "AC.L1-3.1.2", "3.1.2", "AC.L2-3.1.2");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // Requirements with only a Level 2 identifier pass it as the first identifier and
                // leave the last one empty. For 3.1.3 this gives AC.L2-3.1.3 and "". Calls 3.1.3
                // through 3.1.19 all use this form.
                InsertYesNoPlannedNASspPlan(doc, "3.1.3", IL8NHelper._getstring(category, "S184", "Control the flow of CUI in accordance with approved authorizations."), reportVariables, "AC.L2-3.1.3", "3.1.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.4", IL8NHelper._getstring(category, "S189", "Separate the duties of individuals to reduce the risk of malevolent activity without collusion."), reportVariables, "AC.L2-3.1.4", "3.1.4", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.5", IL8NHelper._getstring(category, "S193", "Employ the principle of least privilege, including for specific security functions and privileged accounts"), reportVariables, "AC.L2-3.1.5", "3.1.5", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.6", IL8NHelper._getstring(category, "S197", "Use non-privileged accounts or roles when accessing nonsecurity functions."), reportVariables, "AC.L2-3.1.6", "3.1.6", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.7", IL8NHelper._getstring(category, "S201", "Prevent non-privileged users from executing privileged functions and audit the execution of such functions."), reportVariables, "AC.L2-3.1.7", "3.1.7", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.8", IL8NHelper._getstring(category, "S203", "Limit unsuccessful logon attempts."), reportVariables, "AC.L2-3.1.8", "3.1.8", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.9", IL8NHelper._getstring(category, "S207", "Provide privacy and security notices consistent with applicable CUI rules."), reportVariables, "AC.L2-3.1.9", "3.1.9", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.10", IL8NHelper._getstring(category, "S211", "Use session lock with pattern-hiding displays to prevent access and viewing of data after period of inactivity."), reportVariables, "AC.L2-3.1.10", "3.1.10", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.11", IL8NHelper._getstring(category, "S215", "Terminate (automatically) a user session after a defined condition."), reportVariables, "AC.L2-3.1.11", "3.1.11", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.12", IL8NHelper._getstring(category, "S217", "Monitor and control remote access sessions."), reportVariables, "AC.L2-3.1.12", "3.1.12", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.13", IL8NHelper._getstring(category, "S221", "Employ cryptographic mechanisms to protect the confidentiality of remote access sessions."), reportVariables, "AC.L2-3.1.13", "3.1.13", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.14", IL8NHelper._getstring(category, "S223", "Route remote access via managed access control points."), reportVariables, "AC.L2-3.1.14", "3.1.14", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.15", IL8NHelper._getstring(category, "S227", "Authorize remote execution of privileged commands and remote access to security-relevant information."), reportVariables, "AC.L2-3.1.15", "3.1.15", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.16", IL8NHelper._getstring(category, "S229", "Authorize wireless access prior to allowing such connections."), reportVariables, "AC.L2-3.1.16", "3.1.16", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.17", IL8NHelper._getstring(category, "S233", "Protect wireless access using authentication and encryption."), reportVariables, "AC.L2-3.1.17", "3.1.17", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.18", IL8NHelper._getstring(category, "S235", "Control connection of mobile devices."), reportVariables, "AC.L2-3.1.18", "3.1.18", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.19", IL8NHelper._getstring(category, "S237", "Encrypt CUI on mobile devices and mobile computing platforms."), reportVariables, "AC.L2-3.1.19", "3.1.19", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // 3.1.20 returns to the two-level form, and 3.1.22 uses it as well. 3.1.21,
                // between them, passes only its L2 identifier.
                InsertYesNoPlannedNASspPlan(doc, "3.1.20", IL8NHelper._getstring(category, "S239", "Verify and control/limit connections to and use of external systems."), reportVariables, "AC.L1-3.1.20", "3.1.20", "AC.L2-3.1.20");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.21", IL8NHelper._getstring(category, "S243", "Limit use of organizational portable storage devices on external systems."), reportVariables, "AC.L2-3.1.21", "3.1.21", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.1.22", IL8NHelper._getstring(category, "S247", "Control CUI posted or processed on publicly accessible systems."), reportVariables, "AC.L1-3.1.22", "3.1.22", "AC.L2-3.1.22");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The Awareness and Training family, 3.2.1 to 3.2.3, uses only the Level 2 form,
                // with AT identifiers and an empty last argument.
                AddH2(doc, IL8NHelper._getstring(category, "S250", "3.2 - Awareness and Training"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.2.1", IL8NHelper._getstring(category, "S252", "Ensure that managers, systems administrators, and users of organizational systems are made aware of the security risks associated with their activities and of the applicable policies, standards, and procedures related to the security of those systems."), reportVariables, "AT.L2-3.2.1", "3.2.1", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.2.2", IL8NHelper._getstring(category, "S255", "Ensure that organizational personnel are adequately trained to carry out their assigned information security-related duties and responsibilities."), reportVariables, "AT.L2-3.2.2", "3.2.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.2.3", IL8NHelper._getstring(category, "S257", "Provide security awareness training on recognizing and reporting potential indicators of insider threat."), reportVariables, "AT.L2-3.2.3", "3.2.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The Audit and Accountability family, 3.3.1 to 3.3.9, uses only the Level 2 form,
                // with AU identifiers.
                AddH2(doc, IL8NHelper._getstring(category, "S258", "3.3 - Audit and Accountability"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.3.1", IL8NHelper._getstring(category, "S260", "Create and retain system audit logs and records to the extent needed to enable the monitoring, analysis, investigation, and reporting of unlawful or unauthorized system activity."), reportVariables, "AU.L2-3.3.1", "3.3.1", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.3.2", IL8NHelper._getstring(category, "S262", "Ensure that the actions of individual system users can be uniquely traced to those users so they can be held accountable for their actions."), reportVariables, "AU.L2-3.3.2", "3.3.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.3.3", IL8NHelper._getstring(category, "S264", "Review and update logged events."), reportVariables, "AU.L2-3.3.3", "3.3.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.3.4", IL8NHelper._getstring(category, "S266", "Alert in the event of an audit logging process failure."), reportVariables, "AU.L2-3.3.4", "3.3.4", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.3.5", IL8NHelper._getstring(category, "S268", "Correlate audit record review, analysis, and reporting processes for investigation and response to indications of unlawful, unauthorized, suspicious, or unusual activity."), reportVariables, "AU.L2-3.3.5", "3.3.5", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.3.6", IL8NHelper._getstring(category, "S270", "Provide audit record reduction and report generation to support on-demand analysis and reporting."), reportVariables, "AU.L2-3.3.6", "3.3.6", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.3.7", IL8NHelper._getstring(category, "S272", "Provide a system capability that compares and synchronizes internal system clocks with an authoritative source to generate time stamps for audit records."), reportVariables, "AU.L2-3.3.7", "3.3.7", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.3.8", IL8NHelper._getstring(category, "S274", "Protect audit information and audit logging tools from unauthorized access, modification, and deletion."), reportVariables, "AU.L2-3.3.8", "3.3.8", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.3.9", IL8NHelper._getstring(category, "S276", "Limit management of audit logging functionality to a subset of privileged users."), reportVariables, "AU.L2-3.3.9", "3.3.9", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The Configuration Management family, 3.4.1 to 3.4.9, uses only the Level 2 form,
                // with CM identifiers.
                AddH2(doc, IL8NHelper._getstring(category, "S277", "3.4 - Configuration Management"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.4.1", IL8NHelper._getstring(category, "S279", "Establish and maintain baseline configurations and inventories of organizational systems (including hardware, software, firmware, and documentation) throughout the respective system development life cycles."), reportVariables, "CM.L2-3.4.1", "3.4.1", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.4.2", IL8NHelper._getstring(category, "S281", "Establish and enforce security configuration settings for information technology products employed in organizational systems."), reportVariables, "CM.L2-3.4.2", "3.4.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.4.3", IL8NHelper._getstring(category, "S283", "Track, review, approve or disapprove, and log changes to organizational systems."), reportVariables, "CM.L2-3.4.3", "3.4.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.4.4", IL8NHelper._getstring(category, "S285", "Analyze the security impact of changes prior to implementation."), reportVariables, "CM.L2-3.4.4", "3.4.4", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.4.5", IL8NHelper._getstring(category, "S287", "Define, document, approve, and enforce physical and logical access restrictions associated with changes to organizational systems."), reportVariables, "CM.L2-3.4.5", "3.4.5", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.4.6", IL8NHelper._getstring(category, "S289", "Employ the principle of least functionality by configuring organizational systems to provide only essential capabilities."), reportVariables, "CM.L2-3.4.6", "3.4.6", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.4.7", IL8NHelper._getstring(category, "S291", "Restrict, disable, or prevent the use of nonessential programs, functions, ports, protocols, and services."), reportVariables, "CM.L2-3.4.7", "3.4.7", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.4.8", IL8NHelper._getstring(category, "S293", "Apply deny-by-exception (blacklisting) policy to prevent the use of unauthorized software or deny-all, permit-by-exception (whitelisting) policy to allow the execution of authorized software."), reportVariables, "CM.L2-3.4.8", "3.4.8", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.4.9", IL8NHelper._getstring(category, "S295", "Control and monitor user-installed software."), reportVariables, "CM.L2-3.4.9", "3.4.9", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // In Identification and Authentication, 3.5.1 and 3.5.2 use the two-level form,
                // and 3.5.3 to 3.5.11 pass only their IA L2 identifier.
                AddH2(doc, IL8NHelper._getstring(category, "S296", "3.5 - Identification and Authentication"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.5.1", IL8NHelper._getstring(category, "S298", "Identify system users, processes acting on behalf of users, and devices."), reportVariables, "IA.L1-3.5.1", "3.5.1", "IA.L2-3.5.1");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.5.2", IL8NHelper._getstring(category, "S300", "Authenticate (or verify) the identities of users, processes, or devices, as a prerequisite to allowing access to organizational systems."), reportVariables, "IA.L1-3.5.2", "3.5.2", "IA.L2-3.5.2");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.5.3", IL8NHelper._getstring(category, "S302", "Use multifactor authentication for local and network access to privileged accounts and for network access to non-privileged accounts."), reportVariables, "IA.L2-3.5.3", "3.5.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.5.4", IL8NHelper._getstring(category, "S304", "Employ replay-resistant authentication mechanisms for network access to privileged and non-privileged accounts."), reportVariables, "IA.L2-3.5.4", "3.5.4", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.5.5", IL8NHelper._getstring(category, "S306", "Prevent reuse of identifiers for a defined period."), reportVariables, "IA.L2-3.5.5", "3.5.5", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.5.6", IL8NHelper._getstring(category, "S308", "Disable identifiers after a defined period of inactivity."), reportVariables, "IA.L2-3.5.6", "3.5.6", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.5.7", IL8NHelper._getstring(category, "S310", "Enforce a minimum password complexity and change of characters when new passwords are created."), reportVariables, "IA.L2-3.5.7", "3.5.7", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.5.8", IL8NHelper._getstring(category, "S312", "Prohibit password reuse for a specified number of generations."), reportVariables, "IA.L2-3.5.8", "3.5.8", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.5.9", IL8NHelper._getstring(category, "S314", "Allow temporary password use for system logons with an immediate change to a permanent password."), reportVariables, "IA.L2-3.5.9", "3.5.9", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // Key S316 is also used earlier with the "GDPR Evidence Of Compliance" category
                // and different English text. The two lookups differ only in their category
                // argument.
                InsertYesNoPlannedNASspPlan(doc, "3.5.10", IL8NHelper._getstring(category, "S316", "Store and transmit only cryptographically-protected passwords."), reportVariables, "IA.L2-3.5.10", "3.5.10", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.5.11", IL8NHelper._getstring(category, "S318", "Obscure feedback of authentication information."), reportVariables, "IA.L2-3.5.11", "3.5.11", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The Incident Response family, 3.6.1 to 3.6.3, uses IR identifiers in the Level 2
                // form.
                AddH2(doc, IL8NHelper._getstring(category, "S319", "3.6 - Incident Response"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.6.1", IL8NHelper._getstring(category, "S321", "Establish an operational incident-handling capability for organizational systems that includes preparation, detection, analysis, containment, recovery, and user response activities."), reportVariables, "IR.L2-3.6.1", "3.6.1", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.6.2", IL8NHelper._getstring(category, "S323", "Track, document, and report incidents to designated officials and/or authorities both internal and external to the organization."), reportVariables, "IR.L2-3.6.2", "3.6.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.6.3", IL8NHelper._getstring(category, "S325", "Test the organizational incident response capability"), reportVariables, "IR.L2-3.6.3", "3.6.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The Maintenance family, 3.7.1 to 3.7.6, uses MA identifiers in the Level 2 form.
                AddH2(doc, IL8NHelper._getstring(category, "S326", "3.7 - Maintenance"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.7.1", IL8NHelper._getstring(category, "S328", "Perform maintenance on organizational systems."), reportVariables, "MA.L2-3.7.1", "3.7.1", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.7.2", IL8NHelper._getstring(category, "S330", "Provide controls on the tools, techniques, mechanisms, and personnel used to conduct system maintenance."), reportVariables, "MA.L2-3.7.2", "3.7.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.7.3", IL8NHelper._getstring(category, "S332", "Ensure equipment removed for off-site maintenance is sanitized of any CUI."), reportVariables, "MA.L2-3.7.3", "3.7.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.7.4", IL8NHelper._getstring(category, "S334", "Check media containing diagnostic and test programs for malicious code before the media are used in organizational systems."), reportVariables, "MA.L2-3.7.4", "3.7.4", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.7.5", IL8NHelper._getstring(category, "S336", "Require multifactor authentication to establish nonlocal maintenance sessions via external network connections and terminate such connections when nonlocal maintenance is complete."), reportVariables, "MA.L2-3.7.5", "3.7.5", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.7.6", IL8NHelper._getstring(category, "S338", "Supervise the maintenance activities of maintenance personnel without required access authorization."), reportVariables, "MA.L2-3.7.6", "3.7.6", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // In Media Protection, only 3.8.3 uses the two-level form, MP.L1-3.8.3 with
                // MP.L2-3.8.3. The other eight requirements pass a single L2 identifier.
                AddH2(doc, IL8NHelper._getstring(category, "S339", "3.8 - Media Protection"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.8.1", IL8NHelper._getstring(category, "S341", "Protect (i.e., physically control and securely store) system media containing CUI, both paper and digital."), reportVariables, "MP.L2-3.8.1", "3.8.1", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.8.2", IL8NHelper._getstring(category, "S343", "Limit access to CUI on system media to authorized users."), reportVariables, "MP.L2-3.8.2", "3.8.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.8.3", IL8NHelper._getstring(category, "S345", "Sanitize or destroy system media containing CUI before disposal or release for reuse."), reportVariables, "MP.L1-3.8.3", "3.8.3", "MP.L2-3.8.3");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.8.4", IL8NHelper._getstring(category, "S347", "Mark media with necessary CUI markings and distribution limitations."), reportVariables, "MP.L2-3.8.4", "3.8.4", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.8.5", IL8NHelper._getstring(category, "S349", "Control access to media containing CUI and maintain accountability for media during transport outside of controlled areas."), reportVariables, "MP.L2-3.8.5", "3.8.5", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.8.6", IL8NHelper._getstring(category, "S351", "Implement cryptographic mechanisms to protect the confidentiality of CUI stored on digital media during transport unless otherwise protected by alternative physical safeguards."), reportVariables, "MP.L2-3.8.6", "3.8.6", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.8.7", IL8NHelper._getstring(category, "S353", "Control the use of removable media on system components."), reportVariables, "MP.L2-3.8.7", "3.8.7", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.8.8", IL8NHelper._getstring(category, "S355", "Prohibit the use of portable storage devices when such devices have no identifiable owner."), reportVariables, "MP.L2-3.8.8", "3.8.8", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.8.9", IL8NHelper._getstring(category, "S357", "Protect the confidentiality of backup CUI at storage locations."), reportVariables, "MP.L2-3.8.9", "3.8.9", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The Personnel Security family, 3.9.1 and 3.9.2, uses PS identifiers in the Level
                // 2 form.
                AddH2(doc, IL8NHelper._getstring(category, "S358", "3.9 - Personnel Security"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.9.1", IL8NHelper._getstring(category, "S360", "Screen individuals prior to authorizing access to organizational systems containing CUI."), reportVariables, "PS.L2-3.9.1", "3.9.1", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.9.2", IL8NHelper._getstring(category, "S362", "Ensure that organizational systems containing CUI are protected during and after personnel actions such as terminations and transfers."), reportVariables, "PS.L2-3.9.2", "3.9.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // In Physical Protection, 3.10.1, 3.10.3, 3.10.4 and 3.10.5 use the two-level
                // form, while 3.10.2 and 3.10.6 pass only their PE L2 identifier.
                AddH2(doc, IL8NHelper._getstring(category, "S363", "3.10 - Physical Protection"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.10.1", IL8NHelper._getstring(category, "S365", "Limit physical access to organizational systems, equipment, and the respective operating environments to authorized individuals."), reportVariables, "PE.L1-3.10.1", "3.10.1", "PE.L2-3.10.1");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.10.2", IL8NHelper._getstring(category, "S368", "Protect and monitor the physical facility and support infrastructure for organizational systems."), reportVariables, "PE.L2-3.10.2", "3.10.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.10.3", IL8NHelper._getstring(category, "S370", "Escort visitors and monitor visitor activity."), reportVariables, "PE.L1-3.10.3", "3.10.3", "PE.L2-3.10.3");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.10.4", IL8NHelper._getstring(category, "S372", "Maintain audit logs of physical access."), reportVariables, "PE.L1-3.10.4", "3.10.4", "PE.L2-3.10.4");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // Key S374 is also used in section 2.3.1 with the "Evidence of CMMC Compliance"
                // category and different English text. Only the category argument separates the
                // two.
                InsertYesNoPlannedNASspPlan(doc, "3.10.5", IL8NHelper._getstring(category, "S374", "Control and manage physical access devices."), reportVariables, "PE.L1-3.10.5", "3.10.5", "PE.L2-3.10.5");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.10.6", IL8NHelper._getstring(category, "S376", "Enforce safeguarding measures for CUI at alternate work sites."), reportVariables, "PE.L2-3.10.6", "3.10.6", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The Risk Assessment family, 3.11.1 to 3.11.3, uses RA identifiers in the Level 2
                // form.
                AddH2(doc, IL8NHelper._getstring(category, "S377", "3.11 - Risk Assessment"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.11.1", IL8NHelper._getstring(category, "S379", "Periodically assess the risk to organizational operations (including mission, functions, image, or reputation), organizational assets, and individuals, resulting from the operation of organizational systems and the associated processing, storage, or transmission of CUI."), reportVariables, "RA.L2-3.11.1", "3.11.1", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.11.2", IL8NHelper._getstring(category, "S381", "Scan for vulnerabilities in organizational systems and applications periodically and when new vulnerabilities affecting those systems and applications are identified."), reportVariables, "RA.L2-3.11.2", "3.11.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.11.3", IL8NHelper._getstring(category, "S383", "Remediate vulnerabilities in accordance with risk assessments."), reportVariables, "RA.L2-3.11.3", "3.11.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The Security Assessment family, 3.12.1 to 3.12.4, uses CA identifiers in the
                // Level 2 form, even though the heading says Security Assessment.
                AddH2(doc, IL8NHelper._getstring(category, "S384", "3.12 - Security Assessment"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.12.1", IL8NHelper._getstring(category, "S386", "Periodically assess the security controls in organizational systems to determine if the controls are effective in their application."), reportVariables, "CA.L2-3.12.1", "3.12.1", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.12.2", IL8NHelper._getstring(category, "S388", "Develop and implement plans of action designed to correct deficiencies and reduce or eliminate vulnerabilities in organizational systems."), reportVariables, "CA.L2-3.12.2", "3.12.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.12.3", IL8NHelper._getstring(category, "S390", "Monitor security controls on an ongoing basis to ensure the continued effectiveness of the controls."), reportVariables, "CA.L2-3.12.3", "3.12.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.12.4", IL8NHelper._getstring(category, "S392", "Develop, document, and periodically update system security plans that describe system boundaries, system environments of operation, how security requirements are implemented, and the relationships with or connections to other systems."), reportVariables, "CA.L2-3.12.4", "3.12.4", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // In System and Communications Protection, 3.13.1 and 3.13.5 use the two-level
                // form, and the other fourteen requirements pass only their SC L2 identifier.
                AddH2(doc, IL8NHelper._getstring(category, "S393", "3.13 - System and Communications Protection"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.1", IL8NHelper._getstring(category, "S395", "Monitor, control, and protect communications (i.e., information transmitted or received by organizational systems) at the external boundaries and key internal boundaries of organizational systems."), reportVariables, "SC.L1-3.13.1", "3.13.1", "SC.L2-3.13.1");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.2", IL8NHelper._getstring(category, "S397", "Employ architectural designs, software development techniques, and systems engineering principles that promote effective information security within organizational systems."), reportVariables, "SC.L2-3.13.2", "3.13.2", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.3", IL8NHelper._getstring(category, "S399", "Separate user functionality from system management functionality."), reportVariables, "SC.L2-3.13.3", "3.13.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.4", IL8NHelper._getstring(category, "S401", "Prevent unauthorized and unintended information transfer via shared system resources."), reportVariables, "SC.L2-3.13.4", "3.13.4", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.5", IL8NHelper._getstring(category, "S403", "Implement subnetworks for publicly accessible system components that are physically or logically separated from internal networks."), reportVariables, "SC.L1-3.13.5", "3.13.5", "SC.L2-3.13.5");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.6", IL8NHelper._getstring(category, "S405", "Deny network communications traffic by default and allow network communications traffic by exception (i.e., deny all, permit by exception)."), reportVariables, "SC.L2-3.13.6", "3.13.6", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.7", IL8NHelper._getstring(category, "S407", "Prevent remote devices from simultaneously establishing non-remote connections with organizational systems and communicating via some other connection to resources in external networks (i.e., split tunneling)."), reportVariables, "SC.L2-3.13.7", "3.13.7", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.8", IL8NHelper._getstring(category, "S409", "Implement cryptographic mechanisms to prevent unauthorized disclosure of CUI during transmission unless otherwise protected by alternative physical safeguards."), reportVariables, "SC.L2-3.13.8", "3.13.8", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.9", IL8NHelper._getstring(category, "S411", "Terminate network connections associated with communications sessions at the end of the sessions or after a defined period of inactivity."), reportVariables, "SC.L2-3.13.9", "3.13.9", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.10", IL8NHelper._getstring(category, "S413", "Establish and manage cryptographic keys for cryptography employed in organizational systems."), reportVariables, "SC.L2-3.13.10", "3.13.10", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.11", IL8NHelper._getstring(category, "S415", "Employ FIPS-validated cryptography when used to protect the confidentiality of CUI."), reportVariables, "SC.L2-3.13.11", "3.13.11", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.12", IL8NHelper._getstring(category, "S417", "Prohibit remote activation of collaborative computing devices and provide indication of devices in use to users present at the device."), reportVariables, "SC.L2-3.13.12", "3.13.12", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.13", IL8NHelper._getstring(category, "S419", "Control and monitor the use of mobile code."), reportVariables, "SC.L2-3.13.13", "3.13.13", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.14", IL8NHelper._getstring(category, "S421", "Control and monitor the use of Voice over Internet Protocol (VoIP) technologies."), reportVariables, "SC.L2-3.13.14", "3.13.14", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.15", IL8NHelper._getstring(category, "S423", "Protect the authenticity of communications sessions."), reportVariables, "SC.L2-3.13.15", "3.13.15", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.13.16", IL8NHelper._getstring(category, "S425", "Protect the confidentiality of CUI at rest."), reportVariables, "SC.L2-3.13.16", "3.13.16", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // In System and Information Integrity, 3.14.1, 3.14.2, 3.14.4 and 3.14.5 use the
                // two-level form, while 3.14.3, 3.14.6 and 3.14.7 pass only their SI L2
                // identifier.
                AddH2(doc, IL8NHelper._getstring(category, "S432", "3.14 - System and Information Integrity"));
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.14.1", IL8NHelper._getstring(category, "S434", "Identify, report, and correct system flaws in a timely manner."), reportVariables, "SI.L1-3.14.1", "3.14.1", "SI.L2-3.14.1");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // The text keys S43600 and S44500 do not follow the numbering of their neighbours.
                // The lookup uses each key exactly as written, so the localized tables must
                // contain these exact keys.
                InsertYesNoPlannedNASspPlan(doc, "3.14.2", IL8NHelper._getstring(category, "S43600", "Provide protection from malicious code at designated locations within organizational systems."), reportVariables, "SI.L1-3.14.2", "3.14.2", "SI.L2-3.14.2");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.14.3", IL8NHelper._getstring(category, "S439", "Monitor system security alerts and advisories and take action in response."), reportVariables, "SI.L2-3.14.3", "3.14.3", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.14.4", IL8NHelper._getstring(category, "S443", "Update malicious code protection mechanisms when new releases are available."), reportVariables, "SI.L1-3.14.4", "3.14.4", "SI.L2-3.14.4");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.14.5", IL8NHelper._getstring(category, "S44500", "Perform periodic scans of organizational systems and real-time scans of files from external sources as files are downloaded, opened, or executed."), reportVariables, "SI.L1-3.14.5", "3.14.5", "SI.L2-3.14.5");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                InsertYesNoPlannedNASspPlan(doc, "3.14.6", IL8NHelper._getstring(category, "S448", "Monitor organizational systems, including inbound and outbound communications traffic, to detect attacks and indicators of potential attacks."), reportVariables, "SI.L2-3.14.6", "3.14.6", "");
                AddEmptyPara(doc);
                AddEmptyPara(doc);
                // 3.14.7 is the final block and is not followed by empty paragraphs, so the
                // document ends directly after it.
                InsertYesNoPlannedNASspPlan(doc, "3.14.7", IL8NHelper._getstring(category, "S450", "Identify unauthorized use of organizational systems."), reportVariables, "SI.L2-3.14.7", "3.14.7", "");

                // The file name comes from reportVariables without an extension. Saving is the
                // last step inside the try, so an exception anywhere above means no chunk is saved
                // for this report.
                string fileName = reportVariables.GetReportFilenameNoExtension();
                pcm.SaveChunk(doc, fileName);
            }
            catch (Exception ex)
            {
                // The full exception text is logged and then swallowed. The caller gets no
                // exception and no return value that would show the chunk is missing.
                ReportLogger.Log(ex.ToString());
            }

            // This restores the culture captured at entry, replacing whatever culture the calls
            // above left on the thread. It runs after both the success path and the logged failure
            // path.
            Thread.CurrentThread.CurrentCulture = prevCulture;
        }
    }
}
