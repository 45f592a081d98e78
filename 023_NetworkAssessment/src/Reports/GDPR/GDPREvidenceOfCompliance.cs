/*
 * Builds the GDPR "Evidence of Compliance" Word report from survey, scan and assessment data and
 * returns it as bytes. GenerateDocumentBytes sets up the page layout, styles, headers and cover,
 * then creates one GDPRSurveyHelper and passes it to a fixed sequence of section writers, each of
 * which appends to the same WordDocument body. The order of those calls is the order of the
 * sections in the output. The section writers shown here follow one pattern: a bookmark, a
 * numbered Heading 1, a bordered paragraph citing the GDPR or ISO reference, body text drawn from
 * the helper, and a closing page break. Report style and run formatting are kept in static members
 * of the class and set at the start of generation, before any section writer runs.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Sections;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance
    {
        /// <summary>
        /// Entry point for the whole report. Layout, header and cover setup must come before the
        /// section calls because those calls only append to the body. On any exception the document
        /// built so far is still saved and returned, so callers always get bytes rather than an
        /// exception.
        /// </summary>
        public static byte[] GenerateDocumentBytes(NetworkAssessment.Reports.Customization.ReportTheme theme, NetworkAssessment.style.IReportStyle reportStyle, NetworkDetectiveData.Data.NetworkAssessment data, List<NetworkAssessment.Survey.Model.Survey> surveys, AssessmentData s3dbData, SecurityAssessment securityData, List<OpenVas7Scan> internalScanList, List<OpenVas7Scan> externalScansList, string[] savedServices)
        {
            MemoryStream ms = new MemoryStream();
            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            // The style is stored in a static member so the section writers can reach it without a
            // parameter, which means each call replaces the style used by any generation already
            // in progress.
            _reportStyle = reportStyle;
            // Forced to portrait here, which matches the portrait page size applied to the body
            // section below.
            _reportStyle.IsLandscape = false;
            OfficeWordAPIUtil util = new OfficeWordAPIUtil(theme);
            ChartsAndGraphs chartsUtil = new ChartsAndGraphs(theme);
            WordDocument doc = new WordDocument();
            PageMargins margins = OfficeWordAPIUtil.Margins;
            Section bodySection = new Section();
            bodySection.PageMargins = margins;
            bodySection.PageSize = _reportStyle.GetPortraitPageSize();
            doc.Body.Section = bodySection;
            // Style definitions and the list style are installed before any section adds headings
            // or list paragraphs that refer to them by name.
            doc.StyleDefinitions = OfficeWordAPIUtil.CreateStyles();
            OfficeWordAPIUtil.CreateListStyle(doc);

            // One looked-up title is reused for both the running header and the second line of the
            // cover, so the two always match.
            String evidenceCompliance = IL8NHelper._getstring(category, "S381","Evidence of Compliance");
            
            // Padding is set before SetHeadersAndFooters so the headers are built with it.
            _reportStyle.HeaderPadding = 80;
            _reportStyle.SetHeadersAndFooters(
                doc,
                evidenceCompliance,
                IL8NHelper._getstring(category, "S1", "GDPR ASSESSMENT"));
            
            // ReportName must be filled before AddCoverTable, which renders the cover from it;
            // here the cover gets two lines, the assessment name and then the report title.
            _reportStyle.ReportName = new List<string> { IL8NHelper._getstring(category, "S2", "GDPR Assessment"), evidenceCompliance };
            _reportStyle.AddCoverTable(doc);
            
            OfficeWordAPIUtil.AddPageBreak(doc);

            // The red colour and the non-bold red run are kept in static members rather than
            // locals.
            redRunContentColor = new RunContentColor(OfficeWordAPIUtil.SetColor("red"));
            periodRedBoldRun.Color = redRunContentColor;
            periodRedBoldRun.Bold = ExtendedBoolean.False;

            doc.Settings.HideGrammaticalErrors = ExtendedBoolean.False;
            doc.Settings.HideSpellingErrors = ExtendedBoolean.False;
            // Spelling and grammar marks are left visible, but both proof states are set to Clean,
            // which tells Word the text has already been checked.
            doc.Settings.ProofState = new ProofState { GrammaticalCheckingState = ProofStateType.Clean, SpellCheckingState = ProofStateType.Clean };


            try
            {
                // A single helper is shared by every section, so all sections read the same
                // survey, security, database and scan inputs.
                GDPRSurveyHelper surveyHelper = new GDPRSurveyHelper(surveys, securityData, s3dbData, internalScanList, externalScansList, false);
                
                // The table of contents is written first, then the numbered sections in the order
                // of these calls; reordering them reorders the document.
                TableOfContents(doc, surveyHelper);
                ApplicableLaw(doc, surveyHelper);
                DataProtectionOfficer(doc, surveyHelper);
                RepresentativeOfController(doc, surveyHelper);
                PrinciplesRelating(doc, surveyHelper);
                PersonalData(doc, surveyHelper, s3dbData);
                ChildConsent(doc, surveyHelper);
                SpecialCategories(doc, surveyHelper);
                PolicyReview(doc, surveyHelper);
                Processor(doc, surveyHelper);
                ImplementationOfControls(doc, surveyHelper, reportStyle, savedServices);
                SecurityPolicies(doc, surveyHelper);
                OrganisationOfInformation(doc, surveyHelper);
                UserAccess(doc, surveyHelper, s3dbData, securityData, surveys, savedServices);
                Security(doc, surveyHelper, securityData);
                OperationsSecurity(doc, surveyHelper, s3dbData, securityData, internalScanList, externalScansList, surveys, savedServices);
                CommunicationSecurity(doc, surveyHelper, s3dbData);
                SystemAcquisition(doc, surveyHelper, surveys);

                doc.Save(ms);

                return ms.ToArray();
            }
            catch (Exception ex)
            {
                // Saving in the catch keeps every section that finished before the failure, so the
                // caller receives a truncated document. The only sign of the error is the log
                // entry.
                doc.Save(ms);

                ReportLogger.Log("Error generating document: " + ex);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Section 1. It lists the laws and standards taken from the ISO questionnaire's topic 18
        /// answers, with GDPR always placed first.
        /// </summary>
        public static void ApplicableLaw(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("ApplicableLaw", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, $"1 - {IL8NHelper._getstring(category, "S5", "APPLICABLE LAW")}", "Heading 1");

            List<string> borderText = new List<string>()
            {
                 IL8NHelper._getstring(category, "S6", "ISO 27001 (18.1.1): Identification of applicable legislation and contractual requirements")
            };
            doc.Body.Add(CreateBorderParagraph(borderText));

            OfficeWordAPIUtil.AddParagraph(doc,             
            IL8NHelper._getstring(category, "S7", "We have identified the following laws, regulations and standards as being applicable to our business.") 
            );
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S8", "These include:"));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            List<string> filtered = surveyHelper.ISOComplianceQuestionnaire_18Topic();
            // If the helper returns null, no list is written at all, not even the GDPR entry. An
            // empty list still produces the GDPR line.
            if (filtered != null)
            {
                // Inserting at index 0 changes the list returned by the helper and puts GDPR at
                // the top. For example, a returned list of A and B is printed as GDPR, A, B.
                filtered.Insert(0, IL8NHelper._getstring(category, "S204", "EU General Data Protection Regulation (GDPR)"));

                foreach (string item in filtered)
                {
                    // Each entry becomes a level-0 list paragraph with no colour override.
                    OfficeWordAPIUtil.AddListParagraph(doc, item, 0, false, "", false, false, false);
                }
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(
                doc,
                IL8NHelper._getstring(category, "S10", "This document is designed to provide evidence of compliance specifically as it relates to GDPR through the implementation of controls ISO 27001-2013 where applicable.  This document should be reviewed and kept for compliance purposes.")
                );

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Section 2. Prints the designated data protection officer's name and contact lines from
        /// the GDPR questionnaire, or a red prompt for each missing value.
        /// </summary>
        public static void DataProtectionOfficer(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("DataProtectionOfficer", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, $"2 - {IL8NHelper._getstring(category, "S11", "DATA PROTECTION OFFICER")}", "Heading 1");

            List<string> borderText = new List<string>()
            {
                IL8NHelper._getstring(category, "S12", "GDPR - Chapter 4 Article 37:  Designation of the data protection officer")
            };
            doc.Body.Add(CreateBorderParagraph(borderText));

            OfficeWordAPIUtil.AddParagraph(doc, 
            IL8NHelper._getstring(category, "S13", "GDPR requires that each organisation designate a Data Protection Officer whose duties include informing and advising the organisation on their obligations pursuant to the Regulation and act as the point of contact for the supervisory authority.")
                );

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The dictionary is indexed directly by "DPO Name" and "DPO Contact", so it must
            // contain both keys. If a key is absent, the indexer throws and the outer catch ends
            // the document at this point.
            Dictionary<string, string> dpo = surveyHelper.GDPRComplianceQuestionnaire_Data_Protection_Officer();
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S14", "This organisation has designated: "));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // An empty or null name prints a red "Please fill out" prompt instead, so the section
            // is never silently blank.
            if (!string.IsNullOrEmpty(dpo["DPO Name"]))
            {
                OfficeWordAPIUtil.AddParagraph(doc, "\t" + dpo["DPO Name"]);
            }
            else
                OfficeWordAPIUtil.AddParagraph(doc, "\t" + IL8NHelper._getstring(category, "S368", "Please fill out the GDPR Compliance Questionnaire"), HorizontalAlignmentType.Justified, false, false, false, "red");
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(
                doc,
                IL8NHelper._getstring(category, "S15", "This person can be contacted at:")
                );
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (!string.IsNullOrEmpty(dpo["DPO Contact"]))
            {
                // The contact text is split on '\n' only, and each piece becomes its own
                // tab-indented paragraph. For example, "line one\nline two" produces two
                // paragraphs; any '\r' stays attached to the end of its piece.
                List<string> contacts = dpo["DPO Contact"].Split(new[] { '\n' }).ToList();
                foreach (string contact in contacts)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, "\t" + contact);
                }
            }
            else
                OfficeWordAPIUtil.AddParagraph(doc, "\t" + IL8NHelper._getstring(category, "S368", "Please fill out the GDPR Compliance Questionnaire"), HorizontalAlignmentType.Justified, false, false, false, "red");

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Section 3. EU-established organisations get a single statement. Others get their EU
        /// representative's contact lines or, if none were given, any compensating control recorded
        /// against that issue.
        /// </summary>
        public static void RepresentativeOfController(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("RepresentativeOfController", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, $"3 - {IL8NHelper._getstring(category, "S16", "REPRESENTATIVE OF CONTROLLER OR PROCESSORS NOT ESTABLISHED IN THE UNION")}", "Heading 1");

            List<string> borderText = new List<string>()
            {
                IL8NHelper._getstring(category, "S17", "GDPR - Chapter 4 Article 27:  Representative of controller or processors not established in the union")
            };
            doc.Body.Add(CreateBorderParagraph(borderText));

            if (surveyHelper.Check_GDPRComplianceQuestionnaire_IsEU())
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S18", "Our organisation is established in the European Union."));
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc,
                    IL8NHelper._getstring(category, "S19", "Our organisation is not established in the European Union.  We have designated the following EU representative as required by GDPR:")
                    );

                Topic euRepTopic = surveyHelper.GDPRComplianceQuestionnaire_EURepresentativeTopic();
                // This test uses IsNullOrWhiteSpace, so a response made only of spaces or newlines
                // counts as missing and goes to the compensating-control branch.
                if (!string.IsNullOrWhiteSpace(euRepTopic.Response))
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    List<string> contacts = euRepTopic.Response.Split(new[] { '\n' }).ToList();
                    foreach (string contact in contacts)
                    {
                        OfficeWordAPIUtil.AddParagraph(doc, "\t" + contact);
                    }
                }
                else
                {
                    // Compensating controls are matched by this exact issue key string. If
                    // GDPR_Resovled reports the issue unresolved, nothing follows the "not
                    // established" sentence except the page break.
                    List<CCWResolved> ccwList = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "DESIGNATED EU REPRESENTATIVE NOT PROVIDED");
                    bool resolved = GDPRCCWHelper.GDPR_Resovled(ccwList);
                    if (resolved)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Justified, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        // Every entry in the list has its mitigation printed here, without
                        // checking each entry's own resolved flag.
                        foreach (CCWResolved item in ccwList)
                        {
                            OfficeWordAPIUtil.AddParagraph(doc, item.mitigation, HorizontalAlignmentType.Justified, false, false, false, "black", true);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        }

                        // The footnote names the issue so the reader can link the
                        // compensating-control block back to the missing representative.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S452", "Designated EU Representative Not Provided")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
            }

            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Section 4. There are three outcomes: full agreement with the principles, agreement with
        /// exceptions when every compensating-control entry is filled, or an itemised list of
        /// principles not met, with mitigations for those covered by a compensating control.
        /// </summary>
        public static void PrinciplesRelating(WordDocument doc, GDPRSurveyHelper surveyHelper)
        {
            OfficeWordAPIUtil.AddBookmark("PrinciplesRelating", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, $"4 - {IL8NHelper._getstring(category, "S20", "PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA")}", "Heading 1");

            List<string> borderText = new List<string>()
            {                 
                IL8NHelper._getstring(category, "S21", "GDPR - Chapter 2 Article 5:  Principles relating to processing of personal data")
            };
            doc.Body.Add(CreateBorderParagraph(borderText));

            if (surveyHelper.Check_GDPRComplianceQuestionaire_Priniciples())
            {
                OfficeWordAPIUtil.AddParagraph(
                    doc,
                    IL8NHelper._getstring(category, "S22","Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5."));
            }
            else
            {
                // When all compensating-control entries are filled, only the "with some
                // exceptions" sentence is printed. The individual principles and mitigations are
                // not listed in that case.
                bool CCWAllFilled = surveyHelper.Check_GDPRComplianceQuestionaire_PriniciplesHasCCWAllFilled();
                if (CCWAllFilled)
                {
                    OfficeWordAPIUtil.AddParagraph(
                        doc,
                        IL8NHelper._getstring(category, "S23","Our organisation has reviewed and agrees to follow all the principles relating to the processing of personal data as laid out in (GDPR Chapter 2 Article 5) with some exceptions noted in the Compensating Control Worksheet."));
                }
                else
                {
                    // The intro paragraph is built here but added only after its colour is known,
                    // because the colour depends on whether the issue is resolved.
                    Paragraph paceSave = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S24","Our organisation has reviewed the principles relating to the processing of personal data as laid out in GDPR - Chapter 2 Article 5 and does not believe we adhere the following principles:"), HorizontalAlignmentType.Justified, true);

                    // The overall resolved result drives the intro colour and whether the
                    // mitigation block appears. Each item's own resolved flag decides how that
                    // item is shown.
                    List<CCWResolved> ccwList = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "NON-COMPLIANCE WITH PRINCIPLES RELATING TO PROCESSING OF PERSONAL DATA");
                    bool resolved = GDPRCCWHelper.GDPR_Resovled(ccwList);

                    // This superscript " *" run marks text covered by a compensating control. The
                    // same run object is attached to the intro and to each resolved list item.
                    Run periodRunBlackBold = OfficeWordAPIUtil.CreateRun(" *", true);
                    periodRunBlackBold.VerticalAlignment = VerticalAlignment.Superscript;
                    // Unresolved: the intro is red with no marker. Resolved: it gets the " *"
                    // marker and the "ccw" colour.
                    if (!resolved)
                    {
                        OfficeWordAPIUtil.SetParagraphTextColor(paceSave, "red");
                        doc.Body.Add(paceSave);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                    else
                    {
                        paceSave.Add(periodRunBlackBold);
                        OfficeWordAPIUtil.SetParagraphTextColor(paceSave, "ccw");
                        doc.Body.Add(paceSave);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }                    

                    foreach (CCWResolved item in ccwList)
                    {
                        // Issue text is passed through RiskTreatment.Translations before display,
                        // both in this list and in the mitigation block below.
                        string translated = RiskTreatment.Translations(item.issueText);

                        // Resolved items are drawn as a "ccw" list entry with the star marker.
                        // Unresolved items are plain red list entries, so within one list the two
                        // kinds can be told apart.
                        if (item.resolved)
                        {
                            Paragraph pace = new Paragraph();
                            Run periodRunBlack = OfficeWordAPIUtil.CreateRun(translated, false);
                            pace.Add(periodRunBlack);
                            pace.Add(periodRunBlackBold);
                            OfficeWordAPIUtil.AddListParagraph(doc, pace, 0, "ccw");
                        }
                        else
                            OfficeWordAPIUtil.AddListParagraph(doc, translated, 0, false, "red", false, false, false);
                    }

                    // The mitigation block appears only when the issue as a whole is resolved.
                    // Inside it, only items flagged resolved are printed, as a bold "issue: "
                    // prefix followed by the mitigation text, both forced to black.
                    if (resolved)
                    {
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Justified, false, false, true, "black", true);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        foreach (CCWResolved item in ccwList)
                        {
                            if (item.resolved)
                            {
                                string translated = RiskTreatment.Translations(item.issueText);                                

                                // The paragraph starts empty and receives the two runs below, so
                                // the label and the mitigation share one line.
                                Paragraph pace = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false, "black");

                                Run periodRunBlack = OfficeWordAPIUtil.CreateRun(translated+": ", true);
                                periodRunBlack.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                                Run periodRunBlack2 = OfficeWordAPIUtil.CreateRun(item.mitigation, false);
                                periodRunBlack2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                                pace.Add(periodRunBlack);
                                pace.Add(periodRunBlack2);

                                doc.Body.Add(pace);
                            }
                        }

                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        // The footnote follows the mitigations and names the non-compliance issue
                        // the star markers refer to.
                        doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S453","Non-Compliance with Principles Relating to Processing of Personal Data")));
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    }
                }
            }

            // Like every section writer shown here, this one ends with a page break so the next
            // section starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

    }
}
