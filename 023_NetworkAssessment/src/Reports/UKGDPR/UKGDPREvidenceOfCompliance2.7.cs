using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.GDPR;
using NetworkAssessment.Reports.GDPR.Util;
using NetworkAssessment.Reports.UKGDPR.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NetworkDetectiveHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Utility;

namespace NetworkAssessment.Reports.UKGDPR
{
    public partial class UKGDPREvidenceOfCompliance2
    {
        #region User Access

        /// <summary>
        /// Appends the whole chapter in one pass. `surveys` supplies both the worksheet rows and
        /// the compensating-control data. The scan lists, `savedServices`, `reportStyle`, `ad` and
        /// `sa` are passed unchanged into every `isISO27001IssueMitigated` call. `isWorkGroup` only
        /// adds the extra "No Domain" blocks in the security groups and utility programs sections.
        /// </summary>
        public static void UserAccess(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<Survey.Model.Survey> surveys, style.IReportStyle reportStyle, List<OpenVas7Scan> externalScanList, List<OpenVas7Scan> internalScanList, string[] savedServices, bool isWorkGroup)
        {
            // The bookmark is placed before the heading, so anything that jumps to
            // "UserAccessManagement" lands at the start of the chapter title.
            OfficeWordAPIUtil.AddBookmark("UserAccessManagement", doc);
            // The chapter number "13 - " is a literal prefix and is not taken from any numbering
            // scheme. The subsection titles below likewise carry hard-coded "13.x - " prefixes.
            OfficeWordAPIUtil.AddParagraphStyle(doc, "13 - " + IL8NHelper._getstring(category, "S99", "USER ACCESS MANAGEMENT"), "Heading 1");

            // `CreateBorderParagraph` takes a list of lines. This section boxes a single ISO 27001
            // reference line, and the later sections follow the same pattern with their own
            // references.
            List<string> parBreak = new List<string>() { IL8NHelper._getstring(category, "S100", "ISO 27001 (9.2.5):  Review of user access rights") };
            doc.Body.Add(CreateBorderParagraph(parBreak));


            // The sentence is built from three runs so that only the worksheet name in the middle
            // run can be underlined while the text around it stays plain.
            Paragraph userAccessPara1 = new Paragraph();
            Run uap1R1 = new Run(IL8NHelper._getstring(category, "S101", "As part of our assessment process, a thorough review of user access rights was performed. The results can be found in the "));
            Run uap1R2 = new Run(IL8NHelper._getstring(category, "S10100", "User Access Review"));
            UnderlineOn(uap1R2);
            Run uap1R3 = new Run(IL8NHelper._getstring(category, "S101000", " worksheet."));
            userAccessPara1.Add(uap1R1);
            userAccessPara1.Add(uap1R2);
            userAccessPara1.Add(uap1R3);
            doc.Body.Add(userAccessPara1);
            // One superscript " *" run is created once and appended to every paragraph in this
            // method that needs the compensating-control marker, rather than a new run each time.
            // The generic accounts and inactive users code builds its own star runs instead.
            Run CCWStar = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
            CCWStar.VerticalAlignment = VerticalAlignment.Superscript;

            // Takes the first survey whose title matches the user access review worksheet. If no
            // survey matches, `FirstOrDefault` yields null, and that null is passed on unchanged
            // to the `UKGDPRUtils` helpers below.
            var userAccessSurvey = SurveyHelper.GetSurveysWithTitle(surveys, Survey.Builders.GDPR.GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET).FirstOrDefault();


            // Collects the worksheet rows that count as unauthorised. Rows for system users are
            // dropped first. Every other row whose `Authorised` value is not exactly "Yes" is
            // kept, so a row marked "No", "yes" or left blank all land in the list. The comparison
            // is ordinal and case-sensitive.
            List<UserAccess> ua10 = new List<UserAccess>();
            foreach (UserAccess item in UKGDPRUtils.OutputUserAccessTable(userAccessSurvey))
            {
                if (NdHelper.IsSystemUser(item.UserName))
                    continue;
                else if (item.Authorised != "Yes")
                    ua10.Add(item);
            }

            #region 13.1 Unauthorised Users
            // A fresh issue detail is created for each issue type in this method and passed by
            // ref, so the mitigation check can populate it. Reusing one object across issue types
            // would carry values over from the previous check.
            ISO27001IssueDetail issueDetails = new ISO27001IssueDetail();
            issueDetails.IssueType = Issue.ISO27001IssueDetailType.ISO27001UnauthorizedUser; // This is the question generating this report section.

            //Check Assignment
            List<string> WhoWasAssigned = new List<string>();
            List<string> AssignedDate = new List<string>();
            // The two lists go in empty and are then handed straight to `MakeCCWResolvedList`.
            // Whatever the mitigation check leaves in them becomes the assignment data behind the
            // resolved list. The same string key is passed to both calls, so the two must stay in
            // step.
            bool IssueCCW = isISO27001IssueMitigated("ISO27001UnauthorizedUser", ref issueDetails, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, WhoWasAssigned, AssignedDate);

            // This is the only `MakeCCWResolvedList` call in the method that passes true as the
            // last argument. Every other issue type below passes false.
            var CCWResolvedList = MakeCCWResolvedList(WhoWasAssigned, AssignedDate, surveys, "ISO27001UnauthorizedUser", true);

            // This single flag picks between the two renderings of the finding below. In the
            // resolved case the paragraph is recoloured "ccw", gets the star, and is followed by
            // the compensating-control listing. Otherwise it stays red.
            bool issueResolved = GDPRCCWHelper.GDPR_Resovled(CCWResolvedList);

            if (ua10.Count > 1)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line
                Paragraph uadParagraph = new Paragraph();
                // All four runs are bold and red. The third run differs only in its fourth flag,
                // which sets that run apart from the surrounding sentence.
                Run uadRun1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S351", "Some user accounts were enabled that are marked as unauthorised."), true, false, false, "red");
                Run uadRun2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S341", " See "), true, false, false, "red");
                Run uadRun3 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S349", "Risk Treatment Plan"), true, false, true, "red");
                Run uadRun4 = OfficeWordAPIUtil.CreateRunColor(" " + IL8NHelper._getstring(category, "S352", "for the list of unauthorised users."), true, false, false, "red");
                uadParagraph.Add(uadRun1);
                uadParagraph.Add(uadRun2);
                uadParagraph.Add(uadRun3);
                uadParagraph.Add(uadRun4);
                // When resolved, `SetParagraphTextColor` overrides the red set on each run, so the
                // whole warning becomes "ccw". The listing that follows prints each resolved item
                // as its bold issue text, a colon, and the mitigation text. For example, an item
                // with issueText "svc-scan" and mitigation "Reviewed monthly" prints "svc-scan:
                // Reviewed monthly".
                if (issueResolved)
                {
                    uadParagraph.Add(CCWStar);
                    OfficeWordAPIUtil.SetParagraphTextColor(uadParagraph, "ccw");
                    doc.Body.Add(uadParagraph);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2); // 2 blank lines
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line
                    // Unresolved items in the list are skipped, so the block can be shorter than
                    // `CCWResolvedList`. Both runs are forced to black so the listing does not
                    // inherit any section colour.
                    foreach (var item in CCWResolvedList)
                    {
                        if (item.resolved)
                        {
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                            Run run = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true);
                            run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run rundate = OfficeWordAPIUtil.CreateRun(item.mitigation, false);
                            rundate.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            para.Add(run);
                            para.Add(rundate);
                            doc.Body.Add(para);

                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                    // Every footnote in this method is created with number 1. Each
                    // compensating-control block is therefore tied to its own finding by the label
                    // text passed alongside it, not by a running count.
                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S427", "Unauthorised User")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line
                }
                else
                    doc.Body.Add(uadParagraph);
            }
            #endregion


            // The two empty paragraphs here separate subsections. Nearly every subsection boundary
            // below uses the same pair.
            AddEmptyPara(doc);
            AddEmptyPara(doc);


            #region 13.2 Terminated Users

            // The terminated users subsection begins here. It shows enabled accounts that the
            // worksheet classes as former users or former third parties, per domain and then for
            // computers without a domain.
            OfficeWordAPIUtil.AddBookmark("TerminatedUsers", doc);
            AddLightBlueTitle(doc, "13.1 - " + IL8NHelper._getstring(category, "S103", "TERMINATED USERS"));

            List<string> parBreak2 = new List<string>() { IL8NHelper._getstring(category, "S102", "ISO 27001 (9.2.6):  Removal or adjustment of access rights") };
            doc.Body.Add(CreateBorderParagraph(parBreak2));

            // These localised account-type labels are not used by the terminated users tables.
            // They are read later in the generic accounts section to collect former-user rows
            // whose names are excluded from the local generic account list.
            var tuaccountTypeFilter = new List<string>();
            tuaccountTypeFilter.Add(IL8NHelper._getstring(category, "S211", "Former User"));
            tuaccountTypeFilter.Add(IL8NHelper._getstring(category, "S212", "Former Third Party"));

            // `tuData` holds the worksheet's potential terminated users. The per-domain tables,
            // the no-domain table and the red intro paragraph all read this same list.
            var tuData = UKGDPRUtils.GDPR_PotentialTerminatedUsers(userAccessSurvey);

            // This single column label is passed later to `GDPRGetStringListFromTopic` in the
            // generic accounts section as the column to filter on.
            var accountTypeFilter = new List<string>();
            accountTypeFilter.Add(IL8NHelper._getstring(category, "S210", "Account Type"));


            //Start
            issueDetails = new ISO27001IssueDetail();
            issueDetails.IssueType = Issue.ISO27001IssueDetailType.ISO27001PotentialTerminatedUsers;

            WhoWasAssigned = new List<string>();
            AssignedDate = new List<string>();
            // The mitigation check is repeated here with new lists. Reusing the earlier lists
            // would mix the unauthorised-user assignments into this issue type.
            IssueCCW = isISO27001IssueMitigated("ISO27001PotentialTerminatedUsers", ref issueDetails, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, WhoWasAssigned, AssignedDate);

            var CCWResolvedListIG = MakeCCWResolvedList(WhoWasAssigned, AssignedDate, surveys, "ISO27001PotentialTerminatedUsers", false);

            bool issueResolvedIG = GDPRCCWHelper.GDPR_Resovled(CCWResolvedListIG);
            //End


