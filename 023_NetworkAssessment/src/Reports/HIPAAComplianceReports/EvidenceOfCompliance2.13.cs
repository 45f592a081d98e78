/*
 * Builds two sections of the HIPAA evidence-of-compliance Word document, plus a check that mirrors
 * one of them. AuditControls writes the 164.312(b) heading and bordered text. It then either
 * states that the network is a workgroup when no domains are known, or builds an audit policy
 * table for ePHI computers. That table comes from Auditpol rows when any exist and from policy
 * rows otherwise, and rows whose matching exception issues exist are marked. PersonAuthentication
 * derives password complexity and Kerberos logon restriction flags from domain policies and takes
 * a survey answer, shows all three in a table, and warns in red when all three are negative.
 * HasPersonAuthenticationIssues repeats that derivation and returns the same warning condition as
 * a boolean. Content is appended to the document in call order, and most visible text comes from
 * IL8NHelper lookups with English fallbacks.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Drawing;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using System.Linq;
using NetworkAssessment.SQLite.Data;
using Utility;
using NetworkAssessment.IL8N;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// Appends the Audit Controls section to doc. Every helper appends to the end of the body,
        /// so the order of the calls is the order in the report: bookmark, heading, bordered
        /// regulation text, then either the workgroup notice or the intro sentence, table and
        /// optional footnote. The exception issues in ccwIssue drive the asterisk markers.
        /// computerIdentificationSurvey limits the table to computers marked as holding ePHI.
        /// </summary>
        private static void AuditControls(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, Survey.Model.Survey computerIdentificationSurvey)
        {
            //Audit Controls - 164.312(b)
            OfficeWordAPIUtil.AddBookmark("Users8", doc, null, null);
            // The bookmark is added just before this heading, so it sits at the start of the
            // section.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S214", "4.8 - Audit Controls"), "Heading 2");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph pgraph = new Paragraph();
            // The section reference is a bold run and the description is a plain run, and both
            // share one paragraph inside the bordered block.
            var run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S215", "§164.312(b): "), true, false, false);
            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S216", "Audit Controls - Implement hardware, software, and/or procedural mechanisms that record and examine activity in information systems that contain or use electronic protected health information."), false, false, false);
            pgraph.Add(run);
            pgraph.Add(run1);
            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { pgraph });

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // With zero domains the section ends after the workgroup sentence. No table, issue
            // markers or footnote are written on this path.
            if (ad.GetDomains().Count == 0) //We don't have sufficient information, we're workgroup environment
            {
                Paragraph pgraph1 = new Paragraph();
                var run2 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S217", "The network is a "), false,
                    false,
                    false);
                // Only this middle run has the last formatting flag set, so the workgroup phrase
                // is styled apart from the text around it.
                var run3 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S218", "workgroup (non-centralized control) environment"), false,
                    false,
                    true);
                // The closing full stop is a separate plain run, so the styled phrase above ends
                // before it.
                var run4 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S144", "."), false,
                    false,
                    false);
                pgraph1.Add(run2);
                pgraph1.Add(run3);
                pgraph1.Add(run4);
                doc.Body.Add(pgraph1);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            }
            else //We have at least some data and think we're domain based.
            {
                // This intro sentence is written only on the domain path, before either kind of
                // table.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S453", "The computers listed below are computers that are marked as \"Has ePHI\" and are listed in the Computer Identification Worksheet."), HorizontalAlignmentType.Justify);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // Both row sources are filtered to the ePHI computer names from the Computer
                // Identification survey. policyTable is read only when there are no Auditpol rows.
                var computerNamesWithEphi = Issue.GetComputersWithEphi(ad, computerIdentificationSurvey);
                var policyTable = sa.GetAuditPolicyRowsForTheseComputers(computerNamesWithEphi);

                var auditPolData = sa.GetAuditPolicyRowsForTheseComputersAuditPol(computerNamesWithEphi);
                // Whether Auditpol rows exist decides both this intro sentence and, further down,
                // which table layout is built, so the two checks must stay alike.
                if (auditPolData.Count > 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S457", "The following results were assessed through use of Auditpol:"), HorizontalAlignmentType.Justify);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S221", "The following are the current Windows auditing configuration:"), HorizontalAlignmentType.Justify);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                }

                // This table is filled only on the Auditpol path; the other path replaces it with
                // the table that ComplianceHelper returns. Either way, this variable is what the
                // empty check and the marker loop inspect.
                var table = ReportModernUtil.BasicTableReportModernization(
                   OfficeWordAPIUtil.ReportModernizationTableType
                    , -1, -1
                   
                   );
                if (auditPolData.Count > 0)
                {
                    // Outcome counts per computer and category. GetComputerListsAuditControls
                    // splits them into three auditing states, one category at a time.
                    var auditPolComputerCategoryOutcomeCounts = sa.GetAuditPolicyCategoryRowsForTheseComputersAuditPol(computerNamesWithEphi);

                    // The header widths 30, 25 and 45 add up to 100.
                    Cell policyCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S85", "Policy"), HorizontalAlignmentType.Center, true, false, false, 30);
                    Cell settingsCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S458", "Settings"), HorizontalAlignmentType.Center, true, false, false, 25);
                    Cell computersCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S61", "Computers"), HorizontalAlignmentType.Center, true, false, false, 45);

                    Independentsoft.Office.Word.Tables.Row headerRow = new Independentsoft.Office.Word.Tables.Row();
                    headerRow.Add(policyCell);
                    headerRow.Add(settingsCell);
                    headerRow.Add(computersCell);
                    ReportModernUtil.AddHeaderRowToTableReportModernization(table, headerRow, 0, OfficeWordAPIUtil.ReportModernizationTableType, true, false);

                    // Passed by ref to every AddAuditPolicyCategoryRowsToTable call, so row
                    // colouring carries on across categories instead of restarting for each one.
                    var newRowColor = OfficeWordAPIUtil.TableRowColor;

                    // The category literals are exact strings. The marker loop later compares
                    // first-column text with "Audit logon events" and "Audit object access", so
                    // those spellings must stay identical in both places.
                    string category = @"Audit account logon events";

                    // Each category starts with fresh lists, re-created before every later call,
                    // so computers from one category never carry into the next.
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> noAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> successAndFailureAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> successOnlyAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();

                    // Fills the three lists by ref for the current category only.
                    GetComputerListsAuditControls(
                        auditPolComputerCategoryOutcomeCounts,
                        category,
                        ref noAuditingComputers,
                        ref successAndFailureAuditingComputers,
                        ref successOnlyAuditingComputers);                    

                    AddAuditPolicyCategoryRowsToTable(table, category, noAuditingComputers, successAndFailureAuditingComputers, successOnlyAuditingComputers, ref newRowColor);

                    // The same block repeats for nine categories. The order of the blocks is the
                    // order of the rows in the table.
                    category = @"Audit account management";
                    noAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successAndFailureAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successOnlyAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    GetComputerListsAuditControls(
                        auditPolComputerCategoryOutcomeCounts,
                        category,
                        ref noAuditingComputers,
                        ref successAndFailureAuditingComputers,
                        ref successOnlyAuditingComputers);

                    AddAuditPolicyCategoryRowsToTable(table, category, noAuditingComputers, successAndFailureAuditingComputers, successOnlyAuditingComputers, ref newRowColor);

                    category = @"Audit directory service access";
                    noAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successAndFailureAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successOnlyAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    GetComputerListsAuditControls(
                        auditPolComputerCategoryOutcomeCounts,
                        category,
                        ref noAuditingComputers,
                        ref successAndFailureAuditingComputers,
                        ref successOnlyAuditingComputers);

                    AddAuditPolicyCategoryRowsToTable(table, category, noAuditingComputers, successAndFailureAuditingComputers, successOnlyAuditingComputers, ref newRowColor);


                    category = @"Audit logon events";
                    noAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successAndFailureAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successOnlyAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    GetComputerListsAuditControls(
                        auditPolComputerCategoryOutcomeCounts,
                        category,
                        ref noAuditingComputers,
                        ref successAndFailureAuditingComputers,
                        ref successOnlyAuditingComputers);

                    AddAuditPolicyCategoryRowsToTable(table, category, noAuditingComputers, successAndFailureAuditingComputers, successOnlyAuditingComputers, ref newRowColor);

                    category = @"Audit object access";
                    noAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successAndFailureAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successOnlyAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    GetComputerListsAuditControls(
                        auditPolComputerCategoryOutcomeCounts,
                        category,
                        ref noAuditingComputers,
                        ref successAndFailureAuditingComputers,
                        ref successOnlyAuditingComputers);

                    AddAuditPolicyCategoryRowsToTable(table, category, noAuditingComputers, successAndFailureAuditingComputers, successOnlyAuditingComputers, ref newRowColor);


                    category = @"Audit policy change";
                    noAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successAndFailureAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successOnlyAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    GetComputerListsAuditControls(
                        auditPolComputerCategoryOutcomeCounts,
                        category,
                        ref noAuditingComputers,
                        ref successAndFailureAuditingComputers,
                        ref successOnlyAuditingComputers);

                    AddAuditPolicyCategoryRowsToTable(table, category, noAuditingComputers, successAndFailureAuditingComputers, successOnlyAuditingComputers, ref newRowColor);
                   
                    category = @"Audit privilege use";
                    noAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successAndFailureAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successOnlyAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    GetComputerListsAuditControls(
                        auditPolComputerCategoryOutcomeCounts,
                        category,
                        ref noAuditingComputers,
                        ref successAndFailureAuditingComputers,
                        ref successOnlyAuditingComputers);

                    AddAuditPolicyCategoryRowsToTable(table, category, noAuditingComputers, successAndFailureAuditingComputers, successOnlyAuditingComputers, ref newRowColor);

                    category = @"Audit process tracking";                    
                    noAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successAndFailureAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successOnlyAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    GetComputerListsAuditControls(
                        auditPolComputerCategoryOutcomeCounts,
                        category,
                        ref noAuditingComputers,
                        ref successAndFailureAuditingComputers,
                        ref successOnlyAuditingComputers);

                    AddAuditPolicyCategoryRowsToTable(table, category, noAuditingComputers, successAndFailureAuditingComputers, successOnlyAuditingComputers, ref newRowColor);

                    category = @"Audit system events";                    
                    noAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successAndFailureAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    successOnlyAuditingComputers = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    GetComputerListsAuditControls(
                        auditPolComputerCategoryOutcomeCounts,
                        category,
                        ref noAuditingComputers,
                        ref successAndFailureAuditingComputers,
                        ref successOnlyAuditingComputers);

                    AddAuditPolicyCategoryRowsToTable(table, category, noAuditingComputers, successAndFailureAuditingComputers, successOnlyAuditingComputers, ref newRowColor);                    


                    // This path styles and sizes its own table before adding it. The fallback path
                    // gets its table from ComplianceHelper and does no styling here.
                    OfficeWordAPIUtil.ApplyTableStyle(table, 1, false, 1);
                    OfficeWordAPIUtil.TableTextSize(table);


                    // The table is added after all of its rows are built, and the marker loop
                    // below still edits rows in place on this same object.
                    doc.Body.Add(table);
                }
                else
                {
                    // The fallback table is given the filtered policy rows together with
                    // sa.ComputerList.Count.
                    table = ComplianceHelper.AddPolicyTableReportModernization(doc, policyTable, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);
                }
                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Runs on both paths, after the table has already been placed in the document.
                ComplianceHelper.CheckForEmptyTable(table, Survey.Model.Survey.InFormModule.HIPAA);

                //Section for issues
                var issueList = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "EphiComputerWithoutObjectLogging");
                // Issue strings for ePHI computers without object logging and for user login
                // auditing are taken from ccwIssue. The lists derived from them with the " / "
                // separator and position 0 later replace the Computers cell of the matching row.
                var issueComputerList = HIPAAIssueUtil.GetMitigatedElementsFromMitigatedStrings(issueList, " / ", 0);

                var loginIssueList = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "AuditUserLogin");
                var loginComputerList = HIPAAIssueUtil.GetMitigatedElementsFromMitigatedStrings(loginIssueList, " / ", 0);

                // One superscript asterisk run is built here and added to the new paragraph of
                // each row that gets marked.
                var asterisk = OfficeWordAPIUtil.CreateRun("* ", false, false, false);
                asterisk.VerticalAlignment = VerticalAlignment.Superscript;

                // Every row is scanned, header included. The header's first cell text does not
                // equal either literal, so it is left unmarked.
                foreach (Independentsoft.Office.Word.Tables.Row row in table.Content)
                {
                    // The casts expect each row's first cell to begin with a paragraph whose first
                    // element is a run. A row shaped differently throws InvalidCastException.
                    Cell cell = (Cell)row.Content[0];
                    Paragraph p1 = (Paragraph)cell.Content[0];
                    Run r1 = (Run)p1.Content[0];
                    // Only Text elements are compared, and the match is exact and case-sensitive
                    // on the whole text value.
                    foreach (Independentsoft.Office.IContentElement c in r1.GetContentElements())
                    {
                        string typeString = c.GetType().ToString();
                        if (c is Text)
                        {
                            Text textContent = (Text)c;
                            string stringContent = textContent.Value;
                            if (stringContent == "Audit logon events")
                            {
                                // The row is marked only when at least one login issue exists; if
                                // the list is empty, the row stays unchanged.
                                if (loginIssueList.Count > 0)
                                {

                                    // The first paragraph is replaced rather than edited, so the
                                    // bold category name followed by the asterisk becomes the
                                    // cell's first paragraph.
                                    Paragraph newPara = new Paragraph();

                                    var newRun = OfficeWordAPIUtil.CreateRun(stringContent, true, false, false);
                                    newPara.Add(newRun);
                                    newPara.Add(asterisk);
                                    cell.Content[0] = newPara;

                                    // The policy and setting cells take the ccw colour. The
                                    // Computers cell at index 2 is swapped for one listing the
                                    // issue computers, then made bold and resized. Cell 0 is
                                    // resized as well because its paragraph is new.
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[0], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");

                                    OfficeWordAPIUtil.ReplaceCellInRowWithRedAndCCWCell(row, 2, loginComputerList);
                                    OfficeWordAPIUtil.SetCellTextBoldness(row, 2, true);
                                    OfficeWordAPIUtil.SetCellTextSize(row, 2, OfficeWordAPIUtil.DefaultTableFontSize);
                                    OfficeWordAPIUtil.SetCellTextSize(row, 0, OfficeWordAPIUtil.DefaultTableFontSize);
                                }
                            }
                            // This is a separate check on the same text, driven by the
                            // object-logging issue list instead of the login list.
                            if (stringContent == "Audit object access")
                            {
                                if (issueList.Count > 0)
                                {

                                    // Same replacement as for the login row: a bold name and the
                                    // shared asterisk become the first paragraph.
                                    Paragraph newPara = new Paragraph();

                                    var newRun = OfficeWordAPIUtil.CreateRun(stringContent, true, false, false);
                                    newPara.Add(newRun);
                                    newPara.Add(asterisk);
                                    cell.Content[0] = newPara;

                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[0], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");

                                    // The Computers cell is replaced using the object-logging
                                    // issue computers rather than the login ones.
                                    OfficeWordAPIUtil.ReplaceCellInRowWithRedAndCCWCell(row, 2, issueComputerList);
                                    OfficeWordAPIUtil.SetCellTextBoldness(row, 2, true);
                                    OfficeWordAPIUtil.SetCellTextSize(row, 2, OfficeWordAPIUtil.DefaultTableFontSize);
                                    OfficeWordAPIUtil.SetCellTextSize(row, 0, OfficeWordAPIUtil.DefaultTableFontSize);
                                }
                            }
                        }
                    }
                }
                // The footnote that explains the asterisk appears whenever either issue list is
                // non-empty. These are the conditions under which a row can be marked, but the
                // footnote appears even if no such row was in the table.
                if ((ccwIssue != null && issueList.Count > 0) || loginIssueList.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    // The footnote uses the ccw colour, the same as the marked cells.
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstringSectional(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justify, false, false, false, "ccw", true);
                }
            }
        }
        /// <summary>
        /// Returns true when PersonAuthentication would print its red warning. It repeats that
        /// method's derivation: complexity and Kerberos start as "No" and become "Yes" if any
        /// domain has the setting enabled, and the survey answer starts as "None". A change to
        /// these rules in one method needs the same change in the other, or the two will disagree.
        /// </summary>
        public static bool HasPersonAuthenticationIssues(SecurityAssessment sa, Survey.Model.Survey onsiteSecuritySurvey)
        {
            bool redBlock = false;
            // Every domain is scanned. One domain with a setting enabled is enough to set its
            // flag, and nothing sets a flag back to "No".
            Dictionary<string, ComputerSecurityAssessment> domains = sa.GetDomainsWithPolicies();
            string complexPassword = "No";
            string kerberos = "No";
            foreach (var valueObject in domains.Values)
            {
                foreach (var policyTable in valueObject.defaultDomainPolicySections)
                {
                    // Section names are matched by upper-cased substring. A section whose name
                    // contains both KERBEROS and PASSWORD POLICY is treated only as Kerberos,
                    // because of the else.
                    if (policyTable.sectionName.ToUpper().Contains("KERBEROS"))
                    {
                        foreach (var securityReportTable in policyTable.tableList)
                        {
                            foreach (List<string> row in securityReportTable.tableRows)
                            {
                                // A row needs at least a name and a value; null rows and shorter
                                // rows are skipped.
                                if (row != null && row.Count > 1)
                                {
                                    // Setting names and values are compared after upper-casing, so
                                    // "Enabled" and "ENABLED" both count.
                                    if (row[0].ToUpper() == "ENFORCE USER LOGON RESTRICTIONS")
                                    {
                                        if (row[1].ToUpper() == "ENABLED")
                                        {
                                            kerberos = "Yes";
                                            // The break leaves only the row loop of the current
                                            // table. Later tables and sections are still scanned,
                                            // but they cannot change the flag back.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (policyTable.sectionName.ToUpper().Contains("PASSWORD POLICY"))
                    {
                        foreach (var securityReportTable in policyTable.tableList)
                        {
                            foreach (List<string> row in securityReportTable.tableRows)
                            {
                                if (row != null && row.Count > 1)
                                {
                                    // Password complexity follows the same rule: the enabled
                                    // setting in any domain's password policy section sets the
                                    // flag to "Yes".
                                    if (row[0].ToUpper() == "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS")
                                    {
                                        if (row[1].ToUpper() == "ENABLED")
                                        {
                                            complexPassword = "Yes";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The last matching topic with a non-empty selected choice wins. For example, the
            // choices "X" and then empty leave vpn as "X", and if no topic is answered it stays
            // "None".
            string vpn = "None";
            foreach (Topic topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_AC1002"))
            {
                string choice = topic.GetSelectedChoice();
                if (!string.IsNullOrEmpty(choice))
                {
                    vpn = choice;
                }
            }
            // The result is true only when all three are negative. For example, complexity "Yes"
            // from a single domain gives false even when Kerberos is "No" and vpn is "None". Both
            // sides are upper-cased, so a survey choice of "none" also counts as none.
            if (complexPassword.ToUpper() == "NO" && kerberos.ToUpper() == "NO" && vpn.ToUpper() == "NONE")
            {
                redBlock = true;
            }
            return redBlock;
        }
        /// <summary>
        /// Appends the Person or Entity Authentication section. It writes the heading, the bordered
        /// regulation text and an explanatory paragraph, then a two-column table of three
        /// mechanisms with their derived values. A red warning follows when all three are negative.
        /// </summary>
        private static void PersonAuthentication(WordDocument doc, SecurityAssessment sa, Survey.Model.Survey onsiteSecuritySurvey)
        {
            //Person or Entity Authentication - 164.312(d)
            OfficeWordAPIUtil.AddBookmark("Users9", doc, null, null);
            // Like the audit section, the bookmark is added just before the heading, and
            // everything is appended in call order.
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S223", "4.9 - Person or Entity Authentication"), "Heading 2");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph pgraph = new Paragraph();
            var run = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S224", "§164.312(d): "), true, false, false);
            var run1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S225", "Person or Entity Authentication - Weigh the relative advantages and disadvantages of commonly used authentication approaches. There are four commonly used authentication approaches available: Something a person knows, such as a password. Something a person has or is in possession of, such as a token (smart card, ATM card, etc.). Some type of biometric identification a person provides, such as a fingerprint. A combination of two or more of the above approaches."), false, false, false);
            pgraph.Add(run);
            pgraph.Add(run1);
            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { pgraph });


            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S226", "The use of various authentication mechanisms has both advantages and disadvantages.  Use of at least one of the means of ensuring a secure authentication mechanism should be in place.  A combination of multiple approaches may be desirable for increased security."), HorizontalAlignmentType.Justify);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Independentsoft.Office.Word.Tables.Table table = ReportModernUtil.BasicTableReportModernization(
                OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
            int[] columnWidths = new int[] { 70, 30 };
            // Same derivation as in HasPersonAuthenticationIssues. The two must stay in step so
            // that the warning below matches that method's result.
            Dictionary<string, ComputerSecurityAssessment> domains = sa.GetDomainsWithPolicies();
            string complexPassword = "No";
            string kerberos = "No";
            foreach (var valueObject in domains.Values)
            {
                foreach (var policyTable in valueObject.defaultDomainPolicySections)
                {
                    if (policyTable.sectionName.ToUpper().Contains("KERBEROS"))
                    {
                        foreach (var securityReportTable in policyTable.tableList)
                        {
                            foreach (List<string> row in securityReportTable.tableRows)
                            {
                                if (row != null && row.Count > 1)
                                {
                                    if (row[0].ToUpper() == "ENFORCE USER LOGON RESTRICTIONS")
                                    {
                                        if (row[1].ToUpper() == "ENABLED")
                                        {
                                            kerberos = "Yes";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (policyTable.sectionName.ToUpper().Contains("PASSWORD POLICY"))
                    {
                        foreach (var securityReportTable in policyTable.tableList)
                        {
                            foreach (List<string> row in securityReportTable.tableRows)
                            {
                                if (row != null && row.Count > 1)
                                {
                                    if (row[0].ToUpper() == "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS")
                                    {
                                        if (row[1].ToUpper() == "ENABLED")
                                        {
                                            complexPassword = "Yes";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The survey answer to OSS_AC1002 fills the third table row. It defaults to "None"
            // when no topic has a selected choice.
            string vpn = "None";
            foreach (Topic topic in SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_AC1002"))
            {
                string choice = topic.GetSelectedChoice();
                if (!string.IsNullOrEmpty(choice))
                {
                    vpn = choice;
                }
            }
            // Label cells are bold with width 70, and value cells are plain with width 30. Each
            // value cell shows the derived string as it is: "Yes", "No" or the survey choice.
            Cell issueCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S227", "Password complexity required"), HorizontalAlignmentType.Center, true, false, false, 70);
            Cell statementCell = OfficeWordAPIUtil.CreateCell(complexPassword, HorizontalAlignmentType.Center, false, false, false, 30);
            Independentsoft.Office.Word.Tables.Row issueRow = new Independentsoft.Office.Word.Tables.Row();
            issueRow.Add(issueCell);
            issueRow.Add(statementCell);
            ReportModernUtil.AddRowToTableReportModernization(table, issueRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, 0);

            Cell issueCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S228", "Token-based Authentication"), HorizontalAlignmentType.Center, true, false, false, 70);
            // The Token-based Authentication row shows the Kerberos logon restriction flag.
            Cell statementCell2 = OfficeWordAPIUtil.CreateCell(kerberos, HorizontalAlignmentType.Center, false, false, false, 30);
            Independentsoft.Office.Word.Tables.Row issueRow2 = new Independentsoft.Office.Word.Tables.Row();
            issueRow2.Add(issueCell2);
            issueRow2.Add(statementCell2);
            ReportModernUtil.AddRowToTableReportModernization(table, issueRow2, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, 1);

            Cell issueCell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S229", "Biometric Authentication"), HorizontalAlignmentType.Center, true, false, false, 70);
            // The Biometric Authentication row shows the survey choice from OSS_AC1002, or "None".
            Cell statementCell3 = OfficeWordAPIUtil.CreateCell(vpn, HorizontalAlignmentType.Center, false, false, false, 30);
            Independentsoft.Office.Word.Tables.Row issueRow3 = new Independentsoft.Office.Word.Tables.Row();
            issueRow3.Add(issueCell3);
            issueRow3.Add(statementCell3);
            ReportModernUtil.AddRowToTableReportModernization(table, issueRow3, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, 2);
            // Text size is applied while the table is complete but not yet added to the body.
            OfficeWordAPIUtil.TableTextSize(table);
            doc.Body.Add(table);
            // Same three-way condition as in HasPersonAuthenticationIssues, so this red warning
            // appears exactly when that method returns true for the same inputs.
            if (complexPassword.ToUpper() == "NO" && kerberos.ToUpper() == "NO" && vpn.ToUpper() == "NONE")
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                // The warning uses the bold flag and the red colour, which sets it apart from the
                // plain justified paragraphs above.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S230", "The authentication mechanism in place may not be sufficient to prevent a breach.  Immediate attention is required."), HorizontalAlignmentType.Justify, true, false, false, "red");
            }
        }
    }
}
