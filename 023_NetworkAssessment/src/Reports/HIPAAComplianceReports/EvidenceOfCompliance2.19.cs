/*
 * Builds part of a HIPAA compliance report in a Word document from survey answers, and also
 * answers, as booleans, whether certain checks fail. Each Has…Issue method reads topic answers by
 * ID, treats anything other than a case-insensitive "YES" as no, and folds the results into one
 * flag. Each section writer appends to the document in order: a bookmark, a heading, a bordered
 * block holding the regulation citation, and then result statements in red or default color. The
 * firewall writers reread the same topic IDs as their Has…Issue counterparts and branch the same
 * way. They also check the ccwIssue list: a matching entry that is resolved or has blanket text
 * recolors a failing statement "ccw" and adds an asterisk footnote.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// Returns true when any of four checks fails. The DC check fails when DC is a business
        /// associate but its form is unsigned and has no exception note. The fax check fails when
        /// fax is a business associate but none of five signed slots says YES and there is no
        /// exception note. The accounts-payable check fails when the fax form is signed but no AP
        /// slot says YES and there is no note. The last check fails when a vendor linked to an ePHI
        /// computer is answered "NO".
        /// </summary>
        public static bool HasBusinessAssociateContractIssue(AssessmentData ad, Survey.Model.Survey onsiteSurvey, Survey.Model.Survey securityExceptionWorksheet,
            Survey.Model.Survey computerIdentificationSurvey)
        {
            // Only ever set to true, so once a check fails, no later check can clear the result.
            bool hasIssue = false;

            bool dcIsBa = false;
            bool dcarformSigned = false;

            bool faxIsBa = false;
            bool facArformSigned = false;

            bool faxBaSignedAny = false;

            bool hasFaxBaAcountsPayableUserArformSigned = false;

            // Exception notes start empty, and IsNullOrEmpty below lets only a non-empty note
            // excuse a failing check.
            string dcIsBaSecurityException = string.Empty;
            string dcarformSignedSecurityException = string.Empty;

            string facArformSignedSecurityException = string.Empty;

            string faxBaSignedAnySecurityException = string.Empty;

            // Upper-casing means "yes", "Yes" and "YES" all count, and every other answer leaves
            // the flag false.
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_DC1000").ToUpper() == "YES")
            {
                dcIsBa = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_DC1001").ToUpper() == "YES")
            {
                dcarformSigned = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1000").ToUpper() == "YES")
            {
                faxIsBa = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1001").ToUpper() == "YES")
            {
                facArformSigned = true;
            }

            // Scans slots 0 through 4 of both series. A single YES in a series sets its flag for
            // good, and later non-YES answers never reset it.
            for (int i = 0; i < 5; i++)
            {
                if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1000BA_" + i).ToUpper() == "YES")
                {
                    faxBaSignedAny = true;
                }

                if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FAX1001BA_" + i).ToUpper() == "YES")
                {
                    hasFaxBaAcountsPayableUserArformSigned = true;
                }
            }

            //DC 100
            foreach (Topic t in SurveyHelper.GetTopicWithId(securityExceptionWorksheet, "SE_DC100"))
            {
                // When several topics share this ID, each iteration overwrites the note, so the
                // last topic's note wins.
                dcIsBaSecurityException = t.GetNote();
            }

            //DC 101
            foreach (Topic t in SurveyHelper.GetTopicWithId(securityExceptionWorksheet, "SE_DC101"))
            {
                dcarformSignedSecurityException = t.GetNote();
            }

            //FAX 100
            foreach (Topic t in SurveyHelper.GetTopicWithId(securityExceptionWorksheet, "SE_FAX1000"))
            {
                // The SE_FAX1000 note excuses the any-fax-BA-signed check below, and the
                // SE_FAX1001 note excuses the accounts-payable check.
                faxBaSignedAnySecurityException = t.GetNote();
            }

            //FAX 101
            foreach (Topic t in SurveyHelper.GetTopicWithId(securityExceptionWorksheet, "SE_FAX1001"))
            {
                facArformSignedSecurityException = t.GetNote();
            }


            //DC Section
            if (dcIsBa)
            {
                // Example: OSS_DC1000 "Yes", OSS_DC1001 "No" and an empty SE_DC101 note give an
                // issue. Any text in the SE_DC101 note suppresses it. The SE_DC100 note is not
                // consulted here.
                if (!dcarformSigned && string.IsNullOrEmpty(dcarformSignedSecurityException))
                {
                    hasIssue = true;
                }
            }

            //FAX Section
            if (faxIsBa)
            {
                if (!faxBaSignedAny && string.IsNullOrEmpty(faxBaSignedAnySecurityException))
                {
                    hasIssue = true;
                }
            }

            // This check is gated on the OSS_FAX1001 answer being YES, not on faxIsBa. It fails
            // when no OSS_FAX1001BA_ slot is YES and the SE_FAX1001 note is empty.
            if (facArformSigned)
            {
                if (!hasFaxBaAcountsPayableUserArformSigned && string.IsNullOrEmpty(facArformSignedSecurityException))
                {
                    hasIssue = true;
                }
            }

            // Becomes true only when at least one SE_RA100 topic carries two or more tags. Without
            // such a topic, the vendor check at the end is skipped entirely.
            bool actSurveyFound = false;

            //Act Survey
            Dictionary<string, string> actSurvey = new Dictionary<string, string>();
            // Builds keys from the service tag and the vendor tag joined by '|', so tags "12" and
            // "7" give "12|7". A duplicate pair keeps its first note.
            foreach (Topic t in SurveyHelper.GetTopicWithId(securityExceptionWorksheet, "SE_RA100"))
            {
                if (t.Tags.Count < 2)
                {
                    continue;
                }
                actSurveyFound = true;
                string serviceId = t.Tags[0];
                string vendorId = t.Tags[1];
                string key = serviceId + "|" + vendorId;
                if (!actSurvey.ContainsKey(key))
                {
                    actSurvey.Add(key, t.GetNote());
                }
            }

            //Act Survey
            Dictionary<string, string> actSurvey3 = new Dictionary<string, string>();
            // Maps each vendor ID, taken from the first tag, to that vendor's selected choice.
            // Topics without tags are skipped, and the first topic for a vendor wins.
            foreach (Topic t in SurveyHelper.GetTopicWithId(securityExceptionWorksheet, "SE_RA101"))
            {
                if (t.Tags.Count < 1)
                {
                    continue;
                }
                string vendorId = t.Tags[0];

                if (!actSurvey3.ContainsKey(vendorId))
                {
                    actSurvey3.Add(vendorId, t.GetSelectedChoice());
                }
            }

            //Computer Survey
            Dictionary<int, string> computerSurvey = new Dictionary<int, string>();
            // Maps each computer ID to its usage answer. The map is built from table rows when the
            // survey is tabular, and from CI_1000 topics otherwise.
            bool isTabular = SurveyHelper.IsSurveyTabular(computerIdentificationSurvey);
            if (isTabular)
            {
                foreach (Topic serverTopic in SurveyHelper.GetTopicsWithStyle(computerIdentificationSurvey, SurveyHelper.TopicStyle.Table))
                {
                    foreach (RowResponse r in SurveyHelper.GetRowsWithResponse(serverTopic, 5))
                    {
                        if (r.Row.Tags.Count < 1)
                        {
                            continue;
                        }
                        // The row's first tag must parse as an int. Convert.ToInt32 throws on
                        // non-numeric text, and the empty catch then skips that row. Duplicate IDs
                        // keep their first response.
                        string id = r.Row.Tags[0].ToString();
                        try
                        {
                            int idInt = Convert.ToInt32(id);
                            if (!computerSurvey.ContainsKey(idInt))
                            {
                                computerSurvey.Add(idInt, r.Response);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            else
            {
                // Non-tabular path with the same rules: the first tag is the numeric ID,
                // unparsable IDs are skipped, and the first answer per ID is kept.
                foreach (Topic t in SurveyHelper.GetTopicWithId(computerIdentificationSurvey, "CI_1000"))
                {
                    if (t.Tags.Count < 1)
                    {
                        continue;
                    }
                    string id = t.Tags[0];
                    try
                    {
                        int idInt = Convert.ToInt32(id);
                        if (!computerSurvey.ContainsKey(idInt))
                        {
                            computerSurvey.Add(idInt, t.GetSelectedChoice());
                        }
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            if (actSurveyFound)
            {
                // Example: key "12|7", computer 12 answered "Has ePHI", and vendor 7 answered "No"
                // sets the issue.
                foreach (string keys in actSurvey.Keys)
                {
                    string securityException = actSurvey[keys];
                    string[] keySplit = keys.Split('|');
                    if (keySplit.Length > 1)
                    {
                        string serviceId = keySplit[0];
                        string vendorId = keySplit[1];
                        try
                        {
                            // A service ID that is not numeric throws, and the empty catch drops
                            // only that pair before the loop continues.
                            int serviceIdInt = Convert.ToInt32(serviceId);
                            string computerUsage = string.Empty;
                            // A service with no matching computer keeps an empty usage, which
                            // matches neither ePHI value and so raises no issue.
                            if (computerSurvey.ContainsKey(serviceIdInt))
                            {
                                computerUsage = computerSurvey[serviceIdInt];
                            }

                            if (computerUsage.ToUpper() == "HAS EPHI" || computerUsage.ToUpper() == "ACCESS GATEWAY TO EPHI")
                            {
                                // A vendor missing from the SE_RA101 answers raises no issue. Only
                                // an answer of "NO" (case-insensitive) does.
                                if (actSurvey3.ContainsKey(vendorId))
                                {
                                    if (actSurvey3[vendorId].ToUpper().Equals("NO"))
                                    {
                                        hasIssue = true;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }

            return hasIssue;
        }
        /// <summary>
        /// Writes section 5: a "Servers" bookmark placed before its Heading 1, then the
        /// malicious-software and application-analysis subsections. Each subsection is followed by
        /// a page break, and because content is appended, the call order is the document order.
        /// </summary>
        private static void ServersAndLocalComputers(WordDocument doc, AssessmentData ad, Survey.Model.Survey onsiteSurvey, Survey.Model.Survey inactiveComputerIdentificationWorksheet,
            List<HIPAAComplianceReports.Util.HIPAAIssueUtil.HIPAACCW> ccwIssue, List<IssueDetail> issueList, string[] savedServices)
        {
            OfficeWordAPIUtil.AddBookmark("Servers", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S316", "5 - Servers and Local Computers"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);


            ProtectionAgainstMaliciousSoftware(doc, ad, inactiveComputerIdentificationWorksheet, ccwIssue, issueList, savedServices);
            OfficeWordAPIUtil.AddPageBreak(doc);
            ApplicationAnalysis(doc, ad, onsiteSurvey, ccwIssue);
            OfficeWordAPIUtil.AddPageBreak(doc);
        }

        /// <summary>
        /// Returns false only when OSS_FW1000, OSS_FW1001 and OSS_FW1002 are all YES. It mirrors
        /// the statements AccessAuthorization writes, so both must change together.
        /// </summary>
        public static bool HasFirewallAccessAuthorizationIssue(Survey.Model.Survey onsiteSurvey)
        {
            bool hasIssue = false;

            bool hasFirewall = false;
            bool grantAccessTerminateAccess = false;
            bool restrictedAccess = false;

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1000").ToUpper() == "YES")
            {
                hasFirewall = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1001").ToUpper() == "YES")
            {
                grantAccessTerminateAccess = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1002").ToUpper() == "YES")
            {
                restrictedAccess = true;
            }

            if (!hasFirewall)
            {
                hasIssue = true;
            }
            // OSS_FW1002 is only considered when OSS_FW1001 is YES. A missing OSS_FW1001 is
            // already an issue regardless of OSS_FW1002.
            if (!grantAccessTerminateAccess)
            {
                hasIssue = true;
            }
            else
            {
                if (!restrictedAccess)
                {
                    hasIssue = true;
                }
            }


            return hasIssue;
        }
        /// <summary>
        /// Writes section 6.1 under the "Firewall1" bookmark. It adds the citation block, then a
        /// firewall-presence statement (plus a model table when a firewall exists), then an
        /// intrusion-prevention statement.
        /// </summary>
        private static void AccessAuthorization(WordDocument doc, Survey.Model.Survey onsiteSurvey,
            List<HIPAAComplianceReports.Util.HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            OfficeWordAPIUtil.AddBookmark("Firewall1", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S317", "6.1 - Access Authorization"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Puts the bold citation run and the plain description run in one paragraph, so they
            // render on a single line inside the bordered block.
            Paragraph para = new Paragraph();
            Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S318", "§164.308(a)(4)(ii)(B): "), bold: true);
            Run r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S319", "Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism."), false);
            para.Add(r1);
            para.Add(r2);

            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { para });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            bool hasFirewall = false;
            bool grantAccessTerminateAccess = false;
            bool restrictedAccess = false;
            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1000").ToUpper() == "YES")
            {
                hasFirewall = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1001").ToUpper() == "YES")
            {
                grantAccessTerminateAccess = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1002").ToUpper() == "YES")
            {
                restrictedAccess = true;
            }

            // With no firewall, only a red statement is written and no model table appears. The
            // intrusion-prevention statement below is still written in every case.
            if (!hasFirewall)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S320", "We currently do not have an external firewall."), HorizontalAlignmentType.Center, true, false, false, "red");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S321", "We employ an external firewall to prevent external attacks."), HorizontalAlignmentType.Center, true, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                string model = string.Empty;

                // The OSS_FW1005 answer can list several models separated by newlines, and each
                // one becomes its own run.
                model = SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1005");

                Paragraph modelVal = new Paragraph();
                // An empty answer leaves modelVal without runs, but the table is still written
                // with a blank value cell.
                if (!string.IsNullOrEmpty(model))
                {
                    List<string> models = model.Split('\n').ToList();


                    Run br = new Run();
                    br.Add(new Break());


                    // Counts down so that a break follows every model except the last. "A\nB\nC"
                    // renders as A, break, B, break, C.
                    int modelCount = models.Count();
                    foreach (string m in models)
                    {
                        Run r = OfficeWordAPIUtil.CreateRun(m, false);
                        modelVal.Add(r);
                        if(modelCount == 1)
                        {

                        }
                        else
                        {
                            modelVal.Add(br);
                            modelCount--;
                        }
                    }
                }

                Table dTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Column widths of 30 and 70 are passed to CreateCell for the label cell and the
                // value cell.
                int[] dTableColumns = new int[2] { 30, 70 };
                Row rDRow = new Row();

                Cell countCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S322", "Models: "), HorizontalAlignmentType.Center, false, false, false, dTableColumns[0], "");
                Cell rtCell = OfficeWordAPIUtil.CreateCell(modelVal, dTableColumns[1]);
                rDRow.Content.Add(countCell);
                rDRow.Content.Add(rtCell);

                ReportModernUtil.AddRowToTableReportModernization(dTable, rDRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                OfficeWordAPIUtil.TableTextSize(dTable);

                doc.Body.Add(dTable);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            // A null ccwIssue list is treated as having no "FirewallIps" entry, which also keeps
            // the Find call below from running.
            bool is415 = false; 
            if(ccwIssue != null)
            {
                is415 = ccwIssue.Exists(x => x.issueCodeId == "FirewallIps");
            }


            // The superscript asterisk is appended only when the exception applies, and it points
            // to the "* See Security Exception Worksheet" footnote.
            Run r415 = OfficeWordAPIUtil.CreateRun(" *", false);
            r415.VerticalAlignment = VerticalAlignment.Superscript;

            if (!grantAccessTerminateAccess)
            {
                Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S323", "The external firewall does not have an Intrusion Prevention System. The firewall may not be a commercial grade firewall and should be upgraded."), HorizontalAlignmentType.Center, true);
                if (is415)
                {
                    // Exists above guarantees that Find returns a match, and Find takes the first
                    // entry with this code.
                    HIPAAComplianceReports.Util.HIPAAIssueUtil.HIPAACCW issue = ccwIssue.Find(x => x.issueCodeId == "FirewallIps");
                    // Since only null is tested, any blanket text, even an empty string, switches
                    // the statement to "ccw" color with the asterisk and footnote. Otherwise the
                    // statement stays red with no footnote.
                    if(issue.resolved || issue.blanketText != null)
                    {
                        p.Add(r415);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                        doc.Body.Add(p);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Center, false, false, false, "ccw");
                    }
                    else
                    {
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                        doc.Body.Add(p);
                    }
                }
                else
                {
                    OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                    doc.Body.Add(p);
                }
            }
            else
            {
                // Reached only when OSS_FW1001 is YES. OSS_FW1002 then chooses between a red "not
                // turned on" statement and a default-color statement.
                if (!restrictedAccess)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S324", "The external firewall does have an Intrusion Prevention System; however, it is not turned on."), HorizontalAlignmentType.Center, true, false, false, "red");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S325", "The external firewall does have Intrusion Prevention System and it is turned on."), HorizontalAlignmentType.Center, true, false, false);
                }
            }
        }

        /// <summary>
        /// Returns false only when OSS_FW1003 and OSS_FW1004 are both YES. Unlike the access check,
        /// it does not consider OSS_FW1000, and it mirrors
        /// FirewallProtectionAgainstMaliciousSoftware.
        /// </summary>
        public static bool HasFirewallProtectionAgainstMaliciousSoftwareIssue(Survey.Model.Survey onsiteSurvey)
        {
            bool hasIssue = false;

            bool grantAccessTerminateAccess = false;
            bool restrictedAccess = false;

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1003").ToUpper() == "YES")
            {
                grantAccessTerminateAccess = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1004").ToUpper() == "YES")
            {
                restrictedAccess = true;
            }

            if (!grantAccessTerminateAccess)
            {
                hasIssue = true;
            }
            else
            {
                if (!restrictedAccess)
                {
                    hasIssue = true;
                }
            }

            return hasIssue;
        }
        /// <summary>
        /// Writes section 6.2 under the "Firewall2" bookmark, with two empty paragraphs after the
        /// heading. It uses OSS_FW1003 and OSS_FW1004 and the "FirewallMalwareFiltering" ccw entry,
        /// following the same layout rules as AccessAuthorization without a model table.
        /// </summary>
        private static void FirewallProtectionAgainstMaliciousSoftware(WordDocument doc, Survey.Model.Survey onsiteSurvey,
            List<HIPAAComplianceReports.Util.HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            OfficeWordAPIUtil.AddBookmark("Firewall2", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S326", "6.2 - Protection from Malicious Software"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            Paragraph para = new Paragraph();
            Run r1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S242", "§164.308(a)(5)(ii)(b): "), bold: true);
            Run r2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S243", "Protection from Malicious Software - Procedures for guarding against, detecting, and reporting malicious software."), false);
            para.Add(r1);
            para.Add(r2);

            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { para });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            Run r415 = OfficeWordAPIUtil.CreateRun(" *", false);
            r415.VerticalAlignment = VerticalAlignment.Superscript;

            bool grantAccessTerminateAccess = false;
            bool malwarefile = false;
            bool is415 = false;
            if (ccwIssue != null)
            {
                is415 = ccwIssue.Exists(x => x.issueCodeId == "FirewallMalwareFiltering");
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1003").ToUpper() == "YES")
            {
                grantAccessTerminateAccess = true;
            }

            if (SurveyHelper.GetSelectedChoiceForTopicWithId(onsiteSurvey, "OSS_FW1004").ToUpper() == "YES")
            {
                malwarefile = true;
            }

            // When OSS_FW1003 is not YES, the failing statement is recolored "ccw" with the
            // asterisk footnote if a matching ccw entry is resolved or has blanket text, and is
            // written red otherwise.
            if (!grantAccessTerminateAccess)
            {
                Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(_category, "S329", "The external firewall does not have Malware Filtering. The firewall may not be a commercial grade firewall and should be upgraded."), HorizontalAlignmentType.Center, true);
                if (is415)
                {
                    HIPAAComplianceReports.Util.HIPAAIssueUtil.HIPAACCW issue = ccwIssue.Find(x => x.issueCodeId == "FirewallMalwareFiltering");
                    if (issue.resolved || issue.blanketText != null)
                    {
                        p.Add(r415);
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                        doc.Body.Add(p);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Center, false, false, false, "ccw");
                    }
                    else
                    {
                        OfficeWordAPIUtil.ChangeParagraphTextColor(p, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                        doc.Body.Add(p);
                    }
                }
                else
                {
                    // With no ccw entry, the same S329 text is written red directly, without going
                    // through p.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S329", "The external firewall does not have Malware Filtering. The firewall may not be a commercial grade firewall and should be upgraded."), HorizontalAlignmentType.Center, true, false, false, "red");
                }
            }
            else
            {
                // OSS_FW1004 is only considered when OSS_FW1003 is YES. A non-YES answer gives the
                // red subscription statement.
                if (!malwarefile)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S330", "The external firewall does have Malware Filter; however, the subscription is not current."), HorizontalAlignmentType.Center, true, false, false, "red");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S331", "The external firewall does have Malware Filtering and the subscription is current."), HorizontalAlignmentType.Center, true, false, false);
                }
            }
        }
    }
}