            var tuTitleParagraph = new Paragraph();
            // The intro paragraph is built up front but added in only two of three cases. It is
            // added in "ccw" with a star when resolved, added in red when not resolved and
            // `tuData` has entries, and left out entirely when neither holds.
            Run ccwRed = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S104", "The following table lists users identified as Former User or Former Third Party during the "), true, false, false, "red");
            Run ccwRed1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S364", "User Access Review"), true, false, true, "red");
            Run ccwRed2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S365", " with enabled accounts."), true, false, false, "red");
            tuTitleParagraph.Add(ccwRed);
            tuTitleParagraph.Add(ccwRed1);
            tuTitleParagraph.Add(ccwRed2);

            // The resolved branch is checked first, so the intro still appears (in "ccw") even
            // when `tuData` is empty, as long as the compensating-control list marks the issue
            // resolved.
            if (issueResolvedIG)
            {
                AddEmptyPara(doc);
                tuTitleParagraph.Add(CCWStar);
                OfficeWordAPIUtil.SetParagraphTextColor(tuTitleParagraph, "ccw");
                doc.Body.Add(tuTitleParagraph);
            }
            else if (tuData.Count > 0)
            {
                AddEmptyPara(doc);
                OfficeWordAPIUtil.SetParagraphTextColor(tuTitleParagraph, "red");
                doc.Body.Add(tuTitleParagraph);
            }

            OfficeWordAPIUtil.AddEmptyPara(doc);
            //do domains
            foreach (SqlDomain domain in ad.domains)
            {
                if (!domain.IsWorkgroup)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + domain.Name, "Heading 4");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + domain.Name, "Heading 4");
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Each domain gets its own table instance. The seven column widths
                // (16+14+16+14+14+16+10) add up to 100.
                Table tuTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                int[] tt9widths = { 16, 14, 16, 14, 14, 16, 10 };

