/*
 * Writes the opening sections of a HIPAA evidence-of-compliance Word document, and checks a user
 * identification worksheet for enabled accounts of former staff or vendors. Each section method
 * appends bookmarks, headings and paragraphs to the end of doc.Body, so the order in which callers
 * invoke them is the order of sections in the output. Every fixed text is requested from
 * IL8NHelper by the shared _category and a key, with English wording passed alongside. Survey
 * answers are found by topic id: yes/no choices decide whether a finding is printed plainly or
 * bold red, and topic notes become Comments lines. HasInformationSystemActivityReviewIssue counts
 * worksheet responses per relationship and account status, and returns true when a Former
 * relationship has an enabled account.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Survey.Model;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// Writes section 1: a bookmark and heading, one of two policy statements, two fixed
        /// paragraphs, then the security officer's name and contact details read from survey notes.
        /// When policyProceduresVerification is true the S581 wording, which points to Section 10,
        /// replaces the shorter S44 wording.
        /// </summary>
        public static void Overview(WordDocument doc, List<NetworkAssessment.Survey.Model.Survey> surveys, bool policyProceduresVerification = false)
        {
            OfficeWordAPIUtil.AddBookmark("Overview", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S43", "1 - Overview"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            if (policyProceduresVerification)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S581", "Our organization has adopted written Policies & Procedures referenced in Section 10 – Administrative, Physical, and Technical Safeguard Policies and Procedures that describe in detail the tasks that we have committed to undertake to fulfill our HIPAA compliance reporting requirements."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S44", "Our organization has adopted written Policies & Procedures that describe in detail the tasks that we have committed to undertake to fulfill our HIPAA compliance reporting requirements."));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S45", "We start by performing a periodic Risk Analysis to identify threats and vulnerabilities to ePHI and the security of our networks and systems, in general. We then create a Risk Management Plan to prioritize remediation and ensure resolution of the issues identified in the Risk Analysis."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S46", "This document supplements the Risk Analysis and Risk Management Plan and offers substantiation and verification of policy compliance by providing confirmation of timely performance of recommendations detailed in the Risk Management Plan."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S47", "Security Officer"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Both start empty, so a missing topic gives an empty name paragraph and no contact
            // lines at all.
            string name = string.Empty, contactInfo = string.Empty;


            // If several surveys hold this topic, each pass overwrites name, so the note of the
            // last match is printed.
            foreach (Topic t in Survey.Util.SurveyHelper.GetTopicWithId(surveys, "SI_SECOFF_NAME"))
            {
                name = t.GetNote();
            }

            foreach (Topic t in Survey.Util.SurveyHelper.GetTopicWithId(surveys, "SI_SECOFF_CONTACT"))
            {
                contactInfo = t.GetNote();
            }


            // The label is built by hand as a bold run and added straight to the body, so the name
            // can follow in its own indented paragraph.
            var p = new Paragraph();
            Run run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S48", "Name of Security Officer:"), bold: true);
            p.Add(run);
            doc.Body.Add(p);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var pObj = new Paragraph();
            Run runObj = OfficeWordAPIUtil.CreateRun(name);
            pObj.Add(runObj);
            // Indentation level 1 sets the value off from its label. The contact lines below use
            // the same level.
            OfficeWordAPIUtil.ParagraphIndentation(pObj, 1);
            doc.Body.Add(pObj);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S49", "Contact Information for Security Officer:"), HorizontalAlignmentType.Justified, false, true, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The split treats '\r' and '\n' as separate separators, so a Windows break leaves an
            // empty entry: "Room 4\r\nExt 12" gives "Room 4", "", "Ext 12". The empty entries are
            // skipped below.
            string[] lines = contactInfo.Split(new char[] {'\r', '\n'});

            // Each non-empty line becomes its own indented paragraph, which keeps the line layout
            // of a multi-line note.
            foreach (string line in lines)
            {
                if (string.IsNullOrEmpty(line))
                    continue;
                var objP = new Paragraph();
                Run objRun = OfficeWordAPIUtil.CreateRun(line);
                objP.Add(objRun);
                OfficeWordAPIUtil.ParagraphIndentation(objP, 1);
                doc.Body.Add(objP);
            }
        }

        /// <summary>
        /// Writes section 2 with its 2.1 subsection and two bookmarks. It uses fixed text only and
        /// reads no survey data.
        /// </summary>
        private static void OverallRisk(WordDocument doc)
        {
            OfficeWordAPIUtil.AddBookmark("OverallRisk", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S50", "2 - Overall Risk"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddBookmark("ConductRiskAssessment", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S51", "2.1 - Overall Risk"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // The sentence is made of three runs so the document title can be underlined while the
            // lead-in stays plain. The closing run adds its own leading space because the
            // localized pieces are fetched separately.
            Run runStart = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S52", "We have performed a Risk Assessment as part of our routine HIPAA compliance review. See the attached "));
            Run runBold = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S53", "HIPAA Risk Analysis and Management Plan"), underlined: true);
            Run runEnd = OfficeWordAPIUtil.CreateRun(" " + IL8NHelper._getstring(EvidenceOfCompliance2._category, "S54", "documents."), underlined: true);

            Paragraph paragraph = new Paragraph();
            paragraph.Add(runStart);
            paragraph.Add(runBold);
            paragraph.Add(runEnd);

            doc.Body.Add(paragraph);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S55", "The Risk Analysis is designed to accurately and thoroughly identify vulnerabilities and threats that impact electronic Protected Health Information (ePHI).  The report is then used to assess the potential risks to the confidentiality, integrity and availability of ePHI located or held at our office."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S56", "The Risk Analysis follows industry best practice standards as described by HHS, NIST, ISACA, HIMSS or AHIMA organizations and performed no less than one time a year or after successful implementation of any major system change including an office relocation, replacement of EHR system containing PHI, etc."));
        }

        /// <summary>
        /// Writes section 3.1. It starts with the regulation text in a bordered block, then runs
        /// four walkthrough checks (OSS_TP1000 to OSS_TP1003). Each check prints a heading, a bold
        /// finding that is red when an issue was found, and a Comments line for every matching
        /// topic with a note.
        /// </summary>
        private static void PhysicalEnvironment(WordDocument doc, Survey.Model.Survey onSiteSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            OfficeWordAPIUtil.AddBookmark("Environment", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S57", "3 - Environment"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddBookmark("FacilityAccessControls", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S58", "3.1 - Facility Access Controls"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph bodyPara1 = new Paragraph();
            // The citation is fetched through _getstringSectional and passed true as the second
            // argument. It shares one paragraph with the requirement text that follows.
            Run bodyParaTitle1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(EvidenceOfCompliance2._category, "S102", "§164.310(a)(1): "), true);
            Run bodyParaRun1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(EvidenceOfCompliance2._category, "S59", "Implement policies and procedures to limit physical access to its electronic information systems and the facility or facilities in which they are housed, while ensuring that properly authorized access is allowed."));
            bodyPara1.Add(bodyParaTitle1);
            bodyPara1.Add(bodyParaRun1);
            // The paragraph goes in a list because the bordered block helper takes a list of
            // paragraphs. Here that list holds only one.
            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { bodyPara1 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S60", "We implement procedures that are designed to allow authorized access and deny unauthorized access, to and within facilities, to limit access to devices that can access or store ePHI."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S61", "Computers"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The outcome is kept so that the comment lines below use the same color as the
            // finding.
            bool hasIssue = false;
            // Only the choice "NO", in any letter case, counts as no issue. Any other choice,
            // including an empty one, is reported as an issue in red.
            if (Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onSiteSurvey, "OSS_TP1000").ToUpper() == "NO")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S62", "During a physical walkthrough, we did not find any computers that did not have protection against theft in place."), bold: true);
            }
            else
            {
                hasIssue = true;
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S63", "During a physical walkthrough, we found some computers that did not have protection against theft in place."), bold: true, color: "red");
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            
            // Every topic with this id that has a non-empty note adds its own Comments paragraph.
            foreach (Topic t in Survey.Util.SurveyHelper.GetTopicWithId(onSiteSurvey, "OSS_TP1000"))
            {
                if (!string.IsNullOrEmpty(t.GetNote()))
                {
                    // Comments on an issue are red. Otherwise an empty color string is passed with
                    // the same bold styling.
                    if (hasIssue)
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S64", "Comments:") + " " + t.Note, bold: true, color: "red");
                    else
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S64", "Comments:") + " " + t.Note, bold: true, color: "");
                    // Two empty paragraphs follow each comment to separate it from the next
                    // heading or comment.
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S65", "Data Storage Devices"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Same pattern as the computers check, using OSS_TP1001 for data storage devices.
            bool hasIssue2 = false;
            if (Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onSiteSurvey, "OSS_TP1001").ToUpper() == "NO")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S66", "During a physical walkthrough, we did not find any data storage devices that did not have protection against theft in place."), bold: true);
            }
            else
            {
                hasIssue2 = true;
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S67", "During a physical walkthrough, we found some data storage devices that did not have protection against theft in place."), bold: true, color: "red");
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            foreach (Topic t in Survey.Util.SurveyHelper.GetTopicWithId(onSiteSurvey, "OSS_TP1001"))
            {
                if (!string.IsNullOrEmpty(t.GetNote()))
                {
                    if (hasIssue2)
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S64", "Comments:") + " " + t.Note, bold: true, color: "red");
                    else
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S64", "Comments:") + " " + t.Note, bold: true);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }

            if (ccwIssue != null)
            {

            }
            // Public Display screens
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S68", "Public Viewable Screens"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Same pattern for OSS_TP1002. Here any choice other than "NO" means screens that
            // could show ePHI to the public were found.
            bool hasIssue3 = false;
            if (Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onSiteSurvey, "OSS_TP1002").ToUpper() == "NO")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S69", "During a physical walkthrough, we did not find any screens that could potentially display ePHI viewable by the public."), bold: true);
            }
            else
            {
                hasIssue3 = true;
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S70", "During a physical walkthrough, we found some screens that could potentially display ePHI viewable by the public."), bold: true, color: "red");
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            foreach (Topic t in Survey.Util.SurveyHelper.GetTopicWithId(onSiteSurvey, "OSS_TP1002"))
            {
                if (!string.IsNullOrEmpty(t.GetNote()))
                {
                    if (hasIssue3)
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S64", "Comments:") + " " + t.Note, bold: true, color: "red");
                    else
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S64", "Comments:") + " " + t.Note, bold: true, color: "");

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }


            // device check 
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S71", "Retired/Decommissioned/Failed Systems or Storage Devices"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Same pattern for OSS_TP1003. Any choice other than "NO" means retired,
            // decommissioned or failed devices were found on site.
            bool hasIssue4 = false;
            if (Survey.Util.SurveyHelper.GetSelectedChoiceForTopicWithId(onSiteSurvey, "OSS_TP1003").ToUpper() == "NO")
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S72", "During a physical walkthrough, we did not find any retired/decommissioned/failed systems or storage devices."), bold: true);
            }
            else
            {
                hasIssue4 = true;
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S73", "During a physical walkthrough, we found some retired/decommissioned/failed systems or storage devices."), bold: true, color: "red");
            }
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            foreach (Topic t in Survey.Util.SurveyHelper.GetTopicWithId(onSiteSurvey, "OSS_TP1003"))
            {
                if (!string.IsNullOrEmpty(t.GetNote()))
                {
                    if (hasIssue4)
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S64", "Comments:") + " " + t.Note, bold: true, color: "red");
                    else
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(EvidenceOfCompliance2._category, "S64", "Comments:") + " " + t.Note, bold: true, color: "");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }
            }
        }

        /// <summary>
        /// Returns true when at least one response of "Former Employee" or "Former Vendor" belongs
        /// to an enabled account, and false otherwise. An empty worksheet also gives false.
        /// </summary>
        public static bool HasInformationSystemActivityReviewIssue(Survey.Model.Survey userIdentificationWorksheet)
        {
            bool info_inactivity = false;
            // The labels must match Response values exactly, because the dictionary lookups
            // compare keys case-sensitively. A response such as "former vendor" would be counted
            // under its own key and not here.
            List<string> relationships = new List<string>()
            {
                "Employee - ePHI authorization",
                "Employee - no ePHI authorization",
                "Vendor - ePHI authorization",
                "Vendor - no ePHI authorization",
                "Former Employee",
                "Former Vendor"
            };

            var dicRessults = new Dictionary<string, int>();
            var dicRessultsForEnableUser = new Dictionary<string, int>();

            // Every label is pre-seeded with 0, so the indexer read at the end always finds its
            // key even when no row used that label. Without this, an unused label would throw
            // KeyNotFoundException.
            foreach (var res in relationships)
            {
                dicRessults.Add(res, 0);
                dicRessultsForEnableUser.Add(res, 0);
            }

            // The worksheet stores users either as rows of table-style topics or as one
            // USERIDENTIFICATION topic per user. Both branches apply the same counting rules.
            bool isTabular = NetworkAssessment.Survey.Util.SurveyHelper.IsSurveyTabular(userIdentificationWorksheet);
            if (isTabular)
            {
                foreach (Topic topic in NetworkAssessment.Survey.Util.SurveyHelper.GetTopicsWithStyle(userIdentificationWorksheet, Survey.Util.SurveyHelper.TopicStyle.Table))
                {
                    // Rows come from each table topic through GetRowsWithResponse with the
                    // argument 4. Each row is paired with its response in r.Response.
                    var rows = NetworkAssessment.Survey.Util.SurveyHelper.GetRowsWithResponse(topic, 4);

                    foreach (var r in rows)
                    {
                        // At least two tags are required because the account status is read from
                        // the second tag. Rows without a response or status are ignored.
                        if (!string.IsNullOrEmpty(r.Response) && r.Row.Tags.Count > 1)
                        {
                            string userAccountStatus = r.Row.Tags[1].ToString(); // enable/disable
                            // Only "ENABLED", in any letter case, counts as enabled. Every other
                            // status text goes into dicRessults.
                            if (userAccountStatus.ToUpper() == "ENABLED")
                            {
                                if (dicRessultsForEnableUser.ContainsKey(r.Response))
                                {
                                    dicRessultsForEnableUser[r.Response]++;
                                }
                                else
                                {
                                    // A response outside the relationship list is still counted
                                    // under its own key. It never affects the result, because the
                                    // final loop visits only the listed labels.
                                    dicRessultsForEnableUser.Add(r.Response, 1);
                                }
                            }
                            else
                            {
                                if (dicRessults.ContainsKey(r.Response))
                                {
                                    dicRessults[r.Response]++;
                                }
                                else
                                {
                                    dicRessults.Add(r.Response, 1);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // In the non-tabular form, each topic is one user: Response holds the relationship
                // and Tags[1] holds the account status.
                foreach (Topic t in NetworkAssessment.Survey.Util.SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                {
                    if (!string.IsNullOrEmpty(t.Response) && t.Tags.Count > 1)
                    {
                        string userAccountStatus = t.Tags[1]; // enable/disable
                        if (userAccountStatus.ToUpper() == "ENABLED")
                        {
                            if (dicRessultsForEnableUser.ContainsKey(t.Response))
                            {
                                dicRessultsForEnableUser[t.Response]++;
                            }
                            else
                            {
                                dicRessultsForEnableUser.Add(t.Response, 1);
                            }
                        }
                        else
                        {
                            if (dicRessults.ContainsKey(t.Response))
                            {
                                dicRessults[t.Response]++;
                            }
                            else
                            {
                                dicRessults.Add(t.Response, 1);
                            }
                        }
                    }
                }
            }

            // Only the enabled counts decide the result, and dicRessults is not read here.
            // Example: a row with Response "Former Vendor" and status "Enabled" makes
            // dicRessultsForEnableUser["Former Vendor"] equal 1, so the method returns true. The
            // same row marked "Disabled" raises only dicRessults and leaves the result false.
            foreach (var res in relationships)
            {
                int value = dicRessultsForEnableUser[res];
                // Upper-casing and then testing for the "FORMER" prefix selects exactly the two
                // Former labels in the list.
                if (res.ToUpper().StartsWith("FORMER") && value > 0)
                {
                    info_inactivity = true;
                    // One enabled former account is enough, so the loop stops at the first one
                    // found.
                    break;
                }
            }


            return info_inactivity;
        }
    }
}
