/*
 * Writes the Cloud Services subsection of the HIPAA evidence report into a Word document by
 * combining survey answers about computers with compliance-worksheet issues. The CloudServiceBA
 * and CloudServicesEphi worksheet issues are first reduced to per-subitem "mitigated" maps and
 * summary flags. Survey rows or topics tagged with a computer id are then gathered into an
 * id-to-response map. A bookmark and heading are always added. When the CloudServicesEphi issue
 * exists, a table gets one row per surveyed computer whose name matches one of that issue's
 * subitems, followed by an optional footnote; rows backed by worksheet text are styled "ccw" and
 * starred, and other rows are partly "red".
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.HIPAAComplianceReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using System;
using System.Collections.Generic;
using System.Linq;

using ISWord = Independentsoft.Office.Word;
using ISWordTbl = Independentsoft.Office.Word.Tables;
using HIPAACCW = NetworkAssessment.Reports.HIPAAComplianceReports.Util.HIPAAIssueUtil.HIPAACCW;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance
    {


        private static void BusinessCloudServices(WordDocument doc,
            AssessmentData ad,
            Survey.Model.Survey computerIdentificationSurvey,
            List<HIPAACCW> ccwIssue)
        {
            // Sets the number under section 9 for the heading. It becomes 4 when either eFax flag
            // is set, so the heading reads 9.3 or 9.4.
            int header7SectionNumber = 3;
            if (sendeFax || receiveeFax)
            {
                header7SectionNumber = 4;
            }

            Run runStar = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            runStar.VerticalAlignment = VerticalAlignment.Superscript;

            //contains a map of computer and remote services accessed
            Dictionary<string, string> appComputerMap = new Dictionary<string, string>();

            // Both flags treat a null issue list as having no issue. Every later Find on ccwIssue
            // is guarded by one of these flags, so Find is never called on a null list here.
            bool isSoftwareApp = ccwIssue != null
                ? ccwIssue.Exists(x => x.issueCodeId == "CloudServiceBA")
                : false;

            bool isCloudServicesEphi = ccwIssue != null
                ? ccwIssue.Exists(x => x.issueCodeId == "CloudServicesEphi")
                : false;

            Dictionary<string, bool> softwareAppMap = new Dictionary<string, bool>();
            Dictionary<string, bool> cloudServicesEPhi = new Dictionary<string, bool>();

            // Maps each CloudServiceBA subitem text to whether it counts as mitigated. All
            // subitems are true when the issue is resolved or has blanket text; otherwise a
            // subitem is true only when it carries mitigation text. Duplicate subitem strings keep
            // their first value. Example: for an unresolved issue with no blanket text, "A PC1"
            // with text and "B PC2" without give {A PC1: true, B PC2: false}. This map decides the
            // BA Agreement column below.
            if (isSoftwareApp)
            {
                HIPAACCW issueSoftwareApp = ccwIssue.Find(x => x.issueCodeId == "CloudServiceBA");

                foreach (var subItem in issueSoftwareApp.subItems)
                {
                    if (issueSoftwareApp.blanketText != null || issueSoftwareApp.resolved)
                    {
                        if (!softwareAppMap.ContainsKey(subItem.subItem))
                            softwareAppMap.Add(subItem.subItem, true);
                        continue;
                    }

                    if (!softwareAppMap.ContainsKey(subItem.subItem))
                        softwareAppMap.Add(subItem.subItem, subItem.mitigatesText != null);
                }
            }

            // Applies the same reduction to the CloudServicesEphi issue, storing the result in
            // cloudServicesEPhi.
            if (isCloudServicesEphi)
            {
                HIPAACCW cloudServicesEphi = ccwIssue.Find(x => x.issueCodeId == "CloudServicesEphi");

                foreach (var subItem in cloudServicesEphi.subItems)
                {
                    if (cloudServicesEphi.blanketText != null || cloudServicesEphi.resolved)
                    {
                        if (!cloudServicesEPhi.ContainsKey(subItem.subItem))
                            cloudServicesEPhi.Add(subItem.subItem, true);
                        continue;
                    }

                    if (!cloudServicesEPhi.ContainsKey(subItem.subItem))
                        cloudServicesEPhi.Add(subItem.subItem, subItem.mitigatesText != null);
                }
            }

            // Issue-level summary for CloudServicesEphi: true when the issue is resolved, has
            // blanket text, or any of its subitems has mitigation text.
            bool hasCloudServicesEphi = false;
            // The default instance keeps the variable assigned. Its subItems are read only inside
            // the table branch, which is reached only when isCloudServicesEphi has found the real
            // issue.
            HIPAACCW cloudServicesEphiCCW = new HIPAACCW();
            if (isCloudServicesEphi)
            {
                cloudServicesEphiCCW = ccwIssue.Find(x => x.issueCodeId == "CloudServicesEphi");
                if (cloudServicesEphiCCW.resolved || cloudServicesEphiCCW.blanketText != null)
                    hasCloudServicesEphi = true;
                else
                    hasCloudServicesEphi =
                        cloudServicesEphiCCW.subItems.Exists(x => x.mitigatesText != null);
            }

            bool hasSoftwareApp = false;
            // When no CloudServiceBA issue exists, this stays the default instance, yet its
            // blanketText is still read for every table row below.
            HIPAACCW softwareAppCCW = new HIPAACCW();
            if (isSoftwareApp)
            {
                softwareAppCCW =
                    ccwIssue.Find(x => x.issueCodeId == "CloudServiceBA");
                if (softwareAppCCW.resolved || softwareAppCCW.blanketText != null)
                    hasSoftwareApp = true;
                else
                    hasSoftwareApp = softwareAppCCW.subItems.Exists(x => x.mitigatesText != null);
            }

            // Keyed by the computer id taken from the first tag of each survey row or topic. The
            // value is the row's response text in tabular surveys, or the topic's selected choice
            // otherwise. The first entry seen for an id wins.
            Dictionary<int, string> debugComp = new Dictionary<int, string>();

            // Tabular surveys hold one table row per computer. Other surveys use one topic with id
            // CI_1000 per computer.
            bool isTabular = SurveyHelper.IsSurveyTabular(computerIdentificationSurvey);
            if (isTabular)
            {
                List<Topic> cloudServicesTableTopics =
                    SurveyHelper.GetTopicsWithStyle(
                        computerIdentificationSurvey,
                        SurveyHelper.TopicStyle.Table);

                foreach (var tableTopic in cloudServicesTableTopics)
                {
                    List<RowResponse> rowsResponse =
                        SurveyHelper.GetRowsWithResponse(tableTopic, 5);

                    foreach (var rowResponse in rowsResponse)
                    {
                        // A row without a tag cannot be tied to a computer, so it is skipped.
                        if (rowResponse.Row.Tags.Count < 1)
                            continue;

                        string tag = rowResponse.Row.Tags[0].ToString();
                        // A non-numeric tag makes Convert.ToInt32 throw. The empty catch then
                        // drops only that entry, and the loop continues.
                        try
                        {
                            int rhCompId = Convert.ToInt32(tag);

                            if (!debugComp.ContainsKey(rhCompId))
                            {
                                debugComp.Add(rhCompId, rowResponse.Response);
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            else
            {
                List<Topic> cloudServicesTopicsY_N =
                    SurveyHelper.GetTopicWithId(
                        computerIdentificationSurvey,
                        "CI_1000"
                    );
                foreach (var topic in cloudServicesTopicsY_N)
                {
                    // Untagged topics are skipped, and the try below skips any topic whose tag is
                    // not an integer.
                    if (topic.Tags.Count < 1)
                        continue;

                    string tag = topic.Tags[0];

                    try
                    {
                        int rhCompId = Convert.ToInt32(tag);

                        if (!debugComp.ContainsKey(rhCompId))
                        {
                            debugComp.Add(rhCompId, topic.GetSelectedChoice());
                        }
                    }
                    catch (Exception) { }
                }
            }

            // The bookmark is added before the heading, so it sits at the start of the subsection.
            OfficeWordAPIUtil.AddBookmark("Business4", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "9." + header7SectionNumber.ToString() +
                IL8NHelper._getstring(_category, "S401", " - Cloud Services"),
                "Heading 2");

            // The table depends on the worksheet issue, not on the survey. With no
            // CloudServicesEphi issue, only a fixed message is printed, even if survey entries
            // were collected.
            if (!isCloudServicesEphi)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S307", "No remote access cloud services were detected in use."), HorizontalAlignmentType.Justified);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S309",
                    "The following are identified Cloud Services that could potentially expose ePHI either visually or through data transmission."), HorizontalAlignmentType.Justified);

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                Independentsoft.Office.Word.Tables.Table grTable = OfficeWordAPIUtil.BasicTable();

                int[] headersCellsWidthPc = new[] {
                    20,20,20,20,20
                };

                bool displayMitigated = true;
                if (displayMitigated)
                {
                    // The six widths add up to 100 (17+22+21+10+15+15). The Mitigated header and
                    // cell read index 5, which only this six-entry array supplies.
                    headersCellsWidthPc = new[] {
                        17,22,21,10,15,15
                    };
                }

                Cell header1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S403", "Service"), HorizontalAlignmentType.Justified, true, false, false, headersCellsWidthPc[0]);
                Cell header2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S404", "Computer"), HorizontalAlignmentType.Justified, true, false, false, headersCellsWidthPc[1]);
                Cell header3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S405", "Explanation of Use"), HorizontalAlignmentType.Justified, true, false, false, headersCellsWidthPc[2]);
                Cell header4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S406", "ePHI Risk"), HorizontalAlignmentType.Justified, true, false, false, headersCellsWidthPc[3]);
                Cell header5 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S407", "BA Agreement"), HorizontalAlignmentType.Justified, true, false, false, headersCellsWidthPc[4]);
                Cell header6 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S470", "Mitigated"), HorizontalAlignmentType.Justified, true, false, false, headersCellsWidthPc[5]);

                Row headerRow = new Row();
                headerRow.Add(header1);
                headerRow.Add(header2);
                headerRow.Add(header3);
                headerRow.Add(header4);
                headerRow.Add(header5);

                if (displayMitigated)
                {
                    headerRow.Add(header6);
                }
                OfficeWordAPIUtil.AddHeaderRowToTable(grTable, headerRow, 0);

                bool DisplayUsageOfCloudServices = false;
                bool displayBusinessAssociateAgreement = false;

                // create the cells
                foreach (KeyValuePair<int, string> cloudServicesComp in debugComp)
                {
                    // Each survey entry becomes one computer lookup, loading only the base record
                    // because just the name is used. If no computer is found, cpuName stays empty.
                    int contactID = Convert.ToInt32(cloudServicesComp.Key);
                    //I don't need any of that stuff just the name
                    Computer compCloudServices = ad.GetComputerDetails(contactID, AssessmentData.ComputerParts.Base);
                    string cpuName = "";
                    if (compCloudServices != null)
                    {
                        cpuName = compCloudServices.Name;
                    }

                    // Matching is by substring within the subitem text. An empty cpuName matches
                    // any subitem, because Contains("") is true for every string. A row is written
                    // only when a match has a non-null subItem.
                    HIPAAIssueUtil.HIPAAMitigates softwareApp =
                        cloudServicesEphiCCW.subItems.Find(x => x.subItem.Contains(cpuName));

                    Cell cell1 = new Cell(), cell2 = new Cell(), cell3 = new Cell(), cell4 = new Cell(), cell5 = new Cell(), cell6 = new Cell();

                    if (softwareApp.subItem != null)
                    {
                        // Decides worksheet coverage for this row. It is true when the subitem has
                        // mitigation text, when the CloudServicesEphi issue has blanket text, or
                        // when the CloudServiceBA issue has blanket text. Example: with no subitem
                        // text and no Ephi blanket text, BA blanket text alone still makes it
                        // true.
                        bool softwareAppCCWExists = !(string.IsNullOrEmpty(softwareApp.mitigatesText)
                            && string.IsNullOrEmpty(cloudServicesEphiCCW.blanketText)) || !string.IsNullOrEmpty(softwareAppCCW.blanketText);

                        string softwareApp_ccw = "";
                        string remoteAccessSW_ccw = "",
                            softwareApp_ePhiMitigates_ccw = "",
                            DisplayUsageOfCloudServices_ccw = "red",
                            displayBusinessAssociateAgreement_ccw = "red";

                        // When the row is covered, every cell gets the "ccw" style and the service
                        // name gets a " *" marker that refers to the footnote. Otherwise the
                        // Service, Computer and Explanation cells get no style, and the ePHI Risk,
                        // BA Agreement and Mitigated cells are "red".
                        bool ccwApplied = false;
                        if (softwareAppCCWExists)
                        {
                            softwareApp_ccw = "ccw";
                            ccwApplied = true;
                            remoteAccessSW_ccw = "ccw";
                            softwareApp_ePhiMitigates_ccw = "ccw";
                            DisplayUsageOfCloudServices_ccw = "ccw";
                            displayBusinessAssociateAgreement_ccw = "ccw";
                        }

                        // The service name is the text before the first space of the subitem; for
                        // example, "AppX PC01" yields "AppX". Split always returns at least one
                        // element, so the Count check always passes.
                        List<string> subItemName = softwareApp.subItem.Split(' ').ToList();
                        string remoteServicesAppName = "";
                        if (subItemName.Count > 0)
                        {
                            remoteServicesAppName = subItemName[0];
                        }

                        bool isRSAMitigated = false;
                        // The BA Agreement column is "Yes" when the CloudServiceBA map, looked up
                        // by app name and computer name, reports the pair as mitigated.
                        isRSAMitigated = EvidenceOfCompliance2.IsAppNameMitigatedKeyValuePairBA(remoteServicesAppName, cpuName, softwareAppMap);
                        string remoteServicesAppName_ccw = remoteServicesAppName;
                        if (softwareAppCCWExists)
                            remoteServicesAppName_ccw += " *";

                        cell1 = OfficeWordAPIUtil.CreateCell(remoteServicesAppName_ccw, HorizontalAlignmentType.Justified, ccwApplied, false, false, headersCellsWidthPc[0], "", softwareApp_ccw);
                        cell2 = OfficeWordAPIUtil.CreateCell(cpuName, HorizontalAlignmentType.Justified, false, false, false, headersCellsWidthPc[1], "", remoteAccessSW_ccw);

                        //softwareApp_ePhiMitigates
                        string softwareApp_ePhiMitigates =
                            softwareApp.mitigatesText != null ? softwareApp.mitigatesText : cloudServicesEphiCCW.blanketText;
                        cell3 = OfficeWordAPIUtil.CreateCell(softwareApp_ePhiMitigates, HorizontalAlignmentType.Justified, false, false, false, headersCellsWidthPc[2], "", softwareApp_ePhiMitigates_ccw);
                        // ePHI Risk is always "Yes", because every listed row comes from a
                        // CloudServicesEphi subitem.
                        cell4 = OfficeWordAPIUtil.CreateCell("Yes", HorizontalAlignmentType.Justified, false, false, false, headersCellsWidthPc[3], "", DisplayUsageOfCloudServices_ccw);

                        string displayBABool = "No";
                        if (isRSAMitigated)
                        {
                            displayBABool = "Yes";
                        }

                        // Mitigated is "Yes" whenever there is any explanation text. That case
                        // also sets DisplayUsageOfCloudServices, which makes the footnote print.
                        string displayUCloudServBool = "No";
                        if (!string.IsNullOrEmpty(softwareApp_ePhiMitigates))
                        {
                            displayUCloudServBool = "Yes";
                            DisplayUsageOfCloudServices = true;
                        }

                        cell5 = OfficeWordAPIUtil.CreateCell(displayBABool, HorizontalAlignmentType.Justified, false, false, false, headersCellsWidthPc[4], "", displayBusinessAssociateAgreement_ccw);
                        // The Mitigated cell takes the same style value as the BA Agreement cell.
                        cell6 = OfficeWordAPIUtil.CreateCell(displayUCloudServBool, HorizontalAlignmentType.Justified, false, false, false, headersCellsWidthPc[5], "", displayBusinessAssociateAgreement_ccw);

                        Row row1 = new Row();
                        row1.Add(cell1);
                        row1.Add(cell2);
                        row1.Add(cell3);
                        row1.Add(cell4);
                        row1.Add(cell5);

                        if (displayMitigated)
                        {
                            row1.Add(cell6);
                        }
                        // Data rows are added with index 1, while the header row used index 0.
                        OfficeWordAPIUtil.AddRowToTable(grTable, row1, 1);
                    }
                }

                // Font sizing and the call named for the no-entries case run after every row is
                // added, so they see the finished table. Only then is the table appended to the
                // body.
                OfficeWordAPIUtil.TableTextSize(grTable);
                OfficeWordAPIUtil.GDPRAddRowToTableNoEntries(grTable, OfficeWordAPIUtil.DefaultTableFontSize);
                doc.Body.Add(grTable);

                // Recomputes coverage for CloudServicesEphi without regard to resolved status. It
                // is true when any subitem has mitigation text or the issue has blanket text.
                bool cloudServicesExists = false;
                if (ccwIssue != null)
                {
                    bool cloudServicesEphiIssueExists =
                        ccwIssue.Exists(x => x.issueCodeId == "CloudServicesEphi");

                    if (cloudServicesEphiIssueExists)
                    {
                        HIPAACCW cloudServicesEphiIssue = ccwIssue.Find(item => item.issueCodeId == "CloudServicesEphi");
                        cloudServicesExists =
                            cloudServicesEphiIssue.subItems.Exists(x => x.mitigatesText != null);
                        if (!cloudServicesExists)
                            cloudServicesExists = cloudServicesEphiIssue.blanketText != null;
                    }
                }

                // This footnote explains the " *" marker. It prints when the Ephi issue has
                // worksheet text and a CloudServiceBA issue exists, or when any row showed
                // explanation text.
                if ((cloudServicesExists && isSoftwareApp) || DisplayUsageOfCloudServices)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);

                    Paragraph footnote = OfficeWordAPIUtil.AddParagraph(
                            doc,
                            IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"),
                            HorizontalAlignmentType.Justified,
                            false, false, false,
                            "ccw", true);
                }

                // The recommendation paragraph uses bold "red" styling and appears only when the
                // displayBusinessAssociateAgreement local is true.
                if (displayBusinessAssociateAgreement)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S408",
                            "Remote Access Cloud Services are in use and may pose potential ePHI risk.  It is recommended to not use third-party remote access services on systems that could potentially display or access ePHI."),
                        HorizontalAlignmentType.Justified,
                        true, false, false,
                        "red", false);
                }
            }
        }
    }
}