                Paragraph[] tt9header = new Paragraph[7];
                tt9header[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S215", "User Name"), HorizontalAlignmentType.Center, true);
                tt9header[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S227", "Display Name"), HorizontalAlignmentType.Center, true);
                tt9header[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S226", "Is Privileged (Administrator) Account"), HorizontalAlignmentType.Right, true);
                tt9header[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S229", "Last Login"), HorizontalAlignmentType.Right, true);
                tt9header[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S210", "Account Type"), HorizontalAlignmentType.Right, true);
                tt9header[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S213", "Authorised"), HorizontalAlignmentType.Right, true);
                tt9header[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S367", "Enabled"), HorizontalAlignmentType.Right, true);
                ReportModernUtil.CreateHeaderRowReportModernization(tt9header, tt9widths, "center", tuTable);

                // With no worksheet entries, every domain gets the same empty table with the
                // custom "No Former User or Former Third Party" message. The header row is resized
                // to 12 only when report modernisation is on.
                if (tuData == null || tuData.Count == 0)
                {
                    ReportModernUtil.GDPRAddRowToTableNoEntries(tuTable);
                    OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(tuTable, OfficeWordAPIUtil.DefaultTableFontSize, IL8NHelper._getstring(category, "S339", "No Former User or Former Third Party with enabled accounts."));
                    OfficeWordAPIUtil.TableTextSize(tuTable, OfficeWordAPIUtil.DefaultTableFontSize);

                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        OfficeWordAPIUtil.TableHeadersTextSize(tuTable, 12);
                    }

                    doc.Body.Add(tuTable);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {

                    // `tuData` is not filtered by domain here. Instead each entry is shown under a
                    // domain only if `ad` has a user with that name in that domain, ignoring case.
                    // An entry whose name exists in two domains therefore appears in both tables,
                    // and one matching no domain user appears in none.
                    foreach (var entry in tuData)
                    {
                        User gUser = ad.GetUserByDomainAndUserNameIgnoreCase(domain.id, entry.UserName);
                        if (gUser != null)
                        {
                            Paragraph[] tu9para = new Paragraph[7];
                            tu9para[0] = OfficeWordAPIUtil.CreateParagraph(entry.UserName, HorizontalAlignmentType.Center);
                            tu9para[1] = OfficeWordAPIUtil.CreateParagraph(entry.DisplayName, HorizontalAlignmentType.Center);
                            tu9para[2] = OfficeWordAPIUtil.CreateParagraph(entry.IsPrivileged, HorizontalAlignmentType.Right);
                            tu9para[3] = OfficeWordAPIUtil.CreateParagraph(_reportStyle.GetDateFormatted(entry.LastLogin), HorizontalAlignmentType.Right);
                            tu9para[4] = OfficeWordAPIUtil.CreateParagraph(entry.AccountType, HorizontalAlignmentType.Right);
                            tu9para[5] = OfficeWordAPIUtil.CreateParagraph(entry.Authorised, HorizontalAlignmentType.Right);
                            // The Enabled column reads the live account state from `ad`, not from
                            // the worksheet. Exactly "disabled" shows "No" with the blank " "
                            // colour argument, and any other value, such as "enabled", shows "Yes"
                            // in red.
                            tu9para[6] = OfficeWordAPIUtil.CreateParagraph(gUser.Enabled == "disabled" ? IL8NHelper._getstring(category, "S338", "No") : IL8NHelper._getstring(category, "S207", "Yes"), HorizontalAlignmentType.Right, true, false, false, gUser.Enabled == "disabled" ? " " : "red");

                            //If issues is resolved
                            if (issueResolvedIG && CCWResolvedListIG.Any(x => x.issueText == entry.UserName && x.resolved == true))
                            {
                                // A row counts as mitigated when a resolved item's issueText
                                // equals the worksheet user name exactly. The first cell is
                                // rebuilt because the star must sit inside the user name
                                // paragraph. The other six cells are only recoloured "ccw" in
                                // place.
                                var holder = OfficeWordAPIUtil.CreateParagraph(entry.UserName, HorizontalAlignmentType.Center);
                                holder.Add(CCWStar);
                                OfficeWordAPIUtil.SetParagraphTextColor(holder, "ccw");
                                tu9para[0] = holder;
                                OfficeWordAPIUtil.SetParagraphTextColor(tu9para[1], "ccw");
                                OfficeWordAPIUtil.SetParagraphTextColor(tu9para[2], "ccw");
                                OfficeWordAPIUtil.SetParagraphTextColor(tu9para[3], "ccw");
                                OfficeWordAPIUtil.SetParagraphTextColor(tu9para[4], "ccw");
                                OfficeWordAPIUtil.SetParagraphTextColor(tu9para[5], "ccw");
                                OfficeWordAPIUtil.SetParagraphTextColor(tu9para[6], "ccw");
                            }

                            ReportModernUtil.CreateRowReportModernization(tu9para, tt9widths, tuTable);
                        }
                    }

                    // Font size is set after all rows are added so that it covers the data rows as
                    // well as the header.
                    OfficeWordAPIUtil.TableTextSize(tuTable, OfficeWordAPIUtil.DefaultTableFontSize);

                    // A content count of 1 means only the header row exists. This happens when no
                    // worksheet entry matched a user in this domain, and the table then gets a
                    // no-entries row instead of being left bare.
                    if (tuTable.Content.Count == 1)
                    {
                        ReportModernUtil.GDPRAddRowToTableNoEntries(tuTable);
                    }

                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        OfficeWordAPIUtil.TableHeadersTextSize(tuTable, 12);
                    }

                    doc.Body.Add(tuTable);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
            }

            //Domain Computers that don't have domains 
            try
            {
                // Computers whose `domainId` is -1 are grouped under a "No Domain" heading. The
                // heading and the blank line are written before the table is assembled, so if an
                // exception is thrown later they stay in the document without a table. The catch
                // only logs the error.
                SortedDictionary<string, int> compList = ad.GetSortedComputers("domainId == -1");
                if (compList.Count > 0)
                {


                    OfficeWordAPIUtil.AddParagraphStyle(doc, "No Domain", "Heading 4");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);


                    Table pciNoDomainTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    // This uses the same seven columns and widths as the domain tables so the
                    // no-domain table lines up with them.
                    int[] widthsNoDomain = { 16, 14, 16, 14, 14, 16, 10 };

                    Paragraph[] header = new Paragraph[7];
                    header[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S215", "User Name"), HorizontalAlignmentType.Center, true);
                    header[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S227", "Display Name"), HorizontalAlignmentType.Center, true);
                    header[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S226", "Is Privileged (Administrator) Account"), HorizontalAlignmentType.Right, true);
                    header[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S229", "Last Login"), HorizontalAlignmentType.Right, true);
                    header[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S210", "Account Type"), HorizontalAlignmentType.Right, true);
                    header[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S213", "Authorised"), HorizontalAlignmentType.Right, true);
                    header[6] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S367", "Enabled"), HorizontalAlignmentType.Right, true);

                    ReportModernUtil.CreateHeaderRowReportModernization(header, widthsNoDomain, "center", pciNoDomainTable);

                    // The accounts come from the -1 domain bucket, the same grouping used for
                    // `compList` above.
                    List<LocalAccount> la = ad.GetLocalAccountsForDomainWithComputers(-1);

                    //Dedupe
                    List<LocalAccount> laddp = new List<LocalAccount>();
                    // Removes duplicates by account name only, keeping the first occurrence. For
                    // example, "admin" found on two computers is kept once, with the computer and
                    // disabled state of the first one listed.
                    foreach (LocalAccount user in la)
                    {
                        bool isduplicate = laddp.Any(x => x.Name == user.Name);
                        if (!isduplicate)
                            laddp.Add(user);
                    }

                    // Each computer is paired with each distinct account name, and the pair forms
                    // the key "computer/name". For example, computer "PC01" and account "kiosk"
                    // look up `tuData` entries whose `UserName` is exactly "PC01/kiosk". Only
                    // those matches become rows, so the computer list decides which combinations
                    // are tried.
                    foreach (KeyValuePair<string, int> computer in compList)
                    {
                        foreach (LocalAccount user in laddp)
                        {
                            List<UserAccess> la10 = tuData.Where(x => x.UserName == computer.Key + "/" + user.Name).ToList();
                            if (la10.Count > 0)
                            {
                                foreach (UserAccess account in la10)
                                {

                                    Paragraph[] row = new Paragraph[7];
                                    row[0] = OfficeWordAPIUtil.CreateParagraph(account.UserName, HorizontalAlignmentType.Center);
                                    row[1] = OfficeWordAPIUtil.CreateParagraph(account.DisplayName, HorizontalAlignmentType.Right);
                                    row[2] = OfficeWordAPIUtil.CreateParagraph(account.IsPrivileged, HorizontalAlignmentType.Right);
                                    row[3] = OfficeWordAPIUtil.CreateParagraph(_reportStyle.GetDateFormatted(account.LastLogin), HorizontalAlignmentType.Right);
                                    row[4] = OfficeWordAPIUtil.CreateParagraph(account.AccountType, HorizontalAlignmentType.Right);
                                    row[5] = OfficeWordAPIUtil.CreateParagraph(account.Authorised, HorizontalAlignmentType.Right);
                                    row[6] = OfficeWordAPIUtil.CreateParagraph(user.Disabled.ToString(), HorizontalAlignmentType.Right, false, false, false, user.Disabled ? "red" : " ");

                                    //If issues is resolved
                                    if (issueResolvedIG && CCWResolvedListIG.Any(x => x.issueText == account.UserName && x.resolved == true))
                                    {
                                        // The same mitigation match as in the domain tables is
                                        // used here: the resolved item's issueText must equal the
                                        // full "computer/name" user name from the worksheet.
                                        var holder = OfficeWordAPIUtil.CreateParagraph(account.UserName, HorizontalAlignmentType.Center);
                                        holder.Add(CCWStar);
                                        OfficeWordAPIUtil.SetParagraphTextColor(holder, "ccw");
                                        row[0] = holder;
                                        OfficeWordAPIUtil.SetParagraphTextColor(row[1], "ccw");
                                        OfficeWordAPIUtil.SetParagraphTextColor(row[2], "ccw");
                                        OfficeWordAPIUtil.SetParagraphTextColor(row[3], "ccw");
                                        OfficeWordAPIUtil.SetParagraphTextColor(row[4], "ccw");
                                        OfficeWordAPIUtil.SetParagraphTextColor(row[5], "ccw");
                                        OfficeWordAPIUtil.SetParagraphTextColor(row[6], "ccw");
                                    }


                                    ReportModernUtil.CreateRowReportModernization(row, widthsNoDomain, pciNoDomainTable);
                                }
                            }
                        }
                    }

                    // This table is sized with `SetTableFontSize` at 18, not with the
                    // `TableTextSize`/`DefaultTableFontSize` call used for the domain tables.
                    OfficeWordAPIUtil.SetTableFontSize(pciNoDomainTable, 18);

                    // As in the domain tables, a table holding only its header gets a no-entries
                    // row. Here that means no computer/account pair matched a worksheet entry.
                    if (pciNoDomainTable.Content.Count == 1)
                    {
                        ReportModernUtil.GDPRAddRowToTableNoEntries(pciNoDomainTable);
                    }

                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        OfficeWordAPIUtil.TableHeadersTextSize(pciNoDomainTable, 12);
                    }

                    doc.Body.Add(pciNoDomainTable);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with its full text and swallowed, so the
                // compensating-control block and the remaining subsections are still written.
                ReportLogger.Log("Error adding section: " + ex);
            }

            #region CCW Contstruct

            AddEmptyPara(doc);

            // The terminated-users compensating-control block is written once, after every domain
            // table and the no-domain table, and lists the resolved items of `CCWResolvedListIG`.
            if (issueResolvedIG)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line
                foreach (var item in CCWResolvedListIG)
                {
                    if (item.resolved)
                    {
                        Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                        Run run = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true);
                        run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run runmitigation = OfficeWordAPIUtil.CreateRun(item.mitigation, false);
                        runmitigation.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        para.Add(run);
                        para.Add(runmitigation);
                        doc.Body.Add(para);

                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S428", "Potential Terminated Users")));
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line


            }
            #endregion
            AddEmptyPara(doc);
            AddEmptyPara(doc);


            #endregion
            #region 13.4 Inactive Users

            // The inactive users subsection reuses `parBreak2`, so it shows the same ISO 27001
            // (9.2.6) boxed reference as the terminated users subsection.
            OfficeWordAPIUtil.AddBookmark("InactiveUsers", doc);
            AddLightBlueTitle(doc, "13.2 - " + IL8NHelper._getstring(category, "S105", "INACTIVE USERS"));
            doc.Body.Add(CreateBorderParagraph(parBreak2));

            //Check for Risk Treatment
            issueDetails = new ISO27001IssueDetail();
            // Inactive users are checked under the former-employee-with-enabled-account issue
            // type, and the resolved items here are matched on a name and last-login text rather
            // than on a user name.
            issueDetails.IssueType = Issue.ISO27001IssueDetailType.ISO27001PotentialFormerEmployeeWithEnabledAccount; // This is the question generating this report section.

            //Check Assignment
            WhoWasAssigned = new List<string>();
            AssignedDate = new List<string>();
            IssueCCW = isISO27001IssueMitigated("ISO27001PotentialFormerEmployeeWithEnabledAccount", ref issueDetails, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, WhoWasAssigned, AssignedDate);

            var CCWResolvedListUA2 = MakeCCWResolvedList(WhoWasAssigned, AssignedDate, surveys, "ISO27001PotentialFormerEmployeeWithEnabledAccount", false);

            bool issueResolved2 = GDPRCCWHelper.GDPR_Resovled(CCWResolvedListUA2);

            // This is a second pass over the worksheet rows. System users are skipped, as are rows
            // whose account type is literally "Former User" or "Former Third Party". These are
            // English literals, unlike the localised `tuaccountTypeFilter`. The list is not
            // filtered by last-login age; the 30-day test below only chooses the colour of the
            // last login cell.
            var ukUA2 = new List<UserAccess>();
            foreach (UserAccess item in UKGDPRUtils.OutputUserAccessTable(userAccessSurvey))
            {
                if (NdHelper.IsSystemUser(item.UserName))
                    continue;
                else if (item.AccountType == "Former User" || item.AccountType == "Former Third Party")
                    continue;
                else
                    ukUA2.Add(item);
            }

            // Each domain gets a heading, then either a table with its explanation or a "No
            // inactive users found." line.
            foreach (SqlDomain dom in ad.domains)
            {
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



                //report all user systems


                int[] widthsUA2 = { 18, 16, 18, 16, 16, 18 };
                // These six columns drop the Enabled column used in the terminated users tables.
                // The cells below pass their own widths to `CreateCell` rather than reading
                // `widthsUA2`.
                Table pci10NoDomainTable2 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                Paragraph[] UAheader2 = new Paragraph[6];
                UAheader2[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S215", "User Name"), HorizontalAlignmentType.Center, true);
                UAheader2[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S227", "Display Name"), HorizontalAlignmentType.Center, true);
                UAheader2[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S226", "Privileged (Administrator) Account"), HorizontalAlignmentType.Center, true);
                UAheader2[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S229", "Last Login"), HorizontalAlignmentType.Center, true);
                UAheader2[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S210", "Account Type"), HorizontalAlignmentType.Center, true);
                UAheader2[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S395", "Is this Account Authorised?"), HorizontalAlignmentType.Center, true);
                ReportModernUtil.CreateHeaderRowReportModernization(UAheader2, widthsUA2, "center", pci10NoDomainTable2);

                // Rows are assigned to a domain by exact, case-sensitive equality between the
                // worksheet's `DomainName` and the domain's `Name`.
                var inactiveUsers = ukUA2.Where(x => x.DomainName == dom.Name).ToList();
                if (inactiveUsers.Count > 0)
                {
                    foreach (UserAccess accessPoints in inactiveUsers)
                    {
                        Row ppu = new Row();
                        Cell cellAccount = new Cell();

                        DateTime dateLastLogin;
                        // Last login is parsed with en-US rules first and with the current culture
                        // as a fallback. If both fail, `TryParse` leaves `dateLastLogin` at
                        // `DateTime.MinValue`, and that value then takes part in the issueText
                        // comparison below.
                        if (!DateTime.TryParse(accessPoints.LastLogin, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out dateLastLogin))
                        {
                            DateTime.TryParse(accessPoints.LastLogin, out dateLastLogin);
                        }

                        //Check for compensating controls

                        if (issueResolved2 && CCWResolvedListUA2.Any(x => x.issueText == $"Name: {accessPoints.DisplayName}{Environment.NewLine}Last Login: {dateLastLogin.ToString(reportStyle.DateFormat + " h:mm:ss tt")}" && x.resolved == true))
                        {
                            // A row is mitigated when a resolved item's issueText equals "Name: "
                            // plus the display name, a newline, then "Last Login: " plus the
                            // parsed login formatted one of two ways. The first way uses
                            // `reportStyle.DateFormat` followed by " h:mm:ss tt". The second uses
                            // the fixed "dd-MMM-yyyy h:mm:ss tt". The text must match character
                            // for character, including the `Environment.NewLine` separator.
                            var paraUPP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                            var mitigationUPP = new Run(" *");
                            mitigationUPP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            mitigationUPP.VerticalAlignment = VerticalAlignment.Superscript;
                            var runitemUPP = new Run(accessPoints.UserName);
                            runitemUPP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            paraUPP.Add(runitemUPP);
                            paraUPP.Add(mitigationUPP);
                            cellAccount.Add(paraUPP);
                        }
                        else if (issueResolved2 && CCWResolvedListUA2.Any(x => x.issueText == $"Name: {accessPoints.DisplayName}{Environment.NewLine}Last Login: {dateLastLogin.ToString("dd-MMM-yyyy h:mm:ss tt")}" && x.resolved == true))
                        {
                            // This is the fallback match with the fixed day-abbreviated-month-year
                            // format. It catches items whose text was produced with that pattern
                            // rather than with `reportStyle.DateFormat`.
                            var paraUPP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                            var mitigationUPP = new Run(" *");
                            mitigationUPP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            mitigationUPP.VerticalAlignment = VerticalAlignment.Superscript;
                            var runitemUPP = new Run(accessPoints.UserName);
                            runitemUPP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            paraUPP.Add(runitemUPP);
                            paraUPP.Add(mitigationUPP);
                            cellAccount.Add(paraUPP);
                        }
                        else
                        {
                            // When neither text form matches, or the issue is not resolved, the
                            // account cell is a plain centred cell without colour or star.
                            cellAccount = OfficeWordAPIUtil.CreateCell(accessPoints.UserName, HorizontalAlignmentType.Center, false, false, false, 16, "");
                        }



                        // Each cell is created with its own width argument (14 or 16) and an empty
                        // string as the last argument.
                        Cell cellDisplayName = OfficeWordAPIUtil.CreateCell(accessPoints.DisplayName, HorizontalAlignmentType.Right, false, false, false, 14, "");

                        Cell cellIsPrivileged = OfficeWordAPIUtil.CreateCell(accessPoints.IsPrivileged, HorizontalAlignmentType.Right, false, false, false, 16, "");

                        Cell cellLastLogin = null;

                        // Age colouring applies only to real dates. A never-date string or an
                        // empty string skips parsing and falls to the else branch, which shows the
                        // raw text with no colour.
                        if (!Utility.IsNeverDateString(accessPoints.LastLogin) && (accessPoints.LastLogin != ""))
                        {
                            if (!DateTime.TryParse(accessPoints.LastLogin, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out dateLastLogin))
                            {
                                DateTime.TryParse(accessPoints.LastLogin, out dateLastLogin);
                            }

                            // The run date is turned into a string and parsed back with the same
                            // en-US-then-current-culture fallback as the login. The comparison
                            // below therefore works on two values read the same way.
                            String ppudReportDate = ad.runDate.ToString();
                            DateTime dateReportDate;
                            if (!DateTime.TryParse(ppudReportDate,new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out dateReportDate))
                            {
                                DateTime.TryParse(ppudReportDate, out dateReportDate);
                            }

                            // A login counts as recent when adding 30 days puts it after the run
                            // date. For example, a login 29 days before the run lands one day
                            // after it, so `isWithin` is true. Logins 30 days before (equal, not
                            // greater) or 31 days before give false and are coloured red.
                            bool isWithin = dateLastLogin.AddDays(30) > dateReportDate;

                            // With modernisation on, recent logins get a cell with no colour
                            // argument and older ones get "red". With it off, a single call picks
                            // " " or "red" from `isWithin`. Both paths display the same formatted
                            // date through `_reportStyle`.
                            if (OfficeWordAPIUtil.ReportModernizationEnabled)
                            {
                                if (isWithin)
                                {
                                    cellLastLogin = OfficeWordAPIUtil.CreateCell((!Utility.IsNeverDateString(accessPoints.LastLogin)) ? _reportStyle.GetDateFormatted(accessPoints.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Right, false, false, false, 14, "");
                                }
                                else
                                {
                                    cellLastLogin = OfficeWordAPIUtil.CreateCell((!Utility.IsNeverDateString(accessPoints.LastLogin)) ? _reportStyle.GetDateFormatted(accessPoints.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Right, false, false, false, 14, "", isWithin ? " " : "red");
                                }
                            }
                            else
                            {
                                cellLastLogin = OfficeWordAPIUtil.CreateCell((!Utility.IsNeverDateString(accessPoints.LastLogin)) ? _reportStyle.GetDateFormatted(accessPoints.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Right, false, false, false, 14, "", isWithin ? " " : "red");
                            }
                        }
                        else
                        {
                            // Never-date and empty values are shown exactly as the worksheet holds
                            // them.
                            cellLastLogin = OfficeWordAPIUtil.CreateCell(accessPoints.LastLogin, HorizontalAlignmentType.Right, false, false, false, 14, "");
                        }

                        Cell cellAccountType = OfficeWordAPIUtil.CreateCell(accessPoints.AccountType, HorizontalAlignmentType.Right, false, false, false, 14, "");

                        Cell cellAuthorised = OfficeWordAPIUtil.CreateCell(accessPoints.Authorised, HorizontalAlignmentType.Right, false, false, false, 16, "");



                        // The login is parsed again and the account cell is rebuilt here with the
                        // same two issueText tests. This rebuilt cell is the one added to the row
                        // below, replacing the cell built before the last login logic.
                        if (!DateTime.TryParse(accessPoints.LastLogin, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out dateLastLogin))
                        {
                            DateTime.TryParse(accessPoints.LastLogin, out dateLastLogin);
                        }

                        if (issueResolved2 && CCWResolvedListUA2.Any(x => x.issueText == $"Name: {accessPoints.DisplayName}{Environment.NewLine}Last Login: {dateLastLogin.ToString(reportStyle.DateFormat + " h:mm:ss tt")}" && x.resolved == true))
                        {
                            var paraUP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                            var mitigationUP = new Run(" *");
                            mitigationUP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            mitigationUP.VerticalAlignment = VerticalAlignment.Superscript;
                            var runitemUP = new Run(accessPoints.UserName);
                            runitemUP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            paraUP.Add(runitemUP);
                            paraUP.Add(mitigationUP);
                            cellAccount = new Cell();
                            cellAccount.Add(paraUP);
                        }
                        else if (issueResolved2 && CCWResolvedListUA2.Any(x => x.issueText == $"Name: {accessPoints.DisplayName}{Environment.NewLine}Last Login: {dateLastLogin.ToString("dd-MMM-yyyy h:mm:ss tt")}" && x.resolved == true))
                        {
                            var paraUP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                            var mitigationUP = new Run(" *");
                            mitigationUP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            mitigationUP.VerticalAlignment = VerticalAlignment.Superscript;
                            var runitemUP = new Run(accessPoints.UserName);
                            runitemUP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            paraUP.Add(runitemUP);
                            paraUP.Add(mitigationUP);
                            cellAccount = new Cell();
                            cellAccount.Add(paraUP);
                        }
                        else
                        {
                            cellAccount = OfficeWordAPIUtil.CreateCell(accessPoints.UserName, HorizontalAlignmentType.Center, false, false, false, 16, "");
                        }

                        // The cells are added in header order (account, display name, privileged,
                        // last login, account type, authorised), so reordering the header requires
                        // reordering these adds.
                        ppu.Add(cellAccount);
                        ppu.Add(cellDisplayName);
                        ppu.Add(cellIsPrivileged);
                        ppu.Add(cellLastLogin);
                        ppu.Add(cellAccountType);
                        ppu.Add(cellAuthorised);
                        ReportModernUtil.AddRowToTableReportModernization(pci10NoDomainTable2, ppu);

                    }

                    ReportModernUtil.GDPRAddRowToTableNoEntries(pci10NoDomainTable2);

                    OfficeWordAPIUtil.TableTextSize(pci10NoDomainTable2);

                    if (OfficeWordAPIUtil.ReportModernizationEnabled)
                    {
                        OfficeWordAPIUtil.TableHeadersTextSize(pci10NoDomainTable2, 12);
                    }

                    // The bold heading and the explanation are built after the rows but added to
                    // the body before the table, so they appear above it in the document.
                    Paragraph pci10p3 = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S464", "Potential Former Employee or Former Third Party with Enabled Accounts"), HorizontalAlignmentType.Center, true, false, true);
                    Paragraph pci10p3again = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
                    Run pci10ccr9 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S465", "The following employee or third party users accounts were found to not have user activity in the past 30 days and could be an indication of an account that should be disabled. Compensating controls for these accounts can be found in the "), true);
                    Run pci10ccr9_2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S466", "Compensating Controls Worksheet"), false, false, true);
                    Run pci10ccr9_3 = OfficeWordAPIUtil.CreateRun(".", true);
                    pci10p3again.Add(pci10ccr9);
                    pci10p3again.Add(pci10ccr9_2);
                    pci10p3again.Add(pci10ccr9_3);

                    // When resolved, both paragraphs are recoloured "ccw" and the star goes on the
                    // explanation only. Otherwise both are set to red. Both branches add the same
                    // blank paragraphs in the same order, so spacing does not depend on the
                    // outcome.
                    if (issueResolved2)
                    {
                        OfficeWordAPIUtil.SetParagraphTextColor(pci10p3, "ccw");
                        doc.Body.Add(pci10p3);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        AddEmptyPara(doc);

                        pci10p3again.Add(CCWStar);
                        OfficeWordAPIUtil.SetParagraphTextColor(pci10p3again, "ccw");
                        doc.Body.Add(pci10p3again);
                    }
                    else
                    {
                        OfficeWordAPIUtil.SetParagraphTextColor(pci10p3, "red");
                        doc.Body.Add(pci10p3);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        AddEmptyPara(doc);
                        OfficeWordAPIUtil.SetParagraphTextColor(pci10p3again, "red");
                        doc.Body.Add(pci10p3again);
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    doc.Body.Add(pci10NoDomainTable2);
                    AddEmptyPara(doc);
                }
                else
                {
                    // This plain black message replaces the whole table and explanation when no
                    // worksheet row names this domain.
                    Paragraph notEmpty = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S106", "No inactive users found."), HorizontalAlignmentType.Center, false, false, false, "black");
                    doc.Body.Add(notEmpty);
                }

            }

            try
            {
                // The no-domain fallback runs only when `ad` has no domains at all. It takes
                // worksheet rows whose `DomainName` is the literal "No Domain", and the heading is
                // written even when none are found.
                if (ad.domains.Count == 0)
                {
                    var inactiveUsersNoD = ukUA2.Where(x => x.DomainName == "No Domain").ToList();
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "No Domain", "Heading 4");
                    AddEmptyPara(doc);
                    if (inactiveUsersNoD.Count > 0)
                    {


                        int[] widthsUA23 = { 18, 16, 18, 16, 16, 18 };
                        Table pci10NoDomainTable22 = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                        Paragraph[] UAheader22 = new Paragraph[6];
                        UAheader22[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S215", "User Name"), HorizontalAlignmentType.Center, true);
                        UAheader22[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S227", "Display Name"), HorizontalAlignmentType.Center, true);
                        UAheader22[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S226", "Privileged (Administrator) Account"), HorizontalAlignmentType.Center, true);
                        UAheader22[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S229", "Last Login"), HorizontalAlignmentType.Center, true);
                        UAheader22[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S210", "Account Type"), HorizontalAlignmentType.Center, true);
                        UAheader22[5] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S395", "Is this Account Authorised?"), HorizontalAlignmentType.Center, true);
                        // This header call passes explicit extra arguments (true, false, the table
                        // type, null) where the per-domain version relies on defaults.
                        ReportModernUtil.CreateHeaderRowReportModernization(UAheader22, widthsUA23, "center", pci10NoDomainTable22, true, false, OfficeWordAPIUtil.ReportModernizationTableType, null);


                        // Rows are built the same way as in the per-domain table: en-US-first
                        // parsing, the two issueText forms, and the 30-day colouring. The display
                        // name, privileged, account type and authorised cells are centred here
                        // instead of right-aligned.
                        foreach (UserAccess accessPoints in inactiveUsersNoD)
                        {
                            Row ppu = new Row();
                            Cell cellAccount = new Cell();

                            DateTime dateLastLogin;
                            if (!DateTime.TryParse(accessPoints.LastLogin, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out dateLastLogin))
                            {
                                DateTime.TryParse(accessPoints.LastLogin, out dateLastLogin);
                            }

                            //Check for compensating controls
                            if (issueResolved2 && CCWResolvedListUA2.Any(x => x.issueText == $"Name: {accessPoints.DisplayName}{Environment.NewLine}Last Login: {dateLastLogin.ToString(reportStyle.DateFormat + " h:mm:ss tt")}" && x.resolved == true))
                            {
                                var paraUPP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                                var mitigationUPP = new Run(" *");
                                mitigationUPP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                                mitigationUPP.VerticalAlignment = VerticalAlignment.Superscript;
                                var runitemUPP = new Run(accessPoints.UserName);
                                runitemUPP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                                paraUPP.Add(runitemUPP);
                                paraUPP.Add(mitigationUPP);
                                cellAccount.Add(paraUPP);
                            }
                            else if (issueResolved2 && CCWResolvedListUA2.Any(x => x.issueText == $"Name: {accessPoints.DisplayName}{Environment.NewLine}Last Login: {dateLastLogin.ToString("dd-MMM-yyyy h:mm:ss tt")}" && x.resolved == true))
                            {
                                var paraUPP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                                var mitigationUPP = new Run(" *");
                                mitigationUPP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                                mitigationUPP.VerticalAlignment = VerticalAlignment.Superscript;
                                var runitemUPP = new Run(accessPoints.UserName);
                                runitemUPP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                                paraUPP.Add(runitemUPP);
                                paraUPP.Add(mitigationUPP);
                                cellAccount.Add(paraUPP);
                            }
                            else
                            {
                                cellAccount = OfficeWordAPIUtil.CreateCell(accessPoints.UserName, HorizontalAlignmentType.Center, false, false, false, 16, "");
                            }


                            Cell cellDisplayName = OfficeWordAPIUtil.CreateCell(accessPoints.DisplayName, HorizontalAlignmentType.Center, false, false, false, 14, "");

                            Cell cellIsPrivileged = OfficeWordAPIUtil.CreateCell(accessPoints.IsPrivileged, HorizontalAlignmentType.Center, false, false, false, 16, "");

                            Cell cellLastLogin = null;

                            if (!Utility.IsNeverDateString(accessPoints.LastLogin) && (accessPoints.LastLogin != ""))
                            {
                                if (!DateTime.TryParse(accessPoints.LastLogin, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out dateLastLogin))
                                {
                                    DateTime.TryParse(accessPoints.LastLogin, out dateLastLogin);
                                }

                                String ppudReportDate = ad.runDate.ToString();
                                DateTime dateReportDate;
                                if (!DateTime.TryParse(ppudReportDate, new System.Globalization.CultureInfo("en-US"), System.Globalization.DateTimeStyles.None, out dateReportDate))
                                {
                                    DateTime.TryParse(ppudReportDate, out dateReportDate);
                                }

                                // The same 30-day rule applies here. A login 31 days before the
                                // run date is false and turns red; one 29 days before stays
                                // uncoloured.
                                bool isWithin = dateLastLogin.AddDays(30) > dateReportDate;


                                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                                {
                                    if (isWithin)
                                    {
                                        cellLastLogin = OfficeWordAPIUtil.CreateCell((!Utility.IsNeverDateString(accessPoints.LastLogin)) ? _reportStyle.GetDateFormatted(accessPoints.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Right, false, false, false, 14, "");
                                    }
                                    else
                                    {
                                        cellLastLogin = OfficeWordAPIUtil.CreateCell((!Utility.IsNeverDateString(accessPoints.LastLogin)) ? _reportStyle.GetDateFormatted(accessPoints.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Right, false, false, false, 14, "", isWithin ? " " : "red");
                                    }
                                }
                                else
                                {
                                    cellLastLogin = OfficeWordAPIUtil.CreateCell((!Utility.IsNeverDateString(accessPoints.LastLogin)) ? _reportStyle.GetDateFormatted(accessPoints.LastLogin) : Utility.GetNeverDateString(), HorizontalAlignmentType.Right, false, false, false, 14, "", isWithin ? " " : "red");
                                }

                            }
                            else
                            {
                                cellLastLogin = OfficeWordAPIUtil.CreateCell(accessPoints.LastLogin, HorizontalAlignmentType.Right, false, false, false, 14, "");
                            }


                            Cell cellAccountType = OfficeWordAPIUtil.CreateCell(accessPoints.AccountType, HorizontalAlignmentType.Center, false, false, false, 14, "");

                            Cell cellAuthorised = OfficeWordAPIUtil.CreateCell(accessPoints.Authorised, HorizontalAlignmentType.Center, false, false, false, 16, "");

                            ppu.Add(cellAccount);
                            ppu.Add(cellDisplayName);
                            ppu.Add(cellIsPrivileged);
                            ppu.Add(cellLastLogin);
                            ppu.Add(cellAccountType);
                            ppu.Add(cellAuthorised);
                            ReportModernUtil.AddRowToTableReportModernization(pci10NoDomainTable22, ppu);

                        }

                        ReportModernUtil.GDPRAddRowToTableNoEntries(pci10NoDomainTable22);
                        OfficeWordAPIUtil.TableTextSize(pci10NoDomainTable22);

                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            OfficeWordAPIUtil.TableHeadersTextSize(pci10NoDomainTable22, 12);
                        }

                        Paragraph pci10p3NoDomain = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S464", "Potential Former Employee or Former Third Party with Enabled Accounts"), HorizontalAlignmentType.Center, true, false, true);
                        Paragraph pci10p3againNoDomain = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false);
                        Run pci10ccr9NoDomain = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S465", "The following employee or third party users accounts were found to not have user activity in the past 30 days and could be an indication of an account that should be disabled. Compensating controls for these accounts can be found in the "), true);
                        Run pci10ccr9_2NoDomain = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S466", "Compensating Controls Worksheet"), false, false, true);
                        Run pci10ccr9_3NoDomain = OfficeWordAPIUtil.CreateRun(".", true);
                        pci10p3againNoDomain.Add(pci10ccr9NoDomain);
                        pci10p3againNoDomain.Add(pci10ccr9_2NoDomain);
                        pci10p3againNoDomain.Add(pci10ccr9_3NoDomain);

                        if (issueResolved2)
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(pci10p3NoDomain, "ccw");
                            doc.Body.Add(pci10p3NoDomain);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            AddEmptyPara(doc);

                            pci10p3againNoDomain.Add(CCWStar);
                            OfficeWordAPIUtil.SetParagraphTextColor(pci10p3againNoDomain, "ccw");
                            doc.Body.Add(pci10p3againNoDomain);
                        }
                        else
                        {
                            OfficeWordAPIUtil.SetParagraphTextColor(pci10p3NoDomain, "red");
                            doc.Body.Add(pci10p3NoDomain);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc);
                            AddEmptyPara(doc);
                            OfficeWordAPIUtil.SetParagraphTextColor(pci10p3againNoDomain, "red");
                            doc.Body.Add(pci10p3againNoDomain);
                        }
                        OfficeWordAPIUtil.AddEmptyParagraph(doc);
                        doc.Body.Add(pci10NoDomainTable22);


                    }
                    else
                    {
                        Paragraph notEmpty = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S106", "No inactive users found."), HorizontalAlignmentType.Center, false, false, false, "black");
                        doc.Body.Add(notEmpty);
                    }

                }
            }
            catch (Exception ex)
            {
                // Errors in the no-domain fallback are logged and swallowed so the inactive-users
                // compensating-control block below is still written.
                ReportLogger.Log("Error adding section: " + ex);
            }

            #region CCW Contstruct


            // The inactive-users compensating-control block follows all domain tables. Its item
            // text is the multi-line "Name: … Last Login: …" string used for matching, so each
            // entry prints across two lines before the colon and mitigation.
            if (issueResolved2)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line
                foreach (var item in CCWResolvedListUA2)
                {
                    if (item.resolved)
                    {
                        Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                        Run run = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true);
                        run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run runmitigation = OfficeWordAPIUtil.CreateRun(item.mitigation, false);
                        runmitigation.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        para.Add(run);
                        para.Add(runmitigation);
                        doc.Body.Add(para);

                    }
                }

                doc.Body.Add(CCWFootNote(1, "Potential Former Employee and Former Third Parties with Enabled Accounts"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

            }

            #endregion
            AddEmptyPara(doc);
            AddEmptyPara(doc);


            #endregion
            #region 13.5 Security Groups

            // Security groups get no issue check and no colouring. The section is two explanatory
            // paragraphs followed by one helper-built table per domain.
            OfficeWordAPIUtil.AddBookmark("SecurityGroups", doc);
            AddLightBlueTitle(doc, "13.3 - " + IL8NHelper._getstring(category, "S112", "SECURITY GROUPS"));
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S113", "As part of the assessment, security groups are reviewed to ensure users have appropriate permissions in accordance with their job roles."));
            AddEmptyPara(doc);
            AddPara(doc, IL8NHelper._getstring(category, "S114", "This section contains a listing of all security groups from Active Directory with detailed information on group membership by user account."));

            foreach (SqlDomain dom in ad.domains)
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

                // `ComplianceHelper` appends the domain's security group table itself. `doc` is
                // passed by ref and the GDPR module flag selects the variant.
                ComplianceHelper.AddSecurityGroupsTable(ref doc, ad, dom, Survey.Model.Survey.InFormModule.GDPR);
            }

            // When `isWorkGroup` is set, a "No Domain" heading and a red bold note are appended
            // after any domain tables, in place of a table.
            if (isWorkGroup)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                AddParaRedBold(doc, IL8NHelper._getstring(category, "S397", "Work groups don't have security groups"));
            }

            AddEmptyPara(doc);
            AddEmptyPara(doc);


            #endregion

            #region 13.6 Generic Accounts

            // The generic accounts subsection lists enabled accounts whose names look generic,
            // first per domain and then as local accounts on computers without a domain.
            OfficeWordAPIUtil.AddBookmark("GenericAccounts", doc);
            AddLightBlueTitle(doc, "13.4 - " + IL8NHelper._getstring(category, "S115", "GENERIC ACCOUNTS"));

            List<string> GenericParBreak = new List<string>() { IL8NHelper._getstring(category, "S399", "ISO 27001-2013 (9.4.1) – Information access restrictions") };
            doc.Body.Add(CreateBorderParagraph(GenericParBreak));

            // These two single-item lists, together with `accountTypeFilter`, are the arguments
            // that pull names out of each domain's worksheet topic. The names returned are
            // excluded from the generic list below.
            var UA10BTypeList = new List<string>();
            UA10BTypeList.Add(IL8NHelper._getstring(category, "S214", "Service Account"));

            var UA10AFilter = new List<string>();
            UA10AFilter.Add(IL8NHelper._getstring(category, "S215", "User Name"));

            // `t10b` is reassigned per domain. A domain whose topic is not found leaves the
            // exclusion list empty, so none of its enabled users are skipped for being in the
            // worksheet.
            Topic t10b = null;


            //Check for Risk Treatment
            ISO27001IssueDetail issueDetailsUA10B = new ISO27001IssueDetail();
            issueDetailsUA10B.IssueType = Issue.ISO27001IssueDetailType.ISO27001PotentialGenericAccounts; // This is the question generating this report section.

            //Check Assignment
            List<string> WhoWasAssignedUA10B = new List<string>();
            List<string> AssignedDateUA10B = new List<string>();
            // The flag this call returns is not read in this section. Only the resolved list built
            // from the assignment lists drives the colouring.
            bool IssueCCWUA10B = isISO27001IssueMitigated("ISO27001PotentialGenericAccounts", ref issueDetailsUA10B, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, WhoWasAssignedUA10B, AssignedDateUA10B);

            var CCWResolvedListUA10B = MakeCCWResolvedList(WhoWasAssignedUA10B, AssignedDateUA10B, surveys, "ISO27001PotentialGenericAccounts", false);

            bool issueResolvedUA10B = GDPRCCWHelper.GDPR_Resovled(CCWResolvedListUA10B);

            // A separate star run is used for the explanation paragraph. Rows build their own
            // "ccw" star runs inline.
            var ExtraStar = OfficeWordAPIUtil.CreateRun(" *", true, false, false);
            ExtraStar.VerticalAlignment = VerticalAlignment.Superscript;

            // The title and the explanation paragraph are written once, before any domain, whether
            // or not any generic accounts are later found.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S117", "Potential Generic Accounts found"), HorizontalAlignmentType.Center, false, false, true);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            var UAEmph10BIP = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S118", "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access the Data Processing Environment. If access is deemed inappropriate, further action should be taken to ensure the situation is remediated."), HorizontalAlignmentType.Center, false, false, false);
            // The explanation is red unless the generic-accounts list is resolved, in which case
            // it is recoloured "ccw" and gets the star.
            if (!issueResolvedUA10B)
            {
                OfficeWordAPIUtil.SetParagraphTextColor(UAEmph10BIP, "red");
                doc.Body.Add(UAEmph10BIP);
                AddEmptyPara(doc);
            }
            else
            {
                UAEmph10BIP.Add(ExtraStar);
                OfficeWordAPIUtil.SetParagraphTextColor(UAEmph10BIP, "ccw");
                doc.Body.Add(UAEmph10BIP);
                AddEmptyPara(doc);
            }



            foreach (SqlDomain dom in ad.domains)
            {

                // The empty list is immediately replaced by the enabled users `ad` returns for
                // this domain.
                List<User> genericUsers = new List<User>();

                //Use the database
                genericUsers = ad.GetEnabledUsersForDomain(dom.id);

                // The topic is located by the worksheet title plus two keys built by prefixing the
                // domain name with "USER_ACCESS_" and "USER_ACCESS_TABLE_".
                t10b = GDPRSurveyHelper.GetSurveyCategoryTopic(Survey.Builders.GDPR.GdprConstants.TITLE_USERACCESSREVIEWWORKSHEET, "USER_ACCESS_" + dom.Name, "USER_ACCESS_TABLE_" + dom.name, surveys);

                List<string> uaUserList10B = new List<string>();

                if (t10b != null)
                {
                    uaUserList10B = SurveyResults.GDPRGetStringListFromTopic(t10b, accountTypeFilter, UA10BTypeList, UA10AFilter);
                }

                List<User> users10B = new List<User>();
                // Users named in the worksheet extraction are passed over with an empty branch.
                // Every other enabled user is kept only if `IsGeneric` flags it from its user
                // name, display name, first name and last name.
                if (genericUsers.Count > 0)
                {
                    foreach (User users in genericUsers)
                    {
                        if (uaUserList10B.Contains(users.UserName))
                        {
                        }
                        else if (Survey.Builders.PCI.CompensatingControlsWorksheetBuilder.IsGeneric(users.UserName, users.DisplayName, users.FirstName, users.LastName))
                        {
                            users10B.Add(users);
                        }
                    }
                }

                if (users10B != null)
                {
                    // Every domain gets a heading and a generic-accounts table, even when
                    // `users10B` is empty.
                    if (!dom.IsWorkgroup)
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S228", "Domain") + ": " + dom.Name, "Heading 4");
                    }
                    else
                    {
                        OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S458", "Workgroup") + ": " + dom.Name, "Heading 4");
                    }

                    AddEmptyPara(doc);

                    // The five equal columns (5 × 20) add up to 100.
                    int[] widths10B = { 20, 20, 20, 20, 20 };
                    Table pciUGTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    Paragraph[] pciUGheader = new Paragraph[5];
                    pciUGheader[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Generic Account"), HorizontalAlignmentType.Center, true);
                    pciUGheader[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S231", "First Name"), HorizontalAlignmentType.Center, true);
                    pciUGheader[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Last Name"), HorizontalAlignmentType.Center, true);
                    pciUGheader[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S233", "Computer"), HorizontalAlignmentType.Center, true);
                    pciUGheader[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S234", "IP Address"), HorizontalAlignmentType.Center, true);
                    ReportModernUtil.CreateHeaderRowReportModernization(pciUGheader, widths10B, "center", pciUGTable);

                    foreach (User gUser in users10B)
                    {

                        // System users and "$" names are filtered at row time, after `IsGeneric`.
                        // They never produce rows, even though they were collected into
                        // `users10B`.
                        if (NdHelper.IsSystemUser(gUser.UserName))
                            continue;
                        else if (gUser.UserName.EndsWith("$")) // Computer Accounts, not users.
                            continue;

                        Paragraph[] ppTabMad = new Paragraph[5];

                        // The match key is the domain and user joined with a backslash. For
                        // example, domain "CORP" and user "reception" match an item whose
                        // issueText is "CORP\reception". The first cell shows that same joined
                        // text with the star.
                        if (issueResolvedUA10B && CCWResolvedListUA10B.Any(x => x.issueText == $@"{dom.Name}\{gUser.UserName}"))
                        {
                            var holderP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                            var mitigationP = new Run(" *");
                            mitigationP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            mitigationP.VerticalAlignment = VerticalAlignment.Superscript;
                            var runitemP = new Run(dom.Name + @"\" + gUser.UserName);
                            runitemP.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            holderP.Add(runitemP);
                            holderP.Add(mitigationP);
                            ppTabMad[0] = holderP;
                        }
                        else
                        {
                            ppTabMad[0] = OfficeWordAPIUtil.CreateParagraph(dom.Name + @"\" + gUser.UserName, HorizontalAlignmentType.Center);
                        }

                        ppTabMad[1] = OfficeWordAPIUtil.CreateParagraph(gUser.FirstName, HorizontalAlignmentType.Center);
                        ppTabMad[2] = OfficeWordAPIUtil.CreateParagraph(gUser.LastName, HorizontalAlignmentType.Center);
                        // Domain accounts have no single computer, so the Computer and IP Address
                        // cells are left empty. They are filled only in the local-account table
                        // below.
                        ppTabMad[3] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
                        ppTabMad[4] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);

                        ReportModernUtil.CreateRowReportModernization(ppTabMad, widths10B, pciUGTable);
                    }

                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(pciUGTable, OfficeWordAPIUtil.DefaultTableFontSize, IL8NHelper._getstring(category, "S116", "No generic accounts found."));
                    doc.Body.Add(pciUGTable);
                }
            }

            try
            {
                // This block covers local accounts on computers without a domain. Any exception is
                // logged and the compensating-control block is still written.
                var UA10BTypeListU = new List<string>() { "Service Account" };
                List<UserAccess> UAfinderLocal = new List<UserAccess>();

                // The worksheet rows whose account type is one of the localised former-user labels
                // are collected. Their names are then skipped when scanning local accounts.
                foreach (var item in UKGDPRUtils.OutputUserAccessTable(userAccessSurvey))
                {
                    if (tuaccountTypeFilter.Contains(item.AccountType))
                        UAfinderLocal.Add(item);
                }


                List<LocalAccount> localAccountsU = new List<LocalAccount>();
                // A local account is kept when its name does not equal a former-user row's
                // `UserName` and `IsGeneric` flags it. The account's `FullName` is passed in the
                // display-name position.
                var la1 = ad.GetLocalAccountsForDomainWithComputers(-1);
                foreach (var item in la1)
                {
                    if (UAfinderLocal.Any(x => x.UserName == item.Name))
                        continue;
                    else if (Survey.Builders.PCI.CompensatingControlsWorksheetBuilder.IsGeneric(item.Name, item.FullName, item.FirstName, item.LastName))
                    {
                        localAccountsU.Add(item);
                    }
                }
                // The "No Domain" heading and table appear only when at least one local generic
                // account survives the filters.
                if (localAccountsU != null && localAccountsU.Count > 0)
                {
                    AddEmptyPara(doc);
                    OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                    AddEmptyPara(doc);
                    int[] widths10BU = { 20, 20, 20, 20, 20 };
                    Table pciUGTableU = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                    Paragraph[] pciUGheaderU = new Paragraph[5];
                    pciUGheaderU[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S230", "Generic Account"), HorizontalAlignmentType.Center, true);
                    pciUGheaderU[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S231", "First Name"), HorizontalAlignmentType.Center, true);
                    pciUGheaderU[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S232", "Last Name"), HorizontalAlignmentType.Center, true);
                    pciUGheaderU[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S233", "Computer"), HorizontalAlignmentType.Center, true);
                    pciUGheaderU[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S234", "IP Address"), HorizontalAlignmentType.Center, true);
                    ReportModernUtil.CreateHeaderRowReportModernization(pciUGheaderU, widths10BU, "center", pciUGTableU);
                    foreach (LocalAccount local in localAccountsU)
                    {
                        Paragraph[] ppTabMadU = new Paragraph[5];

                        // The match key is the computer name and account joined with a backslash.
                        // For example, "PC01" and "kiosk" match "PC01\kiosk". The cell itself
                        // shows only the account name with the star.
                        if (issueResolvedUA10B && CCWResolvedListUA10B.Any(x => x.issueText == local.ComputerName + @"\" + local.Name))
                        {
                            var holderPU = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "ccw");
                            var mitigationPU = new Run(" *");
                            mitigationPU.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            mitigationPU.VerticalAlignment = VerticalAlignment.Superscript;
                            var runitemPU = new Run(local.Name);
                            runitemPU.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("ccw"));
                            holderPU.Add(runitemPU);
                            holderPU.Add(mitigationPU);
                            ppTabMadU[0] = holderPU;
                        }
                        else
                        {
                            ppTabMadU[0] = OfficeWordAPIUtil.CreateParagraph(local.Name, HorizontalAlignmentType.Center);
                        }

                        ppTabMadU[1] = OfficeWordAPIUtil.CreateParagraph(local.FirstName, HorizontalAlignmentType.Center);
                        ppTabMadU[2] = OfficeWordAPIUtil.CreateParagraph(local.LastName, HorizontalAlignmentType.Center);
                        ppTabMadU[3] = OfficeWordAPIUtil.CreateParagraph(local.ComputerName, HorizontalAlignmentType.Center);
                        // The IP column is looked up from the computer name for each row, so an
                        // account listed on several computers shows each computer's address.
                        ppTabMadU[4] = OfficeWordAPIUtil.CreateParagraph(ad.GetV4IpFromComputer(local.ComputerName), HorizontalAlignmentType.Center);

                        ReportModernUtil.CreateRowReportModernization(ppTabMadU, widths10BU, pciUGTableU);
                    }

                    OfficeWordAPIUtil.AddRowToTableNoEntriesCustom(pciUGTableU, OfficeWordAPIUtil.DefaultTableFontSize, IL8NHelper._getstring(category, "S116", "No generic accounts found."));
                    doc.Body.Add(pciUGTableU);

                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log("Error adding section: " + ex);
            }

            #region CCW Contstruct

            // The generic accounts compensating-control block lists only resolved items, after
            // both the domain tables and the local table.
            if (issueResolvedUA10B)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line
                foreach (var item in CCWResolvedListUA10B)
                {
                    if (item.resolved)
                    {
                        Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                        Run run = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true);
                        run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        Run runmitigation = OfficeWordAPIUtil.CreateRun(item.mitigation, false);
                        runmitigation.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                        para.Add(run);
                        para.Add(runmitigation);
                        doc.Body.Add(para);

                    }
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S429", "Potential Generic Accounts Found")));

            }

            #endregion

            AddEmptyPara(doc);
            AddEmptyPara(doc);


            #endregion
            #region 13.7 Password Management
            // The password management subsection shows password policy consistency and settings,
            // the three related compensating-control blocks, lockout policy, and users whose
            // passwords never expire.
            OfficeWordAPIUtil.AddBookmark("PasswordManagement", doc);
            AddLightBlueTitle(doc, "13.5 - " + IL8NHelper._getstring(category, "S119", "PASSWORD MANAGEMENT"));

            List<string> PasswordMgmParBreak = new List<string>() { IL8NHelper._getstring(category, "S120", "ISO 27001 (9.4.3): Password management system") };
            doc.Body.Add(CreateBorderParagraph(PasswordMgmParBreak));


            AddPara(doc, IL8NHelper._getstring(category, "S121", "Proper password management is vital for ensuring the security of the network. Password complexity and expiration policy should be enabled and enforced by Group Policy when possible."));
            AddEmptyPara(doc);

            // Both keys are read with the dictionary indexer outside any try block. "Password
            // Policy" and "Account Lockout Policy" must be present, or a `KeyNotFoundException`
            // stops the method here.
            Dictionary<string, int> pcid11 = sa.GetPolicyConsistency();

            int passPolicyPass = pcid11["Password Policy"];
            int acPolicyPass = pcid11["Account Lockout Policy"];

            Dictionary<string, List<PolicySettingRow>> pciPassworwds = sa.GetPasswordPolicyRows();
            // The consistency line appears only when policy rows exist. Below 100 it is red. For
            // example, 80 with 25 sampled computers reads "Only 80% consistent (based on 25
            // computers sampled)", and exactly 100 shows "Consistent".
            if (pciPassworwds.Count > 0)
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S220", "Password Policy Consistency"), HorizontalAlignmentType.Center, false, false, true));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                if (passPolicyPass < 100)
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S217", "Only ") + passPolicyPass.ToString() + IL8NHelper._getstring(category, "S218", "% consistent (based on ") + sa.ComputerList.Count.ToString() + IL8NHelper._getstring(category, "S219", " computers sampled)"), HorizontalAlignmentType.Center, false, false, false, "red"));
                else
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S216", "Consistent"), HorizontalAlignmentType.Center, false, false, false));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table PasswordTable;
            // The modernised or classic policy table is chosen by the global flag. Both receive
            // the computer count used in the consistency sentence.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                PasswordTable = ComplianceHelper.AddPolicyTableReportModernization(doc, pciPassworwds, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.GDPR);
            }
            else
            {
                PasswordTable = ComplianceHelper.AddPolicyTable(doc, pciPassworwds, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.GDPR);
            }

            //Risk Accepted

            ISO27001IssueDetail issueDetailsPass = new ISO27001IssueDetail();
            // Three issue types are checked here: change policy, repeat policy and required
            // authentication. Each gets its own detail, assignment lists and resolved flag, and
            // their blocks share one heading below.
            issueDetailsPass.IssueType = Issue.ISO27001IssueDetailType.ISO27001PasswordChangePolicy; // This is the question generating this report section.

            //Check Assignment
            List<string> WhoWasAssignedP = new List<string>();
            List<string> AssignedDateP = new List<string>();
            bool IssueCCWP = isISO27001IssueMitigated("ISO27001PasswordChangePolicy", ref issueDetailsPass, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, WhoWasAssignedP, AssignedDateP);

            var CCWResolvedListP = MakeCCWResolvedList(WhoWasAssignedP, AssignedDateP, surveys, "ISO27001PasswordChangePolicy", false);

            bool issueResolvedP = GDPRCCWHelper.GDPR_Resovled(CCWResolvedListP);

            ISO27001IssueDetail issueDetailsREPRE = new ISO27001IssueDetail();
            issueDetailsREPRE.IssueType = Issue.ISO27001IssueDetailType.ISO27001PasswordRepeatPolicy; // This is the question generating this report section.

            //Check Assignment
            List<string> WhoWasAssignedREPRE = new List<string>();
            List<string> AssignedDateREPRE = new List<string>();
            bool IssueCCWREPRE = isISO27001IssueMitigated("ISO27001PasswordRepeatPolicy", ref issueDetailsREPRE, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, WhoWasAssignedREPRE, AssignedDateREPRE);
            var CCWResolvedListREPRE = MakeCCWResolvedList(WhoWasAssignedREPRE, AssignedDateREPRE, surveys, "ISO27001PasswordRepeatPolicy", false);
            bool issueResolvedREPRE = GDPRCCWHelper.GDPR_Resovled(CCWResolvedListREPRE);


            ISO27001IssueDetail issueDetailsREA = new ISO27001IssueDetail();
            issueDetailsREA.IssueType = Issue.ISO27001IssueDetailType.ISO27001RequiredAuthentication; // This is the question generating this report section.

            //Check Assignment
            List<string> WhoWasAssignedREA = new List<string>();
            List<string> AssignedDateREA = new List<string>();
            bool IssueCCWREA = isISO27001IssueMitigated("ISO27001RequiredAuthentication", ref issueDetailsREA, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, WhoWasAssignedREA, AssignedDateREA);
            var CCWResolvedListREA = MakeCCWResolvedList(WhoWasAssignedREA, AssignedDateREA, surveys, "ISO27001RequiredAuthentication", false);
            bool issueResolvedREA = GDPRCCWHelper.GDPR_Resovled(CCWResolvedListREA);

            // The "Compensating Control" heading is written once if any of the three is resolved.
            // Each resolved type then adds its own item listing and labelled footnote, in the
            // fixed order change, repeat, authentication.
            if (issueResolvedP || issueResolvedREPRE || issueResolvedREA)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                if (issueResolvedP)
                {
                    foreach (var item in CCWResolvedListP)
                    {
                        if (item.resolved)
                        {
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                            Run run = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true);
                            run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run runmitigation = OfficeWordAPIUtil.CreateRun(item.mitigation, false);
                            runmitigation.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            para.Add(run);
                            para.Add(runmitigation);
                            doc.Body.Add(para);

                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S430", "Password Change Policy Not Enforced")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                }

                if (issueResolvedREPRE)
                {
                    foreach (var item in CCWResolvedListREPRE)
                    {
                        if (item.resolved)
                        {
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                            Run run = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true);
                            run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run runmitigation = OfficeWordAPIUtil.CreateRun(item.mitigation, false);
                            runmitigation.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            para.Add(run);
                            para.Add(runmitigation);
                            doc.Body.Add(para);

                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S431", "Password Repeat Policy Not Enforced")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                }

                if (issueResolvedREA)
                {
                    foreach (var item in CCWResolvedListREA)
                    {
                        if (item.resolved)
                        {
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                            Run run = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true);
                            run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run runmitigation = OfficeWordAPIUtil.CreateRun(item.mitigation, false);
                            runmitigation.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            para.Add(run);
                            para.Add(runmitigation);
                            doc.Body.Add(para);

                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S432", "Systems without Required Authentication")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                }
            }


            // The lockout part mirrors the password part: an explanation, a consistency line shown
            // only when rows exist, then the policy table. It has no compensating-control check of
            // its own.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S122", "Proper account lockout policy settings will prevent both interactive and automated attempts to compromise passwords."), HorizontalAlignmentType.Center);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Dictionary<string, List<PolicySettingRow>> pciAcountLockout = sa.GetAccountLockoutPolicyRows();
            if (pciAcountLockout.Count > 0)
            {
                doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S221", "Account Lockout Policy Consistency"), HorizontalAlignmentType.Center, false, false, true));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                if (acPolicyPass < 100)
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S217", "Only ") + acPolicyPass.ToString() + IL8NHelper._getstring(category, "S218", "% consistent (based on ") + sa.ComputerList.Count.ToString() + IL8NHelper._getstring(category, "S219", " computers sampled)"), HorizontalAlignmentType.Center, false, false, false, "red"));
                else
                    doc.Body.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S216", "Consistent"), HorizontalAlignmentType.Center, false, false, false));

                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }

            Table AcTable;
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                AcTable = ComplianceHelper.AddPolicyTableReportModernization(doc, pciAcountLockout, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.GDPR);
            }
            else
            {
                AcTable = ComplianceHelper.AddPolicyTable(doc, pciAcountLockout, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.GDPR);
            }

            List<User> neverExpires = new List<User>();

            //Get Users that never expire
            try
            {
                // SQLite compares text case-sensitively by default, so both spellings of the false
                // value are listed. Only enabled accounts are selected. If the query fails, the
                // error is logged and `neverExpires` stays empty, which drops the whole
                // never-expire block.
                string query = @"select * from users where ( pwdexpires = 'FALSE' or pwdexpires = 'False') and access='enabled' ";

                DataTable results = new DataTable();

                ad.db.GetDataTable(query, ref results);
                foreach (DataRow dr in results.Rows)
                {
                    // Rows are mapped to `User` objects one at a time, and system users are
                    // dropped before counting. The count of this filtered list decides where the
                    // last comma falls.
                    User user = new User(dr);
                    if (NdHelper.IsSystemUser(user.UserName))
                        continue;

                    neverExpires.Add(user);
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log($"Error: {ex}");
            }

            Paragraph neverListP = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);

            // The counter is 1-based so that `runCounter == neverExpires.Count` is true exactly on
            // the last name, which is the only one not followed by ", ".
            int runCounter = 1;

            //Risk Accepted

            ISO27001IssueDetail issueDetails20 = new ISO27001IssueDetail();
            issueDetails20.IssueType = Issue.ISO27001IssueDetailType.ISO27001PasswordExpiration; // This is the question generating this report section.

            //Check Assignment
            List<string> WhoWasAssigned20 = new List<string>();
            List<string> AssignedDate20 = new List<string>();
            // Unlike the other checks in this method, this call's returned flag is read: it is the
            // second way a name can be shown in "ccw" below.
            bool IssueCCW20 = isISO27001IssueMitigated("ISO27001PasswordExpiration", ref issueDetails20, ad, sa, surveys, reportStyle, externalScanList, internalScanList, savedServices, WhoWasAssigned20, AssignedDate20);

            var CCWResolvedList20 = MakeCCWResolvedList(WhoWasAssigned20, AssignedDate20, surveys, "ISO27001PasswordExpiration", false);

            bool issueResolved20 = GDPRCCWHelper.GDPR_Resovled(CCWResolvedList20);

            if (neverExpires.Count > 0)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line
                AddPara(doc, IL8NHelper._getstring(category, "S123", "Except for service accounts, all passwords for users that can potentially log in should be set to expire on a regular basis.  The following users have passwords that are set to never expire:"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                //Do a complicated credential list
                foreach (User user in neverExpires)
                {

                    Run neverExpire = OfficeWordAPIUtil.CreateRun(user.UserName, false);
                    // Each name is drawn one of three ways. A resolved item whose issueText equals
                    // the user name gives "ccw" plus star. Otherwise, a true `IssueCCW20` gives
                    // "ccw" plus star. Otherwise the name is red. With names A, B and C all red,
                    // the paragraph reads "A, B, C"; if all are matched, it reads "A *, B *, C *".
                    if (issueResolved20 && CCWResolvedList20.Exists(x => x.issueText == user.UserName && x.resolved == true))
                    {
                        // This overload recolours the existing run rather than creating a new one,
                        // so `neverExpire` must be built before it is called.
                        OfficeWordAPIUtil.CreateRunColor(neverExpire, "ccw");
                        neverListP.Add(neverExpire);
                        if (runCounter == neverExpires.Count)
                        {
                            neverListP.Add(CCWStar);
                        }
                        else
                        {
                            neverListP.Add(CCWStar);
                            Run comma = OfficeWordAPIUtil.CreateRun(", ", false);
                            neverListP.Add(comma);
                        }
                    }
                    else if (IssueCCW20)
                    {
                        OfficeWordAPIUtil.CreateRunColor(neverExpire, "ccw");
                        neverListP.Add(neverExpire);
                        if (runCounter == neverExpires.Count)
                        {
                            neverListP.Add(CCWStar);
                        }
                        else
                        {
                            neverListP.Add(CCWStar);
                            Run comma = OfficeWordAPIUtil.CreateRun(", ", false);
                            neverListP.Add(comma);
                        }
                    }
                    else
                    {
                        OfficeWordAPIUtil.CreateRunColor(neverExpire, "red");
                        if (runCounter == neverExpires.Count)
                        {
                            neverListP.Add(neverExpire);
                        }
                        else
                        {
                            neverListP.Add(neverExpire);
                            Run comma = OfficeWordAPIUtil.CreateRun(", ", false);
                            neverListP.Add(comma);
                        }

                    }
                    runCounter++;
                }

                // All names share one centred paragraph, so the list wraps as running text rather
                // than forming one line per user.
                doc.Body.Add(neverListP);
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

            }

            // The never-expire compensating-control block is written whenever the list is
            // resolved, even when no never-expire users were found above.
            if (issueResolved20)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S396", "Compensating Control"), HorizontalAlignmentType.Center, false, false, true, "black", true);
                OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line
                if (issueResolved20)
                {
                    foreach (var item in CCWResolvedList20)
                    {
                        if (item.resolved)
                        {
                            Paragraph para = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false, "black");
                            Run run = OfficeWordAPIUtil.CreateRun(item.issueText + ": ", true);
                            run.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            Run runmitigation = OfficeWordAPIUtil.CreateRun(item.mitigation,false);
                            runmitigation.Color = new RunContentColor(OfficeWordAPIUtil.SetColor("black"));
                            para.Add(run);
                            para.Add(runmitigation);
                            doc.Body.Add(para);

                        }
                    }
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                    doc.Body.Add(CCWFootNote(1, IL8NHelper._getstring(category, "S433", "User Password Set To Never Expire")));
                    OfficeWordAPIUtil.AddEmptyParagraph(doc); // 1 blank line

                }
            }
            AddEmptyPara(doc);
            AddEmptyPara(doc);
            AddEmptyPara(doc);


            #endregion
            #region 13.8 Utility Programs

            // The utility programs subsection lists administrative accounts through
            // `ComplianceHelper`, plus local administrators when `isWorkGroup` is set.
            OfficeWordAPIUtil.AddBookmark("UtilityPrograms", doc);
            AddLightBlueTitle(doc, "13.6 - " + IL8NHelper._getstring(category, "S398", "UTILITY PROGRAMS"));

            List<string> Utilities = new List<string>() { IL8NHelper._getstring(category, "S125", "ISO 27001 (9.4.4): Use of privileged utility programs") };
            doc.Body.Add(CreateBorderParagraph(Utilities));

            AddPara(doc, IL8NHelper._getstring(category, "S126", "The use of privileged utility programs is restricted to administrators only.  The following is a list of administrative accounts in the environment that may have access to such applications."));
            AddEmptyPara(doc);

            // The administrator review table comes from the modernised or classic helper, chosen
            // by the same global flag used throughout.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ComplianceHelper.AdministratorReviewTableReportModernization(doc, ad, Survey.Model.Survey.InFormModule.GDPR);
            }
            else
            {
                ComplianceHelper.AdministratorReviewTable(doc, ad, Survey.Model.Survey.InFormModule.GDPR);
            }

            if (isWorkGroup)
            {
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S271", "No Domain"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Local accounts are kept only when `Groups` equals exactly "Administrators". An
                // account whose `Groups` text holds anything else, including other groups as well,
                // does not match.
                List<LocalAccount> localAdminsU = ad.GetLocalAccounts().FindAll(x => x.Groups == "Administrators").ToList();


                Table tableAdmin = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // The three widths add up to 100, and the same array sizes both the header cells
                // and the data cells.
                int[] widths = { 25, 25, 50 };
                Cell cusername = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S249", "Username"), HorizontalAlignmentType.Center, true, false, false, widths[0], "center");
                // The second header reads "IP Address" and its column holds the address found for
                // the account's computer.
                Cell ccomputer = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S234", "IP Address"), HorizontalAlignmentType.Center, true, false, false, widths[1], "center");
                Cell cl = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(category, "S229", "Last Logon"), HorizontalAlignmentType.Center, true, false, false, widths[2], "center");

                Row rowi = new Row();
                rowi.Add(cusername);
                rowi.Add(ccomputer);
                rowi.Add(cl);
                OfficeWordAPIUtil.AddHeaderRowToTable(tableAdmin, rowi);

                // With no local administrators, the table still gets its header and a no-entries
                // row.
                if (localAdminsU.Count == 0)
                {
                    OfficeWordAPIUtil.TableTextSize(tableAdmin);

                    ReportModernUtil.GDPRAddRowToTableNoEntries(tableAdmin);
                    doc.Body.Add(tableAdmin);
                }
                else
                {
                    foreach (LocalAccount la in localAdminsU)
                    {
                        // The name is joined with a forward slash here, unlike the backslash keys
                        // used in the generic accounts section.
                        string name = la.ComputerName + "/" + la.Name;
                        // The last logon is printed with the value's own `ToString()`, not through
                        // `_reportStyle` date formatting.
                        string lastLogin = la.LastLogon.ToString();
                        string v4 = ad.GetV4IpFromComputer(la.ComputerName);

                        Cell username = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Center), widths[0]);
                        Cell computer = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(v4, HorizontalAlignmentType.Center), widths[1]);
                        Cell l = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(lastLogin, HorizontalAlignmentType.Center), widths[2]);

                        Row row = new Row();
                        row.Add(username);
                        row.Add(computer);
                        row.Add(l);
                        ReportModernUtil.AddRowToTableReportModernization(tableAdmin, row);
                    }
                    doc.Body.Add(tableAdmin);
                }
            }


            // The page break closes the chapter so whatever follows starts on a new page.
            OfficeWordAPIUtil.AddPageBreak(doc);

            #endregion
        }
        #endregion
    }
}
