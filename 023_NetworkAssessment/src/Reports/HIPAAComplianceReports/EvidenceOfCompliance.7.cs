/*
 * Builds three sections of a HIPAA evidence-of-compliance Word report. AccessAuthorization writes
 * section 4.3: two bordered regulation quotes and a formatted explanation. It then collects share
 * names marked "Has ePHI" from the network share survey, and user names plus "OU / group" labels
 * for users whose response contains "NO EPHI" in the user identification worksheet. These lists
 * are passed to AddSharePermissionsTable and AddShareFileSystemPermissionsTable.
 * ExistingSecurityMeasures writes section 4.4, choosing a normal or red sentence from the first
 * answer to each of two onsite security topics, and AddMsbaRangesTable writes one heading and
 * three-column table per MBSA range, coloring flagged rows red. Content is appended to the
 * document in call order, so the order of calls inside each method sets the layout.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkDetectiveHelper;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// 4.3 - Establish Clear Job Description and Responsibilities / Access Authorization
        /// </summary>
        private static void AccessAuthorization(WordDocument doc, AssessmentData ad, Survey.Model.Survey networkShareSurvey, Survey.Model.Survey userIdentificationWorksheet, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // Placed ahead of the heading so the bookmark marks the start of section 4.3 for the
            // task items that refer to it.
            OfficeWordAPIUtil.AddBookmark("Users3", doc); //Bookmark for Task Items
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S172", "4.3 - Establish Clear Job Description and Responsibilities / Access Authorization"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // §164.308(a)(3): Workforce Security -  Implement policies and procedures to ensure that all members of its workforce have appropriate access to electronic protected health information, as provided under paragraph (a)(4) of this section, and to prevent those workforce members who do not have access under paragraph (a)(4) of this section from obtaining access to electronic protected health information.
            var p = new Paragraph();
            // The section label comes from _getstringSectional and the body text from _getstring;
            // each call takes a string key and the text to use by default.
            var section = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S173", "§164.308(a)(3): "), true);
            var paragraph = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S174", "Workforce Security - Implement policies and procedures to ensure that all members of its workforce have appropriate access to electronic protected health information, as provided under paragraph (a)(4) of this section, and to prevent those workforce members who do not have access under paragraph (a)(4) of this section from obtaining access to electronic protected health information."));
            p.Add(section);
            p.Add(paragraph);

            //§164.308(a)(4)(ii)(B): Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism.
            var p1 = new Paragraph();
            var p1Section = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S175", "§164.308(a)(4)(ii)(B): "), true);
            var p1Paragraph = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S176", "Implement policies and procedures for granting access to electronic protected health information, for example, through access to a workstation, transaction, program, process, or other mechanism."));
            p1.Add(p1Section);
            p1.Add(p1Paragraph);

            // Both regulation paragraphs share one bordered block, with p shown before p1.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p, p1 });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            //identify Network shares that are identified as ePHI
            var p2 = new Paragraph();
            // The sentence is split into nine runs so the worksheet and report names and the "RED
            // BOLD" and "RED" markers can each carry their own formatting; the runs are added to
            // p2 below in reading order.
            var p2Run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S177", "The following are Network Shares that have been identified as having ePHI (see "));
            var p2Bold = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S178", "Network Share Identification Worksheet"),false, false, true);
            var p2Run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S179", "). They are listed below with their current security settings.  Unrestricted shares, allowing access to everyone, are marked in "));
            var p2RunRed = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S180", "RED BOLD"),true,false,false, "red");
            var p2Run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S181", ".  Shares that allow access by a User identified as not having access to ePHI are flagged in "));
            var p2RunRed2 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(_category, "S182", "RED"),false, false, false, "red");
            var p2Run4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S183", ".  See the "),false,false,false);
            var p2BoldRun = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S184", "Share Permission Report"), false, false, true);
            var p2Run5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S185", " for a detailed listing of network shares and their settings."));
            p2.Add(p2Run);
            p2.Add(p2Bold);
            p2.Add(p2Run2);
            p2.Add(p2RunRed);
            p2.Add(p2Run3);
            p2.Add(p2RunRed2);
            p2.Add(p2Run4);
            p2.Add(p2BoldRun);
            p2.Add(p2Run5);

            // p2 is added straight to the body rather than through a helper, so it appears right
            // after the preceding empty paragraph.
            doc.Body.Add(p2);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S186", "Permissions for Share with ePHI"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            //create list of shares with ePHI from the network share worksheet

            var sharesWithEphi = new List<string>();
            // Tabular surveys hold shares as table rows, other surveys hold one topic per share
            // with id "SHARE"; both branches fill sharesWithEphi with share names.
            var networkShareSurveyIsTabular = SurveyHelper.IsSurveyTabular(networkShareSurvey);
            if (networkShareSurveyIsTabular)
            {
                foreach (
                    var topic in
                        SurveyHelper.GetTopicsWithStyle(networkShareSurvey,
                            SurveyHelper.TopicStyle.Table))
                {
                    // Each row comes paired with a response fetched with index 2; the share name
                    // is read from the row's first cell.
                    foreach (
                        var row in
                            SurveyHelper.GetRowsWithResponse(topic, 2))
                    {
                        // The match is exact and case-sensitive, unlike the user check below,
                        // which upper-cases the response and uses Contains.
                        if (row.Response == "Has ePHI")
                            sharesWithEphi.Add(row.Row.Cells[0].Value.ToString());
                    }
                }
            }
            else
            {
                foreach (
                    var topic in SurveyHelper.GetTopicWithId(networkShareSurvey, "SHARE"))
                {
                    // In the per-topic layout the topic's Name is the share name and its selected
                    // choice is the classification.
                    if (topic.GetSelectedChoice() == "Has ePHI")
                        sharesWithEphi.Add(topic.Name);
                }
            }



            // usersWithEphi receives names of users whose response contains "NO EPHI", groupList
            // receives "OU / group" labels for groups those users belong to, and usergroupdict
            // caches each domain's groups so GetGroupsForDomain runs at most once per DomainId
            // across both branches.
            var usersWithEphi = new List<string>();
            var groupList = new List<string>();
            var usergroupdict = new Dictionary<int, List<Group>>();
            var userIdentificationWorksheetIsTabular = SurveyHelper.IsSurveyTabular(userIdentificationWorksheet);
            if (userIdentificationWorksheetIsTabular)
            {
                foreach (
            var topic in
                SurveyHelper.GetTopicsWithStyle(userIdentificationWorksheet, SurveyHelper.TopicStyle.Table))
                {
                    foreach (var row in SurveyHelper.GetRowsWithResponse(topic, 4))
                    {
                        
                        // Upper-casing plus Contains matches the phrase in any case and anywhere
                        // in the response, e.g. "No ePHI access" matches.
                        if (row.Response.ToUpper().Contains("NO EPHI"))
                        {
                            // Rows without tags are skipped; the first tag carries the user id
                            // used for the lookup and for matching group members.
                            if (row.Row.Tags.Count > 0)
                            {
                                // Any exception in this block, such as a first tag that does not
                                // convert to an int, skips only the current row; names and groups
                                // already added stay in the lists.
                                try
                                {
                                    var id = Convert.ToInt32(row.Row.Tags[0]);
                                    var user = ad.GetUserById(id);
                                    // System accounts are left out of usersWithEphi and are not
                                    // searched for in groups.
                                    if (NdHelper.IsSystemUser(user.UserName))
                                        continue;
                                    if (user == default(User))
                                        continue;
                                    usersWithEphi.Add(user.UserName);

                                    // The first user seen from a domain triggers the group lookup;
                                    // later users from the same domain reuse the cached list.
                                    if (!usergroupdict.ContainsKey(user.DomainId))
                                        usergroupdict.Add(user.DomainId, ad.GetGroupsForDomain(user.DomainId));

                                    var groupsfordomain = usergroupdict[user.DomainId];

                                    // Every group in the user's domain is scanned, and a group is
                                    // recorded when one of its non-system members has the same Id
                                    // as the worksheet user.
                                    foreach (var group in groupsfordomain)
                                    {
                                        foreach (var gUser in group.Members)
                                        {
                                            if (NdHelper.IsSystemUser(gUser.UserName))
                                                continue;
                                            if (gUser.Id != id)
                                                continue;
                                            // The label is the upper-cased OU, " / ", then the
                                            // group name, e.g. OU "Staff" and group "Nurses" give
                                            // "STAFF / Nurses"; duplicates are dropped, so a group
                                            // shared by several flagged users appears once.
                                            var name = group.Ou.ToUpper() + " / " + group.Name;
                                            if (!groupList.Contains(name))
                                                groupList.Add(name);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Per-topic layout: each "USERIDENTIFICATION" topic stands for one user, its
                // selected choice replaces the row response and its first tag holds the id; the
                // remaining steps match the tabular branch.
                foreach (var topic in SurveyHelper.GetTopicWithId(userIdentificationWorksheet, "USERIDENTIFICATION"))
                {

                    var selectedChoice = topic.GetSelectedChoice();
                    if (selectedChoice.ToUpper().Contains("NO EPHI"))
                    {
                        if (topic.Tags.Count > 0)
                        {
                            try
                            {
                                var id = Convert.ToInt32(topic.Tags[0]);
                                var user = ad.GetUserById(id);
                                if (NdHelper.IsSystemUser(user.UserName))
                                    continue;
                                if (user == default(User))
                                    continue;
                                usersWithEphi.Add(user.UserName);

                                if (!usergroupdict.ContainsKey(user.DomainId))
                                    usergroupdict.Add(user.DomainId, ad.GetGroupsForDomain(user.DomainId));

                                var groupsfordomain = usergroupdict[user.DomainId];

                                foreach (var group in groupsfordomain)
                                {
                                    foreach (var gUser in group.Members)
                                    {
                                        if (NdHelper.IsSystemUser(gUser.UserName))
                                            continue;
                                        if (gUser.Id != id)
                                            continue;
                                        var name = group.Ou.ToUpper() + " / " + group.Name;
                                        if (!groupList.Contains(name))
                                            groupList.Add(name);
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }
            // The permissions table receives the share list, both user-derived lists and ccwIssue;
            // the file-system table below receives only sharesWithEphi.
            AddSharePermissionsTable(doc, ad, sharesWithEphi, usersWithEphi, groupList, ccwIssue);

            // Two empty paragraphs separate the permissions table from the next heading.
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S187", "File System Permissions for Share with ePHI"), "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            AddShareFileSystemPermissionsTable(doc, ad, sharesWithEphi);
        }


        /// <summary>
        ///4.4 - Evaluate Existing Security Measures Related to Access Controls
        /// </summary>
        private static void ExistingSecurityMeasures(WordDocument doc, AssessmentData ad, Survey.Model.Survey onsiteSecuritySurvey)
        {
            // Marks the start of section 4.4 for task items, as "Users3" does for 4.3.
            OfficeWordAPIUtil.AddBookmark("Users4", doc); //Bookmark for Task Items
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S188", "4.4 - Evaluate Existing Security Measures Related to Access Controls"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            //§164.308(a)(4): Information Access Management - Implement policies and procedures for authorizing access to electronic protected health information that are consistent with the applicable requirements of subpart E of this part.
            var p = new Paragraph();
            var section = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S189", "§164.308(a)(4): "), true);
            var paragraph = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S190", "Information Access Management - Implement policies and procedures for authorizing access to electronic protected health information that are consistent with the applicable requirements of subpart E of this part."));
            
            p.Add(section);
            p.Add(paragraph);

            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p });

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Only the first topic with id "OSS_AC1000" is used because the loop breaks after one
            // pass; if the survey has no such topic, neither sentence nor the trailing empty
            // paragraph is written.
            foreach (var topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_AC1000"))
            {
                var selectedChoice = topic.GetSelectedChoice();
                // Only the exact choice "Yes" gives the positive sentence; any other choice,
                // including an empty one, gives the red sentence.
                if (selectedChoice == "Yes")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S191", "The policy and procedure related to authorizing access to ePHI is included with this assessment for reference."));
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S192", "A policy and procedure for authorizing access to ePHI is currently not available."), HorizontalAlignmentType.Left, true, false, false, "red");
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                break;
            }

            //§164.308(a)(5)(i): Security awareness and training - Implement a security awareness and training program for all members of its workforce (including management).

            var p1 = new Paragraph();
            var section1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S193", "§164.308(a)(5)(i): "), true);
            var paragraph1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S194", "Security awareness and training - Implement a security awareness and training program for all members of its workforce (including management)."));

            p1.Add(section1);
            p1.Add(paragraph1);

            // Unlike the 4.4 block above, no empty paragraph is added after this bordered block,
            // so the answer sentence follows it directly.
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph> { p1 });
            // Same first-topic-only pattern as above for "OSS_AC1001"; no empty paragraph follows
            // the sentence.
            foreach (var topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_AC1001"))
            {
                var selectedChoice = topic.GetSelectedChoice();
                if (selectedChoice == "Yes")
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S195", "Our employees receive training on how to avoid becoming a victim of technology threat."));
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S196", "Our employees have not yet received training on how to avoid becoming a victim of technology threats."), HorizontalAlignmentType.Left, true, false, false, "red");
                }
                break;
            }
        }

        public static void AddMsbaRangesTable(WordDocument assessmentDoc, AssessmentData data)
        {
            // One heading and one table are written per range returned by GetMbsaRanges; with no
            // ranges, nothing is written.
            var ranges = data.GetMbsaRanges();
            var j = 0;

            // starting table
            foreach (var val in ranges)
            {
                
                // j is 0 on the first pass and post-incremented, so the spacer paragraph goes only
                // between ranges and never before the first.
                if (j++ != 0) OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc); // add space if needed

                // output header for ip range
                OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, IL8NHelper._getstring(_category, "S197", "IP Range for MBSA scan: ") + val, "Heading 3");
                OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);
                // Outputs are fetched per range, so each table lists only the machines scanned in
                // that range.
                var mbsaOutput = data.GetMbsaPasswordOutputForRange(val);
                var mbsaTable = OfficeWordAPIUtil.BasicTable();
                var mbsaColumnWidths = new[] { 19, 30, 51 };
                // Header widths 19, 30 and 51 add up to 100 and set the column proportions for IP
                // Address, Computer Name and Assessment.
                var mbsaHeaderRow = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S198", "IP Address"), bold: true, width: 19);
                var mbsaHeaderRow2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S199", "Computer Name"), horizontalAlignment: HorizontalAlignmentType.Left, bold: true, width: 30);
                var messasaHeaderRow3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S240", "Assessment"), horizontalAlignment: HorizontalAlignmentType.Left, bold: true, width: 51);

                var header = new Row();
                header.Add(mbsaHeaderRow);
                header.Add(mbsaHeaderRow2);
                header.Add(messasaHeaderRow3);
                OfficeWordAPIUtil.AddHeaderRowToTable(mbsaTable, header);

                // issueCount is the number of outputs in this range; issueProcessed counts rows as
                // they are built.
                var issueCount = mbsaOutput.Count;
                var severeCount = 0;
                var issueProcessed = 0;
                // do the actual table
                foreach (var output in mbsaOutput)
                {
                    var assessment = output.Assessment;
                    var accountList = new List<string>();
                    // For each admin account, the WeakPassword, LockedOut and Disabled values are
                    // joined with ", ", skipping any that are empty or just "-".
                    foreach (var account in output.Admin.AccountList)
                    {
                        // Example: WeakPassword "Weak", LockedOut "-", Disabled "Disabled" builds
                        // "Weak, Disabled, ", trimmed below to "Weak, Disabled" and stored as
                        // "user - Weak, Disabled".
                        var i = new StringBuilder();
                        if (!string.IsNullOrEmpty(account.WeakPassword) && account.WeakPassword.Trim() != "-")
                        {
                            i.Append(account.WeakPassword).Append(", ");
                        }
                        if (!string.IsNullOrEmpty(account.LockedOut) && account.LockedOut.Trim() != "-")
                        {
                            i.Append(account.LockedOut).Append(", ");
                        }
                        if (!string.IsNullOrEmpty(account.Disabled) && account.Disabled.Trim() != "-")
                        {
                            i.Append(account.Disabled).Append(", ");
                        }
                        // Only accounts with at least one value are listed; cutting 2 characters
                        // is valid because every Append ended with ", ".
                        if (i.Length > 0)
                        {
                            i.Length -= 2; //remove last comma space
                            accountList.Add(account.User + " - " + i);
                        }
                    }
                    var mbsaRow = new Cell();
                    var mbsaRow2 = new Cell();
                    var mbsaRow3 = new Cell();

                    var para1 = new Paragraph();
                    var para2 = new Paragraph();
                    var para3 = new Paragraph();

                    var isRedRow = false;
                    // SEVERE is tested first, so an assessment containing both words gets bold
                    // red; POTENTIAL alone gets non-bold red; both mark the row red and increase
                    // severeCount.
                    if (output.Assessment.ToUpper().IndexOf("SEVERE") >= 0)
                    {
                        para1 = OfficeWordAPIUtil.CreateParagraph(output.Computer, HorizontalAlignmentType.Left, true, false, false, "red");
                        para2 = OfficeWordAPIUtil.CreateParagraph(output.Ip, HorizontalAlignmentType.Left, true, false, false, "red");
                        para3 = OfficeWordAPIUtil.CreateParagraph(output.Assessment, HorizontalAlignmentType.Left, true, false, false, "red");
                        isRedRow = true;
                        severeCount++;
                    }
                    else if (output.Assessment.ToUpper().IndexOf("POTENTIAL") >= 0)
                    {
                        para1 = OfficeWordAPIUtil.CreateParagraph(output.Computer, HorizontalAlignmentType.Left, false, false, false, "red");
                        para2 = OfficeWordAPIUtil.CreateParagraph(output.Ip, HorizontalAlignmentType.Left, false, false, false, "red");
                        para3 = OfficeWordAPIUtil.CreateParagraph(output.Assessment, HorizontalAlignmentType.Left, false, false, false, "red");
                        isRedRow = true;
                        severeCount++;
                    }
                    else
                    {
                        para1 = OfficeWordAPIUtil.CreateParagraph(output.Computer, HorizontalAlignmentType.Left);
                        para2 = OfficeWordAPIUtil.CreateParagraph(output.Ip, HorizontalAlignmentType.Left);
                        para3 = OfficeWordAPIUtil.CreateParagraph(output.Assessment, HorizontalAlignmentType.Left);
                    }
                    // Cells are filled Ip, Computer, Assessment to match the header order IP
                    // Address, Computer Name, Assessment.
                    mbsaRow.Add(para2);
                    mbsaRow2.Add(para1);
                    mbsaRow3.Add(para3);
                    // Each account line becomes its own paragraph under the assessment text; lines
                    // containing "Disabled" stay uncolored, so "Weak, Disabled" is not red, while
                    // any other line is red and marks the whole row red.
                    foreach (var s in accountList)
                    {
                        var para5 = new Paragraph();
                        if (s.Contains("Disabled"))
                        {
                            para5.Add(new Run(s));
                            mbsaRow3.Add(para5);
                        }
                        else
                        {
                            para5.Add(OfficeWordAPIUtil.CreateRunColor(s, false, false, false, "red"));
                            mbsaRow3.Add(para5);
                            isRedRow = true;
                        }
                    }
                    
                    issueProcessed++;
                    if (issueProcessed > issueCount) continue;
                    // The three cells are assembled into a row in header order before the row is
                    // added.
                    var mbsaTableRow = new Row();
                    mbsaTableRow.Add(mbsaRow);
                    mbsaTableRow.Add(mbsaRow2);
                    mbsaTableRow.Add(mbsaRow3);
                    OfficeWordAPIUtil.AddRowToTable(mbsaTable, mbsaTableRow);
                    // Row coloring is applied after the row is in the table and overrides the
                    // per-paragraph colors with red throughout the row.
                    if (isRedRow)
                        OfficeWordAPIUtil.ColorRowText(mbsaTableRow, "red");
                }
                // Text size is set once all rows are in, then the table is appended, so it follows
                // this range's heading and empty paragraph.
                OfficeWordAPIUtil.TableTextSize(mbsaTable);
                assessmentDoc.Body.Add(mbsaTable);
            }
        }
    }
}
