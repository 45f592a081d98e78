/*
 * Writes section 4.1 of the HIPAA evidence-of-compliance Word document, covering system activity
 * review and unique user identification. It adds a bookmark, a heading, a bordered block quoting
 * the two regulation citations and explanatory text. Next comes a table of enabled and disabled
 * user counts per role, tallied from the user identification worksheet in either its tabular or
 * its topic-per-user form. The generic-logins entry of the compliance worksheet issue list then
 * picks the colour of the generic-account paragraphs. Those sub-items become a table of accounts,
 * matched against enabled domain users or local accounts from the assessment data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Drawing;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using NetworkAssessment.Reports.Util;
using static NetworkAssessment.Reports.Util.OfficeWordAPIUtil;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using NetworkDetectiveHelper;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using ComplianceMonitor.Core;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {

        /// <summary>
        /// Builds the whole section by appending to doc.Body in order, so the order of the calls
        /// below is the order in the document. A null ccwIssue is allowed and is handled the same
        /// as a list with no GenericLogins entry.
        /// </summary>
        private static void InformationSystemActivityReview(WordDocument doc, AssessmentData ad, Survey.Model.Survey userIdentificationWorksheet, List<HIPAACCW> ccwIssue)
        {
            // The bookmark is placed before the heading so a link to "Users1" lands at the start
            // of this section.
            OfficeWordAPIUtil.AddBookmark("Users1", doc);

            // Every visible string goes through IL8NHelper with a key and an English fallback, so
            // translated text replaces the default when one exists for _category.
            AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S103", "4.1 - Information System Activity Review / Unique User Identification"), "Heading 2");

            AddEmptyParagraph(doc);
            // Each paragraph holds one bold citation run followed by its plain description run,
            // and both paragraphs share one bordered block.
            var j1 = new Paragraph();
            var m1 = CreateRun(IL8NHelper._getstringSectional(_category, "S104", "§164.308(a)(1)(ii)(d): "), true);
            var m2 = CreateRun(IL8NHelper._getstring(_category, "S105", "Security Management Process - Implement procedures to regularly review records of information system activity, such as audit logs, access reports, and security incident tracking reports."));

            j1.Add(m1);
            j1.Add(m2);
            var j2 = new Paragraph();
            var m3 = CreateRun(IL8NHelper._getstringSectional(_category, "S106", "§164.312(a)(2)(i): "), true);
            var m4 = CreateRun(IL8NHelper._getstring(_category, "S107", "Access Control - Assign a unique name and/or number for identifying and tracking user identity. Ensure that system activity can be traced to a specific user. Ensure that the necessary data is available in the system logs to support audit and other related business functions."));

            j2.Add(m3);
            j2.Add(m4);
            // Nothing from j1 or j2 reaches the body until this call wraps them in the bordered
            // block.
            AddBorderedTextBlock(doc, new List<Paragraph>() { j1, j2 });

            AddEmptyParagraph(doc);

            AddParagraph(doc, IL8NHelper._getstring(_category, "S108", "We employ the use of Windows Authenticated users as a means for unique user identification."), HorizontalAlignmentType.Justified);

            AddEmptyParagraph(doc);

            // Built from several runs so the two worksheet and report names can be formatted
            // differently from the linking words around them.
            var s = new Paragraph();
            var r1 = CreateRun(IL8NHelper._getstring(_category, "S109", "As part of our regular review of system activity, we validate the list of current users and identify former employees and vendors who may still have access. This review involves looking at audit logs, access reports, and reviewing security incident tracking reports. During the review, generic accounts logins are also identified for further investigation. "));
            var r2 = CreateRun(IL8NHelper._getstring(_category, "S110", "See the "), false, true);
            var r3 = CreateRun(IL8NHelper._getstring(_category, "S111", "User Identification Worksheet"), false, true, true);
            var r4 = CreateRun(IL8NHelper._getstring(_category, "S112", " and "), false, true);
            var r5 = CreateRun(IL8NHelper._getstring(_category, "S113", "Login History by Computer Report"), false, true, true);
            var r6 = CreateRun(IL8NHelper._getstring(_category, "S114", " for further details. "), false, true);

            s.Add(r1);
            s.Add(r2);
            s.Add(r3);
            s.Add(r4);
            s.Add(r5);
            s.Add(r6);
            doc.Body.Add(s);

            AddEmptyParagraph(doc);

            // The summary table has three columns: role, enabled count and disabled count. The
            // widths 56, 22 and 22 passed to each cell add up to 100.
            Table basicTable = OfficeWordAPIUtil.BasicTable();
            var cellWidths = new int[] { 56, 22, 22 };

            var row = new Row();
            var c1 = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Justified, true, false, false, 56);
            var c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S115", "# Enabled Users"), HorizontalAlignmentType.Justified, true, false, false, 22);
            var c3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S116", "# Disabled Users"), HorizontalAlignmentType.Justified, true, false, false, 22);

            row.Add(c1);
            row.Add(c2);
            row.Add(c3);

            // The header row goes in with index 0; the data rows below use index 1.
            OfficeWordAPIUtil.AddHeaderRowToTable(basicTable, row, 0);

            // Only these seven roles appear as rows, in this order. The loops below still count
            // any other response text, but such counts are never shown.
            var rolePermissionFilter = new List<string>(new string[] { "Employee - ePHI authorization", "Employee - no ePHI authorization", "Vendor - ePHI authorization", "Vendor - no ePHI authorization", "Former Employee", "Former Vendor", "Service Account"});

            // Both dictionaries are keyed by the role text exactly as the worksheet response gives
            // it. Matching is case-sensitive, so "former employee" would not add to "Former
            // Employee".
            var enabledFilterWithCount = new Dictionary<string, int>();
            var disabledFilterWithCount = new Dictionary<string, int>();

            // Seeding every role with 0 lets the table show a row for roles nobody picked. It also
            // keeps the indexer lookups in the output loop from throwing for a missing key.
            foreach(var filter in rolePermissionFilter)
            {
                enabledFilterWithCount.Add(filter, 0);
                disabledFilterWithCount.Add(filter, 0);
            }


            // The worksheet is read in one of two shapes. In the tabular shape each user is a row
            // in a table topic; otherwise each user is its own topic.
            var isTabular = SurveyHelper.IsSurveyTabular(userIdentificationWorksheet);
            if (isTabular)
            {
                List<Topic> topics = SurveyHelper.GetTopicsWithStyle(userIdentificationWorksheet, SurveyHelper.TopicStyle.Table);

                foreach (var topic in topics)
                {
                    // Gets the rows that carry a response, with 4 passed as given. Each row's
                    // Response is the chosen role and its Tags hold the account status.
                    List<RowResponse> rowsAndResponses = SurveyHelper.GetRowsWithResponse(topic, 4);

                    foreach (var rr in rowsAndResponses)
                    {
                        // Rows with no role chosen are skipped, so unanswered users are counted
                        // nowhere.
                        if (!string.IsNullOrEmpty(rr.Response))
                        {
                            // Tags[1] holds the status, so rows with fewer than two tags are
                            // skipped rather than indexed.
                            if (rr.Row.Tags.Count > 1)
                            {
                                var userStatus = rr.Row.Tags[1].ToString();

                                // Only the exact text ENABLED, in any case, counts as enabled. Any
                                // other status, including an empty one, falls into the disabled
                                // count.
                                if (userStatus.ToUpper() == "ENABLED")
                                {
                                    if (enabledFilterWithCount.ContainsKey(rr.Response))
                                        enabledFilterWithCount[rr.Response]++;
                                    else
                                        enabledFilterWithCount.Add(rr.Response, 1);
                                }
                                else
                                {
                                    if (disabledFilterWithCount.ContainsKey(rr.Response))
                                        disabledFilterWithCount[rr.Response]++;
                                    else
                                        disabledFilterWithCount.Add(rr.Response, 1);
                                }

                            }
                        }
                    }
                }
            }
            else
            {
                // In the non-tabular shape the users are the topics returned under this
                // identifier, and each topic's own Response and Tags play the part of the row's.
                List<Topic> topics = SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION");
                foreach (var topic in topics)
                {
                    // Same rules as the tabular branch: topics with no response or fewer than two
                    // tags are ignored.
                    if (!string.IsNullOrEmpty(topic.Response))
                    {
                        if (topic.Tags.Count > 1)
                        {
                            string userStatus = topic.Tags[1];

                            if (userStatus.ToUpper() == "ENABLED")
                            {
                                if (enabledFilterWithCount.ContainsKey(topic.Response))
                                    enabledFilterWithCount[topic.Response]++;
                                else
                                    enabledFilterWithCount.Add(topic.Response, 1);
                            }
                            else
                            {
                                if (disabledFilterWithCount.ContainsKey(topic.Response))
                                    disabledFilterWithCount[topic.Response]++;
                                else
                                    disabledFilterWithCount.Add(topic.Response, 1);
                            }
                        }
                    }
                }
            }

            // Rows are written in the order of rolePermissionFilter, not in the order roles were
            // met in the worksheet.
            foreach (var filter in rolePermissionFilter)
            {

                // The indexer lookup is safe here because every filter key was seeded with 0
                // above.
                int enabledFC = enabledFilterWithCount[filter];
                var rc1 = OfficeWordAPIUtil.CreateCell(filter, HorizontalAlignmentType.Justified, false, false, false, 56);
                var rc2 = OfficeWordAPIUtil.CreateCell(enabledFC.ToString(), HorizontalAlignmentType.Center, false, false, false, 22);


                int disabledFC = disabledFilterWithCount[filter];
                var rc3 = OfficeWordAPIUtil.CreateCell(disabledFC.ToString(), HorizontalAlignmentType.Center, false, false, false, 22);

                var r = new Row();

                r.Add(rc1);
                r.Add(rc2);
                r.Add(rc3);
                OfficeWordAPIUtil.AddRowToTable(basicTable, r, 1);

                // Flags former staff or vendors whose accounts are still enabled. For example,
                // "Former Employee" with an enabled count of 2 gets its role cell red and bold and
                // its count bold. The same role with 0 enabled keeps the normal style.
                if( filter.ToUpper().StartsWith("FORMER") && enabledFC > 0) {
                    OfficeWordAPIUtil.SetCellTextColor(r, 0, "red");
                    OfficeWordAPIUtil.SetCellTextBoldness(r, 0, true);
                    OfficeWordAPIUtil.SetCellTextBoldness(r, 1, true);
                }
            }

            // Text size is applied once all rows exist, so it reaches the header and every data
            // row.
            OfficeWordAPIUtil.TableTextSize(basicTable);

            doc.Body.Add(basicTable);


            AddEmptyParagraph(doc);

            // Despite its name, this flag only records that a GenericLogins entry exists in
            // ccwIssue; whether it is resolved is checked per sub-item below.
            bool genericLoginsHaveBeenResolved = false;

            var genericLoginsExceptions = new List<string>();
            var genericLoginsIssues = new List<string>();
            HIPAACCW genericLogins = default;
            // The null check keeps the Exists call from running on a missing list; genericLogins
            // then stays default and no issues are collected.
            if (ccwIssue != null)
            {
                genericLoginsHaveBeenResolved = ccwIssue.Exists(x => x.issueCodeId == "GenericLogins");
            }
            if (genericLoginsHaveBeenResolved)
            {
                // Find returns the first entry with this code, so only one GenericLogins entry's
                // sub-items are used.
                genericLogins = ccwIssue.Find(x => x.issueCodeId == "GenericLogins");
                foreach (var gla in genericLogins.subItems)
                {
                    genericLoginsIssues.Add(gla.subItem);
                    // A sub-item counts as an exception when the entry as a whole is resolved or
                    // has blanket text, or else when that sub-item has its own mitigation text.
                    // For example, 3 sub-items on an unresolved entry with no blanket text, 2 of
                    // them mitigated, give 3 issues and 2 exceptions.
                    if (genericLogins.resolved || genericLogins.blanketText != null)
                    {
                        genericLoginsExceptions.Add(gla.subItem);
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(gla.mitigatesText))
                        {
                            genericLoginsExceptions.Add(gla.subItem);
                        }
                    }
                }
            }

            AddEmptyParagraph(doc);

            // With no sub-items the section states that no unauthorized logins were noted, and the
            // account table is not built at all.
            if (genericLoginsIssues.Count == 0)
            {
                AddParagraph(doc, IL8NHelper._getstring(_category, "S118", "Potential Generic Accounts found"), HorizontalAlignmentType.Justified, true, true, true, " ", true);
                AddParagraph(doc, IL8NHelper._getstring(_category, "S117", "No unauthorized logins were noted."), HorizontalAlignmentType.Justified, false, true, false, " ", true);
                AddEmptyParagraph(doc);
            }
            else
            {
                // Full coverage means every listed account has an exception, so the heading and
                // text use the "ccw" colour. In the example of 3 issues and 2 exceptions, 2 < 3
                // and the red branch is used instead.
                if (genericLoginsExceptions.Count >= genericLoginsIssues.Count)
                {
                    // Assembled from runs so an asterisk can follow the heading text, pointing to
                    // the footnote written after the table.
                    var headingParagraph = CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                    var headingRun = CreateRun(IL8NHelper._getstring(_category, "S118", "Potential Generic Accounts found"), true, true, true);
                    var headingMarkRun = CreateRun(" *", true, true, false);
                    headingParagraph.Add(headingRun);
                    headingParagraph.Add(headingMarkRun);
                    OfficeWordAPIUtil.ChangeParagraphTextColor(headingParagraph, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                    doc.Body.Add(headingParagraph);
                    AddParagraph(doc, IL8NHelper._getstring(_category, "S119", "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access ePHI. If access is deemed inappropriate, further action should be taken to ensure the situation is remediated."), HorizontalAlignmentType.Justified, false, true, false, "ccw", false);
                }
                else
                {
                    // The red branch writes the heading without the asterisk, even though a
                    // footnote may still follow the table when some exceptions exist.
                    AddParagraph(doc, IL8NHelper._getstring(_category, "S118", "Potential Generic Accounts found"), HorizontalAlignmentType.Justified, true, true, true, "red", true);
                    AddParagraph(doc, IL8NHelper._getstring(_category, "S119", "Generic account logins were used on the following computers and should be investigated. The use of generic logins may prevent proper tracking and identification and is discouraged. There are legitimate uses for generic logins, such as limited administrative access and use, as well as access to workstations where secondary logins are required to access ePHI. If access is deemed inappropriate, further action should be taken to ensure the situation is remediated."), HorizontalAlignmentType.Justified, false, true, false, "red", false);
                }   
                AddEmptyParagraph(doc);

                /* Paragraph informing of any CCW resolutions... */
                if (genericLoginsExceptions.Count > 0)
                {
                    // Points the reader to the exception worksheet whenever any account has an
                    // exception. Its colour follows the same full-coverage test as the heading.
                    var bt10 = CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                    var dr1 = CreateRun(IL8NHelper._getstring(_category, "S460", "Security exceptions for these accounts can be found in the "), false, false, false);
                    var dr2 = CreateRun(IL8NHelper._getstring(_category, "S152", "Security Exception Worksheet"), false, false, true);
                    var dr3 = CreateRun(".", false, false, false);
                    bt10.Add(dr1);
                    bt10.Add(dr2);
                    bt10.Add(dr3);
                    if( genericLoginsExceptions.Count >= genericLoginsIssues.Count)
                    {
                        OfficeWordAPIUtil.ChangeParagraphTextColor(bt10, new RunContentColor(OfficeWordAPIUtil.SetColor("ccw")));
                    } else
                    {
                        OfficeWordAPIUtil.ChangeParagraphTextColor(bt10, new RunContentColor(OfficeWordAPIUtil.SetColor("red")));
                    }
                    doc.Body.Add(bt10);
                    AddEmptyParagraph(doc);
                }
                    // The variable is reused for a new five-column table; the summary table was
                    // already added to the body, so that table is not touched.
                    basicTable = OfficeWordAPIUtil.BasicTable();
                var cellWidths2 = new int[] { 20, 20, 20, 20, 20 };

                var genericAccountLoginHTMLTableRow = new Row();
                var gc1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S120", "Generic Account"), HorizontalAlignmentType.Justified, true, false, false, 20);
                var gc2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S121", "First Name"), HorizontalAlignmentType.Justified, true, false, false, 20);
                var gc3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S122", "Last Name"), HorizontalAlignmentType.Justified, true, false, false, 20);
                var gc4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S123", "Computer"), HorizontalAlignmentType.Justified, true, false, false, 20);
                var gc5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S124", "IP Address"), HorizontalAlignmentType.Justified, true, false, false, 20);

                genericAccountLoginHTMLTableRow.Add(gc1);
                genericAccountLoginHTMLTableRow.Add(gc2);
                genericAccountLoginHTMLTableRow.Add(gc3);
                genericAccountLoginHTMLTableRow.Add(gc4);
                genericAccountLoginHTMLTableRow.Add(gc5);

                // The header row names the account, first and last name, computer and IP address
                // columns, each with width 20.
                OfficeWordAPIUtil.AddHeaderRowToTable(basicTable, genericAccountLoginHTMLTableRow, 0);

                // A superscript asterisk run is made once and appended after the name of each
                // account that has an exception.
                var bt9Run = OfficeWordAPIUtil.CreateRun(" *");
                bt9Run.VerticalAlignment = VerticalAlignment.Superscript;
                // Gathers enabled users from every domain together with the domain names.
                // Sub-items are later matched against these by the part before the backslash.
                var domainUserPairs = new List<User>();
                var domains = new List<string>();
                foreach (var d in ad.GetDomains())
                {
                    domainUserPairs.AddRange(ad.GetEnabledUsersForDomain(d.id));
                    domains.Add(d.Name);
                }
                // Local accounts are loaded once here and searched for each sub-item inside the
                // loop.
                var localAccountPairs = ad.GetLocalAccounts();
                // Any exception while building the rows is logged in the catch below. The table
                // and footnote are then left out of the document.
                try
                {
                    foreach (var i in genericLogins.subItems)
                    {
                        // Sub-items are split on the backslash: for "SITE\admin", element 0 is
                        // "SITE" and element 1 is "admin". Both parts are trimmed before matching.
                        List<string> elements = i.subItem.Split('\\').ToList();
                        Cell c1HIPAA = new Cell();
                        Cell c2HIPAA = new Cell();
                        Cell c3HIPAA = new Cell();
                        Cell c4HIPAA = new Cell();
                        Cell c5HIPAA = new Cell();
                        // If the prefix is a known domain name, the row is filled from the domain
                        // user whose UserName equals the part after the backslash.
                        if (domains.Contains(elements.ElementAt(0).Trim()))
                        {
                            var user = domainUserPairs.Find(x => x.UserName == elements.ElementAt(1).Trim());

                            // An account with its own mitigation text, or any account when the
                            // entry has blanket text, gets its name in bold followed by the
                            // asterisk.
                            if (i.mitigatesText != null || genericLogins.blanketText != null)
                            {
                                var bt4 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                                var urun = OfficeWordAPIUtil.CreateRun(user.UserName, true);
                                bt4.Add(urun);
                                bt4.Add(bt9Run);
                                c1HIPAA.Add(bt4);
                            }
                            else
                                c1HIPAA = OfficeWordAPIUtil.CreateCell(user.UserName, HorizontalAlignmentType.Justified, false, false, false, 20);

                            // Domain users fill the first- and last-name columns but leave
                            // computer and IP empty.
                            c2HIPAA = OfficeWordAPIUtil.CreateCell(user.FirstName, HorizontalAlignmentType.Justified, false, false, false, 20);
                            c3HIPAA = OfficeWordAPIUtil.CreateCell(user.LastName, HorizontalAlignmentType.Justified, false, false, false, 20);
                            c4HIPAA = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Justified, false, false, false, 20);
                            c5HIPAA = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Justified, false, false, false, 20);


                            // The same mitigation test recolours all five cells with "ccw", so
                            // excepted rows stand out from the rest.
                            if (i.mitigatesText != null || genericLogins.blanketText != null)
                            {
                                OfficeWordAPIUtil.SetCellTextColor(c1HIPAA, "ccw");
                                OfficeWordAPIUtil.SetCellTextColor(c2HIPAA, "ccw");
                                OfficeWordAPIUtil.SetCellTextColor(c3HIPAA, "ccw");
                                OfficeWordAPIUtil.SetCellTextColor(c4HIPAA, "ccw");
                                OfficeWordAPIUtil.SetCellTextColor(c5HIPAA, "ccw");
                            }


                        }
                        // This test is separate from the domain test, so a prefix equal to a local
                        // account's computer name is handled here as a local account.
                        if (localAccountPairs.Exists(x => x.ComputerName == elements.ElementAt(0).Trim()))
                        {
                            //localAccount
                            var userAccount = localAccountPairs.Find(x => x.ComputerName == elements.ElementAt(0).Trim() && x.Name == elements.ElementAt(1).Trim());

                            // Name cell: bold with the asterisk when mitigated or blanket-covered,
                            // otherwise a plain cell.
                            if (i.mitigatesText != null || genericLogins.blanketText != null)
                            {
                                var bt4 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Justified, false, false, false);
                                var urun = OfficeWordAPIUtil.CreateRun(userAccount.Name, true);
                                bt4.Add(urun);
                                bt4.Add(bt9Run);
                                c1HIPAA.Add(bt4);
                            }
                            else
                                c1HIPAA = OfficeWordAPIUtil.CreateCell(userAccount.Name, HorizontalAlignmentType.Justified, false, false, false, 20);

                            // Local accounts have a single full name, so it goes in the first-name
                            // column and the last-name column stays empty.
                            c2HIPAA = OfficeWordAPIUtil.CreateCell(userAccount.FullName, HorizontalAlignmentType.Justified, false, false, false, 20);
                            c3HIPAA = OfficeWordAPIUtil.CreateCell("", HorizontalAlignmentType.Justified, false, false, false, 20);


                            c4HIPAA = OfficeWordAPIUtil.CreateCell(userAccount.ComputerName, HorizontalAlignmentType.Justified, false, false, false, 20);
                            // The computer is looked up by the account's computer id, and its name
                            // is then used to fetch the IPv4 address for the last column.
                            var computer = ad.GetComputerDetails(userAccount.ComputerId, AssessmentData.ComputerParts.All);
                            c5HIPAA = OfficeWordAPIUtil.CreateCell(ad.GetV4IpFromComputer(computer.Name), HorizontalAlignmentType.Justified, false, false, false, 20);


                            if (i.mitigatesText != null || genericLogins.blanketText != null)
                            {
                                OfficeWordAPIUtil.SetCellTextColor(c1HIPAA, "ccw");
                                OfficeWordAPIUtil.SetCellTextColor(c2HIPAA, "ccw");
                                OfficeWordAPIUtil.SetCellTextColor(c3HIPAA, "ccw");
                                OfficeWordAPIUtil.SetCellTextColor(c4HIPAA, "ccw");
                                OfficeWordAPIUtil.SetCellTextColor(c5HIPAA, "ccw");
                            }

                        }

                        // The five cells are added in column order. A sub-item matching neither a
                        // domain nor a local account still gets a row made of the unfilled cells
                        // created at the top of the loop.
                        var row2 = new Row();
                        row2.Add(c1HIPAA);
                        row2.Add(c2HIPAA);
                        row2.Add(c3HIPAA);
                        row2.Add(c4HIPAA);
                        row2.Add(c5HIPAA);

                        // Data rows use index 1, the same as the summary table's data rows.
                        OfficeWordAPIUtil.AddRowToTable(basicTable, row2, 1);
                    }


                    doc.Body.Add(basicTable);

                    // The asterisk footnote is written only when at least one exception exists.
                    if (genericLoginsExceptions.Count > 0)
                    {
                        AddEmptyParagraph(doc);
                        AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justified, false, false, false, "ccw", true);
                        AddEmptyParagraph(doc);
                    }


                }
                catch (Exception ex)
                {
                    // Only the exception message is logged with the fixed prefix, and the method
                    // then returns without writing the rest of the section.
                    ReportLogger.Log("Topic gt in genericTopics contained null data" + ex.Message);
                }
            }
        }
    }
}
