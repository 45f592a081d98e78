/*
 * Builds the 4.2 Termination Procedures part of the HIPAA evidence-of-compliance Word report and
 * decides whether that requirement has an issue. HasTerminationProcedureIssue reads the security
 * exception survey and the user identification survey. TerminationProcedures writes the heading
 * and regulation text, then the former-account worksheet tables. Both paths handle two survey
 * layouts: a tabular one where each table row is an account, and a question-per-account one under
 * the USERIDENTIFICATION topic id. The worksheet marks rows covered by CCW issue entries
 * ("TerminatedEmployeeAccount", "TerminatedVendorAccount") with a superscript asterisk and "ccw"
 * colouring, and adds a matching footnote.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using static NetworkAssessment.Reports.HIPAAComplianceReports.EvidenceOfCompliance2;
using MindFusion.Diagramming.Export.DocX.Net;



namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        // 4.2 Termination Procedures
        public static bool HasTerminationProcedureIssue(AssessmentData ad, Survey.Model.Survey securityExceptionSurvey, Survey.Model.Survey userIdentificationSurvey)
        {
            bool hasIssue = false;
            // The FORMERUSERS topics of the security exception survey gate the whole check: with
            // none, the method returns false before it looks at the user identification survey.
            var terminatedUsersSecurityExceptionSurveyTopics = SurveyHelper.GetTopicWithId(securityExceptionSurvey, "FORMERUSERS");
            if (terminatedUsersSecurityExceptionSurveyTopics.Count == 0)
            {
                return false;
            }

            // Groups account topics by AssessmentData domain id so they can be scanned domain by
            // domain below.
            var domainUsersMap = new Dictionary<int, List<Topic>>();
            var isTabular = SurveyHelper.IsSurveyTabular(userIdentificationSurvey);
            if (isTabular)
            {
                var userQuestionIdUsernameMap = new Dictionary<int, string>();
                var domainDescriptionTablesAll = SurveyHelper.GetTopicsWithStyle(userIdentificationSurvey, SurveyHelper.TopicStyle.Table);
                foreach (var table in domainDescriptionTablesAll)
                {
                    foreach (var rowAnswer in SurveyHelper.GetRowsWithResponse(table, 4))
                    {
                        var rowTags = rowAnswer.Row.Tags;
                        if (rowTags.Count > 0)
                        {
                            // Each row's first tag is read as the numeric user id; Convert.ToInt32
                            // throws FormatException on a non-numeric tag.
                            var userQuestionId = Convert.ToInt32(rowTags[0]);
                            if (!userQuestionIdUsernameMap.ContainsKey(userQuestionId))
                            {
                                userQuestionIdUsernameMap.Add(userQuestionId, rowAnswer.Response);
                            }

                            // In the tabular layout, rows whose response contains "FORMER" in any
                            // case (because of ToUpper) are skipped. The remaining rows are added
                            // as new topics that carry only the user name.
                            if (rowAnswer.Response.ToUpper().Contains("FORMER"))
                            {
                                continue;
                            }

                            // Rows whose id has no user in AssessmentData are left out of the
                            // domain map.
                            var user = ad.GetUserById(userQuestionId);
                            if (user != null)
                            {
                                int domainId = user.DomainId;
                                if (!domainUsersMap.ContainsKey(domainId))
                                {
                                    domainUsersMap.Add(domainId, new List<Topic>());
                                }

                                domainUsersMap[domainId].Add(new Topic()
                                {
                                    Name = user.UserName
                                });
                            }

                        }
                    }
                }


            }
            else
            {
                var userQuestions = SurveyHelper.GetTopicWithId(userIdentificationSurvey, "USERIDENTIFICATION");
                var userQuestionIdUsernameMap = new Dictionary<int, string>();
                if (userQuestions.Count > 0)
                {
                    foreach (var question in userQuestions)
                    {
                        var questionTags = question.Tags;
                        if (questionTags.Count > 0)
                        {
                            var userQuestionId = Convert.ToInt32(questionTags[0]);

                            if (!userQuestionIdUsernameMap.ContainsKey(userQuestionId))
                            {
                                userQuestionIdUsernameMap.Add(userQuestionId, question.GetSelectedChoice());
                            }

                            // In the question layout the test is inverted: only questions whose
                            // selected choice contains "FORMER" go on. The question topic itself
                            // is stored, so its tags and choice stay available for the scan below.
                            if (!question.GetSelectedChoice().ToUpper().Contains("FORMER"))
                            {
                                continue;
                            }

                            var user = ad.GetUserById(userQuestionId);
                            if (user != null)
                            {
                                int domainId = user.DomainId;
                                if (!domainUsersMap.ContainsKey(domainId))
                                {
                                    domainUsersMap.Add(domainId, new List<Topic>());
                                }

                                domainUsersMap[domainId].Add(question);
                            }
                        }
                    }
                }
            }



            // Scans each domain's topics. A topic needs at least one tag, a user known to
            // AssessmentData and a selected choice containing "FORMER" to set the flag, and the
            // first such topic ends that domain's inner loop.
            foreach (var domainId in domainUsersMap.Keys)
            {
                var domainName = ad.GetDomainName(domainId.ToString(), true);
                var suspiciousActiveDirectoryUsers = domainUsersMap[domainId];
                if (suspiciousActiveDirectoryUsers.Count > 0)
                {
                    foreach (var user in suspiciousActiveDirectoryUsers)
                    {
                        if (user.Tags.Count > 0)
                        {
                            var userQuestionId = Convert.ToInt32(user.Tags[0]);
                            var userAccessLevel = user.GetSelectedChoice();
                            var detectedUser = ad.GetUserById(userQuestionId);
                            if (detectedUser == null)
                            {
                                continue;
                            }


                            if (userAccessLevel.ToUpper().Contains("FORMER"))
                            {
                                hasIssue = true;
                                break;
                            }
                        }
                    }

                }
            }

            // Execution reaches here only when FORMERUSERS had at least one topic, so this sets
            // the result to true whatever the domain scan found; false comes only from the early
            // return.
            if (terminatedUsersSecurityExceptionSurveyTopics.Count > 0)
            {
                hasIssue = true;
            }
            return hasIssue;

        }

        /// <summary>
        /// Writes the section in a fixed order: the "Users2" bookmark, the Heading 2 title, a
        /// bordered block with the bold citation run followed by the plain regulation text, then
        /// the worksheet tables and the data-based part.
        /// </summary>
        private static void TerminationProcedures(WordDocument doc, AssessmentData ad, Survey.Model.Survey userIdentificationSurvey, List<HIPAACCW> ccwIssue)
        {

            OfficeWordAPIUtil.AddBookmark("Users2", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S137", "4.2 - Termination Procedures"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            var p = new Independentsoft.Office.Word.Paragraph();
            var run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S138", "§164.308(a)(3)(ii)(c): "), true, false, false);
            var runD = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S139", "Termination Procedures - Implement procedures for terminating access to electronic protected health information when the employment of a workforce member ends or as required by determinations made as specified in paragraph (a)(3)(ii)(b)."), false, false, false);
            p.Add(run);
            p.Add(runD);
            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Independentsoft.Office.Word.Paragraph>() { p });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The worksheet-based tables are written before
            // PotentialFormerEmployeeOrVendorBaseOffData is called, so they come first in the
            // document.
            FormerEmployeeOrVendorBaseOffWorkSheet(doc, ad, userIdentificationSurvey, ccwIssue);
            PotentialFormerEmployeeOrVendorBaseOffData(doc, ad, userIdentificationSurvey, ccwIssue);

        }

        /// <summary>
        /// Collects accounts marked as former employee or former vendor and writes one table per
        /// category with CCW marking. With no accounts it writes a single "No accounts" table, and
        /// it ends with the exception footnote when mitigated strings exist.
        /// </summary>
        private static void FormerEmployeeOrVendorBaseOffWorkSheet(WordDocument doc, AssessmentData ad, Survey.Model.Survey userIdentificationSurvey,List<HIPAACCW> ccwIssue)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstringSectional(_category, "S145", "Former Employee and Form Vendors with Enable Accounts"), HorizontalAlignmentType.Left, true, true, true, "red", true);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstringSectional(_category, "S146", "Terminated employees and vendors should have their accounts disabled to prevent potential unauthorized access to ePHI. The following active accounts designated as former employees or former vendors were identified. These accounts should be disabled or removed."), HorizontalAlignmentType.Left, false, false, false, "red", true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            var formerEmployeeVendors = new List<SectionUserStruct>();
            // One superscript "* " run is built here and appended after the bold username of every
            // CCW-covered row.
            var mitigated = OfficeWordAPIUtil.CreateRun("* ", false, false, false);
            mitigated.VerticalAlignment = VerticalAlignment.Superscript;
            var isTabular = SurveyHelper.IsSurveyTabular(userIdentificationSurvey);
            if (isTabular)
            {
                var domainDescriptionTablesAll = SurveyHelper.GetTopicsWithStyle(userIdentificationSurvey, SurveyHelper.TopicStyle.Table);
                foreach (var table in domainDescriptionTablesAll)
                {
                    foreach (var rowAnswer in SurveyHelper.GetRowsWithResponse(table, 4))
                    {
                        // Matching here is exact and case-sensitive, so "former employee" or
                        // "Former Employee (contract)" is not collected. This differs from the
                        // case-insensitive Contains("FORMER") test in
                        // HasTerminationProcedureIssue.
                        if (rowAnswer.Response =="Former Employee" || rowAnswer.Response =="Former Vendor")
                        {
                            // Tabular rows map cell 0 to username, cell 1 to name, cell 4 to
                            // status, tag 0 to id, tag 1 to access and tag 2 to account type.
                            // ElementAt throws ArgumentOutOfRangeException when a row has fewer
                            // cells or tags. The table name becomes the category used for
                            // grouping.
                            formerEmployeeVendors.Add(new SectionUserStruct()
                            {
                                userId = rowAnswer.Row.Tags.ElementAt(0).ToString(),
                                accessLevel = rowAnswer.Row.Cells.ElementAt(4).Value.ToString(),
                                accountName = rowAnswer.Row.Cells.ElementAt(1).Value.ToString(),
                                accountUsername = rowAnswer.Row.Cells.ElementAt(0).Value.ToString(),
                                accoutType = rowAnswer.Row.Tags.ElementAt(2).ToString(),
                                accountAccess = rowAnswer.Row.Tags.ElementAt(1).ToString(),
                                categoryId = table.Name
                            });
                        }
                    }
                }
            }
            else
            {
                var questions = SurveyHelper.GetTopicWithId(userIdentificationSurvey, "USERIDENTIFICATION");
                foreach (var question in questions)
                {
                    if (question.Response =="Former Employee" || question.Response =="Former Vendor")
                    {
                        // Question entries take the status from the response and the name from
                        // AssessmentData. When tag 2 is "USER" the name is the user's display
                        // name; otherwise it is the local account's full name, looked up by the
                        // same id in tag 0.
                        formerEmployeeVendors.Add(new SectionUserStruct()
                        {
                            userId = question.Tags.ElementAt(0).ToString(),
                            accessLevel = question.Response.ToString(),
                            accountUsername = question.Name,
                            accountName = question.Tags.ElementAt(2).ToString() =="USER"? ad.GetUserById(int.Parse(question.Tags.ElementAt(0))).DisplayName.ToString():ad.GetLocalAccountById(int.Parse(question.Tags.ElementAt(0))).FullName.ToString(),
                            accoutType = question.Tags.ElementAt(2).ToString(),
                            accountAccess = question.Tags.ElementAt(1).ToString(),
                            categoryId = question.CategoryId
                        });
                    }
                }
            }

            // Holds category names that already have a table. Together with FindAll below, this
            // yields one table per category in order of first appearance: entries in categories A,
            // B, A give a table for A with two rows, then one for B with one row.
            var alreadyUsed = new List<string>();

            // Mitigated account strings for each issue code are compared below against keys built
            // from each row.
            List<string> Mitigated_ExtractedUsers_CCWs = NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "TerminatedEmployeeAccount");
            List<string> Mitigated_ExtractedDevices_CCWs = NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "TerminatedVendorAccount");
            bool issueExistForExtractedUsers = false;
            bool issueExistForExtractedDevices = false;
            // The existence flags stay false when no CCW list is passed, so the Find calls below
            // only run on a non-null list that holds the matching issue code.
            if (ccwIssue != null)
            {
                issueExistForExtractedUsers = ccwIssue.Exists(x => x.issueCodeId == "TerminatedEmployeeAccount");
                issueExistForExtractedDevices = ccwIssue.Exists(x => x.issueCodeId == "TerminatedVendorAccount");
            }
            foreach (var formerEmployeeVendor in formerEmployeeVendors)
            {
                if (alreadyUsed.Contains(formerEmployeeVendor.categoryId))
                {
                    continue;
                }

                // Collects every entry of the current category, including those after this
                // position, so the whole category lands in one table.
                List<SectionUserStruct> groupedAccounts = formerEmployeeVendors.FindAll(x => x.categoryId == formerEmployeeVendor.categoryId).ToList();

                alreadyUsed.Add(formerEmployeeVendor.categoryId);



                OfficeWordAPIUtil.AddParagraphStyle(doc, $"{formerEmployeeVendor.categoryId}", "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Column widths for Username, Name, Access and Status; they sum to 100, like the
                // 25/25/25/25 set used for the empty table.
                int[] dTablesWidthsSecurityExceptionWorksheet = { 20, 30, 25,25};
                Table tableSecurityExceptionWorksheet = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                Independentsoft.Office.Word.Paragraph[] headersWorksheetSecurityExceptionWorksheet =
                {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S147", "Username"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S148", "Name"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S430", "Access"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S149", "Status"), HorizontalAlignmentType.Left, true, false, false)
            };
                ReportModernUtil.CreateHeaderRowReportModernization(headersWorksheetSecurityExceptionWorksheet, dTablesWidthsSecurityExceptionWorksheet, "center", tableSecurityExceptionWorksheet);

                foreach (var userAccount in groupedAccounts)
                {
                    bool hasCcw = false;
                    // Employee rows are checked only against the TerminatedEmployeeAccount entry,
                    // and vendor rows only against TerminatedVendorAccount. A row whose status
                    // matches neither stays unmarked.
                    if (issueExistForExtractedUsers && userAccount.accessLevel == "Former Employee")
                    {
                        var ccws = ccwIssue.Find(x => x.issueCodeId == "TerminatedEmployeeAccount");

                        //if there ccw blanketed, resolved, or has block text then they will be highlighted
                        if (ccws.resolved || ccws.blanketText!= null)
                        {
                            hasCcw = true;
                        }
                        else
                        {
                            // The lookup key depends on account type. A LOCAL username such as
                            // "PC01/admin" becomes "PC01 \ admin". Any other type joins name and
                            // username, so name "Sales User" with username "suser" gives "Sales
                            // User \ suser".
                            var accountExtractNameUserName = userAccount.accoutType == "LOCAL" ? userAccount.accountUsername.Replace("/", " \\ ") : userAccount.accountName + " \\ " + userAccount.accountUsername;
                            hasCcw = Mitigated_ExtractedUsers_CCWs.Contains(accountExtractNameUserName);
                        }
                    }
                    else if (issueExistForExtractedDevices && userAccount.accessLevel == "Former Vendor")
                    {
                        var ccws = ccwIssue.Find(x => x.issueCodeId == "TerminatedVendorAccount");
                        // A resolved vendor entry, or one with blanket text, marks every former
                        // vendor row; otherwise only rows whose key is in the vendor mitigated
                        // list are marked.
                        if (ccws.resolved || ccws.blanketText != null)
                        {
                            hasCcw = true;
                        }
                        else
                        {
                            var accountExtractNameUserName = userAccount.accoutType == "LOCAL" ? userAccount.accountUsername.Replace("/", " \\ ") : userAccount.accountName + " \\ " + userAccount.accountUsername;
                            hasCcw = Mitigated_ExtractedDevices_CCWs.Contains(accountExtractNameUserName);
                        }
                    }

                    Independentsoft.Office.Word.Paragraph usernameParagraph;
                    // A marked row gets its username as a bold run followed by the shared asterisk
                    // run; an unmarked row gets a plain paragraph.
                    if (hasCcw)
                    {
                        usernameParagraph = new Independentsoft.Office.Word.Paragraph();
                        var usernameRun = OfficeWordAPIUtil.CreateRun(userAccount.accountUsername, true, false, false);
                        usernameParagraph.Add(usernameRun);
                        usernameParagraph.Add(mitigated);
                    }
                    else
                    {
                        usernameParagraph = OfficeWordAPIUtil.CreateParagraph(userAccount.accountUsername, HorizontalAlignmentType.Left, false, false, false);
                    }

                    // The status cell is red only when the access value equals "enabled" exactly;
                    // marked rows then have all four cells recoloured "ccw" below.
                    Independentsoft.Office.Word.Paragraph[] rowWorksheetSecurityExceptionWorksheet = new Independentsoft.Office.Word.Paragraph[]
                    {
                        usernameParagraph,
                        OfficeWordAPIUtil.CreateParagraph(userAccount.accountName, HorizontalAlignmentType.Left, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(userAccount.accountAccess, HorizontalAlignmentType.Left, false, false, false),
                        OfficeWordAPIUtil.CreateParagraph(userAccount.accessLevel, HorizontalAlignmentType.Left, false, false, false, userAccount.accountAccess =="enabled"? "red" : "")

                    };
                    if(hasCcw)
                    {
                        OfficeWordAPIUtil.SetParagraphTextColor(rowWorksheetSecurityExceptionWorksheet[0], "ccw");
                        OfficeWordAPIUtil.SetParagraphTextColor(rowWorksheetSecurityExceptionWorksheet[1], "ccw");
                        OfficeWordAPIUtil.SetParagraphTextColor(rowWorksheetSecurityExceptionWorksheet[2], "ccw");
                        OfficeWordAPIUtil.SetParagraphTextColor(rowWorksheetSecurityExceptionWorksheet[3], "ccw");
                    }
                        

                    ReportModernUtil.CreateRowReportModernization(rowWorksheetSecurityExceptionWorksheet, dTablesWidthsSecurityExceptionWorksheet, tableSecurityExceptionWorksheet);

                }
               

                // Each category table is added to the body after all its rows, followed by one
                // empty paragraph.
                doc.Body.Add(tableSecurityExceptionWorksheet);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
               
            }
            // With nothing collected the grouping loop writes no table, so a single table with the
            // same headers and a "No accounts" row is written instead.
            if (formerEmployeeVendors.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                int[] dTablesWidthsSecurityExceptionWorksheet = { 25, 25, 25,25 };
                Table tableSecurityExceptionWorksheet = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                Independentsoft.Office.Word.Paragraph[] headersWorksheetSecurityExceptionWorksheet =
                {
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S147", "Username"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S148", "Name"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S430", "Access"), HorizontalAlignmentType.Left, true, false, false),
                OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S149", "Status"), HorizontalAlignmentType.Left, true, false, false)
            };
             
                ReportModernUtil.CreateHeaderRowReportModernization(headersWorksheetSecurityExceptionWorksheet, dTablesWidthsSecurityExceptionWorksheet, "center", tableSecurityExceptionWorksheet);
                OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(tableSecurityExceptionWorksheet, OfficeWordAPIUtil.DefaultTableFontSize, "No accounts");
                doc.Body.Add(tableSecurityExceptionWorksheet);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            // The footnote depends only on the mitigated string lists, so rows marked only through
            // a resolved or blanket entry do not add it.
            if (Mitigated_ExtractedUsers_CCWs.Count > 0 || Mitigated_ExtractedDevices_CCWs.Count > 0 )
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
        }
    }
}
