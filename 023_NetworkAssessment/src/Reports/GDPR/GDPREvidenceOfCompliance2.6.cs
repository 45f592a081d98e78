/*
 * Writes the User Access Management chapter, section 13, of a GDPR evidence report into a Word
 * document, appending paragraphs and tables to doc.Body strictly in reading order. The chapter has
 * subsections for terminated users, inactive users, security groups, generic accounts, password
 * management and utility programs. Each subsection combines survey answers from GDPRSurveyHelper,
 * scan data from AssessmentData and policy data from SecurityAssessment. Each issue that
 * compensating controls can cover follows one pattern: GDPRCCWHelper looks up the issue by its
 * title, and a resolved result switches affected text to the CCW colour with a superscript
 * asterisk. A Compensating Control listing and a footnote then follow the subsection. Several
 * blocks sit in try/catch and only log failures, so the rest of the chapter still renders.
 */
#region Using
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
#endregion

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance2
    {
        /// <summary>
        /// Builds the whole chapter in one pass, with no return value. The only output is what is
        /// appended to doc, so the order of the statements is the order of the report. surveyHelper
        /// supplies the reviewed user lists and the Compensating answers. s3dbData supplies the
        /// domains, users, local accounts and computers. securityData supplies the password and
        /// lockout policy figures. surveys and savedServices are used only by the generic-accounts
        /// subsection.
        /// </summary>
        public static void UserAccess(WordDocument doc, GDPRSurveyHelper surveyHelper, AssessmentData s3dbData, SecurityAssessment securityData, List<Survey.Model.Survey> surveys,
                string[] savedServices)
        {
            #region User Access Management
            // The bookmark is added before the heading so that a link to "UserAccessManagement"
            // lands on the chapter title rather than on the text below it.
            OfficeWordAPIUtil.AddBookmark("UserAccessManagement", doc);
            // The chapter number "13 - " is hard-coded in front of the translated title. The
            // subsection titles below carry matching "13.x - " prefixes, so renumbering the
            // chapter means editing every one of them.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "13 - " + IL8N.IL8NHelper._getstring(category, "S99", "USER ACCESS MANAGEMENT"), "Heading 1");

            List<string> reviewOfUserAccessRights = new List<string>()
            {
                IL8N.IL8NHelper._getstring(category, "S100", "ISO 27001 (9.2.5):  Review of user access rights"),
            };
            // CreateBorderParagraph draws the ISO control reference as a boxed paragraph. Each
            // entry in the list becomes content of that box, and here the list has a single ISO
            // 9.2.5 line.
            doc.Body.Add(CreateBorderParagraph(reviewOfUserAccessRights));

            // The sentence is split into three runs so that only the worksheet name in the middle
            // is underlined. The leading and trailing runs keep their spaces, which lets the
            // pieces join into one readable sentence.
            Paragraph paragraph1 = new Paragraph();

            Run run1 = new Run(IL8N.IL8NHelper._getstring(category, "S101", "As part of our assessment process, a thorough review of user access rights was performed. The results can be found in the "));
            Run run2 = new Run(IL8N.IL8NHelper._getstring(category, "S10100", "User Access Review"));
            UnderlineOn(run2);
            Run run3 = new Run(IL8N.IL8NHelper._getstring(category, "S101000", " worksheet."));

            paragraph1.Add(run1);
            paragraph1.Add(run2);
            paragraph1.Add(run3);

            doc.Body.Add(paragraph1);

            // This single superscript asterisk run is reused wherever a compensating control
            // applies in the first two subsections: the unauthorised-user warning, the
            // terminated-users intro and the table cells. A later change to its formatting
            // therefore shows up in all of those places.
            Run ccw = OfficeWordAPIUtil.CreateRun(" *", prop: true);
            ccw.VerticalAlignment = VerticalAlignment.Superscript;

            // The unauthorised list decides whether a warning appears at all. The CCW list comes
            // from the survey's Compensating answers filtered by the exact issue title
            // "UNAUTHORISED USER". The resolved flag then picks between the red warning and the
            // CCW-coloured warning with its listing.
            List<UserAccess> unauthorized = surveyHelper.UserReview_Unauthorized_User();
            List<CCWResolved> unauthorizedUserCCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "UNAUTHORISED USER");
            bool unauthorizedUserCCW_IsResolved = GDPRCCWHelper.GDPR_Resovled(unauthorizedUserCCW);

            if (unauthorized.Count > 1)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // The warning is assembled from four runs, each created red through
                // CreateRunColor, and only the "Risk Treatment Plan" run is underlined. The
                // leading space is added in code before the S352 text because that text does not
                // begin with one.
                Paragraph paragraph2 = new Paragraph();
                Run run4 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S351", "Some user accounts were enabled that are marked as unauthorised."), prop: true, color: "red");
                Run run5 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S341", " See "), prop: true, color: "red");
                Run run6 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S349", "Risk Treatment Plan"), prop: true, underline: true, color: "red");
                Run run7 = OfficeWordAPIUtil.CreateRunColor(" " + IL8N.IL8NHelper._getstring(category, "S352", "for the list of unauthorised users."), prop: true, color: "red");
                paragraph2.Add(run4);
                paragraph2.Add(run5);
                paragraph2.Add(run6);
                paragraph2.Add(run7);

                // In the resolved case the asterisk is added first. SetParagraphTextColor then
                // recolours the whole paragraph, runs already set to red included, to the CCW
                // colour. After that come the Compensating Control heading, one "issue:
                // mitigation" line per resolved item and the footnote.
                if (unauthorizedUserCCW_IsResolved)
                {
                    paragraph2.Add(ccw);
                    OfficeWordAPIUtil.SetParagraphTextColor(paragraph2, OfficeWordAPIUtil.ccwColorString);
                    doc.Body.Add(paragraph2);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, underline: true, color: "black", color_print: true);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    foreach (var ccwItem in unauthorizedUserCCW)
                    {
                        // Entries that are present in the list but not resolved are left out of
                        // the listing, so it shows only the mitigations that actually justify the
                        // asterisk.
                        if (ccwItem.resolved)
                        {
                            Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: "black");
                            Run run1_0 = OfficeWordAPIUtil.CreateRun(ccwItem.issueText + ": ", prop: true);
                            run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run run2_1 = OfficeWordAPIUtil.CreateRun(ccwItem.mitigation);
                            run2_1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                            paragraph0.Add(run1_0);
                            paragraph0.Add(run2_1);
                            doc.Body.Add(paragraph0);
                        }
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // CCWFootNote is given 1 and the translated issue name. It closes the listing,
                    // and every compensating-control block in this chapter ends with the same
                    // call.
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S427", "Unauthorised User")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    //placed but not resolved
                    doc.Body.Add(paragraph2);
                }
            }
            #endregion

            // Two blank paragraphs separate the end of the unauthorised-user block from the next
            // subsection. They are emitted whether or not the warning appeared.
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            #region User Access Management - Terminated Users

            // Each subsection starts with its own bookmark. That gives a table of contents or
            // internal links a stable anchor name that does not depend on the translated title
            // text.
            OfficeWordAPIUtil.AddBookmark("TerminatedUsers", doc);

            // AddLightBlueTitle renders the subsection heading in the light blue style used by all
            // the 13.x subsections, rather than the Heading 1 style used for the chapter title.
            AddLightBlueTitle(doc, "13.1 - " + IL8N.IL8NHelper._getstring(category, "S103", "TERMINATED USERS"));

            List<string> termUsers = new List<string>()
            {
                IL8N.IL8NHelper._getstring(category, "S102", "ISO 27001 (9.2.6):  Removal or adjustment of access rights"),
            };
            doc.Body.Add(CreateBorderParagraph(termUsers));

            // The two translated account-type labels are passed to FormerUsers. The resulting list
            // is built once and then reused by every domain table and by the no-domain table
            // below.
            List<string> formerUserTypes = new List<string>();
            formerUserTypes.Add(IL8N.IL8NHelper._getstring(category, "S211", "Former User"));
            formerUserTypes.Add(IL8N.IL8NHelper._getstring(category, "S212", "Former Third Party"));
            List<UserAccess> formerUsers = surveyHelper.FormerUsers(formerUserTypes);

            // This single-entry column list, with the Account Type label, is not used in this
            // subsection. The generic-accounts subsection passes it to GDPRGetStringListFromTopic
            // to pick survey rows by account type.
            List<string> termColumns = new List<string>()
            {
                IL8N.IL8NHelper._getstring(category, "S210", "Account Type")
            };

            // The intro paragraph is built once. It is added at most once, through one of the two
            // branches below, and which colour it ends up with depends on that branch.
            Paragraph termUserIntro3 = new Paragraph();
            Run termRun3 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S104", "The following table lists users identified as Former User or Former Third Party during the "), prop: true, color: "red");
            Run termRun4 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S364", "User Access Review"), prop: true, underline: true, color: "red");
            Run termRun5 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S365", " with enabled accounts."), prop: true, color: "red");
            termUserIntro3.Add(termRun3);
            termUserIntro3.Add(termRun4);
            termUserIntro3.Add(termRun5);

            List<CCWResolved> potentialTermeUsersIssueList = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "POTENTIAL TERMINATED USERS");
            bool potentialTermUsersIsResolved = GDPRCCWHelper.GDPR_Resovled(potentialTermeUsersIssueList);
            // A resolved CCW takes precedence: the intro is shown with the asterisk even when
            // formerUsers is empty. Without a resolved CCW the red intro appears only if at least
            // one former user exists. With neither, no intro is written.
            if (potentialTermUsersIsResolved)
            {
                AddEmptyPara(doc);
                termUserIntro3.Add(ccw);
                OfficeWordAPIUtil.SetParagraphTextColor(termUserIntro3, OfficeWordAPIUtil.ccwColorString);
                doc.Body.Add(termUserIntro3);
            }
            else if (formerUsers.Count > 0)
            {
                AddEmptyPara(doc);
                OfficeWordAPIUtil.SetParagraphTextColor(termUserIntro3, OfficeWordAPIUtil.redColorString);
                doc.Body.Add(termUserIntro3);
            }

            OfficeWordAPIUtil.AddEmptyPara(doc);

            // A heading and a table are emitted for every domain or workgroup. The same
            // formerUsers list is checked against each domain, so a user ends up only in the table
            // of the domain where the lookup finds that account.
            foreach (SqlDomain domain in s3dbData.domains)
            {
                if (!domain.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S228", "Domain") + ": " + domain.Name, "Heading 4");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + domain.Name, "Heading 4");
                }


                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Table termUserTask = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // There are seven percentage widths, one per header paragraph and per data cell.
                // They add up to 100. Adding or removing a column means changing this array,
                // termColHeader and data together.
                int[] termColWidthPer = { 16, 14, 16, 14, 14, 16, 10 };

                Paragraph[] termColHeader = new Paragraph[7];
                termColHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S215", "User Name"), bold: true);
                termColHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S227", "Display Name"), bold: true);
                termColHeader[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S226", "Is Privileged (Administrator) Account"), HorizontalAlignmentType.Center, bold: true);
                termColHeader[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S229", "Last Login"), HorizontalAlignmentType.Center, bold: true);
                termColHeader[4] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S210", "Account Type"), HorizontalAlignmentType.Center, bold: true);
                termColHeader[5] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S213", "Authorised"), HorizontalAlignmentType.Center, bold: true);
                termColHeader[6] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S367", "Enabled"), HorizontalAlignmentType.Center, bold: true);
                ReportModernUtil.CreateHeaderRowReportModernization(termColHeader, termColWidthPer, "center", termUserTask);

                // An empty or null former-user list skips all the row building for this domain.
                // The table then gets placeholder rows and the usual font sizing, and is still
                // added so that each domain shows a table.
                if (formerUsers == null || formerUsers.Count == 0)
                {
                    ReportModernUtil.GDPRAddRowToTableNoEntries(termUserTask, OfficeWordAPIUtil.DefaultTableFontSize);
                    OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(termUserTask, OfficeWordAPIUtil.DefaultTableFontSize, IL8N.IL8NHelper._getstring(category, "S339", "No Former User or Former Third Party with enabled accounts."));
                    OfficeWordAPIUtil.TableTextSize(termUserTask, OfficeWordAPIUtil.DefaultTableFontSize);

                    // The header row is resized to 12 only in the modernised layout. The classic
                    // layout keeps whatever size TableTextSize applied.
                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        OfficeWordAPIUtil.TableHeadersTextSize(termUserTask, 12);
                    }

                    doc.Body.Add(termUserTask);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    foreach (UserAccess user in formerUsers)
                    {
                        // The survey entry is matched to a scanned account by domain id and user
                        // name, ignoring case. A null result means the account is not in this
                        // domain, and no row is written for it here.
                        User u = s3dbData.GetUserByDomainAndUserNameIgnoreCase(domain.id, user.UserName);
                        if (u != null)
                        {
                            Paragraph[] data = new Paragraph[7];
                            data[0] = OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Left, underline: false);
                            data[1] = OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Left, underline: false);
                            data[2] = OfficeWordAPIUtil.CreateParagraph(user.IsPrivileged, HorizontalAlignmentType.Center, underline: false);
                            data[3] = OfficeWordAPIUtil.CreateParagraph(_reportStyle.GetDateFormatted(user.LastLogin), HorizontalAlignmentType.Center, underline: false);
                            data[4] = OfficeWordAPIUtil.CreateParagraph(user.AccountType, HorizontalAlignmentType.Center, underline: false);
                            data[5] = OfficeWordAPIUtil.CreateParagraph(user.Authorised, HorizontalAlignmentType.Center, underline: false);
                            // The Enabled column compares the scanned value with the exact string
                            // "disabled". Only that value prints "No" with the blank colour " ".
                            // Any other value, empty included, prints "Yes" in red.
                            data[6] = OfficeWordAPIUtil.CreateParagraph(u.Enabled == "disabled" ? IL8N.IL8NHelper._getstring(category, "S338", "No") : IL8N.IL8NHelper._getstring(category, "S207", "Yes"), HorizontalAlignmentType.Center, true, false, false, u.Enabled == "disabled" ? " " : "red");
                            #region Compensating Controls
                            // A row counts as covered only when a resolved CCW entry's issueText
                            // equals the user name exactly. The first cell is then rebuilt to
                            // carry the asterisk, and every other cell is recoloured to the CCW
                            // colour.
                            if (potentialTermUsersIsResolved)
                            {
                                CCWResolved issueCCW = potentialTermeUsersIssueList.Find(x => (x.issueText == user.UserName && x.resolved));
                                if (issueCCW != null)
                                {
                                    Paragraph ccwP = OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Left, underline: false);
                                    ccwP.Add(ccw);

                                    OfficeWordAPIUtil.SetParagraphTextColor(ccwP, OfficeWordAPIUtil.ccwColorString);

                                    data[0] = ccwP;
                                    OfficeWordAPIUtil.SetParagraphTextColor(data[1], OfficeWordAPIUtil.ccwColorString);
                                    OfficeWordAPIUtil.SetParagraphTextColor(data[2], OfficeWordAPIUtil.ccwColorString);
                                    OfficeWordAPIUtil.SetParagraphTextColor(data[3], OfficeWordAPIUtil.ccwColorString);
                                    OfficeWordAPIUtil.SetParagraphTextColor(data[4], OfficeWordAPIUtil.ccwColorString);
                                    OfficeWordAPIUtil.SetParagraphTextColor(data[5], OfficeWordAPIUtil.ccwColorString);
                                    OfficeWordAPIUtil.SetParagraphTextColor(data[6], OfficeWordAPIUtil.ccwColorString);
                                }

                            }
                            #endregion
                            ReportModernUtil.CreateRowReportModernization(data, termColWidthPer, termUserTask, "", 1);
                        }
                    }

                    OfficeWordAPIUtil.TableTextSize(termUserTask, OfficeWordAPIUtil.DefaultTableFontSize);
                    // Content.Count of 1 means only the header row is present: former users
                    // existed, but none of them matched this domain. In that case a no-entries row
                    // is added so the table does not appear blank.
                    if (termUserTask.Content.Count == 1)
                    {
                        ReportModernUtil.GDPRAddRowToTableNoEntries(termUserTask, OfficeWordAPIUtil.DefaultTableFontSize);
                    }
                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        OfficeWordAPIUtil.TableHeadersTextSize(termUserTask, 12);
                    }
                    doc.Body.Add(termUserTask);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }

            }

            // This block covers computers that belong to no domain. An exception inside it is
            // logged and swallowed. Any heading or rows already appended stay in the document, and
            // the chapter carries on with the compensating-control listing.
            try
            {
                // handle 'orphan' computers
                SortedDictionary<string, int> computers = s3dbData.GetSortedComputers("domainId == -1");
                if (computers.Count > 0)
                {

                    OfficeWordAPIUtil.AddParagraphStyle(doc, "No Domain", "Heading 4");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    int[] termColWidthPer = { 16, 14, 16, 14, 14, 16, 10 };

                    Paragraph[] header = new Paragraph[7];
                    header[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S215", "User Name"), HorizontalAlignmentType.Left, true, false, false);
                    header[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S227", "Display Name"), HorizontalAlignmentType.Left, true, false, false);
                    header[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S226", "Is Privileged (Administrator) Account"), HorizontalAlignmentType.Center, true, false, false);
                    header[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S229", "Last Login"), HorizontalAlignmentType.Center, true, false, false);
                    header[4] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S210", "Account Type"), HorizontalAlignmentType.Center, true, false, false);
                    header[5] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S213", "Authorised"), HorizontalAlignmentType.Center, true, false, false);
                    header[6] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S367", "Enabled"), HorizontalAlignmentType.Center, true, false, false);
                    ReportModernUtil.CreateHeaderRowReportModernization(header, termColWidthPer, "center", table);

                    List<LocalAccount> localUsers = s3dbData.GetLocalAccountsForDomainWithComputers(-1);
                    // Local accounts are reduced to the first occurrence of each Name. Example: if
                    // "admin" exists on PC01 and PC02, only the first LocalAccount found is kept,
                    // and its Disabled flag fills the Enabled column for both computers' rows.
                    List<LocalAccount> distinctUsers = new List<LocalAccount>();
                    foreach (LocalAccount user in localUsers)
                    {
                        if (!distinctUsers.Any(x => x.Name == user.Name)) distinctUsers.Add(user);
                    }

                    // Every computer is paired with every distinct account name, and formerUsers
                    // is searched for the exact string. Example: computer key "PC01" and account
                    // "admin" look for "PC01/admin". The work grows with computers times names
                    // times former users.
                    foreach (var computer in computers)
                    {
                        foreach (LocalAccount user in distinctUsers)
                        {
                            List<UserAccess> accounts = formerUsers.Where(x => x.UserName == computer.Key + "/" + user.Name).ToList();
                            if (accounts.Count > 0)
                            {
                                foreach (UserAccess account in accounts)
                                {
                                    Paragraph[] data = new Paragraph[7];
                                    data[0] = OfficeWordAPIUtil.CreateParagraph(account.UserName, HorizontalAlignmentType.Left, underline: false);
                                    data[1] = OfficeWordAPIUtil.CreateParagraph(account.DisplayName, HorizontalAlignmentType.Center, underline: false);
                                    data[2] = OfficeWordAPIUtil.CreateParagraph(account.IsPrivileged, HorizontalAlignmentType.Center, underline: false);
                                    data[3] = OfficeWordAPIUtil.CreateParagraph(_reportStyle.GetDateFormatted(account.LastLogin), HorizontalAlignmentType.Center, underline: false);
                                    data[4] = OfficeWordAPIUtil.CreateParagraph(account.AccountType, HorizontalAlignmentType.Center, underline: false);
                                    data[5] = OfficeWordAPIUtil.CreateParagraph(account.Authorised, HorizontalAlignmentType.Center, underline: false);
                                    // The value here is the boolean Disabled on the local account,
                                    // not the "disabled" string used for domain users. The colours
                                    // follow the same rule: blank for disabled, red for enabled.
                                    data[6] = OfficeWordAPIUtil.CreateParagraph(user.Disabled ? IL8N.IL8NHelper._getstring(category, "S338", "No") : IL8N.IL8NHelper._getstring(category, "S207", "Yes"), HorizontalAlignmentType.Center, false, false, false, user.Disabled ? " " : "red");
                                    #region Compensating Controls
                                    // Covered rows are matched the same way as in the domain
                                    // tables, by exact issueText against the combined
                                    // "computer/account" user name. Such rows receive the asterisk
                                    // and the CCW colour.
                                    if (potentialTermUsersIsResolved)
                                    {
                                        CCWResolved issueCCW = potentialTermeUsersIssueList.Find(x => (x.issueText == account.UserName && x.resolved));
                                        if (issueCCW != null)
                                        {
                                            Paragraph ccwP = OfficeWordAPIUtil.CreateParagraph(account.UserName, HorizontalAlignmentType.Left, underline: false);
                                            ccwP.Add(ccw);

                                            OfficeWordAPIUtil.SetParagraphTextColor(ccwP, OfficeWordAPIUtil.ccwColorString);

                                            data[0] = ccwP;
                                            OfficeWordAPIUtil.SetParagraphTextColor(data[1], OfficeWordAPIUtil.ccwColorString);
                                            OfficeWordAPIUtil.SetParagraphTextColor(data[2], OfficeWordAPIUtil.ccwColorString);
                                            OfficeWordAPIUtil.SetParagraphTextColor(data[3], OfficeWordAPIUtil.ccwColorString);
                                            OfficeWordAPIUtil.SetParagraphTextColor(data[4], OfficeWordAPIUtil.ccwColorString);
                                            OfficeWordAPIUtil.SetParagraphTextColor(data[5], OfficeWordAPIUtil.ccwColorString);
                                            OfficeWordAPIUtil.SetParagraphTextColor(data[6], OfficeWordAPIUtil.ccwColorString);
                                        }

                                    }
                                    #endregion
                                    ReportModernUtil.CreateRowReportModernization(data, termColWidthPer, table, "", 1);
                                }
                            }
                        }
                    }
                    OfficeWordAPIUtil.SetTableFontSize(table, 18);
                    // As in the domain tables, a table holding only its header row gets a
                    // no-entries row. This happens when orphan computers exist but none of their
                    // accounts is a former user.
                    if (table.Content.Count == 1)
                    {
                        ReportModernUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
                    }
                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        OfficeWordAPIUtil.TableHeadersTextSize(table, 12);
                    }
                    doc.Body.Add(table);
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error adding section: " + e);
            }

            AddEmptyPara(doc);

            #region Compensating Controls
            // The Compensating Control listing for potential terminated users is written once,
            // after all the domain tables and the no-domain table. It lists only the resolved
            // items and ends with the S428 footnote.
            if (potentialTermUsersIsResolved)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, underline: true, color: "black", color_print: true);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (var ccwItem in potentialTermeUsersIssueList)
                {
                    if (!ccwItem.resolved) continue;

                    Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: "black");
                    Run run1_0 = OfficeWordAPIUtil.CreateRun(ccwItem.issueText + ": ", prop: true);
                    run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                    Run run2_1 = OfficeWordAPIUtil.CreateRun(ccwItem.mitigation);
                    run2_1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                    paragraph0.Add(run1_0);
                    paragraph0.Add(run2_1);
                    doc.Body.Add(paragraph0);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S428", "Potential Terminated Users")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            #endregion

            #endregion

            AddEmptyPara(doc);
            AddEmptyPara(doc);

            #region User Access Management - Inactive Users

            OfficeWordAPIUtil.AddBookmark("InactiveUsers", doc);

            AddLightBlueTitle(doc, "13.2 - " + IL8N.IL8NHelper._getstring(category, "S105", "INACTIVE USERS"));
            // termUsers is reused, so the Inactive Users box shows the same ISO 9.2.6 reference as
            // the Terminated Users subsection. Editing that list changes both boxes.
            List<string> inactiveUsersPlanlist = termUsers;
            doc.Body.Add(CreateBorderParagraph(inactiveUsersPlanlist));

            // This CCW title differs from the one used in 13.1. The resolved flag here only
            // affects the inactive-user tables and the listing that follows them.
            List<CCWResolved> potentialTerminatedIssueList = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "POTENTIAL FORMER EMPLOYEE AND FORMER THIRD PARTIES WITH ENABLED ACCOUNTS");
            bool potentialTerminatedIsResolved = GDPRCCWHelper.GDPR_Resovled(potentialTerminatedIssueList);
            // NonTerminatedUsers is called once. Each domain's subset is then taken by exact,
            // case-sensitive equality of DomainName with the scanned domain name, unlike the
            // case-insensitive user lookup used in 13.1.
            List<UserAccess> nonTerminatedUsers = surveyHelper.NonTerminatedUsers();
            foreach (SqlDomain dom in s3dbData.domains)
            {
                AddEmptyPara(doc);

                if (!dom.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S228", "Domain") + ": " + dom.Name, "Heading 4");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + dom.Name, "Heading 4");
                }
                AddEmptyPara(doc);

                // Six widths for six columns. The CreateCell calls below pass their own widthPer
                // values, and those do not all match the numbers in this array.
                int[] colWidthPer = { 18, 16, 18, 16, 16, 18 };

                Table colHeaderTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                Paragraph[] colHeader = new Paragraph[6];
                colHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S215", "User Name"), bold: true);
                colHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S227", "Display Name"), bold: true);
                colHeader[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S226", "Privileged (Administrator) Account"), bold: true);
                colHeader[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S229", "Last Login"), bold: true);
                colHeader[4] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S210", "Account Type"), bold: true);
                colHeader[5] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S395", "Is this Account Authorised?"), bold: true);
                ReportModernUtil.CreateHeaderRowReportModernization(colHeader, colWidthPer, "center", colHeaderTable);

                // Users whose DomainName differs only in case from dom.Name fall outside every
                // domain's subset and are not listed in this subsection.
                List<UserAccess> inactiveUsers = nonTerminatedUsers.Where(x => x.DomainName == dom.Name).ToList();
                if (inactiveUsers.Count > 0)
                {
                    foreach (UserAccess u in inactiveUsers)
                    {
                        Row row = new Row();
                        DateTime lastLogin;
                        DateTime runDate;
                        // isActive stays false whenever the date branch below is skipped. In that
                        // case it has no effect, because that path builds the cell without any
                        // colour.
                        bool isActive = false;

                        bool ccw_isResolved = false;

                        #region Compensating Controls
                        // A resolved CCW is matched by display name, not user name. The first line
                        // of issueText, split on Environment.NewLine, must equal "Name: " followed
                        // by the display name, for example "Name: Print Service". Two accounts
                        // with the same display name are therefore both marked.
                        if (potentialTerminatedIsResolved)
                        {
                            foreach (var issueCCW in potentialTerminatedIssueList)//inner loop
                            {
                                if (issueCCW.resolved)
                                {
                                    string[] issueArray = issueCCW.issueText.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                                    if (issueArray.Length > 0)
                                    {
                                        if (issueArray[0].Equals("Name: " + u.DisplayName))
                                        {
                                            ccw_isResolved = true;
                                            break;
                                        }
                                    }
                                }

                            }
                        }
                        #endregion

                        Cell column1, column2, column3, column4, column5, column6;

                        // The covered first cell is built by hand: the user name run followed by a
                        // superscript asterisk, both in the CCW colour. Uncovered names go through
                        // CreateCell with default colouring.
                        if (ccw_isResolved)
                        {
                            Paragraph ccwP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: OfficeWordAPIUtil.ccwColorString);
                            Run ccwMark = new Run(" *");
                            ccwMark.Color = new RunContentColor(OfficeWordAPIUtil.SetColor(OfficeWordAPIUtil.ccwColorString));
                            ccwMark.VerticalAlignment = VerticalAlignment.Superscript;
                            Run run1_0 = new Run(u.UserName);
                            run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor(OfficeWordAPIUtil.ccwColorString));

                            ccwP.Add(run1_0);
                            ccwP.Add(ccwMark);

                            column1 = new Cell();
                            column1.Add(ccwP);
                        }
                        else column1 = OfficeWordAPIUtil.CreateCell(u.UserName, HorizontalAlignmentType.Left, widthPer: 16, textalighment: "");

                        column2 = OfficeWordAPIUtil.CreateCell(u.DisplayName, HorizontalAlignmentType.Center, widthPer: 14, textalighment: "");
                        column3 = OfficeWordAPIUtil.CreateCell(u.IsPrivileged, HorizontalAlignmentType.Center, widthPer: 16, textalighment: "");

                        Cell userAccountCell = null;

                        // Empty strings and the never-logged-in marker skip parsing entirely. The
                        // raw LastLogin text is then shown with no colour, so an account that
                        // never logged on is not highlighted in this column.
                        if (!Utility.IsNeverDateString(u.LastLogin) && u.LastLogin != "")
                        {
                            // The value is parsed with en-US rules first and with the current
                            // culture second. If both attempts fail, lastLogin holds
                            // DateTime.MinValue, which makes the account look inactive and turns
                            // the cell red.
                            if (!DateTime.TryParse(u.LastLogin, new CultureInfo("en-US"), DateTimeStyles.None, out lastLogin))
                            {
                                DateTime.TryParse(u.LastLogin, out lastLogin);
                            }
                            // The run date is turned into text with the current culture and parsed
                            // back with the same en-US-first fallback, so both dates pass through
                            // the same parsing before they are compared.
                            string runDateString = s3dbData.runDate.ToString();
                            if (!DateTime.TryParse(runDateString, new CultureInfo("en-US"), DateTimeStyles.None, out runDate))
                            {
                                DateTime.TryParse(runDateString, out runDate);
                            }

                            // Activity means logging in within 30 days before the run date, with
                            // the boundary counted as inactive. Example: a login 10 days before
                            // the run gives 10 + 30 = 20 days after the run date, so the account
                            // is active. Exactly 30 days before gives a value equal to runDate, so
                            // it is inactive.
                            isActive = lastLogin.AddDays(30) > runDate;
                            // In the modernised layout an active date gets no colour argument at
                            // all and an inactive one gets red. The classic layout always passes a
                            // colour, the blank " " for active and red for inactive.
                            if (OfficeWordAPIUtil.ReportModernizationEnabled)
                            {
                                if (isActive)
                                {
                                    userAccountCell = OfficeWordAPIUtil.CreateCell(!Utility.IsNeverDateString(u.LastLogin) ? _reportStyle.GetDateFormatted(u.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Center, widthPer: 14, textalighment: "");
                                }
                                else
                                {
                                    userAccountCell = OfficeWordAPIUtil.CreateCell(!Utility.IsNeverDateString(u.LastLogin) ? _reportStyle.GetDateFormatted(u.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Center, widthPer: 14, textalighment: "", textColor: isActive ? " " : "red");
                                }
                            }
                            else
                            {
                                userAccountCell = OfficeWordAPIUtil.CreateCell(!Utility.IsNeverDateString(u.LastLogin) ? _reportStyle.GetDateFormatted(u.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Center, widthPer: 14, textalighment: "", textColor: isActive ? " " : "red");
                            }
                        }
                        else
                        {
                            userAccountCell = OfficeWordAPIUtil.CreateCell(u.LastLogin, HorizontalAlignmentType.Center, widthPer: 14, textalighment: "");
                        }

                        column4 = userAccountCell;
                        column5 = OfficeWordAPIUtil.CreateCell(u.AccountType, HorizontalAlignmentType.Center, widthPer: 14, textalighment: "");
                        column6 = OfficeWordAPIUtil.CreateCell(u.Authorised, HorizontalAlignmentType.Center, widthPer: 16, textalighment: "");

                        row.Add(column1);
                        row.Add(column2);
                        row.Add(column3);
                        row.Add(column4);
                        row.Add(column5);
                        row.Add(column6);
                        // Rows are added as prebuilt Row objects through
                        // AddRowToTableReportModernization. This differs from 13.1, which passes
                        // paragraph arrays to CreateRowReportModernization.
                        ReportModernUtil.AddRowToTableReportModernization(colHeaderTable, row, 1);
                    }


                    ReportModernUtil.GDPRAddRowToTableNoEntries(colHeaderTable, OfficeWordAPIUtil.DefaultTableFontSize);
                    OfficeWordAPIUtil.TableTextSize(colHeaderTable);

                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        OfficeWordAPIUtil.TableHeadersTextSize(colHeaderTable, 12);
                    }

                    // The table is finished first, but the red heading and the explanation go into
                    // the document before it. The reader sees heading, text, table, and this order
                    // depends on when doc.Body.Add is called.
                    Paragraph section = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S464", "Potential Former Employee or Former Third Party with Enabled Accounts"), HorizontalAlignmentType.Left, true, false, true, "red");
                    doc.Body.Add(section);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    Paragraph textBlock = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "red");
                    Run text1 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S465", "The following employee or third party users accounts were found to not have user activity in the past 30 days and could be an indication of an account that should be disabled. Compensating controls for these accounts can be found in the "), prop: true, color: "red");
                    // This run uses positional arguments rather than named ones. It should match
                    // the underlined, red S466 run written in the no-domain path, so change both
                    // together.
                    Run text2 = OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S466", "Compensating Controls Worksheet"), false, false, true, "red");
                    Run text3 = OfficeWordAPIUtil.CreateRunColor(".", prop: true, color: "red");
                    textBlock.Add(text1);
                    textBlock.Add(text2);
                    textBlock.Add(text3);
                    doc.Body.Add(textBlock);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(colHeaderTable);

                    AddEmptyPara(doc);
                }
                else
                {
                    // A domain with no matching users gets a plain black sentence instead of an
                    // empty table, so no red heading appears for it.
                    Paragraph par = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S106", "No inactive users found."), HorizontalAlignmentType.Left, color: "black");
                    doc.Body.Add(par);
                }

            }

            // The no-domain fallback runs only when the scan found no domains at all. It selects
            // users whose DomainName is the literal "No Domain", and a failure inside it is logged
            // without stopping the chapter.
            try
            {
                if (s3dbData.domains.Count == 0)
                {
                    // The "No Domain" filter and the heading below are literal English strings.
                    // Survey data must use that exact text for these users to be found, whatever
                    // the report language.
                    List<UserAccess> noDomainUsers = nonTerminatedUsers.Where(x => x.DomainName == "No Domain").ToList();
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "No Domain", "Heading 4");
                    AddEmptyPara(doc);

                    if (noDomainUsers.Count > 0)
                    {
                        int[] colWidthPer = { 18, 16, 18, 16, 16, 18 };

                        Table noDomainTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                        Paragraph[] colHeader = new Paragraph[6];
                        colHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S215", "User Name"), bold: true);
                        colHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S227", "Display Name"), bold: true);
                        colHeader[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S226", "Privileged (Administrator) Account"), bold: true);
                        colHeader[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S229", "Last Login"), bold: true);
                        colHeader[4] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S210", "Account Type"), bold: true);
                        colHeader[5] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S395", "Is this Account Authorised?"), bold: true);
                        ReportModernUtil.CreateHeaderRowReportModernization(colHeader, colWidthPer, "center", noDomainTable);

                        foreach (UserAccess u in noDomainUsers)
                        {
                            Row row = new Row();
                            DateTime lastLogin;
                            DateTime runDate;
                            bool isActive = false;
                            bool ccw_isResolved = false;

                            #region Compensating Controls
                            // The CCW match follows the same rule as the domain path: the first
                            // issueText line must equal "Name: " plus the display name, and only
                            // resolved entries are considered.
                            if (potentialTerminatedIsResolved)
                            {
                                foreach (var issueCCW in potentialTerminatedIssueList)
                                {
                                    if (!issueCCW.resolved) continue;

                                    string[] issueArray = issueCCW.issueText.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                                    if (issueArray.Length > 0 && issueArray[0].Equals("Name: " + u.DisplayName))
                                    {
                                        ccw_isResolved = true;
                                        break;
                                    }
                                }
                            }
                            #endregion

                            Cell userNameCell = new Cell();
                            if (ccw_isResolved)
                            {
                                Paragraph ccwP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: OfficeWordAPIUtil.ccwColorString);
                                Run ccwMark = new Run(" *");
                                ccwMark.Color = new RunContentColor(OfficeWordAPIUtil.SetColor(OfficeWordAPIUtil.ccwColorString));
                                ccwMark.VerticalAlignment = VerticalAlignment.Superscript;
                                Run nameRun = new Run(u.UserName);
                                nameRun.Color = new RunContentColor(OfficeWordAPIUtil.SetColor(OfficeWordAPIUtil.ccwColorString));

                                ccwP.Add(nameRun);
                                ccwP.Add(ccwMark);
                                userNameCell.Add(ccwP);
                            }
                            else userNameCell = OfficeWordAPIUtil.CreateCell(u.UserName, HorizontalAlignmentType.Left, widthPer: 16, textalighment: "");

                            Cell lastLoginCell;
                            if (!Utility.IsNeverDateString(u.LastLogin) && u.LastLogin != "")
                            {
                                if (!DateTime.TryParse(u.LastLogin, new CultureInfo("en-US"), DateTimeStyles.None, out lastLogin))
                                {
                                    DateTime.TryParse(u.LastLogin, out lastLogin);
                                }
                                string runDateString = s3dbData.runDate.ToString();
                                if (!DateTime.TryParse(runDateString, new CultureInfo("en-US"), DateTimeStyles.None, out runDate))
                                {
                                    DateTime.TryParse(runDateString, out runDate);
                                }

                                isActive = lastLogin.AddDays(30) > runDate;
                                string lastLoginText = !Utility.IsNeverDateString(u.LastLogin) ? _reportStyle.GetDateFormatted(u.LastLogin) : Utility.GetNeverDateString();
                                // Only the modernised layout with an active account omits the
                                // colour argument. Every other case passes " " when active and red
                                // when inactive. This is the same outcome as the nested branches
                                // in the domain path, written as one condition.
                                if (OfficeWordAPIUtil.ReportModernizationEnabled && isActive)
                                {
                                    lastLoginCell = OfficeWordAPIUtil.CreateCell(lastLoginText, HorizontalAlignmentType.Center, widthPer: 14, textalighment: "");
                                }
                                else
                                {
                                    lastLoginCell = OfficeWordAPIUtil.CreateCell(lastLoginText, HorizontalAlignmentType.Center, widthPer: 14, textalighment: "", textColor: isActive ? " " : "red");
                                }
                            }
                            else
                            {
                                lastLoginCell = OfficeWordAPIUtil.CreateCell(u.LastLogin, HorizontalAlignmentType.Center, widthPer: 14, textalighment: "");
                            }

                            // The cells are added in header order: name, display name, privileged,
                            // last login, type, authorised. A change to colHeader must be matched
                            // here.
                            row.Add(userNameCell);
                            row.Add(OfficeWordAPIUtil.CreateCell(u.DisplayName, HorizontalAlignmentType.Left, widthPer: 14, textalighment: ""));
                            row.Add(OfficeWordAPIUtil.CreateCell(u.IsPrivileged, HorizontalAlignmentType.Left, widthPer: 16, textalighment: ""));
                            row.Add(lastLoginCell);
                            row.Add(OfficeWordAPIUtil.CreateCell(u.AccountType, HorizontalAlignmentType.Left, widthPer: 14, textalighment: ""));
                            row.Add(OfficeWordAPIUtil.CreateCell(u.Authorised, HorizontalAlignmentType.Left, widthPer: 16, textalighment: ""));
                            ReportModernUtil.AddRowToTableReportModernization(noDomainTable, row, 1);
                        }

                        ReportModernUtil.GDPRAddRowToTableNoEntries(noDomainTable, OfficeWordAPIUtil.DefaultTableFontSize);
                        OfficeWordAPIUtil.TableTextSize(noDomainTable);

                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            OfficeWordAPIUtil.TableHeadersTextSize(noDomainTable, 12);
                        }

                        Paragraph section = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S464", "Potential Former Employee or Former Third Party with Enabled Accounts"), HorizontalAlignmentType.Left, true, false, true, "red");
                        doc.Body.Add(section);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        Paragraph textBlock = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "red");
                        textBlock.Add(OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S465", "The following employee or third party users accounts were found to not have user activity in the past 30 days and could be an indication of an account that should be disabled. Compensating controls for these accounts can be found in the "), prop: true, color: "red"));
                        textBlock.Add(OfficeWordAPIUtil.CreateRunColor(IL8N.IL8NHelper._getstring(category, "S466", "Compensating Controls Worksheet"), prop: true, underline: true, color: "red"));
                        textBlock.Add(OfficeWordAPIUtil.CreateRunColor(".", prop: true, color: "red"));
                        doc.Body.Add(textBlock);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(noDomainTable);
                    }
                    else
                    {
                        Paragraph par = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S106", "No inactive users found."), HorizontalAlignmentType.Left, color: "black");
                        doc.Body.Add(par);
                    }
                }
            }
            catch (Exception e)
            {
                ReportLogger.Log("Error adding section: " + e);
            }

            // The listing for this subsection follows all the inactive-user tables. Its footnote
            // title is a literal English string, unlike the translated titles the other footnotes
            // use.
            if (potentialTerminatedIsResolved)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, underline: true, color: "black", color_print: true);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                foreach (var ccwItem in potentialTerminatedIssueList)
                {
                    if (!ccwItem.resolved) continue;

                    Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: "black");
                    Run run1_0 = OfficeWordAPIUtil.CreateRun(ccwItem.issueText + ": ", prop: true);
                    run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                    Run run2_1 = OfficeWordAPIUtil.CreateRun(ccwItem.mitigation);
                    run2_1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                    paragraph0.Add(run1_0);
                    paragraph0.Add(run2_1);
                    doc.Body.Add(paragraph0);
                }

                doc.Body.Add(CCWFootNote(1, "Potential Former Employee and Former Third Parties with Enabled Accounts"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            #endregion

            AddEmptyPara(doc);
            AddEmptyPara(doc);

            #region User Access Management - Security Groups

            OfficeWordAPIUtil.AddBookmark("SecurityGroups", doc);

            // Security groups have no ISO box and no compensating-control check. The subsection is
            // a heading, two explanatory paragraphs and one table per domain.
            AddLightBlueTitle(doc, "13.3 - " + IL8N.IL8NHelper._getstring(category, "S112", "SECURITY GROUPS"));
            AddEmptyPara(doc);

            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S113", "As part of the assessment, security groups are reviewed to ensure users have appropriate permissions in accordance with their job roles."));
            AddEmptyPara(doc);
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S114", "This section contains a listing of all security groups from Active Directory with detailed information on group membership by user account."));

            foreach (SqlDomain dom in s3dbData.domains)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);


                if (!dom.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S228", "Domain") + ": " + dom.Name, "Heading 4");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + dom.Name, "Heading 4");
                }

                // ComplianceHelper writes each domain's security group table straight into doc,
                // which is passed by ref. It is called right after the domain heading so that each
                // table sits under the right heading.
                ComplianceHelper.AddSecurityGroupsTable(ref doc, s3dbData, dom, Survey.Model.Survey.InFormModule.GDPR);
            }

            // When the survey helper reports a workgroup, a separate "No Domain" heading with a
            // red bold note is added after any domain tables.
            if (surveyHelper.isWorkGroup)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddParaRedBold(doc, IL8N.IL8NHelper._getstring(category, "S397", "Work groups don't have security groups"));
            }

            #endregion

            AddEmptyPara(doc);
            AddEmptyPara(doc);
            // This bookmark comes before the region's title, unlike in the earlier subsections. It
            // still sits directly above the 13.4 heading because nothing is added in between.
            OfficeWordAPIUtil.AddBookmark("GenericAccounts", doc);

            #region User Access Management - Generic Accounts

            AddLightBlueTitle(doc, "13.4 - " + IL8N.IL8NHelper._getstring(category, "S115", "GENERIC ACCOUNTS"));
            List<string> actManageIntro = new List<string>()
            {
                IL8N.IL8NHelper._getstring(category, "S399", "ISO 27001-2013 (9.4.1) – Information access restrictions"),
            };
            doc.Body.Add(CreateBorderParagraph(actManageIntro));

            // Issue.HasIssue, given the PotentialGenericAccounts issue type, decides whether this
            // subsection has any content. When it returns false, the whole block is replaced by a
            // single italic "No generic accounts found." line.
            GDPRIssueDetail issue = new GDPRIssueDetail();
            issue.IssueType = Issue.GDPRIssueDetailType.PotentialGenericAccounts;
            if (Issue.HasIssue(ref issue, ref surveyHelper, _reportStyle, savedServices))
            {
                // The Service Account label, the Account Type column from termColumns and the User
                // Name field are what GDPRGetStringListFromTopic receives. The strings it returns
                // are the names excluded from the generic check at the line that calls Contains.
                List<string> serviceStringList = new List<string>();
                serviceStringList.Add(IL8N.IL8NHelper._getstring(category, "S214", "Service Account"));

                List<string> fields = new List<string>() { IL8N.IL8NHelper._getstring(category, "S215", "User Name") };
                Survey.Model.Topic userAccessReviewTopic = null;


                List<CCWResolved> ccwPotentialGenericAccountsIssue = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "POTENTIAL GENERIC ACCOUNTS FOUND");
                bool ccwPotentialGenericAccountsIsResolved = GDPRCCWHelper.GDPR_Resovled(ccwPotentialGenericAccountsIssue);
                // A separate asterisk run is created for this subsection rather than reusing ccw,
                // and it is added only to the intro paragraph when the CCW is resolved.
                Run genericCcw = OfficeWordAPIUtil.CreateRun(" *", prop: true);
                genericCcw.VerticalAlignment = VerticalAlignment.Superscript;

                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S117", "Potential Generic Accounts found"), HorizontalAlignmentType.Left, underline: true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Paragraph introPG = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S118", "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the Data Processing Environment. If access is deemed inappropriate, further action should be taken to ensure the situation is remediated."), HorizontalAlignmentType.Left);

                // Unresolved: the intro is coloured red. Resolved: the asterisk is appended and
                // the whole intro takes the CCW colour. Both branches then add the paragraph and a
                // blank line.
                if (ccwPotentialGenericAccountsIsResolved == false)
                {
                    OfficeWordAPIUtil.SetParagraphTextColor(introPG, OfficeWordAPIUtil.redColorString);
                    doc.Body.Add(introPG);

                    AddEmptyPara(doc);
                }
                else
                {
                    introPG.Add(genericCcw);

                    OfficeWordAPIUtil.SetParagraphTextColor(introPG, OfficeWordAPIUtil.ccwColorString);

                    doc.Body.Add(introPG);
                    AddEmptyPara(doc);
                }

                foreach (SqlDomain dom in s3dbData.domains)
                {
                    List<User> userListObj = new List<User>();
                    userListObj = s3dbData.GetEnabledUsersForDomain(dom.id);
                    // The survey topic for this domain is found by category and topic keys built
                    // from the domain name. When it is not found, userDetailsList stays empty, so
                    // no enabled account is excluded before IsGeneric runs.
                    userAccessReviewTopic = GDPRSurveyHelper.GetSurveyCategoryTopic(GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET, "USER_ACCESS_" + dom.Name, "USER_ACCESS_TABLE_" + dom.name, surveys);
                    List<string> userDetailsList = new List<string>();
                    if (userAccessReviewTopic != null)
                    {
                        userDetailsList = SurveyResults.GDPRGetStringListFromTopic(userAccessReviewTopic, termColumns, serviceStringList, fields);
                    }

                    List<User> potentialGenericAccountsList = new List<User>();
                    if (userListObj.Count > 0)
                    {
                        foreach (User useraccount in userListObj)
                        {

                            // The exclusion uses exact, case-sensitive list membership. A survey
                            // entry that differs from the scanned user name only in case does not
                            // exclude the account.
                            if (userDetailsList.Contains(useraccount.UserName)) continue;

                            // IsGeneric is given the user name, display name, first name and last
                            // name. Only accounts it flags reach the table, which is then filtered
                            // further while rows are written.
                            if (GDPRSurveyHelper.IsGeneric(useraccount.UserName, useraccount.DisplayName, useraccount.FirstName, useraccount.LastName))
                            {
                                potentialGenericAccountsList.Add(useraccount);
                            }


                        }
                    }

                    // The heading and the table are written for every domain in this branch, so
                    // each domain gets a table even when no account was flagged.
                    if (potentialGenericAccountsList != null)
                    {

                        if (!dom.IsWorkgroup)
                        {
                            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S228", "Domain") + ": " + dom.Name, "Heading 4");
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + dom.Name, "Heading 4");
                        }
                        AddEmptyPara(doc);

                        int[] colWidthPer = { 20, 20, 20, 20, 20 };

                        Table colHeaderTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                        Paragraph[] colHeader = new Paragraph[5];
                        colHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S230", "Generic Account"), bold: true);
                        colHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S231", "First Name"), bold: true);
                        colHeader[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S232", "Last Name"), bold: true);
                        colHeader[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S233", "Computer"), bold: true);
                        colHeader[4] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S234", "IP Address"), bold: true);
                        ReportModernUtil.CreateHeaderRowReportModernization(colHeader, colWidthPer, "center", colHeaderTable);

                        foreach (User gUser in potentialGenericAccountsList)
                        {
                            #region Don't include any System accounts that may appear generic

                            // System accounts are dropped while rows are written, not while the
                            // list is built. Such an account stays in potentialGenericAccountsList
                            // but never produces a row.
                            var IsSystemUser = NetworkDetectiveHelper.NdHelper.IsSystemUser(gUser.UserName);
                            if (IsSystemUser)
                                continue;
                            #endregion

                            #region Don't include any Computer Accounts
                            // Names ending in "$" are skipped as computer accounts. Like system
                            // accounts, they are skipped only when rows are written.
                            if (gUser.UserName.EndsWith("$"))
                                continue;
                            #endregion

                            Paragraph[] row = new Paragraph[5];
                            if (ccwPotentialGenericAccountsIsResolved && ccwPotentialGenericAccountsIssue.Any(x => x.issueText == dom.Name + "\\" + gUser.UserName))
                            {
                                Paragraph issueText = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: OfficeWordAPIUtil.ccwColorString);
                                Run ccw2 = new Run(" *");
                                ccw2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor(OfficeWordAPIUtil.ccwColorString));
                                ccw2.VerticalAlignment = VerticalAlignment.Superscript;
                                Run run1_0 = new Run(dom.Name + "\\" + gUser.UserName);
                                run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor(OfficeWordAPIUtil.ccwColorString));

                                issueText.Add(run1_0);
                                issueText.Add(ccw2);

                                row[0] = issueText;
                            }
                            else row[0] = OfficeWordAPIUtil.CreateParagraph(dom.Name + "\\" + gUser.UserName, HorizontalAlignmentType.Left, false);

                            row[1] = OfficeWordAPIUtil.CreateParagraph(gUser.FirstName, HorizontalAlignmentType.Left, false);
                            row[2] = OfficeWordAPIUtil.CreateParagraph(gUser.LastName, HorizontalAlignmentType.Left, false);
                            // The Computer and IP Address cells are left empty for domain
                            // accounts. Only the local-account table below fills them from the
                            // computer record.
                            row[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false);
                            row[4] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false);
                            ReportModernUtil.CreateRowReportModernization(row, colWidthPer, colHeaderTable, "", 1);
                        }
                        // The blank paragraph goes into the document before the table. The spacing
                        // therefore appears above each domain's table and not after it.
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);

                        OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(colHeaderTable, OfficeWordAPIUtil.DefaultTableFontSize, IL8N.IL8NHelper._getstring(category, "S116", "No generic accounts found."));
                        doc.Body.Add(colHeaderTable);
                    }


                }

                #region Local Accounts with odd data
                // Local accounts from computers with no domain, domain id -1, get their own
                // generic-account table. A failure is logged and skipped so the CCW listing and
                // the later subsections still render.
                try
                {
                    List<string> serviceStrings = new List<string>();
                    // The literal English "Service Account" is passed to FormerUsers here, unlike
                    // the translated label used for domain accounts. Matching depends on the
                    // survey storing that exact text.
                    serviceStrings.Add("Service Account");
                    List<UserAccess> accessList = surveyHelper.FormerUsers(serviceStrings);

                    List<LocalAccount> localSoftwareUsers = new List<LocalAccount>();
                    List<LocalAccount> localAccounts = s3dbData.GetLocalAccountsForDomainWithComputers(-1);
                    foreach (LocalAccount la_account in localAccounts)
                    {
                        // A local account is skipped when any survey entry's UserName equals its
                        // bare Name exactly. Because no computer prefix is used, one survey entry
                        // can exclude the same name on every computer.
                        if (accessList.Any(x => x.UserName == la_account.Name)) continue;

                        if (GDPRSurveyHelper.IsGeneric(la_account.Name, la_account.FullName, la_account.FirstName, la_account.LastName))
                        {
                            localSoftwareUsers.Add(la_account);
                        }
                    }

                    // The No Domain heading and the table appear only when at least one local
                    // account was flagged. Otherwise this block adds nothing.
                    if (localSoftwareUsers != null && localSoftwareUsers.Count > 0)
                    {
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                        AddEmptyPara(doc);
                        int[] colWidthPer = { 20, 20, 20, 20, 20 };

                        Table colHeaderTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                        Paragraph[] colHeader = new Paragraph[5];
                        colHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S230", "Generic Account"), bold: true);
                        colHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S231", "First Name"), bold: true);
                        colHeader[2] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S232", "Last Name"), bold: true);
                        colHeader[3] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S233", "Computer"), bold: true);
                        colHeader[4] = OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S234", "IP Address"), bold: true);
                        ReportModernUtil.CreateHeaderRowReportModernization(colHeader, colWidthPer, "center", colHeaderTable);

                        foreach (LocalAccount local in localSoftwareUsers)
                        {
                            Paragraph[] row = new Paragraph[5];


                            // Local-account CCW entries are matched as "COMPUTER\\account".
                            // Example: computer "PC01" and account "kiosk" must match the
                            // issueText "PC01\\kiosk".
                            if (ccwPotentialGenericAccountsIsResolved && ccwPotentialGenericAccountsIssue.Any(x => x.issueText == local.ComputerName + "\\" + local.Name))
                            {
                                Paragraph issueText = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: OfficeWordAPIUtil.ccwColorString);
                                Run ccw3 = new Run(" *");
                                ccw3.Color = new RunContentColor(OfficeWordAPIUtil.SetColor(OfficeWordAPIUtil.ccwColorString));
                                ccw3.VerticalAlignment = VerticalAlignment.Superscript;
                                Run run1_0 = new Run(local.ComputerName);
                                run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor(OfficeWordAPIUtil.ccwColorString));

                                issueText.Add(run1_0);
                                issueText.Add(ccw3);

                                row[0] = issueText;
                            }
                            else row[0] = OfficeWordAPIUtil.CreateParagraph(local.Name, HorizontalAlignmentType.Left);

                            row[1] = OfficeWordAPIUtil.CreateParagraph(local.FirstName, HorizontalAlignmentType.Left);
                            row[2] = OfficeWordAPIUtil.CreateParagraph(local.LastName, HorizontalAlignmentType.Left);
                            row[3] = OfficeWordAPIUtil.CreateParagraph(local.ComputerName, HorizontalAlignmentType.Left);
                            // Each row looks up the computer's IPv4 address separately through
                            // GetV4IpFromComputer, one lookup per row.
                            row[4] = OfficeWordAPIUtil.CreateParagraph(s3dbData.GetV4IpFromComputer(local.ComputerName), HorizontalAlignmentType.Left);
                            ReportModernUtil.CreateRowReportModernization(row, colWidthPer, colHeaderTable, "", 1);
                        }
                        OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(colHeaderTable, OfficeWordAPIUtil.DefaultTableFontSize, IL8N.IL8NHelper._getstring(category, "S116", "No generic accounts found."));
                        doc.Body.Add(colHeaderTable);
                    }
                }
                catch (Exception e)
                {
                    ReportLogger.Log("Error adding section: " + e);
                }
                #endregion



                // This listing prints every entry of the CCW list, resolved or not. It then closes
                // with the S429 footnote.
                if (ccwPotentialGenericAccountsIsResolved)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, underline: true, color: "black", color_print: true);

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    foreach (var ccwItem in ccwPotentialGenericAccountsIssue)
                    {
                        Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: "black");
                        Run run1_0 = OfficeWordAPIUtil.CreateRun(ccwItem.issueText + ": ", prop: true);
                        run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run run2_1 = OfficeWordAPIUtil.CreateRun(ccwItem.mitigation);
                        run2_1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        paragraph0.Add(run1_0);
                        paragraph0.Add(run2_1);
                        doc.Body.Add(paragraph0);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S429", "Potential Generic Accounts Found")));
                }

            }
            else
            {
                AddParaItalics(doc, IL8N.IL8NHelper._getstring(category, "S116", "No generic accounts found."));
            }
            #endregion

            AddEmptyPara(doc);
            AddEmptyPara(doc);
            OfficeWordAPIUtil.AddBookmark("PasswordManagement", doc);

            #region User Access Management - Password Management

            AddLightBlueTitle(doc, "13.5 - " + IL8N.IL8NHelper._getstring(category, "S119", "PASSWORD MANAGEMENT"));
            List<string> passwordManagement = new List<string>()
            {
                IL8N.IL8NHelper._getstring(category, "S120", "ISO 27001 (9.4.3): Password management system"),
            };
            doc.Body.Add(CreateBorderParagraph(passwordManagement));
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S121", "Proper password management is vital for ensuring the security of the network. Password complexity and expiration policy should be enabled and enforced by Group Policy when possible."));

            AddEmptyPara(doc);

            // GetPolicyConsistency must return both the "Password Policy" and "Account Lockout
            // Policy" keys. The dictionary indexer throws KeyNotFoundException for a missing key,
            // and no try/catch here stops that from leaving UserAccess.
            Dictionary<string, int> compliance = securityData.GetPolicyConsistency();
            int passwordCompliance = compliance["Password Policy"];
            int lockoutCompliance = compliance["Account Lockout Policy"];

            // The consistency heading and figure appear only when password policy rows exist. The
            // policy table helper below is called even when the dictionary is empty.
            Dictionary<string, List<PolicySettingRow>> passwordTableRows = securityData.GetPasswordPolicyRows();
            if (passwordTableRows.Count > 0)
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S220", "Password Policy Consistency"), underline: true));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // A figure below 100 prints a red sentence built from three translated pieces.
                // Example: 80 and 25 sampled computers give "Only 80% consistent (based on 25
                // computers sampled)". A figure of 100 or more prints "Consistent".
                if (passwordCompliance < 100) doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S217", "Only ") + passwordCompliance.ToString() + IL8N.IL8NHelper._getstring(category, "S218", "% consistent (based on ") + securityData.ComputerList.Count.ToString() + IL8N.IL8NHelper._getstring(category, "S219", " computers sampled)"), color: "red"));
                else doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S216", "Consistent")));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table passwordTable;
            // The modernised or classic policy table helper is chosen by the same flag that
            // controls header sizing elsewhere. Both receive the sampled computer count for their
            // figures.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                passwordTable = ComplianceHelper.AddPolicyTableReportModernization(doc, passwordTableRows, securityData.ComputerList.Count, Survey.Model.Survey.InFormModule.GDPR);
            }
            else
            {
                passwordTable = ComplianceHelper.AddPolicyTable(doc, passwordTableRows, securityData.ComputerList.Count, Survey.Model.Survey.InFormModule.GDPR);
            }


            // The three password-related CCW lists are looked up by exact issue title. Each one
            // gets its own listing and footnote under a shared Compensating Control heading.
            List<CCWResolved> userPasswortCanNotChange_issuesList = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "PASSWORD CHANGE POLICY NOT ENFORCED");
            bool userPasswortCanNotChange_IsResolved = GDPRCCWHelper.GDPR_Resovled(userPasswortCanNotChange_issuesList);

            List<CCWResolved> repeatAfter_issuesList = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "PASSWORD REPEAT POLICY NOT ENFORCED");
            bool repeatAfter_IsResolved = GDPRCCWHelper.GDPR_Resovled(repeatAfter_issuesList);

            List<CCWResolved> noRequirePass_issuesList = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "SYSTEMS WITHOUT REQUIRED AUTHENTICATION");
            bool noRequirePass_IsResolved = GDPRCCWHelper.GDPR_Resovled(noRequirePass_issuesList);


            #region Display Compensating Controls For: Password Policy - Not Enforced
            // The non-short-circuit | evaluates all three flags. Because they are plain locals the
            // result is the same as with ||: the shared heading appears if any one of them is
            // resolved.
            if (userPasswortCanNotChange_IsResolved | repeatAfter_IsResolved | noRequirePass_IsResolved)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, underline: true, color: "black", color_print: true);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                #region Password Change Policy Not Enforced
                // Each resolved group writes its own resolved items and footnote, in a fixed
                // order: change policy, then repeat policy, then authentication.
                if (userPasswortCanNotChange_IsResolved)
                {
                    foreach (var ccwItem in userPasswortCanNotChange_issuesList)
                    {
                        if (!ccwItem.resolved) continue;

                        Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: "black");
                        Run run1_0 = OfficeWordAPIUtil.CreateRun(ccwItem.issueText + ": ", prop: true);
                        run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run run2_1 = OfficeWordAPIUtil.CreateRun(ccwItem.mitigation);
                        run2_1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        paragraph0.Add(run1_0);
                        paragraph0.Add(run2_1);
                        doc.Body.Add(paragraph0);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S430", "Password Change Policy Not Enforced")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                #endregion


                #region Password Repeat Policy Not Enforced
                if (repeatAfter_IsResolved)
                {
                    foreach (var ccwItem in repeatAfter_issuesList)
                    {
                        if (!ccwItem.resolved) continue;

                        Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: "black");
                        Run run1_0 = OfficeWordAPIUtil.CreateRun(ccwItem.issueText + ": ", prop: true);
                        run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run run2_1 = OfficeWordAPIUtil.CreateRun(ccwItem.mitigation);
                        run2_1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        paragraph0.Add(run1_0);
                        paragraph0.Add(run2_1);
                        doc.Body.Add(paragraph0);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S431", "Password Repeat Policy Not Enforced")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                #endregion


                #region Systems without required authentication
                if (noRequirePass_IsResolved)
                {
                    foreach (var ccwItem in noRequirePass_issuesList)
                    {
                        if (!ccwItem.resolved) continue;

                        Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: "black");
                        Run run1_0 = OfficeWordAPIUtil.CreateRun(ccwItem.issueText + ": ", prop: true);
                        run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run run2_1 = OfficeWordAPIUtil.CreateRun(ccwItem.mitigation);
                        run2_1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        paragraph0.Add(run1_0);
                        paragraph0.Add(run2_1);
                        doc.Body.Add(paragraph0);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S432", "Systems without Required Authentication")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                #endregion

            }
            #endregion


            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S122", "Proper account lockout policy settings will prevent both interactive and automated attempts to compromise passwords."));

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Lockout rows follow the same pattern as the password rows. The consistency block
            // appears only when rows exist, and the figure comes from the lockoutCompliance value
            // read earlier.
            Dictionary<string, List<PolicySettingRow>> lockoutTableRows = securityData.GetAccountLockoutPolicyRows();
            if (lockoutTableRows.Count > 0)
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S221", "Account Lockout Policy Consistency"), underline: true));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                if (lockoutCompliance < 100) doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S217", "Only ") + lockoutCompliance.ToString() + IL8N.IL8NHelper._getstring(category, "S218", "% consistent (based on ") + securityData.ComputerList.Count.ToString() + IL8N.IL8NHelper._getstring(category, "S219", " computers sampled)"), color: "red"));
                else doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8N.IL8NHelper._getstring(category, "S216", "Consistent")));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table lockoutTable;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                lockoutTable = ComplianceHelper.AddPolicyTableReportModernization(doc, lockoutTableRows, securityData.ComputerList.Count, Survey.Model.Survey.InFormModule.GDPR);
            }
            else
            {
                lockoutTable = ComplianceHelper.AddPolicyTable(doc, lockoutTableRows, securityData.ComputerList.Count, Survey.Model.Survey.InFormModule.GDPR);
            }

            List<User> users = surveyHelper.UsersPasswordNever();
            List<User> neverExpire = surveyHelper.UserPasswordExpireNever_CCW();

            // All never-expire users go into this one paragraph as a comma-separated run list, not
            // into a table. The paragraph is added only when users is non-empty.
            Paragraph introHere = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);

            // listIndex counts from 1 and is compared with users.Count to spot the last name.
            // Example: with three users, names 1 and 2 are followed by ", " and name 3 is not.
            int listIndex = 1;

            List<CCWResolved> unautorizedUsers_issuesList = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "USER PASSWORD SET TO NEVER EXPIRE");
            bool unautorizedUsers_IsResolved = GDPRCCWHelper.GDPR_Resovled(unautorizedUsers_issuesList);

            if (users.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddPara(doc, IL8N.IL8NHelper._getstring(category, "S123", "Except for service accounts, all passwords for users that can potentially log in should be set to expire on a regular basis.  The following users have passwords that are set to never expire:"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                foreach (User user in users)
                {
                    Run enail = OfficeWordAPIUtil.CreateRun(user.UserName, false, false, false);


                    // A name is marked when a resolved CCW entry's issueText equals the user name
                    // exactly. Otherwise it is written in red.
                    if (unautorizedUsers_IsResolved && unautorizedUsers_issuesList.Exists(x => x.issueText == user.UserName && x.resolved))
                    {

                        // Strikethrough is set explicitly off before the CCW colour is applied
                        // through the CreateRunColor overload that takes an existing run and a
                        // colour key.
                        enail.SingleStrikethrough = ExtendedBoolean.False;
                        OfficeWordAPIUtil.CreateRunColor(enail, "ccw");

                        introHere.Add(enail);

                        // A covered name always gets the shared asterisk right after it, and a
                        // comma too when it is not last. Example: "svc1*, svc2*" for two covered
                        // users.
                        if (listIndex == users.Count)
                        {
                            introHere.Add(ccw);
                        }
                        else
                        {
                            introHere.Add(ccw);
                            Run comma1 = OfficeWordAPIUtil.CreateRun(", ", false, false, false);
                            introHere.Add(comma1);
                        }
                    }
                    else
                    {

                        OfficeWordAPIUtil.CreateRunColor(enail, "red");

                        if (listIndex == users.Count)
                        {
                            introHere.Add(enail);

                        }
                        else
                        {
                            introHere.Add(enail);
                            Run comma1 = OfficeWordAPIUtil.CreateRun(", ", false, false, false);
                            introHere.Add(comma1);
                        }
                    }
                    listIndex += 1;

                }

                doc.Body.Add(introHere);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }


            #region unautorizedUsers

            // The listing for never-expire passwords depends only on the CCW flag. It can
            // therefore appear even when users was empty and no names were printed above.
            if (unautorizedUsers_IsResolved)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, underline: true, color: "black", color_print: true);

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                if (unautorizedUsers_IsResolved)
                {
                    foreach (var ccwItem in unautorizedUsers_issuesList)
                    {
                        if (!ccwItem.resolved) continue;

                        Paragraph paragraph0 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, color: "black");
                        Run run1_0 = OfficeWordAPIUtil.CreateRun(ccwItem.issueText + ": ", prop: true);
                        run1_0.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run run2_1 = OfficeWordAPIUtil.CreateRun(ccwItem.mitigation);
                        run2_1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));

                        paragraph0.Add(run1_0);
                        paragraph0.Add(run2_1);
                        doc.Body.Add(paragraph0);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    doc.Body.Add(CCWFootNote(1, IL8N.IL8NHelper._getstring(category, "S433", "User Password Set To Never Expire")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            #endregion

            #endregion  

            AddEmptyPara(doc);
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            #region User Access Management - Utility Programs

            OfficeWordAPIUtil.AddBookmark("UtilityPrograms", doc);

            AddLightBlueTitle(doc, "13.6 - " + IL8N.IL8NHelper._getstring(category, "S398", "UTILITY PROGRAMS"));
            List<string> utilProgIntro = new List<string>()
            {
                IL8N.IL8NHelper._getstring(category, "S125", "ISO 27001 (9.4.4): Use of privileged utility programs"),
            };
            doc.Body.Add(CreateBorderParagraph(utilProgIntro));

            // The administrator accounts come from ComplianceHelper. The layout flag again decides
            // between the modernised and classic table helpers.
            AddPara(doc, IL8N.IL8NHelper._getstring(category, "S126", "The use of privileged utility programs is restricted to administrators only.  The following is a list of administrative accounts in the environment that may have access to such applications."));

            AddEmptyPara(doc);

            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ComplianceHelper.AdministratorReviewTableReportModernization(doc, s3dbData, Survey.Model.Survey.InFormModule.GDPR);
            }
            else
            {
                ComplianceHelper.AdministratorReviewTable(doc, s3dbData, Survey.Model.Survey.InFormModule.GDPR);
            }


            // A workgroup additionally gets a table of local accounts whose Groups value equals
            // exactly "Administrators", with the header row built from cells.
            if (surveyHelper.isWorkGroup)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                List<LocalAccount> computerUsers = s3dbData.GetLocalAccounts().FindAll(x => x.Groups == "Administrators").ToList();
                Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Three widths, 25, 25 and 50, adding up to 100, for username, IP address and last
                // logon. They are passed to each header cell and each data cell.
                int[] cwps = { 25, 25, 50 };

                Cell c1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S249", "Username"), HorizontalAlignmentType.Left, true, widthPer: cwps[0], textalighment: "center");
                Cell c2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S234", "IP Address"), HorizontalAlignmentType.Left, true, widthPer: cwps[1], textalighment: "center");
                Cell c3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(category, "S229", "Last Logon"), HorizontalAlignmentType.Left, true, widthPer: cwps[2], textalighment: "center");
                Row r = new Row();
                r.Add(c1);
                r.Add(c2);
                r.Add(c3);

                OfficeWordAPIUtil.AddHeaderRowToTable(table, r);

                // With no matching local administrators, the text size is applied before the
                // no-entries row is added, and the table is still written.
                if (computerUsers.Count == 0)
                {
                    OfficeWordAPIUtil.TableTextSize(table);
                    ReportModernUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
                    doc.Body.Add(table);
                }
                else
                {
                    foreach (LocalAccount user in computerUsers)
                    {
                        // Names are shown as "computer/account", for example "PC01/admin". This is
                        // the same format the orphan-computer table in 13.1 uses to match survey
                        // names.
                        string userName = user.ComputerName + "/" + user.Name;
                        // Last logon is written with the value's default ToString, not through
                        // _reportStyle.GetDateFormatted, so its format can differ from the other
                        // tables in this chapter.
                        string lastLogon = user.LastLogon.ToString();
                        string compIP = s3dbData.GetV4IpFromComputer(user.ComputerName);

                        Cell userName_cell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(userName, HorizontalAlignmentType.Left), widthPer: cwps[0]);
                        Cell IP_cell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(compIP, HorizontalAlignmentType.Left), widthPer: cwps[1]);
                        Cell TS_cell = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(lastLogon, HorizontalAlignmentType.Left), widthPer: cwps[2]);

                        Row table_row = new Row();
                        table_row.Add(userName_cell);
                        table_row.Add(IP_cell);
                        table_row.Add(TS_cell);
                        ReportModernUtil.AddRowToTableReportModernization(table, table_row, 1);
                    }
                    
                    doc.Body.Add(table);
                }
            }
            #endregion

            // The page break ends the chapter, so whatever the caller appends next starts on a new
            // page.
            OfficeWordAPIUtil.AddPageBreak(doc);

        }
    }
}
