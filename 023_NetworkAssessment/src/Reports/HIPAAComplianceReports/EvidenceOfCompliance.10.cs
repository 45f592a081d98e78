/*
 * Builds the user and administrator sections of a HIPAA evidence-of-compliance Word document.
 * Users writes the section 4 heading and calls the subsection writers in a fixed order with page
 * breaks between them. Before calling AdministratorReview, it adds the 4.5 heading and the
 * regulation text. AdministratorReview reads domains, groups and users from AssessmentData and
 * lists each domain's administrators. Administrators covered by a TooManyDomainAdmins
 * compensating-control issue or by the optional mitigation arguments get a superscript asterisk
 * and a footnote. When no domain exists, local Administrators accounts are listed instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Headers;
using Independentsoft.Office.Word.Footers;
using Independentsoft.Office.Word.Fields;

using System.Data.SqlClient;
using System.Security.AccessControl;
using Microsoft.Win32;
using System.Web;
using System.Security.Principal;
using NetworkDetectiveHelper;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.GDPR;
using Newtonsoft.Json;
using NetworkAssessment.IL8N;
using static NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil;
using NetworkAssessment.Reports;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Reports.HIPAAComplianceReports;
using NetworkAssessment.Reports.NIST;
using IL8N = NetworkAssessment.IL8N;
using NetworkAssessment.SQLite.Data;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        // admin review
        public static void AdministratorReview(WordDocument doc, AssessmentData ad, List<HIPAACCW> ccwIssue, bool namTooManyDomainAdminsMitigated = false, List<string> namTooManyDomainAdminsMitigatedEntries = null)
        {
            // Writes one block per domain: a 30% warning with an admin table, or the
            // smaller-network output. Mitigation comes from ccwIssue, or from
            // namTooManyDomainAdminsMitigatedEntries when ccwIssue is null. If both are null, no
            // row is marked.
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S234", "Domain Administrators and Administrators in general tend to have a higher level of access than another user and should be clearly identified. The following is a list of all users with administrative roles regarding the network environment."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // One superscript asterisk run, appended to the first cell of every mitigated admin
            // row; it pairs with the footnote written after the table.
            Run redRun = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            redRun.VerticalAlignment = VerticalAlignment.Superscript;

            // tooManyFound gates every mitigation check below. tooManyDomainAdmins collects
            // "name\member" keys judged mitigated; it is declared outside the domain loop, so it
            // keeps keys from earlier domains.
            bool tooManyFound = false;
            List<string> tooManyDomainAdmins = new List<string>();
            HIPAACCW ccw = new HIPAACCW();
            bool ccwNotNull = false;
            // Empty TooManyDomainAdmins issue with no sub-items, used as ccw when mitigation comes
            // from the arguments instead of an issue list.
            HIPAACCW DAccw = new HIPAACCW()
            {
                issueCodeId = "TooManyDomainAdmins",
                subItems = new List<HIPAAMitigates>()
            };
            if (ccwIssue != null)
            {
                // An issue list without a TooManyDomainAdmins entry leaves tooManyFound false, so
                // no row gets the asterisk.
                tooManyFound = ccwIssue.Exists(x => x.issueCodeId == "TooManyDomainAdmins");
            }
            else
            {
                if (namTooManyDomainAdminsMitigatedEntries != null)
                {
                    // The empty list keeps later code from seeing a null list, and ccwNotNull
                    // makes every lookup switch to DAccw, since Find on the empty list would
                    // return null.
                    ccwNotNull = true;
                    tooManyFound = true;
                    ccwIssue = new List<HIPAACCW>();
                }
            }
            
            

            if (ad.GetDomains().Count > 0)
            {
                foreach (var domain in ad.domains)
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, domain.Name, "Heading 4");
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                    int adminCount = 0;
                    int userCount = 0;

                    // Counts every row of the users table with id >= 0, without filtering by this
                    // domain, so the ratio below compares this domain's admins with all users.
                    ad.db.GetCountFromTable("users", "id >= 0 ", ref userCount);
                    
                    var groups = ad.GetGroupsAndMembers(domain.id);
                    // Contains is ordinal and case-sensitive: a group name must contain exactly
                    // "domain admin" or "Administrators" to count.
                    var adminGroups = groups.Where(cg => cg.name.Contains("domain admin") || cg.name.Contains("Administrators"));

                    var adminMembers = new List<string>();
                    var allMemberOf = new List<string>();
                    foreach (var search in adminGroups)
                    {
                        // Union drops duplicates, so a user in several admin groups counts once in
                        // adminCount. allMemberOf gathers the groups nested in admin groups, which
                        // are later shown in bold.
                        adminMembers = adminMembers.Union(search.memberList).ToList();
                        allMemberOf = allMemberOf.Union(search.groupList).ToList();
                    }
                    adminCount = adminMembers.Count();

                    // Maps each admin to the names of all groups in the domain, not only admin
                    // groups, whose member list contains them; this feeds the Member Of column.
                    var membership = new Dictionary<string, HashSet<string>>();
                    foreach (var user in adminMembers)
                    {
                        var memberOf = new HashSet<string>();
                        var memberOfGroups = groups.Where(cg => cg.memberList.Contains(user));
                        foreach (var g in memberOfGroups)
                            memberOf.Add(g.name);

                        membership[user] = memberOf;
                    }
                    //output for more than 30%
                    if (userCount > 10 )
                    {
                        // The 30% test runs only for more than 10 users. Any exception inside is
                        // caught and discarded, so output for this domain stops at that point and
                        // the loop continues with the next domain.
                        try
                        {
                            // With zero admins this branch writes nothing for the domain, neither
                            // the table nor the smaller-network output.
                            if (userCount > 0 && adminCount > 0)
                            {
                                // Decimal division avoids integer truncation. For example, 4
                                // admins of 12 users gives 4/12*100 = 33.33, which is over 30 and
                                // produces the table. 3 of 12 gives 25, which takes the else
                                // branch.
                                var overThirciyPct = Convert.ToDecimal(adminCount) / Convert.ToDecimal(userCount) * 100;
                                if (overThirciyPct > 30)
                                {
                                    foreach (string member in adminMembers)
                                    {
                                        string domainName = "";
                                        // Single quotes are doubled to keep the SQL literal
                                        // intact, so O'Brien becomes O''Brien. If no row matches,
                                        // domainName stays empty.
                                        ad.db.GetStringFromDatabase("users", "name", string.Format("domainID = {0} AND displayname = '{1}'", domain.id, (member ?? "").Replace("'", "''")), ref domainName);
                                        // The key must match HIPAAMitigates.subItem strings and
                                        // the keys built from the entry arguments exactly.
                                        string computerAndUser = domainName + "\\" + member;


                                        if (tooManyFound)
                                        {
                                            ccw = ccwIssue.Find(x => x.issueCodeId == "TooManyDomainAdmins");
                                            if (ccwNotNull)
                                            {
                                                ccw = DAccw;
                                            }
                                            bool resolvedOrBlanket = false;
                                            // A member counts as mitigated when the issue is
                                            // resolved or has blanket text, or when the caller set
                                            // namTooManyDomainAdminsMitigated.
                                            if (ccw.resolved || ccw.blanketText != null) resolvedOrBlanket = true;
                                            if (namTooManyDomainAdminsMitigated) resolvedOrBlanket = true;
                                            // Otherwise only a sub-item for this exact key with
                                            // non-empty mitigation text marks the member.
                                            foreach (var m in ccw.subItems)
                                            {
                                                if (m.subItem.Equals(computerAndUser))
                                                {
                                                    if (!String.IsNullOrEmpty(m.mitigatesText))
                                                    {
                                                        resolvedOrBlanket = true;
                                                        break;
                                                    }
                                                }
                                            }

                                            if (resolvedOrBlanket)
                                            {
                                                tooManyDomainAdmins.Add(computerAndUser);
                                            }
                                        }
                                        
                                    }
                                    // Entries have the form "domain / user". For example, "CORP /
                                    // jsmith" becomes "CORP\jsmith". Entries without the separator
                                    // are skipped, parts after the second are ignored, and
                                    // Contains prevents duplicates when the same entries are
                                    // re-added for each domain.
                                    if (namTooManyDomainAdminsMitigatedEntries != null)
                                    {
                                        foreach (string entry in namTooManyDomainAdminsMitigatedEntries)
                                        {
                                            if (!String.IsNullOrEmpty(entry))
                                            {
                                                string[] pieces = entry.Split(new string[] { " / " }, StringSplitOptions.None);
                                                if (pieces.Length > 1)
                                                {
                                                    string domainName = pieces[0];
                                                    string userName = pieces[1];
                                                    string computerAndUser = domainName + "\\" + userName;
                                                    if (!tooManyDomainAdmins.Contains(computerAndUser))
                                                    {
                                                        tooManyDomainAdmins.Add(computerAndUser);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    bool counts = false;
                                    // Compares counts, not membership: the heading gets the
                                    // asterisk and ccw style when the collected keys, including
                                    // keys from earlier domains or entries, are at least as many
                                    // as this domain's admins. Otherwise the heading is red.
                                    if (tooManyDomainAdmins.Count >= adminCount)
                                    {
                                        counts = true;
                                    }
                                    if (counts)
                                    {
                                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S462", "More than 30 % of the users are in the Domain Administrator group and have unfettered access to files and system resources.") + " *", HorizontalAlignmentType.Justify, true, false, false, "ccw");
                                    }
                                    else
                                    {
                                        OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S462", "More than 30 % of the users are in the Domain Administrator group and have unfettered access to files and system resources."), HorizontalAlignmentType.Justify, true, false, false, "red");
                                    }

                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                                    var table = OfficeWordAPIUtil.BasicTable();
                                    // Relative widths for the Username, Name and Member Of
                                    // columns, reused for every data row.
                                    var widths = new[] { 25, 25, 50 };
                                    var c1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S76", "Username"), HorizontalAlignmentType.Justify, true, false, false, widths[0], "center");
                                    var c2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S77", "Name"), HorizontalAlignmentType.Justify, true, false, false, widths[1], "center");
                                    var c3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S78", "Member Of"), HorizontalAlignmentType.Justify, true, false, false, widths[2], "center");
                                    var r0 = new Row();
                                    r0.Add(c1); r0.Add(c2); r0.Add(c3);
                                    OfficeWordAPIUtil.AddHeaderRowToTable(table, r0, 0);

                                    foreach (string member in adminMembers)
                                    {
                                        string domainName = "";
                                        // Repeats the name lookup from the first pass. System
                                        // users are skipped only in the table; they still count in
                                        // adminCount and in the mitigation pass.
                                        ad.db.GetStringFromDatabase("users", "name", string.Format("domainID = {0} AND displayname = '{1}'", domain.id, (member ?? "").Replace("'", "''")), ref domainName);

                                        // skip system users
                                        if (NdHelper.IsSystemUser(domainName, domain.Name)) continue;

                                        // The users-table name goes under Username in red, and the
                                        // display name goes under Name.
                                        var cell1 = OfficeWordAPIUtil.CreateParagraph(domainName, HorizontalAlignmentType.Justify, false, false, false, "red");
                                        var cell2 = OfficeWordAPIUtil.CreateParagraph(member, HorizontalAlignmentType.Justify, false, false, false);
                                        Paragraph cell3 = new Paragraph();
                                        // Every member here came from adminMembers, so the key
                                        // always exists. Sorting gives a stable alphabetical list.
                                        var allGroups = membership[member].ToList();
                                        allGroups.Sort();
                                        for (var i = 0; i < allGroups.Count; i++)
                                        {
                                            string g = allGroups[i];
                                            Run run = OfficeWordAPIUtil.CreateRun(g, false, false, false);
                                            // A group is bold when its upper-cased name contains
                                            // the localized ADMIN marker or when it is nested in
                                            // an admin group.
                                            if (g.ToUpper().Contains(IL8N.IL8NHelper._getstring(_category, "S101", "ADMIN")))
                                            {
                                                // admin groups are bold
                                                run.Bold = ExtendedBoolean.True;
                                            }
                                            else if (allMemberOf.Contains(g))
                                            {
                                                // top groups are bold
                                                run.Bold = ExtendedBoolean.True;
                                            }
                                            // Puts one group per line, with no trailing break
                                            // after the last group.
                                            if (i < allGroups.Count - 1)
                                            {
                                                run.Add(new Break());
                                            }

                                            cell3.Add(run);
                                        }

                                        var cc1 = OfficeWordAPIUtil.CreateCell(cell1, widths[0]);
                                        var cc2 = OfficeWordAPIUtil.CreateCell(cell2, widths[1]);
                                        var cc3 = OfficeWordAPIUtil.CreateCell(cell3, widths[2]);
                                        

                                        if (tooManyFound)
                                        {
                                            // Repeats the first pass's issue flags. Membership in
                                            // tooManyDomainAdmins replaces the sub-item scan, so
                                            // it also covers keys added from the entry arguments.
                                            ccw = ccwIssue.Find(x => x.issueCodeId == "TooManyDomainAdmins");
                                            if(ccwNotNull)
                                            {
                                                ccw = DAccw;
                                            }
                                            bool resolvedOrBlanket = false;
                                            if (ccw.resolved || ccw.blanketText != null) resolvedOrBlanket = true;
                                            if (namTooManyDomainAdminsMitigated) resolvedOrBlanket = true;
                                            string computerAndUser = domainName + "\\" + member;
                                            if (tooManyDomainAdmins.Contains(computerAndUser))
                                            {
                                                resolvedOrBlanket = true;
                                            }

                                            if (resolvedOrBlanket)
                                            {
                                                // Rebuilds the first cell as a bold name followed by
                                                // the shared asterisk, with ccw color in place of
                                                // red.
                                                cc1 = new Cell();
                                                Paragraph newCell1 = new Paragraph();
                                                Run newCell1Run = OfficeWordAPIUtil.CreateRun(domainName, true, false, false);
                                                newCell1.Add(newCell1Run);
                                                newCell1.Add(redRun);
                                                cc1 = OfficeWordAPIUtil.CreateCell(newCell1, widths[0]);
                                                OfficeWordAPIUtil.SetCellTextColor(cc1, "ccw");
                                            }
                                        }
                                        
                                        var row = new Row(); row.Add(cc1); row.Add(cc2); row.Add(cc3);
                                        OfficeWordAPIUtil.AddRowToTable(table, row, 1);
                                    }
                                    OfficeWordAPIUtil.TableTextSize(table);
                                    doc.Body.Add(table);
                                   
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                }
                                else
                                {
                                    // At or under 30%, output goes to the shared smaller-network
                                    // writer instead.
                                    EvidenceOfCompliance2.OutputLessThan10DomainAdmins(doc, ad, adminMembers, allMemberOf, membership, domain);
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                                }
                            }
                            
                            // Because this sits inside the domain loop and the list is never
                            // cleared, once any key is collected the footnote is written after
                            // each later domain as well.
                            if (tooManyDomainAdmins.Count > 0)
                            {
                                if (ccwNotNull)
                                {
                                    // Lookup category for the shared NIST strings. This path is
                                    // used when mitigation came from the entry arguments.
                                    string category = "Evidence of NIST Compliance";
                                    List<string> runIds = new List<string>()
                                    {
                                        IL8N.IL8NHelper._getstring(category, "S279", "* See "),
                                        IL8N.IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet")
                                    };

                                    List<string> runsToReflect = new List<string>()
                                    {
                                        IL8N.IL8NHelper._getstring(category, "S280", "Compensating Control Worksheet")
                                    };
                                    // runIds are the footnote's runs in order. The runs listed in
                                    // runsToReflect get the special ccw formatting, and the helper
                                    // appends a period.
                                    doc.Body.Add(NIST.EvidenceOfNistComplianceReport.GetSpecialFormattingParagraphAddPeriod(runIds, runsToReflect, new List<string>() { "" }, new List<string>() { "" }, "ccw"));
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                                }
                                else
                                {
                                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                                    // When an issue list was supplied, the footnote points to the
                                    // Security Exception Worksheet instead.
                                    OfficeWordAPIUtil.AddParagraph(doc, IL8N.IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justify, false, false, false, "ccw", true);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // Networks with 10 or fewer users skip the percentage test entirely.
                        EvidenceOfCompliance2.OutputLessThan10DomainAdmins(doc, ad, adminMembers, allMemberOf, membership, domain);
                    }
                    
                    
                }
            }

            // local accounts
            if (ad.GetDomains().Count == 0)
            {
                // Without any domain, local administrator accounts replace the per-domain output.
                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S429", "No Domain"), "Heading 4");
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                
                // The Groups string must equal "Administrators" exactly to match.
                var locals = ad.GetLocalAccounts().FindAll(x => x.Groups == "Administrators").ToList();
                var localAdmins = new List<LocalAccount>(locals);

                var table = OfficeWordAPIUtil.BasicTable();
                var w = new[] { 25, 25, 50 };
                var c1 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S76", "Username"), HorizontalAlignmentType.Justify, true, false, false, w[0], "center");
                var c2 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S236", "IP Address"), HorizontalAlignmentType.Justify, true, false, false, w[1], "center");
                var c3 = OfficeWordAPIUtil.CreateCell(IL8N.IL8NHelper._getstring(_category, "S156", "Last Login"), HorizontalAlignmentType.Justify, true, false, false, w[2], "center");
                var r0 = new Row();
                r0.Add(c1); r0.Add(c2); r0.Add(c3);
                OfficeWordAPIUtil.AddHeaderRowToTable(table, r0, 0);

                if (localAdmins.Count == 0)
                {
                    OfficeWordAPIUtil.TableTextSize(table);
                    // An empty result still produces the header row plus a no-entries row, so the
                    // section is never blank.
                    OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(table, OfficeWordAPIUtil.DefaultTableFontSize);
                    doc.Body.Add(table);
                }
                else 
                {
                    foreach (LocalAccount la in localAdmins)
                    {
                        // Each row shows computer/account, the computer's IPv4 address, and the
                        // last logon in ToString form.
                        var printme1 = la.ComputerName + "/" + la.Name;
                        var printme2 = la.LastLogon.ToString();
                        var printme3 = ad.GetV4IpFromComputer(la.ComputerName);

                        var cell1 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(printme1, HorizontalAlignmentType.Justify, false, false, false), w[0]);
                        var cell2 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(printme3, HorizontalAlignmentType.Justify, false, false, false), w[1]);
                        var cell3 = OfficeWordAPIUtil.CreateCell(OfficeWordAPIUtil.CreateParagraph(printme2, HorizontalAlignmentType.Justify, false, false, false), w[2]);
                        var row = new Row(); row.Add(cell1); row.Add(cell2); row.Add(cell3);
                        OfficeWordAPIUtil.AddRowToTable(table, row, 1);
                    }
                    doc.Body.Add(table);
                }

            }
        }
        

        // users
        static void Users(WordDocument doc, AssessmentData ad, SecurityAssessment sa, Survey.Model.Survey userIdentificationSurvey, Survey.Model.Survey networkShareSurvey, Survey.Model.Survey onsiteSecuritySurvey, Survey.Model.Survey computerIdentificationSurvey, List<HIPAACCW> ccwIssue)
        {
            // Writes section 4 in a fixed order: bookmark, heading, then each subsection separated
            // by page breaks. Each subsection is given only the surveys and data it reads.
            OfficeWordAPIUtil.AddBookmark("Users", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S235", "4 - Users"), "Heading 1");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            InformationSystemActivityReview(doc, ad, userIdentificationSurvey, ccwIssue);
            OfficeWordAPIUtil.AddPageBreak(doc);

            TerminationProcedures(doc, ad, userIdentificationSurvey, ccwIssue);
            OfficeWordAPIUtil.AddPageBreak(doc);

            AccessAuthorization(doc, ad, networkShareSurvey, userIdentificationSurvey, ccwIssue);
            OfficeWordAPIUtil.AddPageBreak(doc);

            ExistingSecurityMeasures(doc, ad, onsiteSecuritySurvey);
            OfficeWordAPIUtil.AddPageBreak(doc);

            OfficeWordAPIUtil.AddBookmark("Users5", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8N.IL8NHelper._getstring(_category, "S231", "4.5 - Administrator Review"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            Paragraph p = new Paragraph();
            // A bold section citation run followed by the plain requirement text, shown together
            // in a bordered block.
            Run r1 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstringSectional(_category, "S232", "§164.308(a)(4): "), true, false, false);
            Run r2 = OfficeWordAPIUtil.CreateRun(IL8N.IL8NHelper._getstring(_category, "S233", "Information Access Management - Implement policies and procedures for authorizing access to electronic protected health information that are consistent with the applicable requirements of subpart E of this part."), false, false, false);
            p.Add(r1); p.Add(r2);
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, new List<Paragraph>() { p });
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // Called without mitigation overrides, so only the TooManyDomainAdmins entry in
            // ccwIssue can mark admin rows.
            AdministratorReview(doc, ad, ccwIssue, false, null);
            OfficeWordAPIUtil.AddPageBreak(doc);

            PasswordManagement(doc, ad, ccwIssue, sa);
            OfficeWordAPIUtil.AddPageBreak(doc);

            AdministrativeAccessControl(doc, sa, ccwIssue);
            OfficeWordAPIUtil.AddPageBreak(doc);

            AuditControls(doc, ad, sa, ccwIssue, computerIdentificationSurvey);
            OfficeWordAPIUtil.AddPageBreak(doc);

            // Last subsection of section 4; unlike the others, it gets no page break afterwards.
            PersonAuthentication(doc, sa, onsiteSecuritySurvey);

        }
    }
}
