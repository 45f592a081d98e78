/*
 * Writes two sections of a HIPAA evidence report into a Word document: audit controls (4.8) and
 * person or entity authentication (4.9). Every call appends to the end of the document body, so
 * headings, paragraphs and tables appear in the order the statements run. AuditControls writes a
 * workgroup sentence when the assessment has no domains. Otherwise it builds an audit policy table
 * for computers marked as holding ePHI, then rescans its rows to flag two policies that have
 * mitigated exceptions. PersonAuthentication derives three yes/no or survey values from domain
 * policy tables and the onsite survey, writes them as a table, and adds a red warning when all
 * three are absent.
 */
using ComplianceMonitor.Core;
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Export;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {
        /// <summary>
        /// Writes section 4.8. With no domains only the workgroup sentence is written; the table,
        /// exception marking and footnote exist only in the else branch. ccwIssue supplies the
        /// mitigated exception entries that later recolor rows and add the footnote.
        /// </summary>
        private static void AuditControls(WordDocument doc, AssessmentData ad, SecurityAssessment sa, List<HIPAAIssueUtil.HIPAACCW> ccwIssue, Survey.Model.Survey computerIdentificationSurvey)
        {
            // The bookmark is placed before the heading so it marks the start of the section; the
            // next section uses Users9 in the same way.
            OfficeWordAPIUtil.AddBookmark("Users8", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S214", "4.8 - Audit Controls"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph parAudit = new Paragraph();
            // The citation run and the description run are added to one paragraph, so they read as
            // a single sentence inside the bordered block.
            Run raAudit = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S215","§164.312(b): "), true, false, false);
            Run raAuditText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S216","Audit Controls - Implement hardware, software, and/or procedural mechanisms that record and examine activity in information systems that contain or use electronic protected health information."), false, false, false);
            parAudit.Add(raAudit);
            parAudit.Add(raAuditText);
            List<Paragraph> pars = new List<Paragraph>
            {
                parAudit
            };
            OfficeWordAPIUtil.AddBorderedTextBlock(doc,pars);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // An empty domain list is treated as a workgroup network, and no audit policy data is
            // reported for it.
            if (ad.GetDomains().Count == 0)
            {
                Paragraph parWorkgroup = new Paragraph();
                Run raWorkgroup5 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S217","The network is a "));
                Run raWorkgroup6 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S218","workgroup (non-centralized control) environment"), false, false, true);
                Run raWorkgroup7 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S144","."));
                parWorkgroup.Add(raWorkgroup5);
                parWorkgroup.Add(raWorkgroup6);
                parWorkgroup.Add(raWorkgroup7);
                doc.Body.Add(parWorkgroup);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
            }
            else
            {

                // This intro sentence is written unconditionally in the domain branch, before the
                // ePHI computer list is fetched, so it appears even when that list turns out
                // empty.
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S453", "The computers listed below are computers that are marked as \"Has ePHI\" and are listed in the Computer Identification Worksheet."), HorizontalAlignmentType.Justify, false, false, false);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // Only computers returned here feed both policy queries, so the table describes
                // this subset rather than every scanned computer.
                List<string> computersWithEPHI = Issue.GetComputersWithEphi(ad, computerIdentificationSurvey);
                // Both result shapes are fetched up front: the auditpol list decides which table
                // is built, and this dictionary is used only by the fallback table below.
                Dictionary<string, List<PolicySettingRow>> AuditPolicyRows = sa.GetAuditPolicyRowsForTheseComputers(computersWithEPHI);
                List<SecurityAssessment.AuditPolRow> AuditPolicyRowsAuditPol = sa.GetAuditPolicyRowsForTheseComputersAuditPol(computersWithEPHI);
                // A non-empty auditpol result selects the auditpol wording here and the category
                // table below. The same count test is repeated so that the intro text and the
                // table kind always agree.
                if (AuditPolicyRowsAuditPol.Count > 0)
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S457","The following results were assessed through use of Auditpol:"), HorizontalAlignmentType.Justify, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S221","The following are the current Windows auditing configuration:"), HorizontalAlignmentType.Justify, false, false, false);
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                // The table is created here, but the fallback branch replaces it with the one
                // ComplianceHelper returns. grayShading is passed by ref to each row writer, so
                // each call sees the shading left by the previous call.
                Table table = OfficeWordAPIUtil.BasicTable();
                Color grayShading = OfficeWordAPIUtil.TableRowColor;
                if(AuditPolicyRowsAuditPol.Count > 0)
                {
                    // Category data is keyed first by one string and then by another. Each policy
                    // block below looks up its own policy name in it.
                    Dictionary<string, Dictionary<string, SecurityAssessment.AuditComputerCategoryScoreAndCount>> AuditPolicyCategoryRowsAuditPol = sa.GetAuditPolicyCategoryRowsForTheseComputersAuditPol(computersWithEPHI);
                    
                    // Column widths 30, 25 and 45 add up to 100 across the three header cells:
                    // policy, settings and computers.
                    Cell auditPolicyPolicyNameAP1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S85","Policy"), HorizontalAlignmentType.Justify, true, false, false, 30);
                    Cell auditPolicyPolicySettingAP1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S458","Settings"), HorizontalAlignmentType.Justify, true, false, false, 25);
                    Cell auditPolicyPolicySettingsFromWhichComputersAP1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S61","Computers"), HorizontalAlignmentType.Justify, true, false, false, 45);
                    Row auditPolicyHeaderRowAP1 = new Row();
                    auditPolicyHeaderRowAP1.Add(auditPolicyPolicyNameAP1);
                    auditPolicyHeaderRowAP1.Add(auditPolicyPolicySettingAP1);
                    auditPolicyHeaderRowAP1.Add(auditPolicyPolicySettingsFromWhichComputersAP1);
                    OfficeWordAPIUtil.AddHeaderRowToTable(table, auditPolicyHeaderRowAP1, 0);
                    // Each of the nine blocks follows the same pattern: a policy name literal,
                    // three fresh lists filled by reference, then one call that writes that
                    // policy's rows. The row scan further down compares first-cell text against
                    // two of these same literals, "Audit logon events" and "Audit object access",
                    // so those strings must stay in step with it.
                    string AccountLogonOnlyCaptureFailures = "Audit account logon events";
                    // New lists are made for every policy so one policy's computers never carry
                    // into the next block.
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> dList = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> sList = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> mList = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();

                    // Sorts the computers for this one policy into the three lists, which are
                    // passed straight to the row writer.
                    EvidenceOfCompliance2.GetComputerListsAuditControls(AuditPolicyCategoryRowsAuditPol, AccountLogonOnlyCaptureFailures, ref dList, ref sList, ref mList);
                    
                    AddAuditPolicyCategoryRowsToTable(table, AccountLogonOnlyCaptureFailures, dList, sList, mList, ref grayShading);
                    
                    // The blocks run in a fixed sequence, and that sequence becomes the row order
                    // of the table.
                    string AccountLogonOnlyCaptureSuccesses = "Audit account management";
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> dList1 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> sList1 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> mList1 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();

                    EvidenceOfCompliance2.GetComputerListsAuditControls(AuditPolicyCategoryRowsAuditPol, AccountLogonOnlyCaptureSuccesses, ref dList1, ref sList1, ref mList1);
                    AddAuditPolicyCategoryRowsToTable(table, AccountLogonOnlyCaptureSuccesses, dList1, sList1, mList1, ref grayShading);

                    string DirectoryServiceCaptureFailures = "Audit directory service access";
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> dList2 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> sList2 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> mList2 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();

                    EvidenceOfCompliance2.GetComputerListsAuditControls(AuditPolicyCategoryRowsAuditPol, DirectoryServiceCaptureFailures, ref dList2, ref sList2, ref mList2);
                    AddAuditPolicyCategoryRowsToTable(table, DirectoryServiceCaptureFailures, dList2, sList2, mList2, ref grayShading);

                    string LogonOnlyCaptureFailures = "Audit logon events";
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> dList3 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> sList3 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> mList3 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();

                    EvidenceOfCompliance2.GetComputerListsAuditControls(AuditPolicyCategoryRowsAuditPol, LogonOnlyCaptureFailures, ref dList3, ref sList3, ref mList3);
                    AddAuditPolicyCategoryRowsToTable(table, LogonOnlyCaptureFailures, dList3, sList3, mList3, ref grayShading);
                    
                    string ObjectAccessCaptureSuccesses = "Audit object access";
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> dList4 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> sList4 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> mList4 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();

                    EvidenceOfCompliance2.GetComputerListsAuditControls(AuditPolicyCategoryRowsAuditPol, ObjectAccessCaptureSuccesses, ref dList4, ref sList4, ref mList4);
                    AddAuditPolicyCategoryRowsToTable(table, ObjectAccessCaptureSuccesses, dList4, sList4, mList4, ref grayShading);

                    string PolicyChangeCaptureFailures = "Audit policy change";
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> dList5 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> sList5 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> mList5 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();

                    EvidenceOfCompliance2.GetComputerListsAuditControls(AuditPolicyCategoryRowsAuditPol, PolicyChangeCaptureFailures, ref dList5, ref sList5, ref mList5);
                    AddAuditPolicyCategoryRowsToTable(table, PolicyChangeCaptureFailures, dList5, sList5, mList5, ref grayShading);

                    string PrivilegeUseCaptureFailures = "Audit privilege use";
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> dList6 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> sList6 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> mList6 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();

                    EvidenceOfCompliance2.GetComputerListsAuditControls(AuditPolicyCategoryRowsAuditPol, PrivilegeUseCaptureFailures, ref dList6, ref sList6, ref mList6);
                    AddAuditPolicyCategoryRowsToTable(table, PrivilegeUseCaptureFailures, dList6, sList6, mList6, ref grayShading);

                    string DetailedTrackingAuditDirectoryServiceCaptureFailures = "Audit process tracking";
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> dList7 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> sList7 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> mList7 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();

                    EvidenceOfCompliance2.GetComputerListsAuditControls(AuditPolicyCategoryRowsAuditPol, DetailedTrackingAuditDirectoryServiceCaptureFailures, ref dList7, ref sList7, ref mList7);
                    AddAuditPolicyCategoryRowsToTable(table, DetailedTrackingAuditDirectoryServiceCaptureFailures, dList7, sList7, mList7, ref grayShading);

                    // Last of the nine blocks. A new policy needs its own three lists, the fill
                    // call and the row call, placed before the text sizing below.
                    string SystemEventsCaptureFailures = "Audit system events";
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> dList8 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> sList8 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();
                    List<SecurityAssessment.AuditComputerCategoryScoreAndCount> mList8 = new List<SecurityAssessment.AuditComputerCategoryScoreAndCount>();

                    EvidenceOfCompliance2.GetComputerListsAuditControls(AuditPolicyCategoryRowsAuditPol, SystemEventsCaptureFailures, ref dList8, ref sList8, ref mList8);
                    AddAuditPolicyCategoryRowsToTable(table, SystemEventsCaptureFailures, dList8, sList8, mList8, ref grayShading);

                    // Text size is applied once, after every row exists, and the table is then
                    // appended to the body. The fallback branch does not pass through here.
                    OfficeWordAPIUtil.TableTextSize(table);
                    doc.Body.Add(table);
                }
                else
                {
                    // Fallback when auditpol returned nothing. The table is built from the
                    // policy-setting rows and the total computer count, and the returned table
                    // replaces the local one, so the empty-table check and row scan below work on
                    // the table actually produced.
                    table = ComplianceHelper.AddPolicyTable(doc, AuditPolicyRows, sa.ComputerList.Count, Survey.Model.Survey.InFormModule.HIPAA);
                }

                OfficeWordAPIUtil.AddEmptyParagraph(doc);

                // Checked on whichever of the two tables was produced, before any rows are
                // recolored.
                ComplianceHelper.CheckForEmptyTable(table, Survey.Model.Survey.InFormModule.HIPAA);

                // The raw mitigated lists for the two issue keys only decide whether a row is
                // marked. The lists derived with the " / " separator and index 0 are what go into
                // the replaced computers cell.
                List<string> auditPolicyIssues = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "EphiComputerWithoutObjectLogging");
                List<string> auditPolicyMitigatedStrings = HIPAAIssueUtil.GetMitigatedElementsFromMitigatedStrings(auditPolicyIssues, " / ", 0);

                List<string> auditUserLogin = HIPAAIssueUtil.GetMitigatedStrings(ccwIssue, "AuditUserLogin");
                List<string> auditUserMitigatedStrings = HIPAAIssueUtil.GetMitigatedElementsFromMitigatedStrings(auditUserLogin, " / ", 0);

                // One superscript asterisk run is created once and added to the policy paragraph
                // of each marked row.
                Run asterisk = OfficeWordAPIUtil.CreateRun("* ");
                asterisk.VerticalAlignment = VerticalAlignment.Superscript;

                // This section was to properly align the computer list to the audit control issues associated with them.
                foreach (Row row in table.Content)
                {
                    // Every row, header included, is assumed to have a first cell whose first
                    // paragraph starts with a run. The casts throw if the table has any other
                    // structure. The header text "Policy" matches neither literal, so the header
                    // row is left as it is.
                    Cell policyNameCell = (Cell)row.Content[0];
                    Paragraph policyNamePara = (Paragraph)policyNameCell.Content[0];
                    Run policyNameRun = (Run)policyNamePara.Content[0];
                    // Only Text elements of the first run are compared, so a match needs the
                    // exact, case-sensitive policy name in that run.
                    foreach (IContentElement ice in policyNameRun.GetContentElements())
                    {
                        string typeName = ice.GetType().ToString();

                        if (ice is Text)
                        {
                            Text policyNameText = (Text)ice;
                            string policyNameCheck = policyNameText.Value;

                            //'Audit logon events'
                            if (policyNameCheck == "Audit logon events")
                            {
                                // The row is marked only when at least one mitigated
                                // AuditUserLogin entry exists; otherwise it keeps its original
                                // look.
                                if (auditUserLogin.Count > 0)
                                {
                                    // The first paragraph is rebuilt as the policy name plus the
                                    // asterisk. Cells 0 and 1 get the "ccw" color, and cell 2 is
                                    // replaced with a cell built from the mitigated computer
                                    // names. Boldness and size are set after the replacement, so
                                    // they apply to the new cell rather than the discarded one.
                                    Paragraph par = new Paragraph();
                                    Run raPolicyName = OfficeWordAPIUtil.CreateRun(policyNameCheck, true);
                                    par.Add(raPolicyName);
                                    par.Add(asterisk);
                                    policyNameCell.Content[0] = par;
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[0], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                    OfficeWordAPIUtil.ReplaceCellInRowWithRedAndCCWCell(row, 2, auditUserMitigatedStrings);
                                    OfficeWordAPIUtil.SetCellTextBoldness(row, 2, true);
                                    OfficeWordAPIUtil.SetCellTextSize(row, 2, OfficeWordAPIUtil.DefaultTableFontSize);
                                    OfficeWordAPIUtil.SetCellTextSize(row, 0, OfficeWordAPIUtil.DefaultTableFontSize);
                                }
                            }

                            // Same marking for object access, driven by the
                            // EphiComputerWithoutObjectLogging entries. The two checks are
                            // independent, and any one text matches at most one of them.
                            if (policyNameCheck == "Audit object access")
                            {
                                if (auditPolicyIssues.Count > 0)
                                {
                                    Paragraph par = new Paragraph();
                                    Run raPolicyName = OfficeWordAPIUtil.CreateRun(policyNameCheck, true);
                                    par.Add(raPolicyName);
                                    par.Add(asterisk);
                                    policyNameCell.Content[0] = par;
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[0], "ccw");
                                    OfficeWordAPIUtil.SetCellTextColor((Cell)row.Content[1], "ccw");
                                    OfficeWordAPIUtil.ReplaceCellInRowWithRedAndCCWCell(row, 2, auditPolicyMitigatedStrings);
                                    OfficeWordAPIUtil.SetCellTextBoldness(row, 2, true);
                                    OfficeWordAPIUtil.SetCellTextSize(row, 2, OfficeWordAPIUtil.DefaultTableFontSize);
                                    OfficeWordAPIUtil.SetCellTextSize(row, 0, OfficeWordAPIUtil.DefaultTableFontSize);
                                }
                            }
                        }
                    }
                }

                // The footnote explains the asterisks added above and is written in the "ccw"
                // style beneath the table.
                if (ccwIssue != null && auditPolicyIssues.Count > 0 || auditUserLogin.Count > 0)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstringSectional(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Justify, false, false, false, "ccw", true);
                }
            }
        }
        /// <summary>
        /// Writes section 4.9. The defaults "No", "No" and "None" stand until a policy row or
        /// survey answer says otherwise. They are also the exact values the closing warning
        /// compares against, so changing a default changes when the warning appears.
        /// </summary>
        private static void PersonAuthentication(WordDocument doc, SecurityAssessment sa, Survey.Model.Survey onsiteSecuritySurvey)
        {
            OfficeWordAPIUtil.AddBookmark("Users9", doc, null, null);
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(_category, "S223","4.9 - Person or Entity Authentication"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Paragraph parIntegrity = new Paragraph();
            Run raIntegrity = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S224","§164.312(d): "), true, false, false);
            Run raIntegrityText = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(_category, "S225","Person or Entity Authentication - Weigh the relative advantages and disadvantages of commonly used authentication approaches. There are four commonly used authentication approaches available: Something a person knows, such as a password. Something a person has or is in possession of, such as a token (smart card, ATM card, etc.). Some type of biometric identification a person provides, such as a fingerprint. A combination of two or more of the above approaches."), false, false, false);
            parIntegrity.Add(raIntegrity);
            parIntegrity.Add(raIntegrityText);
            List<Paragraph> par7Section = new List<Paragraph>
            {
                parIntegrity
            };
            OfficeWordAPIUtil.AddBorderedTextBlock(doc, par7Section);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S226","The use of various authentication mechanisms has both advantages and disadvantages.  Use of at least one of the means of ensuring a secure authentication mechanism should be in place.  A combination of multiple approaches may be desirable for increased security."), HorizontalAlignmentType.Justify, false, false, false);
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            Table tableComputerInfo = OfficeWordAPIUtil.BasicTable();
            int[] cellWidth2 = { 70, 30 };
            // Every domain's default domain policy is scanned. A setting found enabled in any one
            // domain yields Yes, because the flags are only ever set to Yes and never reset.
            Dictionary<string, ComputerSecurityAssessment> domainsWithPolicies = sa.GetDomainsWithPolicies();
            string passwordComplexityRequired = "No";
            string tokenBasedAuthentication = "No";

            foreach (ComputerSecurityAssessment item in domainsWithPolicies.Values)
            {
                foreach (SecurityReportTableSection DDPsection in item.defaultDomainPolicySections)
                {
                    // Section names are upper-cased and matched by substring, so names such as
                    // "Kerberos Policy" and "Password Policy" both qualify. A name containing both
                    // words is read only as Kerberos because of the else-if.
                    if (DDPsection.sectionName.ToUpper().Contains("KERBEROS"))
                    {
                        foreach (SecurityReportTable securityTable in DDPsection.tableList)
                        {
                            foreach (List<string> tableRow in securityTable.tableRows)
                            {
                                // Null rows and rows with fewer than two cells are skipped, so
                                // reading index 1 cannot go out of range.
                                if (tableRow != null && tableRow.Count > 1 )
                                {
                                    // Name and value are both upper-cased before comparing. For
                                    // example, a row ["Enforce user logon restrictions",
                                    // "enabled"] sets token-based authentication to Yes.
                                    if (tableRow[0].ToUpper() == "ENFORCE USER LOGON RESTRICTIONS")
                                    {
                                        if (tableRow[1].ToUpper() == "Enabled".ToUpper())
                                        {
                                            tokenBasedAuthentication = "Yes";
                                            // This break leaves only the row loop of the current
                                            // table. Other tables, sections and domains are still
                                            // scanned, which cannot change the result because the
                                            // flag stays Yes.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (DDPsection.sectionName.ToUpper().Contains("PASSWORD POLICY"))
                    {
                        foreach (SecurityReportTable securityTable in DDPsection.tableList)
                        {
                            foreach (List<string> tableRow in securityTable.tableRows)
                            {
                                if (tableRow != null && tableRow.Count > 1)
                                {
                                    // Same case-insensitive match as the Kerberos check. For
                                    // example, ["Password must meet complexity requirements",
                                    // "Enabled"] sets password complexity to Yes.
                                    if (tableRow[0].ToUpper() == "PASSWORD MUST MEET COMPLEXITY REQUIREMENTS")
                                    {
                                        if (tableRow[1].ToUpper() == "Enabled".ToUpper())
                                        {
                                            passwordComplexityRequired = "Yes";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The biometric value is the selected choice of survey topic OSS_AC1002. If several
            // topics come back, the last non-empty choice wins. With no topic or no choice, the
            // value stays "None".
            string biometricAuthentication = "None";
            List<Topic> srcUserInformation = SurveyHelper.GetTopicWithId(onsiteSecuritySurvey, "OSS_AC1002");
            foreach (Topic top in srcUserInformation)
            {
                string computerAnswer = top.GetSelectedChoice();
                if (!string.IsNullOrEmpty(computerAnswer))
                {
                    biometricAuthentication = computerAnswer;
                }
            }
            // Three two-column rows at 70/30 width follow, each with a label cell and a value cell
            // holding the computed value.
            Cell cell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S227","Password complexity required"), HorizontalAlignmentType.Justify, true, false, false, 70);
            Cell cell2 = OfficeWordAPIUtil.CreateCell(passwordComplexityRequired, HorizontalAlignmentType.Justify, false, false, false, 30);
            Row row = new Row();
            row.Add(cell);
            row.Add(cell2);
            OfficeWordAPIUtil.AddRowToTable(tableComputerInfo, row, 1);
            Cell cell3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S228","Token-based Authentication"), HorizontalAlignmentType.Justify, true, false, false, 70);
            Cell cell4 = OfficeWordAPIUtil.CreateCell(tokenBasedAuthentication, HorizontalAlignmentType.Justify, false, false, false, 30);
            Row row2 = new Row();
            row2.Add(cell3);
            row2.Add(cell4);
            OfficeWordAPIUtil.AddRowToTable(tableComputerInfo, row2, 1);
            Cell cell5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S229","Biometric Authentication"), HorizontalAlignmentType.Justify, true, false, false, 70);
            Cell cell6 = OfficeWordAPIUtil.CreateCell(biometricAuthentication, HorizontalAlignmentType.Justify, false, false, false, 30);
            Row rowBiometric = new Row();
            rowBiometric.Add(cell5);
            rowBiometric.Add(cell6);
            OfficeWordAPIUtil.AddRowToTable(tableComputerInfo, rowBiometric, 1);

            // Text sizing is applied after all three rows are added and before the table is
            // appended to the body.
            OfficeWordAPIUtil.TableTextSize(tableComputerInfo);
            doc.Body.Add(tableComputerInfo);

            // The warning appears only when all three checks came out negative. Upper-casing means
            // a survey answer of "none" in any case also counts as absent, and any other survey
            // answer suppresses the warning.
            if (passwordComplexityRequired.ToUpper() == "NO" && tokenBasedAuthentication.ToUpper() == "NO" && biometricAuthentication.ToUpper() == "NONE")
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S230","The authentication mechanism in place may not be sufficient to prevent a breach.  Immediate attention is required."), HorizontalAlignmentType.Justify, true, false, false, "red");
            }


        }
    }
}
