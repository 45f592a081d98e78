/*
 * Writes the user-access-management chapter of a GDPR evidence report into a Word document, one
 * subsection after another: unauthorised users, terminated users, inactive users, security groups,
 * generic accounts, password and lockout policy, and administrator accounts. Survey-derived lists
 * and compensating-control entries come from the survey helper. Domains, users, local accounts and
 * computers come from the assessment data. Policy consistency and policy rows come from the
 * security data. Findings are written in red. A finding covered by a resolved compensating-control
 * entry is written in the "ccw" colour with a superscript asterisk instead, and its subsection
 * then gets a Compensating Control list and a footnote. Everything is appended to doc.Body in call
 * order, so the order of statements is the order of the document, and the chapter ends with a page
 * break.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using NetworkAssessment.Survey.Builders.GDPR;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.GDPR.Util;
using Independentsoft.Office.Word;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.GDPR
{
    public partial class GDPREvidenceOfCompliance
    {
        /// <summary>
        /// The parameters are each read in only some subsections: securityData only in the password
        /// subsection, surveys only for the survey topic lookup in the generic-accounts subsection,
        /// and savedServices only by Issue.HasIssue. Exceptions raised outside the three try blocks
        /// are not caught here and propagate to the caller. Any content already appended to doc
        /// stays in place when that happens.
        /// </summary>
        public static void UserAccess(Independentsoft.Office.Word.WordDocument doc, GDPRSurveyHelper surveyHelper, NetworkAssessment.SQLite.Data.AssessmentData s3dbData, SecurityAssessment securityData, List<NetworkAssessment.Survey.Model.Survey> surveys, string[] savedServices)
        {
            // Each subsection gets a bookmark added just before its heading: UserAccessManagement,
            // TerminatedUsers, InactiveUsers, SecurityGroups, GenericAccounts, PasswordManagement
            // and UtilityPrograms. Renaming a bookmark changes the anchor name written into the
            // document.
            OfficeWordAPIUtil.AddBookmark("UserAccessManagement", doc);
            // The chapter and subsection numbers ("13 - ", "13.1 - " and so on) are concatenated
            // outside the _getstring call. The numbering therefore stays the same whatever text
            // the lookup returns.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "13 - " + IL8NHelper._getstring(category, "S99", "USER ACCESS MANAGEMENT"), "Heading 1");
            List<string> titleText = new List<string> { IL8NHelper._getstring(category, "S100", "ISO 27001 (9.2.5):  Review of user access rights") };
            doc.Body.Add(CreateBorderParagraph(titleText));

            // The lead-in sentence is split into three runs so that only the middle run, the
            // worksheet name, gets underlined. The runs must be added in the same order as the
            // sentence reads.
            Independentsoft.Office.Word.Paragraph preSection1 = new Independentsoft.Office.Word.Paragraph();
            Independentsoft.Office.Word.Run runBeforeSection1 = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S101", "As part of our assessment process, a thorough review of user access rights was performed. The results can be found in the "));
            Independentsoft.Office.Word.Run runBeforeSectionUnderline = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S10100", "User Access Review"));
            UnderlineOn(runBeforeSectionUnderline);
            Independentsoft.Office.Word.Run runAfterSectionUnderline = new Independentsoft.Office.Word.Run(IL8NHelper._getstring(category, "S101000", " worksheet."));
            preSection1.Add(runBeforeSection1);
            preSection1.Add(runBeforeSectionUnderline);
            preSection1.Add(runAfterSectionUnderline);
            doc.Body.Add(preSection1);

            //GDPR CCW
            Independentsoft.Office.Word.Run CCW = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
            // This single bold superscript " *" Run instance is passed to every Add call that
            // marks an entry in the unauthorised-user paragraph, the terminated-user paragraph and
            // rows, and the never-expiring-password list. The generic-accounts and inactive-user
            // parts build their own asterisk runs instead.
            CCW.VerticalAlignment = VerticalAlignment.Superscript;

            //UNAUTHORISED USERS
            List<UserAccess> unauthorized = surveyHelper.UserReview_Unauthorized_User();
            // Each GDPR_Issue call takes surveyHelper.Compensating and a fixed upper-case issue
            // title. The returned list and the flag from GDPR_Resovled then drive both the
            // asterisk marking and the Compensating Control block for that subsection.
            List<CCWResolved> pageCCW_Unauthorized = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "UNAUTHORISED USER");
            bool unauthCCW = GDPRCCWHelper.GDPR_Resovled(pageCCW_Unauthorized);
            // The warning is written only when the list holds more than one entry. With zero or
            // one entry, nothing is written here. Because the compensating-control block for this
            // issue is nested inside this branch, it is skipped too, even when unauthCCW is true.
            if (unauthorized.Count > 1)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Independentsoft.Office.Word.Paragraph section1 = new Independentsoft.Office.Word.Paragraph();
                // All four runs are bold and red. run2 and run4 carry their own leading spaces, so
                // the sentence reads correctly when the runs are concatenated.
                Independentsoft.Office.Word.Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S351", "Some user accounts were enabled that are marked as unauthorised."), true, false, false, "red");
                Independentsoft.Office.Word.Run run2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S341", " See "), true, false, false, "red");
                Independentsoft.Office.Word.Run run3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S349", "Risk Treatment Plan"), true, false, true, "red");
                Independentsoft.Office.Word.Run run4 = OfficeWordAPIUtil.CreateRunColor(" " + IL8NHelper._getstring(category, "S352", "for the list of unauthorised users."), true, false, false, "red");
                section1.Add(run1);
                section1.Add(run2);
                section1.Add(run3);
                section1.Add(run4);
                // With the flag set, the paragraph gets the asterisk and is recoloured. It is then
                // followed by a Compensating Control heading, one line per resolved entry and a
                // footnote. Without the flag, only the red paragraph is added.
                if (unauthCCW)
                {
                    section1.Add(CCW);
                    OfficeWordAPIUtil.SetParagraphTextColor(section1, "ccw");
                    doc.Body.Add(section1);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    //CCW
                    foreach (CCWResolved ccw in pageCCW_Unauthorized)
                    {
                        // Entries whose resolved flag is false are left out of the listing, even
                        // though they are in pageCCW_Unauthorized.
                        if (ccw.resolved)
                        {
                            // Each resolved entry becomes one paragraph reading "issueText:
                            // mitigation", with the issue text bold. Both runs are set to black
                            // explicitly. The same pattern is repeated in every
                            // compensating-control block further down.
                            Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                            Run r1 = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                            r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run r2 = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            p.Add(r1);
                            p.Add(r2);
                            doc.Body.Add(p);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // The footnote label names this subsection's issue. Every CCWFootNote call in
                    // this method passes 1 as its first argument.
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S427", "Unauthorised User")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else doc.Body.Add(section1);
                    
            }

            // Blank paragraphs separate the subsections: two here, and three before the
            // utility-programs subsection.
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("TerminatedUsers", doc);
            AddLightBlueTitle(doc, "13.1 - " + IL8NHelper._getstring(category, "S103", "TERMINATED USERS"));// TERMINATED USERS
            List<string> titleText2 = new List<string> { IL8NHelper._getstring(category, "S102", "ISO 27001 (9.2.6):  Removal or adjustment of access rights") };
            doc.Body.Add(CreateBorderParagraph(titleText2));

            // FormerUsers receives the texts that _getstring returns for keys S211 and S212, not
            // fixed English words. The selection therefore works on whatever those lookups
            // produce.
            List<string> accountType = new List<string>();
            accountType.Add(IL8NHelper._getstring(category, "S211", "Former User"));
            accountType.Add(IL8NHelper._getstring(category, "S212", "Former Third Party"));
            // formerUsers is one list shared by every domain table and by the No Domain table
            // below. Rows are later chosen from it by name matching.
            List<UserAccess> formerUsers = surveyHelper.FormerUsers(accountType);

            Independentsoft.Office.Word.Paragraph section2 = new Independentsoft.Office.Word.Paragraph();

            // TnCCW holds the Account Type label. It is not read in this subsection, but it is
            // passed to GDPRGetStringListFromTopic in the generic-accounts subsection.
            List<string> TnCCW = new List<string> { IL8NHelper._getstring(category, "S210", "Account Type") };
            Independentsoft.Office.Word.Run run5 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S104", "The following table lists users identified as Former User or Former Third Party during the "), true, false, false, "red");
            Independentsoft.Office.Word.Run run6 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S364", "User Access Review"), true, false, true, "red");
            Independentsoft.Office.Word.Run run7 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S365", " with enabled accounts."), true, false, false, "red");
            section2.Add(run5);
            section2.Add(run6);
            section2.Add(run7);

            // The terminated-user tables, the No Domain table and the compensating-control block
            // after them all reuse this list and its flag TnC.
            List<CCWResolved> TnC_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "POTENTIAL TERMINATED USERS");
            bool TnC = GDPRCCWHelper.GDPR_Resovled(TnC_CCW);
            // With TnC set, the lead-in is written in the ccw colour with the asterisk, even when
            // formerUsers is empty. Otherwise it is written in red, and only when at least one
            // former user exists. When neither holds, the subsection has no lead-in sentence.
            if (TnC)
            {
                    AddEmptyPara(doc);
                    section2.Add(CCW);
                    OfficeWordAPIUtil.SetParagraphTextColor(section2, "ccw");
                    doc.Body.Add(section2);
            }
            else if (formerUsers.Count > 0)
            {
                AddEmptyPara(doc);
                OfficeWordAPIUtil.SetParagraphTextColor(section2, "red");
                doc.Body.Add(section2);
            }
                

            OfficeWordAPIUtil.AddEmptyPara(doc);

            //BODY
            foreach (SqlDomain dom in s3dbData.domains)
            {
                // Domains and workgroups get the same table. Only the heading label differs.
                if (!dom.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + dom.Name, "Heading 4");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + dom.Name, "Heading 4");
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
                // The seven widths add up to 100 (16+14+16+14+14+16+10). Their order must match
                // index 0 to 6 of both the header array and the row arrays.
                int[] widths = { 16, 14, 16, 14, 14, 16, 10 };
                Independentsoft.Office.Word.Paragraph[] paras = new Independentsoft.Office.Word.Paragraph[7];
                paras[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S215", "User Name"), HorizontalAlignmentType.Left, true);
                paras[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S227", "Display Name"), HorizontalAlignmentType.Left, true);
                paras[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S226", "Is Privileged (Administrator) Account"), HorizontalAlignmentType.Center, true);
                paras[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S229", "Last Login"), HorizontalAlignmentType.Center, true);
                paras[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S210", "Account Type"), HorizontalAlignmentType.Center, true);
                paras[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S213", "Authorised"), HorizontalAlignmentType.Center, true);
                paras[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S367", "Enabled"), HorizontalAlignmentType.Center, true);
                OfficeWordAPIUtil.CreateHeaderRow(paras, widths, "center", table);

                // Because formerUsers is shared, an empty list puts the same placeholder rows into
                // the table of every domain.
                if (formerUsers == null || formerUsers.Count == 0)
                {
                    OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
                    OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(table, OfficeWordAPIUtil.DefaultTableFontSize, IL8NHelper._getstring(category, "S339", "No Former User or Former Third Party with enabled accounts."));
                    OfficeWordAPIUtil.TableTextSize(table, OfficeWordAPIUtil.DefaultTableFontSize);
                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    foreach (UserAccess user in formerUsers)
                    {
                        // Each former user is looked up in this domain by user name, ignoring
                        // case. A user found in two domains appears in both tables. A user found
                        // in none appears in no domain table.
                        global::NetworkAssessment.User tbluser = s3dbData.GetUserByDomainAndUserNameIgnoreCase(dom.id, user.UserName);
                        if (tbluser != null)
                        {
                            Independentsoft.Office.Word.Paragraph[] attrs = new Independentsoft.Office.Word.Paragraph[7];
                            attrs[0] = OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Left);
                            attrs[1] = OfficeWordAPIUtil.CreateParagraph(user.DisplayName, HorizontalAlignmentType.Left);
                            attrs[2] = OfficeWordAPIUtil.CreateParagraph(user.IsPrivileged, HorizontalAlignmentType.Center);
                            attrs[3] = OfficeWordAPIUtil.CreateParagraph(_reportStyle.GetDateFormatted(user.LastLogin), HorizontalAlignmentType.Center);
                            attrs[4] = OfficeWordAPIUtil.CreateParagraph(user.AccountType, HorizontalAlignmentType.Center);
                            attrs[5] = OfficeWordAPIUtil.CreateParagraph(user.Authorised, HorizontalAlignmentType.Center);
                            // The Enabled column comes from the directory record, not from the
                            // survey. Exactly "disabled" gives "No" with the colour argument " ".
                            // Any other value gives "Yes" in red. The comparison is ordinal and
                            // case-sensitive, so "Disabled" also shows a red "Yes".
                            attrs[6] = OfficeWordAPIUtil.CreateParagraph(tbluser.Enabled == "disabled" ? IL8NHelper._getstring(category, "S338", "No") : IL8NHelper._getstring(category, "S207", "Yes"), HorizontalAlignmentType.Center, true, false, false, tbluser.Enabled == "disabled" ? " " : "red");

                            // A row is marked only when TnC is set and some resolved entry has
                            // issueText exactly equal to the user name. For example, an entry
                            // "kiosk01" marks user "kiosk01" but not "Kiosk01".
                            if (TnC && TnC_CCW.Any(x => x.issueText == user.UserName && x.resolved))
                            {
                                // The first cell is rebuilt so the asterisk follows the name. The
                                // other six cells keep their text and are only recoloured.
                                Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(user.UserName, HorizontalAlignmentType.Left);
                                p.Add(CCW);
                                OfficeWordAPIUtil.SetParagraphTextColor(p, "ccw");
                                attrs[0] = p;
                                OfficeWordAPIUtil.SetParagraphTextColor(attrs[1], "ccw");
                                OfficeWordAPIUtil.SetParagraphTextColor(attrs[2], "ccw");
                                OfficeWordAPIUtil.SetParagraphTextColor(attrs[3], "ccw");
                                OfficeWordAPIUtil.SetParagraphTextColor(attrs[4], "ccw");
                                OfficeWordAPIUtil.SetParagraphTextColor(attrs[5], "ccw");
                                OfficeWordAPIUtil.SetParagraphTextColor(attrs[6], "ccw");

                            }
                            OfficeWordAPIUtil.CreateRow(attrs, widths, table, "", 1);
                        }
                    }

                    OfficeWordAPIUtil.TableTextSize(table, OfficeWordAPIUtil.DefaultTableFontSize);
                    // After the loop, a single element in the table means only the header row went
                    // in. This happens when none of the former users matched this domain, and a
                    // no-entries row is added in that case.
                    if (table.Content.Count == 1)
                    {
                        OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
                    }
                    doc.Body.Add(table);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            // Anything thrown while building the No Domain table is logged and the method carries
            // on with the next subsection. A heading or blank paragraph already appended stays in
            // the document even if the table never gets added.
            try
            {
                //if we die make this simple loosing the chance for the doc to finish
                SortedDictionary<string, int> computerList = s3dbData.GetSortedComputers("domainId == -1");
                if (computerList.Count > 0)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "No Domain", "Heading 4");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
                    int[] widths = { 16, 14, 16, 14, 14, 16, 10 };
                    Independentsoft.Office.Word.Paragraph[] paras = new Independentsoft.Office.Word.Paragraph[7];
                    paras[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S215", "User Name"), HorizontalAlignmentType.Left, true);
                    paras[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S227", "Display Name"), HorizontalAlignmentType.Left, true);
                    paras[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S226", "Is Privileged (Administrator) Account"), HorizontalAlignmentType.Center, true);
                    paras[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S229", "Last Login"), HorizontalAlignmentType.Center, true);
                    paras[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S210", "Account Type"), HorizontalAlignmentType.Center, true);
                    paras[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S213", "Authorised"), HorizontalAlignmentType.Center, true);
                    paras[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S367", "Enabled"), HorizontalAlignmentType.Center, true);
                    OfficeWordAPIUtil.CreateHeaderRow(paras, widths, "center", table);

                    List<LocalAccount> accountsWithNoDomain = s3dbData.GetLocalAccountsForDomainWithComputers(-1);

                    // Local accounts are reduced to one per Name, keeping the first occurrence.
                    // For example, "admin" on two computers leaves only the first LocalAccount.
                    // That account's Disabled flag is then used for every computer's row with that
                    // name.
                    List<LocalAccount> users = new List<LocalAccount>();
                    foreach (var user in accountsWithNoDomain)
                    {
                        if (!users.Any(x => x.Name == user.Name))
                            users.Add(user);
                    }

                    // Every computer is paired with every unique name to form "computer/name", for
                    // example "PC01/admin". This is compared exactly against the UserName of each
                    // former user. Rows are ordered by computer, then by name.
                    foreach (var computer in computerList)
                    {
                        foreach(var user in users)
                        {
                            var attr = formerUsers.Where(x => x.UserName == computer.Key + "/" + user.Name).ToList();
                            if (attr.Count > 0)
                            {
                                foreach (var account in attr)
                                {
                                    Independentsoft.Office.Word.Paragraph[] attrs = new Independentsoft.Office.Word.Paragraph[7];
                                    attrs[0] = OfficeWordAPIUtil.CreateParagraph(account.UserName, HorizontalAlignmentType.Left);
                                    attrs[1] = OfficeWordAPIUtil.CreateParagraph(account.DisplayName, HorizontalAlignmentType.Center);
                                    attrs[2] = OfficeWordAPIUtil.CreateParagraph(account.IsPrivileged, HorizontalAlignmentType.Center);
                                    attrs[3] = OfficeWordAPIUtil.CreateParagraph(_reportStyle.GetDateFormatted(account.LastLogin), HorizontalAlignmentType.Center);
                                    attrs[4] = OfficeWordAPIUtil.CreateParagraph(account.AccountType, HorizontalAlignmentType.Center);
                                    attrs[5] = OfficeWordAPIUtil.CreateParagraph(account.Authorised, HorizontalAlignmentType.Center);
                                    // Enabled reads "No" only when Disabled is true; otherwise it
                                    // reads "Yes" in red. Unlike the domain table, this cell is
                                    // not bold.
                                    attrs[6] = OfficeWordAPIUtil.CreateParagraph(user.Disabled == true ? IL8NHelper._getstring(category, "S338", "No") : IL8NHelper._getstring(category, "S207", "Yes"), HorizontalAlignmentType.Center, false, false, false, user.Disabled == true ? " " : "red");

                                    // The marking test matches the full "computer/name" user name
                                    // against the issue text of resolved entries. This is the same
                                    // rule as in the domain table.
                                    if (TnC && TnC_CCW.Any(x => x.issueText == account.UserName && x.resolved))
                                    {
                                        Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(account.UserName, HorizontalAlignmentType.Left);
                                        p.Add(CCW);
                                        OfficeWordAPIUtil.SetParagraphTextColor(p, "ccw");
                                        attrs[0] = p;
                                        OfficeWordAPIUtil.SetParagraphTextColor(attrs[1], "ccw");
                                        OfficeWordAPIUtil.SetParagraphTextColor(attrs[2], "ccw");
                                        OfficeWordAPIUtil.SetParagraphTextColor(attrs[3], "ccw");
                                        OfficeWordAPIUtil.SetParagraphTextColor(attrs[4], "ccw");
                                        OfficeWordAPIUtil.SetParagraphTextColor(attrs[5], "ccw");
                                        OfficeWordAPIUtil.SetParagraphTextColor(attrs[6], "ccw");

                                    }
                                    OfficeWordAPIUtil.CreateRow(attrs, widths, table, "", 1);
                                }
                            }
                        }
                    }

                    // This table gets font size 18 through SetTableFontSize, where the domain
                    // tables use TableTextSize with DefaultTableFontSize.
                    OfficeWordAPIUtil.SetTableFontSize(table, 18);
                    if (table.Content.Count == 1)
                    {
                        OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
                    }
                    doc.Body.Add(table);
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error adding section: " + ex);
            }

            AddEmptyPara(doc);

            // The terminated-user compensating block comes after both the domain tables and the No
            // Domain table, so one block covers all of them.
            if (TnC)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                //CCW
                foreach (CCWResolved ccw in TnC_CCW)
                {
                    if (ccw.resolved)
                    {
                        Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                        Run r1 = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                        r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run r2 = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                        r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        p.Add(r1);
                        p.Add(r2);
                        doc.Body.Add(p);
                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S428", "Potential Terminated Users")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("InactiveUsers", doc);
            // The inactive-users subsection reuses titleText2, so it shows the same ISO 27001
            // 9.2.6 box as the terminated-users subsection.
            AddLightBlueTitle(doc, "13.2 - " + IL8NHelper._getstring(category, "S105", "INACTIVE USERS"));
            doc.Body.Add(CreateBorderParagraph(titleText2));

            // The InactiveUsers flag controls both the asterisk marking in the tables below and
            // the compensating block after them.
            List<CCWResolved> InactiveUsers_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "POTENTIAL FORMER EMPLOYEE AND FORMER THIRD PARTIES WITH ENABLED ACCOUNTS");
            bool InactiveUsers = GDPRCCWHelper.GDPR_Resovled(InactiveUsers_CCW);
            // NonTerminatedUsers is fetched once. It is then split per domain by an exact,
            // case-sensitive DomainName comparison.
            List<UserAccess> inactiveUsers = surveyHelper.NonTerminatedUsers();
            foreach (SqlDomain dom in s3dbData.domains)
            {
                // The domain or workgroup heading is written for every domain, whether or not it
                // has inactive accounts.
                AddEmptyPara(doc);
                if (!dom.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + dom.Name, "Heading 4");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + dom.Name, "Heading 4");
                }
                AddEmptyPara(doc);

                // The six header widths add up to 100 (18+16+18+16+16+18). The data cells below
                // pass their own widths to CreateCell instead.
                int[] widths = { 18, 16, 18, 16, 16, 18 };
                Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
                Independentsoft.Office.Word.Paragraph[] attr = new Independentsoft.Office.Word.Paragraph[6];
                attr[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S215", "User Name"), HorizontalAlignmentType.Left, true);
                attr[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S227", "Display Name"), HorizontalAlignmentType.Left, true);
                attr[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S226", "Privileged (Administrator) Account"), HorizontalAlignmentType.Left, true);
                attr[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S229", "Last Login"), HorizontalAlignmentType.Left, true);
                attr[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S210", "Account Type"), HorizontalAlignmentType.Left, true);
                attr[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S395", "Is this Account Authorised?"), HorizontalAlignmentType.Left, true);
                OfficeWordAPIUtil.CreateHeaderRow(attr, widths, "center", table);
                List<UserAccess> accounts = inactiveUsers.Where(x => x.DomainName == dom.Name).ToList();
                if (accounts.Count > 0)
                {
                    foreach (var account in accounts)
                    {
                        // Rows here are assembled cell by cell and added with AddRowToTable,
                        // instead of going through CreateRow as in the earlier tables.
                        Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                        Independentsoft.Office.Word.Tables.Cell cell1 = new Independentsoft.Office.Word.Tables.Cell();
                        bool withinLastMonth = false;
                        bool inPCCW = false;

                        // An account is marked when the first line of a resolved entry's issueText
                        // equals "Name: " followed by its display name. The text is split on
                        // Environment.NewLine. For example, "Name: Front Desk" followed by further
                        // lines matches DisplayName "Front Desk". Matching is by display name, so
                        // every account sharing that display name is marked.
                        if (InactiveUsers)
                        {
                            foreach (var ccw in InactiveUsers_CCW)
                            {
                                if (ccw.resolved)
                                {
                                    var line1 = ccw.issueText.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None);
                                    var x = line1.Length == 0 ? false : line1[0].Equals("Name: " + account.DisplayName);
                                    if (x)
                                    {
                                        inPCCW = true;
                                        break;
                                    }


                                }


                            }
                        }

                        if (inPCCW)
                        {
                            // A marked cell holds the user name followed by a superscript
                            // asterisk, both in the ccw colour. An unmarked cell comes from
                            // CreateCell with width 16.
                            Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                            Run r1 = new Run(" *");
                            r1.Color= new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            r1.VerticalAlignment = VerticalAlignment.Superscript;
                            Run r2 = new Run(account.UserName);
                            r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            p.Add(r2);
                            p.Add(r1);
                            cell1.Add(p);
                        }
                        else
                        {
                            cell1 = OfficeWordAPIUtil.CreateCell(account.UserName, HorizontalAlignmentType.Left, false, false, false, 16);
                        }

                        Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(account.DisplayName, HorizontalAlignmentType.Center, false, false, false, 14);
                        Independentsoft.Office.Word.Tables.Cell cell3 = OfficeWordAPIUtil.CreateCell(account.IsPrivileged, HorizontalAlignmentType.Center, false, false, false, 16);
                        Independentsoft.Office.Word.Tables.Cell cell4 = null;
                        // The date is parsed only when LastLogin is neither the never-date string
                        // nor empty. In those two cases the raw text goes into the cell unchanged,
                        // without any colour.
                        if (!Utility.IsNeverDateString(account.LastLogin) && account.LastLogin != "")
                        {
                            DateTime d1 = DateTime.MinValue;
                            // The value is parsed as en-US first, then with the current culture.
                            // If both attempts fail, DateTime.TryParse leaves d1 at
                            // DateTime.MinValue.
                            if (!DateTime.TryParse(account.LastLogin, System.Globalization.CultureInfo.GetCultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out d1))
                            {
                                DateTime.TryParse(account.LastLogin, out d1);
                            }
                            DateTime d2 = DateTime.MinValue;
                            // runDate is turned into text with ToString(), which uses the current
                            // culture, and is then parsed back the same way as LastLogin. If both
                            // attempts fail, d2 stays at DateTime.MinValue.
                            string source = s3dbData.runDate.ToString();
                            if (!DateTime.TryParse(source, System.Globalization.CultureInfo.GetCultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out d2))
                            {
                                DateTime.TryParse(source, out d2);
                            }
                            // Example: a login 10 days before the run date plus 30 days falls 20
                            // days after it, so the result is true. A login 45 days before falls
                            // 15 days short, so the result is false. An unparsed login left at
                            // MinValue gives false against any real run date.
                            withinLastMonth = d1.AddDays(30) > d2;
                            // A login within 30 days of the run gets the colour argument " ". An
                            // older login is shown in red.
                            cell4 = OfficeWordAPIUtil.CreateCell(Utility.IsNeverDateString(account.LastLogin) == false ? _reportStyle.GetDateFormatted(account.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Center, false, false, false, 14, "", withinLastMonth == true ? " " : "red");
                        }
                        else
                        {
                            cell4 = OfficeWordAPIUtil.CreateCell(account.LastLogin, HorizontalAlignmentType.Center, false, false, false, 14);
                        }
                        
                        Independentsoft.Office.Word.Tables.Cell cell5 = OfficeWordAPIUtil.CreateCell(account.AccountType, HorizontalAlignmentType.Center, false, false, false, 14);
                        Independentsoft.Office.Word.Tables.Cell cell6 = OfficeWordAPIUtil.CreateCell(account.Authorised, HorizontalAlignmentType.Center, false, false, false, 16);
                        row.Add(cell1);
                        row.Add(cell2);
                        row.Add(cell3);
                        row.Add(cell4);
                        row.Add(cell5);
                        row.Add(cell6);
                        OfficeWordAPIUtil.AddRowToTable(table, row, 1);
                    }
                    OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
                    OfficeWordAPIUtil.TableTextSize(table);
                    // Although the table is built first, the document gets the red heading, then
                    // the explanatory sentence, and only then the table.
                    Independentsoft.Office.Word.Paragraph para1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S464", "Potential Former Employee or Former Third Party with Enabled Accounts"), HorizontalAlignmentType.Left, true, false, true, "red");
                    doc.Body.Add(para1);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    Independentsoft.Office.Word.Paragraph preSection1x = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "red");
                    Independentsoft.Office.Word.Run runBeforeSection1x = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S465", "The following employee or third party users accounts were found to not have user activity in the past 30 days and could be an indication of an account that should be disabled. Compensating controls for these accounts can be found in the "), true, false, false, "red");
                    Independentsoft.Office.Word.Run runBeforeSectionUnderlinex = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S466", "Compensating Controls Worksheet"), false, false, true, "red");
                    Independentsoft.Office.Word.Run runAfterSectionUnderlinex = OfficeWordAPIUtil.CreateRunColor(".", true, false, false, "red");

                    preSection1x.Add(runBeforeSection1x);
                    preSection1x.Add(runBeforeSectionUnderlinex);
                    preSection1x.Add(runAfterSectionUnderlinex);

                    doc.Body.Add(preSection1x);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(table);
                    AddEmptyPara(doc);
                }
                else
                {
                    // A domain without inactive accounts gets this black sentence under its
                    // heading, and no table.
                    Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S106", "No inactive users found."), HorizontalAlignmentType.Left, false, false, false, "black");
                    doc.Body.Add(p);
                }
            }

            try
            {
                // The No Domain block runs only when the assessment has no domains at all. It
                // selects accounts whose DomainName is exactly the literal "No Domain".
                if (s3dbData.domains.Count == 0)
                {
                    List<UserAccess> accounts = inactiveUsers.Where(x => x.DomainName == "No Domain").ToList();
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "No Domain", "Heading 4");
                    AddEmptyPara(doc);

                    // The table and rows below follow the per-domain inactive-user table step for
                    // step. This includes the display-name matching against resolved entries and
                    // the 30-day colouring of Last Login.
                    if (accounts.Count > 0)
                    {
                        int[] widths = { 18, 16, 18, 16, 16, 18 };
                        Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
                        Independentsoft.Office.Word.Paragraph[] attr = new Independentsoft.Office.Word.Paragraph[6];
                        attr[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S215", "User Name"), HorizontalAlignmentType.Left, true);
                        attr[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S227", "Display Name"), HorizontalAlignmentType.Left, true);
                        attr[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S226", "Privileged (Administrator) Account"), HorizontalAlignmentType.Left, true);
                        attr[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S229", "Last Login"), HorizontalAlignmentType.Left, true);
                        attr[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S210", "Account Type"), HorizontalAlignmentType.Left, true);
                        attr[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S395", "Is this Account Authorised?"), HorizontalAlignmentType.Left, true);
                        OfficeWordAPIUtil.CreateHeaderRow(attr, widths, "center", table);
                        foreach (var account in accounts)
                        {
                            Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                            Independentsoft.Office.Word.Tables.Cell cell1 = new Independentsoft.Office.Word.Tables.Cell();
                            bool withinLastMonth = false;
                            bool inPCCW = false;

                            if (InactiveUsers)
                            {
                                foreach (var ccw in InactiveUsers_CCW)
                                {
                                    if (ccw.resolved)
                                    {
                                        // The match rule is the same as in the domain loop: the
                                        // first line of the issue text must equal "Name: " plus
                                        // the display name, and the loop stops at the first match.
                                        var line1 = ccw.issueText.Split(new[] { System.Environment.NewLine }, StringSplitOptions.None);
                                        var x = line1.Length == 0 ? false : line1[0].Equals("Name: " + account.DisplayName);
                                        if (x)
                                        {
                                            inPCCW = true;
                                            break;
                                        }


                                    }


                                }
                            }
                            if (inPCCW)
                            {
                                Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                                Run r1 = new Run(" *");
                                r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                                r1.VerticalAlignment = VerticalAlignment.Superscript;
                                Run r2 = new Run(account.UserName);
                                r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                                p.Add(r2);
                                p.Add(r1);
                                cell1.Add(p);
                            }
                            else
                            {
                                cell1 = OfficeWordAPIUtil.CreateCell(account.UserName, HorizontalAlignmentType.Left, false, false, false, 16);
                            }
                            Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(account.DisplayName, HorizontalAlignmentType.Left, false, false, false, 14);
                            Independentsoft.Office.Word.Tables.Cell cell3 = OfficeWordAPIUtil.CreateCell(account.IsPrivileged, HorizontalAlignmentType.Left, false, false, false, 16);
                            Independentsoft.Office.Word.Tables.Cell cell4 = null;
                            if (!Utility.IsNeverDateString(account.LastLogin) && account.LastLogin != "")
                            {
                                DateTime d1 = DateTime.MinValue;
                                if (!DateTime.TryParse(account.LastLogin, System.Globalization.CultureInfo.GetCultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out d1))
                                {
                                    DateTime.TryParse(account.LastLogin, out d1);
                                }
                                DateTime d2 = DateTime.MinValue;
                                string source = s3dbData.runDate.ToString();
                                if (!DateTime.TryParse(source, System.Globalization.CultureInfo.GetCultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out d2))
                                {
                                    DateTime.TryParse(source, out d2);
                                }
                                // The 30-day test is the same as in the domain table. MinValue
                                // from a failed parse makes the date red unless the run date also
                                // failed to parse.
                                withinLastMonth = d1.AddDays(30) > d2;
                                cell4 = OfficeWordAPIUtil.CreateCell(Utility.IsNeverDateString(account.LastLogin) == false ? _reportStyle.GetDateFormatted(account.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Center, false, false, false, 14, "", withinLastMonth == true ? " " : "red");
                            }
                            else
                            {
                                cell4 = OfficeWordAPIUtil.CreateCell(account.LastLogin, HorizontalAlignmentType.Center, false, false, false, 14);
                            }
                            Independentsoft.Office.Word.Tables.Cell cell5 = OfficeWordAPIUtil.CreateCell(account.AccountType, HorizontalAlignmentType.Left, false, false, false, 14);
                            Independentsoft.Office.Word.Tables.Cell cell6 = OfficeWordAPIUtil.CreateCell(account.Authorised, HorizontalAlignmentType.Left, false, false, false, 16);
                            row.Add(cell1);
                            row.Add(cell2);
                            row.Add(cell3);
                            row.Add(cell4);
                            row.Add(cell5);
                            row.Add(cell6);
                            OfficeWordAPIUtil.AddRowToTable(table, row, 1);
                        }
                        OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
                        OfficeWordAPIUtil.TableTextSize(table);
                        Independentsoft.Office.Word.Paragraph para1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S464", "Potential Former Employee or Former Third Party with Enabled Accounts"), HorizontalAlignmentType.Left, true, false, true, "red");
                        doc.Body.Add(para1);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        Independentsoft.Office.Word.Paragraph preSection1x = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "red");
                        Independentsoft.Office.Word.Run runBeforeSection1x = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S465", "The following employee or third party users accounts were found to not have user activity in the past 30 days and could be an indication of an account that should be disabled. Compensating controls for these accounts can be found in the "), true, false, false, "red");
                        Independentsoft.Office.Word.Run runBeforeSectionUnderlinex = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S466", "Compensating Controls Worksheet"), true, false, true, "red");
                        Independentsoft.Office.Word.Run runAfterSectionUnderlinex = OfficeWordAPIUtil.CreateRunColor(".", true, false, false, "red");

                        preSection1x.Add(runBeforeSection1x);
                        preSection1x.Add(runBeforeSectionUnderlinex);
                        preSection1x.Add(runAfterSectionUnderlinex);

                        doc.Body.Add(preSection1x);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(table);
                    }
                    else
                    {
                        Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S106", "No inactive users found."), HorizontalAlignmentType.Left, false, false, false, "black");
                        doc.Body.Add(p);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error adding section: " + ex);
            }

            // This compensating block follows all the inactive-user tables, including the No
            // Domain table. Its footnote label is passed as fixed text rather than through
            // _getstring.
            if (InactiveUsers)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                //CCW
                foreach (CCWResolved ccw in InactiveUsers_CCW)
                {
                    if (ccw.resolved)
                    {
                        Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                        Run r1 = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                        r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run r2 = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                        r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        p.Add(r1);
                        p.Add(r2);
                        doc.Body.Add(p);
                    }
                }
                doc.Body.Add(CCWFootNote(1, "Potential Former Employee and Former Third Parties with Enabled Accounts"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("SecurityGroups", doc);
            AddLightBlueTitle(doc, "13.3 - " + IL8NHelper._getstring(category, "S112", "SECURITY GROUPS"));// SECURITY GROUPS
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S113", "As part of the assessment, security groups are reviewed to ensure users have appropriate permissions in accordance with their job roles."));
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S114", "This section contains a listing of all security groups from Active Directory with detailed information on group membership by user account."));

            //BODY
            foreach (SqlDomain dom in s3dbData.domains)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                if (!dom.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + dom.Name, "Heading 4");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + dom.Name, "Heading 4");
                }
                // doc is passed by ref, so the helper can replace the variable itself. Every later
                // line writes to whatever doc holds after this call returns.
                ComplianceHelper.AddSecurityGroupsTable(ref doc, s3dbData, dom, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR);
            }

            //WORKGROUPS
            if (surveyHelper.isWorkGroup)
            { 
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddParaRedBold(doc, IL8NHelper._getstring(category, "S397", "Work groups don't have security groups"));
            }

            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("GenericAccounts", doc);
            AddLightBlueTitle(doc, "13.4 - " + IL8NHelper._getstring(category, "S115", "GENERIC ACCOUNTS"));
            List<string> titleText3 = new List<string> { IL8NHelper._getstring(category, "S399", "ISO 27001-2013 (9.4.1) – Information access restrictions") };
            doc.Body.Add(CreateBorderParagraph(titleText3));
            // gDetail and surveyHelper are both passed by ref to HasIssue. When it returns false,
            // this subsection consists only of its title and the ISO 9.4.1 box.
            GDPRIssueDetail gDetail = new GDPRIssueDetail() { IssueType = Issue.GDPRIssueDetailType.PotentialGenericAccounts };
            if (Issue.HasIssue(ref gDetail, ref surveyHelper, _reportStyle, savedServices, _baseline: false))
            {
                // The Service Account and User Name labels, together with TnCCW, are handed to
                // GDPRGetStringListFromTopic. The strings it returns act as an exclusion list of
                // user names.
                List<string> safeAccount1 = new List<string>();
                safeAccount1.Add(IL8NHelper._getstring(category, "S214", "Service Account"));
                List<string> safeAccount2 = new List<string>();
                safeAccount2.Add(IL8NHelper._getstring(category, "S215", "User Name"));
                Topic catTopic = null; //used for GDPR

                List<CCWResolved> GenericCCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "POTENTIAL GENERIC ACCOUNTS FOUND");
                bool generic = GDPRCCWHelper.GDPR_Resovled(GenericCCW);
                // The generic subsection builds its own bold superscript asterisk. It is attached
                // only to the introductory paragraph; the rows further down create their own.
                Run CCWG = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
                CCWG.VerticalAlignment = VerticalAlignment.Superscript;

                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S117", "Potential Generic Accounts found"), HorizontalAlignmentType.Left, false, false, true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                Independentsoft.Office.Word.Paragraph para1 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S118", "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the Data Processing Environment. If access is deemed inappropriate, further action should be taken to ensure the situation is remediated."), HorizontalAlignmentType.Left);
                // Without a resolved compensating entry, the paragraph is red. With one, it gets
                // the asterisk and the ccw colour.
                if (!generic)
                {
                    OfficeWordAPIUtil.SetParagraphTextColor(para1, "red");
                    doc.Body.Add(para1);
                    AddEmptyPara(doc);
                }
                else
                {
                    para1.Add(CCWG);
                    OfficeWordAPIUtil.SetParagraphTextColor(para1, "ccw");
                    doc.Body.Add(para1);
                    AddEmptyPara(doc);
                }

                List<User> users;

                foreach (SqlDomain dom in s3dbData.domains)
                {
                    //grab the domain users
                    users = new List<User>();
                    users = s3dbData.GetEnabledUsersForDomain(dom.id);

                    // The survey topic is looked up under the user access review worksheet title,
                    // with two keys built from the domain name. A null result leaves SurveyTopic
                    // empty, so no user is excluded before the generic test.
                    catTopic = GDPRSurveyHelper.GetSurveyCategoryTopic(GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET, "USER_ACCESS_" + dom.Name, "USER_ACCESS_TABLE_" + dom.name, surveys);

                    List<string> SurveyTopic = new List<string>();
                    if (catTopic != null)
                    {
                        SurveyTopic = NetworkAssessment.Reports.Util.SurveyResults.GDPRGetStringListFromTopic(catTopic, TnCCW, safeAccount1, safeAccount2);
                    }

                    List<User> ourUsers = new List<User>();

                    if (users.Count > 0)
                    {
                        foreach (User u in users)
                        {//make sure the username or userID is not in the list of accounts defined by the customer as "safe generic 
                            // A user is kept only if its exact, case-sensitive name is absent from
                            // SurveyTopic and IsGeneric accepts its user name, display name, first
                            // and last name together.
                            if (SurveyTopic.Contains(u.UserName))
                            {
                            }
                            else if (GDPRSurveyHelper.IsGeneric(u.UserName, u.DisplayName, u.FirstName, u.LastName))
                            {
                                ourUsers.Add(u);

                            }
                        }
                    }
                    // A heading and a table are written for each domain, whatever the number of
                    // users kept.
                    if (ourUsers != null)
                    {
                        if (dom.IsWorkgroup == false)
                        {
                            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + dom.Name, "Heading 4");
                        }
                        else
                        {
                            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + dom.Name, "Heading 4");
                        }
                        AddEmptyPara(doc);
                        // There are five equal columns of 20. For domain accounts, the Computer
                        // and IP Address cells are left empty.
                        int[] testwidths = { 20, 20, 20, 20, 20 };
                        Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
                        Independentsoft.Office.Word.Paragraph[] testpara = new Independentsoft.Office.Word.Paragraph[5];
                        testpara[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Generic Account"), HorizontalAlignmentType.Left, true);
                        testpara[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S231", "First Name"), HorizontalAlignmentType.Left, true);
                        testpara[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Last Name"), HorizontalAlignmentType.Left, true);
                        testpara[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S233", "Computer"), HorizontalAlignmentType.Left, true);
                        testpara[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S234", "IP Address"), HorizontalAlignmentType.Left, true);
                        OfficeWordAPIUtil.CreateHeaderRow(testpara, testwidths, "center", table);
                        foreach (User gUser in ourUsers)
                        {
                            // System users are skipped, and so are names ending in "$", the suffix
                            // used for Active Directory computer accounts.
                            if (NetworkDetectiveHelper.NdHelper.IsSystemUser(gUser.UserName, ""))
                            {
                            }

                            else if (gUser.UserName.EndsWith("$"))//lets not create false positives
                            {

                            }
                            else
                            {
                                Independentsoft.Office.Word.Paragraph[] testattrs = new Independentsoft.Office.Word.Paragraph[5];
                                if (generic && GenericCCW.Any(x => x.issueText == dom.Name + "\\" + gUser.UserName))
                                {
                                    Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                                    Run r1 = new Run(" *");
                                    r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                                    r1.VerticalAlignment = VerticalAlignment.Superscript;
                                    Run r2 = new Run(dom.Name + "\\" + gUser.UserName);
                                    r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                                    p.Add(r2);
                                    p.Add(r1);

                                    testattrs[0] = p;
                                }
                                else
                                {
                                    testattrs[0] = OfficeWordAPIUtil.CreateParagraph(dom.Name + "\\" + gUser.UserName, HorizontalAlignmentType.Left);
                                }
                                testattrs[1] = OfficeWordAPIUtil.CreateParagraph(gUser.FirstName, HorizontalAlignmentType.Left);
                                testattrs[2] = OfficeWordAPIUtil.CreateParagraph(gUser.LastName, HorizontalAlignmentType.Left);
                                testattrs[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
                                testattrs[4] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);

                                OfficeWordAPIUtil.CreateRow(testattrs, testwidths, table, "", 1);
                            }
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(table, OfficeWordAPIUtil.DefaultTableFontSize, IL8NHelper._getstring(category, "S116", "No generic accounts found."));
                        doc.Body.Add(table);
                    }
                }
                
                    try
                    {
                        List<string> NonUserList = new List<string>();//populate with remove accounts
                        NonUserList.Add("Service Account");
                        // The account types passed here select entries from the survey. Any local
                        // account whose Name equals one of their UserNames is skipped before the
                        // generic test.
                        List<UserAccess> formerUsers2 = surveyHelper.FormerUsers(NonUserList);
                        List<LocalAccount> accountsNoDomain = new List<LocalAccount>();
                        List<LocalAccount> localAccounts = s3dbData.GetLocalAccountsForDomainWithComputers(-1);
                        foreach (LocalAccount account in localAccounts)
                        {
                            // The exclusion is applied before IsGeneric, which receives the
                            // account name, full name, first name and last name.
                            if (formerUsers2.Any(x => x.UserName == account.Name))
                            {
                                continue;
                            }
                            else if (GDPRSurveyHelper.IsGeneric(account.Name, account.FullName, account.FirstName, account.LastName))
                            {
                                accountsNoDomain.Add(account);
                            }
                        }
                        // The No Domain heading and table appear only when at least one local
                        // account survives the filtering. Otherwise this part writes nothing.
                        if (accountsNoDomain != null && accountsNoDomain.Count > 0)
                        {
                            AddEmptyPara(doc);
                            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                            AddEmptyPara(doc);
                            int[] testwidths = { 20, 20, 20, 20, 20 };
                            Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
                            Independentsoft.Office.Word.Paragraph[] testpara = new Independentsoft.Office.Word.Paragraph[5];
                            testpara[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Generic Account"), HorizontalAlignmentType.Left, true);
                            testpara[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S231", "First Name"), HorizontalAlignmentType.Left, true);
                            testpara[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Last Name"), HorizontalAlignmentType.Left, true);
                            testpara[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S233", "Computer"), HorizontalAlignmentType.Left, true);
                            testpara[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S234", "IP Address"), HorizontalAlignmentType.Left, true);
                            OfficeWordAPIUtil.CreateHeaderRow(testpara, testwidths, "center", table);

                            foreach (LocalAccount local in accountsNoDomain)
                            {
                                Independentsoft.Office.Word.Paragraph[] testattrs = new Independentsoft.Office.Word.Paragraph[5];

                                // The marking key is "computer\name", for example "PC01\kiosk",
                                // while the first cell shows only the name. The computer goes in
                                // the fourth column and its IPv4 address in the fifth.
                                if (generic && GenericCCW.Any(x => x.issueText == local.ComputerName + "\\" + local.Name))
                                {
                                    Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "ccw");
                                    Run r1 = new Run(" *");
                                    r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                                    r1.VerticalAlignment = VerticalAlignment.Superscript;
                                    Run r2 = new Run(local.Name);
                                    r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                                    p.Add(r2);
                                    p.Add(r1);
                                    testattrs[0] = p;
                                }
                                else
                                    testattrs[0] = OfficeWordAPIUtil.CreateParagraph(local.Name, HorizontalAlignmentType.Left);
                                testattrs[1] = OfficeWordAPIUtil.CreateParagraph(local.FirstName, HorizontalAlignmentType.Left);
                                testattrs[2] = OfficeWordAPIUtil.CreateParagraph(local.LastName, HorizontalAlignmentType.Left);
                                testattrs[3] = OfficeWordAPIUtil.CreateParagraph(local.ComputerName, HorizontalAlignmentType.Left);
                                testattrs[4] = OfficeWordAPIUtil.CreateParagraph(s3dbData.GetV4IpFromComputer(local.ComputerName), HorizontalAlignmentType.Left);
                                OfficeWordAPIUtil.CreateRow(testattrs, testwidths, table, "", 1);
                            }

                            OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(table, OfficeWordAPIUtil.DefaultTableFontSize, IL8NHelper._getstring(category, "S116", "No generic accounts found."));
                            doc.Body.Add(table);
                        }
                    }
                    catch (Exception ex)
                    {
                        ReportLogger.Log("Error adding section: " + ex);
                    }
                
                // When the flag is set, this block prints every entry in GenericCCW as "issueText:
                // mitigation", then the footnote.
                if (generic)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    //CCW
                    foreach (CCWResolved ccw in GenericCCW)
                    {
                        Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                        Run r1 = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                        r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run r2 = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                        r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        p.Add(r1);
                        p.Add(r2);
                        doc.Body.Add(p);
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S429", "Potential Generic Accounts Found")));
                }
            }

            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("PasswordManagement", doc);
            AddLightBlueTitle(doc, "13.5 - " + IL8NHelper._getstring(category, "S119", "PASSWORD MANAGEMENT"));// PASSWORD MANAGEMENT
            List<string> titleText4 = new List<string> { IL8NHelper._getstring(category, "S120", "ISO 27001 (9.4.3): Password management system") };
            doc.Body.Add(CreateBorderParagraph(titleText4));
            AddPara(doc, IL8NHelper._getstring(category, "S121", "Proper password management is vital for ensuring the security of the network. Password complexity and expiration policy should be enabled and enforced by Group Policy when possible."));
            AddEmptyPara(doc);

            // GetPolicyConsistency must return both the "Password Policy" and "Account Lockout
            // Policy" keys. Otherwise the Dictionary indexer throws KeyNotFoundException, and
            // these lines are not inside a try block.
            Dictionary<string, int> consistency = securityData.GetPolicyConsistency();
            int passwordPolicyScore = consistency["Password Policy"];
            int accountPolicyScore = consistency["Account Lockout Policy"];

            // The consistency heading and score appear only when at least one password policy row
            // exists. AddPolicyTable is called in either case.
            Dictionary<string, List<PolicySettingRow>> rows = securityData.GetPasswordPolicyRows();
            if (rows.Count > 0)
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S220", "Password Policy Consistency"), HorizontalAlignmentType.Left, false, false, true));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Example: a score of 75 over 8 computers produces red text reading "Only 75%
                // consistent (based on 8 computers sampled)". A score of 100 or more prints
                // "Consistent".
                if (passwordPolicyScore < 100)
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S217", "Only ") + passwordPolicyScore.ToString() + IL8NHelper._getstring(category, "S218", "% consistent (based on ") + securityData.ComputerList.Count.ToString() + IL8NHelper._getstring(category, "S219", " computers sampled)"), HorizontalAlignmentType.Left, false, false, false, "red"));
                else
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S216", "Consistent"), HorizontalAlignmentType.Left, false, false, false));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Independentsoft.Office.Word.Tables.Table policies = ComplianceHelper.AddPolicyTable(doc, rows, securityData.ComputerList.Count, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR);

            // Three issues are checked: password change, password repeat and systems without
            // authentication. Each has its own list and flag.
            List<CCWResolved> Password_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "PASSWORD CHANGE POLICY NOT ENFORCED");
            bool Password = GDPRCCWHelper.GDPR_Resovled(Password_CCW);
            List<CCWResolved> PasswordRepeat_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "PASSWORD REPEAT POLICY NOT ENFORCED");
            bool PasswordRepeat = GDPRCCWHelper.GDPR_Resovled(PasswordRepeat_CCW);
            List<CCWResolved> System_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "SYSTEMS WITHOUT REQUIRED AUTHENTICATION");
            bool SystemAuth = GDPRCCWHelper.GDPR_Resovled(System_CCW);
            Independentsoft.Office.Word.Paragraph p1 = null;
            Independentsoft.Office.Word.Paragraph p2 = null;
            Independentsoft.Office.Word.Paragraph p3 = null;

            // One Compensating Control heading is shared by up to three lists. Each flag that is
            // true adds its resolved entries and its own footnote, in the fixed order: change,
            // repeat, system authentication.
            if (Password || PasswordRepeat || SystemAuth)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                //CCW
                if (Password)
                {
                    foreach (CCWResolved ccw in Password_CCW)
                    {
                        if (ccw.resolved)
                        {
                            p1 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                            Run r1 = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                            r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run r2 = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            p1.Add(r1);
                            p1.Add(r2);
                            doc.Body.Add(p1);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S430","Password Change Policy Not Enforced")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                if (PasswordRepeat)
                {
                    foreach (CCWResolved ccw in PasswordRepeat_CCW)
                    {
                        if (ccw.resolved)
                        {
                            p2 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                            Run r1 = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                            r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run r2 = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            p2.Add(r1);
                            p2.Add(r2);
                            doc.Body.Add(p2);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S431", "Password Repeat Policy Not Enforced")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                if (SystemAuth)
                {
                    foreach (CCWResolved ccw in System_CCW)
                    {
                        if (ccw.resolved)
                        {
                            p3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                            Run r1 = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                            r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run r2 = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            p3.Add(r1);
                            p3.Add(r2);
                            doc.Body.Add(p3);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S432", "Systems without Required Authentication")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            // The lockout explanation is always written, even when no lockout policy rows exist.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S122", "Proper account lockout policy settings will prevent both interactive and automated attempts to compromise passwords."), HorizontalAlignmentType.Left);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Dictionary<string, List<PolicySettingRow>> rows2 = securityData.GetAccountLockoutPolicyRows();
            if (rows2.Count > 0)
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S221", "Account Lockout Policy Consistency"), HorizontalAlignmentType.Left, false, false, true));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // This follows the same rule as the password score: below 100 prints "Only N%
                // consistent" in red with the computer count, otherwise it prints "Consistent".
                if (accountPolicyScore < 100)
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S217", "Only ") + accountPolicyScore.ToString() + IL8NHelper._getstring(category, "S218", "% consistent (based on ") + securityData.ComputerList.Count.ToString() + IL8NHelper._getstring(category, "S219", " computers sampled)"), HorizontalAlignmentType.Left, false, false, false, "red"));
                else
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S216", "Consistent"), HorizontalAlignmentType.Left, false, false, false));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Independentsoft.Office.Word.Tables.Table lockoutPolicies = ComplianceHelper.AddPolicyTable(doc, rows2, securityData.ComputerList.Count, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR);

            List<User> EnabledUsersPasswordNever = surveyHelper.UsersPasswordNever();
            List<User> UserPasswordExpireNever = surveyHelper.UserPasswordExpireNever_CCW();
            Independentsoft.Office.Word.Paragraph passExpire = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left);
            // count is the 1-based position in the list, and it is used to leave out the trailing
            // separator. Example: with users A, B and C, a comma run follows A and B but not C.
            int count = 1;
            List<CCWResolved> UserPasswordNeverExpire_CCW = GDPRCCWHelper.GDPR_Issue(surveyHelper.Compensating, "USER PASSWORD SET TO NEVER EXPIRE");
            bool UserPasswordNeverExpire = GDPRCCWHelper.GDPR_Resovled(UserPasswordNeverExpire_CCW);

            if (EnabledUsersPasswordNever.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddPara(doc, IL8NHelper._getstring(category, "S123", "Except for service accounts, all passwords for users that can potentially log in should be set to expire on a regular basis.  The following users have passwords that are set to never expire:"));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                foreach (User user in EnabledUsersPasswordNever)
                {
                    Independentsoft.Office.Word.Run testRun = OfficeWordAPIUtil.CreateRun(user.UserName, false, false, false);
                    // An entry is marked only when a resolved entry's issueText equals the user
                    // name exactly. A marked name is written in the ccw colour and followed by the
                    // shared asterisk, with the comma placed after the asterisk.
                    if (UserPasswordNeverExpire && UserPasswordNeverExpire_CCW.Exists(x => x.issueText == user.UserName && x.resolved == true))
                    {
                        testRun.SingleStrikethrough = Independentsoft.Office.ExtendedBoolean.False;
                        OfficeWordAPIUtil.CreateRunColor(testRun, "ccw");
                        passExpire.Add(testRun);
                        if (count == EnabledUsersPasswordNever.Count)
                            passExpire.Add(CCW);
                        else
                        {
                            passExpire.Add(CCW);
                            Independentsoft.Office.Word.Run testRun2 = OfficeWordAPIUtil.CreateRun(", ", false, false, false);
                            passExpire.Add(testRun2);
                        }

                    }
                    else
                    {
                        // Unmarked names are red. Either way, the comma runs are created without a
                        // colour argument.
                        OfficeWordAPIUtil.CreateRunColor(testRun, "red");
                        if (count == EnabledUsersPasswordNever.Count)
                            passExpire.Add(testRun);
                        else
                        {
                            passExpire.Add(testRun);
                            Independentsoft.Office.Word.Run testRun2 = OfficeWordAPIUtil.CreateRun(", ", false, false, false);
                            passExpire.Add(testRun2);
                        }
                    }
                    count++;
                }
                doc.Body.Add(passExpire);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            
            // The compensating block for never-expiring passwords is independent of the list
            // above. It is written whenever the flag is set, even if EnabledUsersPasswordNever is
            // empty.
            if (UserPasswordNeverExpire)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Left, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                //CCW
                if (UserPasswordNeverExpire)
                {
                    foreach (CCWResolved ccw in UserPasswordNeverExpire_CCW)
                    {
                        if (ccw.resolved)
                        {
                            Independentsoft.Office.Word.Paragraph p = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, false, false, false, "black");
                            Run r1 = OfficeWordAPIUtil.CreateRun(ccw.issueText + ": ", true, false, false);
                            r1.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run r2 = OfficeWordAPIUtil.CreateRun(ccw.mitigation, false, false, false);
                            r2.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            p.Add(r1);
                            p.Add(r2);
                            doc.Body.Add(p);
                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S433", "User Password Set To Never Expire")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            AddEmptyPara(doc);
            AddEmptyPara(doc);
            AddEmptyPara(doc);

            OfficeWordAPIUtil.AddBookmark("UtilityPrograms", doc);
            AddLightBlueTitle(doc, "13.6 - " + IL8NHelper._getstring(category, "S398", "UTILITY PROGRAMS"));// UTILITY PROGRAMS
            List<string> titleText5 = new List<string> { IL8NHelper._getstring(category, "S125", "ISO 27001 (9.4.4): Use of privileged utility programs") };
            doc.Body.Add(CreateBorderParagraph(titleText5));
            AddPara(doc, IL8NHelper._getstring(category, "S126", "The use of privileged utility programs is restricted to administrators only.  The following is a list of administrative accounts in the environment that may have access to such applications."));
            AddEmptyPara(doc);
            // The helper writes the administrator review for the assessment data. The workgroup
            // part below adds local administrators on top of it.
            ComplianceHelper.AdministratorReviewTable(doc, s3dbData, NetworkAssessment.Survey.Model.Survey.InFormModule.GDPR);

            //ADD WORKGROUP
            if (surveyHelper.isWorkGroup)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // Local accounts are kept only when Groups equals "Administrators" exactly, using
                // case-sensitive comparison of the whole string.
                List<LocalAccount> admins= s3dbData.GetLocalAccounts().Where(x => x.Groups == "Administrators").ToList();

                // The header cells use widths of 25, 25 and 50. The header row is added with
                // AddHeaderRowToTable and 0, while data rows go through AddRowToTable with 1.
                int[] widths = { 25, 25, 50 };
                Independentsoft.Office.Word.Tables.Table table = OfficeWordAPIUtil.BasicTable();
                Independentsoft.Office.Word.Tables.Cell cell1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S249", "Username"), HorizontalAlignmentType.Left, true, false, false, widths[0], "center");
                Independentsoft.Office.Word.Tables.Cell cell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S234", "IP Address"), HorizontalAlignmentType.Left, true, false, false, widths[1], "center");
                Independentsoft.Office.Word.Tables.Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S229", "Last Logon"), HorizontalAlignmentType.Left, true, false, false, widths[2], "center");
                Independentsoft.Office.Word.Tables.Row row = new Independentsoft.Office.Word.Tables.Row();
                row.Add(cell1);
                row.Add(cell2);
                row.Add(cell3);
                OfficeWordAPIUtil.AddHeaderRowToTable(table, row, 0);
                if (admins.Count == 0)
                {
                    OfficeWordAPIUtil.TableTextSize(table);
                    OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultFontSize);
                    doc.Body.Add(table);
                }
                else
                {
                    foreach (var admin in admins)
                    {
                        // The name is shown as "computer/name", for example "PC01/Administrator".
                        // LastLogon is written with plain ToString() rather than through
                        // GetDateFormatted.
                        string name = admin.ComputerName + "/" + admin.Name;
                        string logonDate = admin.LastLogon.ToString();
                        // The IP address is looked up once per administrator row, so a computer
                        // with several administrators is looked up several times.
                        string ip = s3dbData.GetV4IpFromComputer(admin.ComputerName);

                        Independentsoft.Office.Word.Tables.Cell cell4 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Left), widths[0]);
                        Independentsoft.Office.Word.Tables.Cell cell5 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(ip, HorizontalAlignmentType.Left), widths[1]);
                        Independentsoft.Office.Word.Tables.Cell cell6 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(logonDate, HorizontalAlignmentType.Left), widths[2]);
                        Independentsoft.Office.Word.Tables.Row row1 = new Independentsoft.Office.Word.Tables.Row();
                        row1.Add(cell4);
                        row1.Add(cell5);
                        row1.Add(cell6);
                        OfficeWordAPIUtil.AddRowToTable(table, row1, 1);
                    }
                    doc.Body.Add(table);
                }
            }

            // The chapter ends with a page break, so whatever is appended to doc next starts on a
            // new page.
            OfficeWordAPIUtil.AddPageBreak(doc);
        }
    }
}
