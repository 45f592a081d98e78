/*
 * Builds the termination-procedures section of a HIPAA evidence report in a Word document. It
 * writes a heading and a bordered quote of the rule, then lists accounts whose survey response is
 * "Former Employee" or "Former Vendor", with one table per category. Accounts are read from the
 * user identification survey, either from its table rows by fixed cell and tag positions or from a
 * flat topic list, and turned into SectionUserStruct records. The compensating-control worksheet
 * issues in ccwIssue decide which rows get a superscript asterisk and the "ccw" colour. A footnote
 * pointing to the exception worksheet is added when mitigated account strings exist.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Fields;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using System.Linq;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using Newtonsoft.Json;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        #region HIPAA Evidence of Compliance
        /// <summary>
        /// Writes the section in a fixed order: bookmark, heading, quoted rule, then the
        /// worksheet-based listing, then the data-based listing. Moving the calls moves the
        /// matching blocks in the document.
        /// </summary>
        private static void TerminationProcedures(WordDocument doc, AssessmentData ad, Survey.Model.Survey userIdentificationSurvey, List<HIPAACCW> ccwIssue)
        {
            // The bookmark is inserted ahead of the heading, so it marks the start of this
            // section.
            OfficeWordAPIUtil.AddBookmark("Users2", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S137", "4.2 - Termination Procedures"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph compliancep1 = new Paragraph();
            // The bold citation run and the plain description run share one paragraph, which is
            // then wrapped in a bordered block.
            Run compliancep1run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S138", "§164.308(a)(3)(ii)(c): "), true, false, false);
            Run compliancep1run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S139", "Termination Procedures - Implement procedures for terminating access to electronic protected health information when the employment of a workforce member ends or as required by determinations made as specified in paragraph (a)(3)(ii)(b)."), false, false, false);
            compliancep1.Add(compliancep1run1);
            compliancep1.Add(compliancep1run2);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { compliancep1 });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);


            // Both listings get the same survey and issue list, so a null ccwIssue reaches each of
            // them.
            FormerEmployeeOrVendorBaseOffWorkSheet(doc, ad, userIdentificationSurvey, ccwIssue);
            PotentialFormerEmployeeOrVendorBaseOffData(doc, ad, userIdentificationSurvey, ccwIssue);
        }


        /// <summary>
        /// Lists former-employee and former-vendor accounts taken from the survey worksheet,
        /// grouped by category, and marks accounts covered by the exception worksheet. When no
        /// account matches, it writes one table with a "No accounts" row instead.
        /// </summary>
        private static void FormerEmployeeOrVendorBaseOffWorkSheet(WordDocument doc, AssessmentData ad, Survey.Model.Survey userIdentificationSurvey, List<HIPAACCW> ccwIssue)
        {
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstringSectional(_category, "S145", "Former Employee and Form Vendors with Enable Accounts"), HorizontalAlignmentType.Left, true, true, true, "red", true);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstringSectional(_category, "S146", "Terminated employees and vendors should have their accounts disabled to prevent potential unauthorized access to ePHI. The following active accounts designated as former employees or former vendors were identified. These accounts should be disabled or removed."), HorizontalAlignmentType.Left, false, false, false, "red", true);
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            var sectionUsers = new List<EvidenceOfCompliance2.SectionUserStruct>();
            // This single superscript "* " run instance is appended to every flagged username
            // paragraph.
            var ccwParagraph = OfficeWordAPIUtil.CreateRun("* ", false, false, false);
            ccwParagraph.VerticalAlignment = VerticalAlignment.Superscript;
            // The tabular and flat survey shapes store the same facts in different places, so each
            // has its own extraction branch producing identical records.
            var isTabular = SurveyHelper.IsSurveyTabular(userIdentificationSurvey);
            if (isTabular)
            {
                foreach (var topic in SurveyHelper.GetTopicsWithStyle(userIdentificationSurvey, SurveyHelper.TopicStyle.Table))
                {
                    // The value 4 passed here matches cell 4, which is read below as the account's
                    // status.
                    foreach (var row_res in SurveyHelper.GetRowsWithResponse(topic, 4))
                    {
                        // Matching is an exact, case-sensitive string comparison, so any other
                        // response, including differently cased text, leaves the row out.
                        if (row_res.Response == "Former Employee" || row_res.Response == "Former Vendor")
                        {
                            // Positional mapping: tag 0 is the id, tag 1 the access, tag 4 the
                            // type, cell 0 the username, cell 1 the name and cell 4 the status. A
                            // row with fewer tags or cells makes ElementAt throw.
                            EvidenceOfCompliance2.SectionUserStruct sectionUser = new EvidenceOfCompliance2.SectionUserStruct()
                            {
                                userId = row_res.Row.Tags.ElementAt<object>(0).ToString(),
                                accessLevel = row_res.Row.Cells.ElementAt<InformTableCell>(4).Value.ToString(),
                                accountName = row_res.Row.Cells.ElementAt<InformTableCell>(1).Value.ToString(),
                                accountUsername = row_res.Row.Cells.ElementAt<InformTableCell>(0).Value.ToString(),
                                accoutType = row_res.Row.Tags.ElementAt<object>(4).ToString(),
                                accountAccess = row_res.Row.Tags.ElementAt<object>(1).ToString(),
                                categoryId = topic.Name
                            };
                            sectionUsers.Add(sectionUser);
                        }
                    }
                }

            } else
            {
                // In the flat form, the status is the response itself, which also becomes
                // accessLevel.
                var userAccounts = SurveyHelper.GetTopicWithId(userIdentificationSurvey, "USERIDENTIFICATION");
                foreach (var account in userAccounts)
                {
                    if (account.Response == "Former Employee" || account.Response == "Former Vendor")
                    {
                        // The name lookup depends on tag 2. The value "USER" uses the domain
                        // user's DisplayName, and anything else uses the local account's FullName,
                        // both found by the integer in tag 0. For example, tags
                        // ["12","enabled","LOCAL"] resolve through GetLocalAccountById(12). A
                        // non-numeric tag 0 makes int.Parse throw.
                        EvidenceOfCompliance2.SectionUserStruct sectionUser = new EvidenceOfCompliance2.SectionUserStruct()
                        {
                            userId = account.Tags.ElementAt<string>(0).ToString(),
                            accessLevel = account.Response.ToString(),
                            accountUsername = account.Name,
                            accountName = account.Tags.ElementAt<string>(2).ToString() == "USER" ? ad.GetUserById(int.Parse(account.Tags.ElementAt<string>(0))).DisplayName.ToString() : ad.GetLocalAccountById(int.Parse(account.Tags.ElementAt<string>(0))).FullName.ToString(),
                            accoutType = account.Tags.ElementAt<string>(2).ToString(),
                            accountAccess = account.Tags.ElementAt<string>(1).ToString(),
                            categoryId = account.CategoryId
                        };
                        sectionUsers.Add(sectionUser);
                    }
                }
            }

            // Holds category ids whose table is already written, so each category gets exactly one
            // table, in order of first appearance.
            var alreadyPrinted = new List<string>();

            // Per-account mitigated entries, compared below against a key built from each row.
            List<string> exFormerEmployees = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "TerminatedEmployeeAccount");
            List<string> exFormerVendors = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "TerminatedVendorAccount");
            bool exFormerworkSheetEmployee = false;
            bool exFormerworkSheetVendor = false;
            // With no issue list both flags stay false, so no row is flagged.
            if (ccwIssue != null)
            {
                exFormerworkSheetEmployee = ccwIssue.Exists(x => x.issueCodeId == "TerminatedEmployeeAccount");
                exFormerworkSheetVendor = ccwIssue.Exists(x => x.issueCodeId == "TerminatedVendorAccount");
            }

            foreach (var formerEmployeeVendor in sectionUsers)
            {
                if (alreadyPrinted.Contains(formerEmployeeVendor.categoryId))
                    continue;

                // Collects every account of the current category, not only the ones that follow.
                // For categories A, B, A this gives table A with two rows, then table B with one.
                var filteredList = sectionUsers.FindAll(x => x.categoryId == formerEmployeeVendor.categoryId).ToList();
                alreadyPrinted.Add(formerEmployeeVendor.categoryId);

                OfficeWordAPIUtil.AddParagraphStyle(doc, formerEmployeeVendor.categoryId, "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Column shares for username, name, access and status.
                var widths = new int[] { 20, 30, 25, 25 };
                Table table = OfficeWordAPIUtil.BasicTable();
                Paragraph[] headers = new Paragraph[4];
                headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S147", "Username"), HorizontalAlignmentType.Left, true, false, false);
                headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S148", "Name"), HorizontalAlignmentType.Left, true, false, false);
                headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S430", "Access"), HorizontalAlignmentType.Left, true, false, false);
                headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S149", "Status"), HorizontalAlignmentType.Left, true, false, false);
                OfficeWordAPIUtil.CreateHeaderRow(headers, widths, "center", table);

                foreach (var f in filteredList)
                { 
                    var ccwFlag = false;
                    // A row is checked only against the issue matching its own status. If that
                    // whole issue is resolved or has blanket text, every row of that status is
                    // flagged. Otherwise only rows whose key appears in the mitigated list are
                    // flagged.
                    if (exFormerworkSheetEmployee && f.accessLevel == "Former Employee")
                    {
                        var ccwCheck = ccwIssue.Find(x => x.issueCodeId == "TerminatedEmployeeAccount");
                        if (ccwCheck.resolved || ccwCheck.blanketText != null)
                        {
                            ccwFlag = true;
                        } else
                        {
                            // Key format: a LOCAL account turns "PC01/admin" into "PC01 \ admin",
                            // while any other type gives name + " \ " + username, for example "N \
                            // u". It must equal the mitigated string exactly to match.
                            var usernameToUse = f.accoutType == "LOCAL" ? f.accountUsername.Replace("/", " \\ ") : f.accountName + " \\ " + f.accountUsername;
                            ccwFlag = exFormerEmployees.Contains(usernameToUse);
                        }
                    } else if (exFormerworkSheetVendor && f.accessLevel == "Former Vendor")
                    {
                        // Same rule as the employee branch, using the vendor issue and list.
                        var ccwCheck = ccwIssue.Find(x => x.issueCodeId == "TerminatedVendorAccount");
                        if (ccwCheck.resolved || ccwCheck.blanketText != null)
                        {
                            ccwFlag = true;
                        } else
                        {
                            var usernameToUse = f.accoutType == "LOCAL" ? f.accountUsername.Replace("/", " \\ ") : f.accountName + " \\ " + f.accountUsername;
                            ccwFlag = exFormerVendors.Contains(usernameToUse);
                        }
                    }

                    var pars = new Paragraph[4];

                    // A flagged username is bold and carries the shared asterisk run.
                    if (ccwFlag)
                    {
                        var p11 = new Paragraph();
                        var p11r1 = OfficeWordAPIUtil.CreateRun(f.accountUsername, true, false, false);
                        p11.Add(p11r1);
                        p11.Add(ccwParagraph);
                        pars[0] = p11;
                    } else
                    {
                        pars[0] = OfficeWordAPIUtil.CreateParagraph(f.accountUsername, HorizontalAlignmentType.Left, false, false, false);
                    }
                    pars[1] = OfficeWordAPIUtil.CreateParagraph(f.accountName, HorizontalAlignmentType.Left, false, false, false);
                    pars[2] = OfficeWordAPIUtil.CreateParagraph(f.accountAccess, HorizontalAlignmentType.Left, false, false, false);
                    // The status cell is red only when access is exactly "enabled". Any other
                    // value passes an empty colour.
                    pars[3] = OfficeWordAPIUtil.CreateParagraph(f.accessLevel, HorizontalAlignmentType.Left, false, false, false, f.accountAccess == "enabled" ? "red" : "");

                    // The "ccw" colour is set after all four cells exist, so it applies across the
                    // whole row.
                    if (ccwFlag)
                    {
                        OfficeWordAPIUtil.SetParagraphTextColor(pars[0], "ccw");
                        OfficeWordAPIUtil.SetParagraphTextColor(pars[1], "ccw");
                        OfficeWordAPIUtil.SetParagraphTextColor(pars[2], "ccw");
                        OfficeWordAPIUtil.SetParagraphTextColor(pars[3], "ccw");
                    }

                    OfficeWordAPIUtil.CreateRow(pars, widths, table, "", 1);
                }
                // The table is added to the body only after all of its rows are built, placing it
                // under its category heading.
                doc.Body.Add(table);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // The empty-case table has no category heading and uses equal column widths.
            if (sectionUsers.Count == 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                var widths = new int[] { 25, 25, 25, 25 };
                Table table = OfficeWordAPIUtil.BasicTable();
                Paragraph[] headers = new Paragraph[4];
                headers[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S147", "Username"), HorizontalAlignmentType.Left, true, false, false);
                headers[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S148", "Name"), HorizontalAlignmentType.Left, true, false, false);
                headers[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S430", "Access"), HorizontalAlignmentType.Left, true, false, false);
                headers[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstringSectional(_category, "S149", "Status"), HorizontalAlignmentType.Left, true, false, false);
                OfficeWordAPIUtil.CreateHeaderRow(headers, widths, "center", table);
                OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(table, OfficeWordAPIUtil.DefaultTableFontSize, "No accounts");
                doc.Body.Add(table);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }

            // The footnote depends only on the per-account mitigated lists. A row flagged only
            // through a resolved or blanket-text issue does not by itself bring the footnote.
            if (exFormerEmployees.Count > 0 || exFormerVendors.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
        }
        #endregion
    };
};
