/*
 * Writes the cloud-services section of the HIPAA evidence-of-compliance Word report.
 * BusinessCloudServices first turns the worksheet issues for business-associate and ePHI cloud
 * services into per-subitem mitigated flags. It then maps numeric computer ids to survey
 * responses, taken from either a tabular or a wizard-style computer identification survey. Next it
 * adds a bookmark and a numbered heading. When an ePHI cloud issue exists, it adds a table with
 * one row per computer that matches an ePHI subitem, plus an optional worksheet note; the public
 * static eFax flags pick the section number.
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
using Row = Independentsoft.Office.Word.Tables.Row;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {
        /// <summary>
        /// These public static flags are read at the start of BusinessCloudServices, so whatever
        /// sets them must do so before that call.
        /// </summary>
        public static bool sendeFax = false;
        public static bool receiveeFax = false;

        /// <summary>
        /// Builds the section in document order: bookmark, heading, then either a "none detected"
        /// paragraph or the ePHI table and its notes. The ccwIssue list may be null, which is
        /// treated the same as having neither cloud issue.
        /// </summary>
        private static void BusinessCloudServices(WordDocument doc, AssessmentData ad, NetworkAssessment.Survey.Model.Survey computerIdentificationSurvey, List<HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // Section suffix: 3 by default, 4 when either eFax flag is set; for example, sendeFax
            // true yields the heading "9.4 - Cloud Services".
            int bPostfix = 3;
            if (sendeFax | receiveeFax)
            {
                bPostfix = 4;
            }

            Run careRun = OfficeWordAPIUtil.CreateRun(" *", false, false, false);
            careRun.VerticalAlignment = VerticalAlignment.Superscript;

            Dictionary<string, string> noncriticalAppsInfo = new Dictionary<string, string>();

            //true when the ccwIssue list holds the CloudServiceBA issue
            bool cloudServicesBA = false;
            bool cloudServicesEphi = false; //true when the ccwIssue list holds the CloudServicesEphi issue
            //dictionary keys are subitems, values tell whether the subitem is mitigated
            Dictionary<string, bool> cloudServiceAppsBA = new Dictionary<string, bool>();
            Dictionary<string, bool> cloudServiceAppsEphi = new Dictionary<string, bool>();

            if (ccwIssue != null)
            {
                // Only these two issue codes are looked at; with a null list both stay false, and
                // only the "no remote access cloud services" message is written.
                cloudServicesBA = ccwIssue.Exists(x => x.issueCodeId == "CloudServiceBA");
                cloudServicesEphi = ccwIssue.Exists(x => x.issueCodeId == "CloudServicesEphi");
            }

            //get mitigate stuff for ccw off main table for BA cloud services
            if (cloudServicesBA)
            {
                HIPAAIssueUtil.HIPAACCW baCloud = ccwIssue.Find(x => x.issueCodeId == "CloudServiceBA");
                List<HIPAAIssueUtil.HIPAAMitigates> temp = baCloud.subItems;

                // Every subitem counts as mitigated when the issue as a whole is resolved or has
                // blanket text; otherwise each one needs its own mitigatesText. A repeated subitem
                // string keeps the value stored first.
                foreach (HIPAAIssueUtil.HIPAAMitigates m in temp)
                {
                    //if blanket text or resolved exists, mitigated is true
                    if (baCloud.blanketText != null || baCloud.resolved == true)
                    {
                        if (!cloudServiceAppsBA.ContainsKey(m.subItem))
                            cloudServiceAppsBA.Add(m.subItem, true);
                    }
                    else
                    {
                        if (!cloudServiceAppsBA.ContainsKey(m.subItem))
                            cloudServiceAppsBA.Add(m.subItem, m.mitigatesText != null ? true : false);
                    }
                }
            }

            if (cloudServicesEphi)
            {
                HIPAAIssueUtil.HIPAACCW ephiCloud = ccwIssue.Find(x => x.issueCodeId == "CloudServicesEphi");
                List<HIPAAIssueUtil.HIPAAMitigates> temp2 = ephiCloud.subItems;

                // Same reduction as for the BA issue, keyed by the ePHI subitem strings.
                foreach (HIPAAIssueUtil.HIPAAMitigates m in temp2)
                {
                    //if blanket text or resolved exists, mitigated is true
                    if (ephiCloud.blanketText != null || ephiCloud.resolved == true)
                    {
                        if (!cloudServiceAppsEphi.ContainsKey(m.subItem))
                            cloudServiceAppsEphi.Add(m.subItem, true);
                    }
                    else
                    {
                        if (!cloudServiceAppsEphi.ContainsKey(m.subItem))
                            cloudServiceAppsEphi.Add(m.subItem, m.mitigatesText != null ? true : false);
                    }
                }
            }

            bool ephiMitigate = false;
            HIPAAIssueUtil.HIPAACCW ephiCcwMit = new HIPAAIssueUtil.HIPAACCW();
            // ephiCcwMit only stays the default instance when there is no ePHI issue, and the
            // table code that reads it runs only when there is one.
            if (cloudServicesEphi)
            {
                ephiCcwMit = ccwIssue.Find(x => x.issueCodeId == "CloudServicesEphi");
                if (ephiCcwMit.resolved || ephiCcwMit.blanketText != null)
                    ephiMitigate = true;
                else
                    ephiMitigate = ephiCcwMit.subItems.Exists(x => x.mitigatesText != null);
            }

            bool cloudBAMit = false;
            HIPAAIssueUtil.HIPAACCW cloudBACcwMit = new HIPAAIssueUtil.HIPAACCW();
            // When there is no BA issue, cloudBACcwMit stays a default instance, yet the per-row
            // mitigation check still reads its blanketText.
            if (cloudServicesBA)
            {
                cloudBACcwMit = ccwIssue.Find(x => x.issueCodeId == "CloudServiceBA");
                if (cloudBACcwMit.resolved || cloudBACcwMit.blanketText != null)
                    cloudBAMit = true;
                else
                    cloudBAMit = cloudBACcwMit.subItems.Exists(x => x.mitigatesText != null);
            }


            Dictionary<int, string> computerDict = new Dictionary<int, string>();
            // The survey's shape decides where computer ids come from: table rows with responses,
            // or wizard topics with id CI_1000.
            bool rBACwasARow = SurveyHelper.IsSurveyTabular(computerIdentificationSurvey);//tab or wiz survey?
            if (rBACwasARow)
            {
                foreach (Topic t in SurveyHelper.GetTopicsWithStyle(computerIdentificationSurvey, SurveyHelper.TopicStyle.Table))
                {
                    foreach (RowResponse rr in SurveyHelper.GetRowsWithResponse(t, 5))
                    {
                        // Rows without tags are skipped, and the first tag must parse as an int to
                        // become the computer id.
                        if (rr.Row.Tags.Count < 1)
                            continue;
                        string id = rr.Row.Tags[0].ToString();
                        try
                        {
                            // Non-numeric or out-of-range tags throw from Convert.ToInt32 and are
                            // swallowed, so the row is dropped; a repeated id keeps the first
                            // response.
                            int key = Convert.ToInt32(id);
                            if (!computerDict.ContainsKey(key))
                            {

                                computerDict.Add(key, rr.Response);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            else
            {
                // Each wizard topic supplies its first tag as the id and its selected choice as
                // the value, with the same parse and duplicate rules as the tabular branch.
                foreach (Topic t in SurveyHelper.GetTopicWithId(computerIdentificationSurvey, "CI_1000"))
                {
                    if (t.Tags.Count < 1)
                        continue;
                    string id = t.Tags[0];
                    try
                    {
                        int key = Convert.ToInt32(id);
                        if (!computerDict.ContainsKey(key))
                        {
                            computerDict.Add(key, t.GetSelectedChoice());
                        }
                    }
                    catch (Exception)
                    {
                        //move on, must be a network device / other topic
                    }
                }
            }


            // The bookmark is added just before the heading, so it sits at the start of the
            // section.
            OfficeWordAPIUtil.AddBookmark("Business4", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "9." + bPostfix.ToString() + IL8NHelper._getstring(_category, "S401", " - Cloud Services"), "Heading 2");


            #region Code for without remote user access cloud services
            // With no ePHI cloud issue, no table is built, even if a BA issue exists.
            if (!cloudServicesEphi)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S307", "No remote access cloud services were detected in use."), HorizontalAlignmentType.Left);
            }
            else
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S309", "The following are identified Cloud Services that could potentially expose ePHI either visually or through data transmission."), HorizontalAlignmentType.Left);
                OfficeWordAPIUtil.AddEmptyParagraph(doc);


                Table exceptions = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType, -1, -1);
                int[] cellWidth = new int[] { 20, 20, 20, 20, 20 };
                //changes made for modernization here below
                bool isModernize = true;
                // isModernize is always true, so the six widths (17+22+21+10+15+15 = 100) always
                // apply; the header and rows index cellWidth[5], which the five-entry array lacks.
                if (isModernize == true)
                {
                    //service, computer, explanation, ephi risk, BA agreement, mitigated
                    cellWidth = new int[] { 17, 22, 21, 10, 15, 15 };
                }
                Cell c1 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S403", "Service"), HorizontalAlignmentType.Left, true, false, false, cellWidth[0], "");
                Cell tempCell2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S404", "Computer"), HorizontalAlignmentType.Left, true, false, false, cellWidth[1], "");
                Cell tempCell = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S405", "Explanation of Use"), HorizontalAlignmentType.Left, true, false, false, cellWidth[2], "");
                Cell c2 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S406", "ePHI Risk"), HorizontalAlignmentType.Left, true, false, false, cellWidth[3], "");
                Cell c3 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S407", "BA Agreement"), HorizontalAlignmentType.Left, true, false, false, cellWidth[4], "");
                Cell c4 = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S470", "Mitigated"), HorizontalAlignmentType.Left, true, false, false, cellWidth[5], "");

                Row r1 = new Row();
                r1.Add(c1);
                r1.Add(tempCell2);
                r1.Add(tempCell);
                r1.Add(c2);
                r1.Add(c3);
                if (isModernize == true)
                {
                    r1.Add(c4);
                }

                // The header goes in at row index 0, and data rows are added at index 1.
                ReportModernUtil.AddHeaderRowToTableReportModernization(exceptions, r1, 0, OfficeWordAPIUtil.ReportModernizationTableType, true);


                bool foundMitigated = false;
                bool BAWorksheetRunNeeded = false;
                
                //start of main table for cloud services
                foreach (KeyValuePair<int, string> kvp in computerDict)
                {
                    int key = Convert.ToInt32(kvp.Key); //netdet id aka cpu id
                    // An id without computer details leaves cpuName empty, and Contains("") is
                    // true for any string, so the first ePHI subitem then matches.
                    Computer cpu = ad.GetComputerDetails(key);
                    string cpuName = "";
                    if (cpu != null)
                    {
                        cpuName = cpu.Name;
                    }


                    // Matching is a substring test against the whole subitem text, for example
                    // subitem "AppX PC-01" with cpuName "PC-01"; the first match wins.
                    HIPAAIssueUtil.HIPAAMitigates tempMit = ephiCcwMit.subItems.Find(x => x.subItem.Contains(cpuName));

                    //EPHI CLOUD SERVICES ACCOUNT FOR ROW IN TABLE
                    Cell temp0 = new Cell();
                    Cell temp1 = new Cell();
                    Cell temp2 = new Cell();
                    Cell temp3 = new Cell();
                    Cell tempEphi = new Cell();
                    Cell tempMitigated = new Cell();
                    // Computers with no matching ePHI subitem get no row, so the table can end
                    // with only its header.
                    if (tempMit.subItem != null)// if this executable was found and from ccw
                    {
                        // Mitigated when the subitem's own text or the ePHI blanket text is
                        // non-empty, or the BA issue has blanket text. For example, empty
                        // mitigatesText with ePHI blanket text "Approved" gives true, and "ccw"
                        // styling replaces "red" for every cell.
                        bool isMitigatedEphi = (!(string.IsNullOrEmpty(tempMit.mitigatesText) && string.IsNullOrEmpty(ephiCcwMit.blanketText)) || !string.IsNullOrEmpty(cloudBACcwMit.blanketText));
                        string app = "";
                        string cpuEph = "";
                        string textBox = "";
                        string boolBA = "red";
                        string boolEphi = "red";
                        bool careBoldAttempt = false;
                        if (isMitigatedEphi)
                        {
                            app = "ccw"; //if true, this forces the star and bolds the text 
                            careBoldAttempt = true;
                            cpuEph = "ccw";
                            textBox = "ccw";
                            boolBA = "ccw";
                            boolEphi = "ccw";
                        }
                        // The service name is the subitem's first space-separated word: "AppX
                        // PC-01" gives "AppX".
                        var lsString = tempMit.subItem.Split(' ').ToList<string>();
                        string tempApp = "";
                        if (lsString.Count > 0)
                            tempApp = lsString[0];

                        bool isAppMitigated = false; //BA check for mitigated
                        // This looks up only that first word as an exact key among the BA subitem
                        // strings, so the BA column says "Yes" only when a BA subitem is exactly
                        // the bare service name.
                        isAppMitigated = IsAppNameMitigatedKeyValuePairBA(tempApp, cpuName, cloudServiceAppsBA);

                        String comMitigatedKeyValuePair = tempApp; //try to bold just this
                        if (isMitigatedEphi)
                        { comMitigatedKeyValuePair += " *"; }

                        temp3 = OfficeWordAPIUtil.CreateCell(comMitigatedKeyValuePair, HorizontalAlignmentType.Left, careBoldAttempt, false, false, cellWidth[0], "", app); //try to bold just this
                        tempCell = OfficeWordAPIUtil.CreateCell(cpuName, HorizontalAlignmentType.Left, false, false, false, cellWidth[1], "", cpuEph);
                        // The explanation is the subitem's own text, or else the ePHI blanket
                        // text, which can leave it null when neither is set.
                        string mitigatedText = tempMit.mitigatesText != null ? tempMit.mitigatesText : ephiCcwMit.blanketText; //includes blanket text as third check for mitigated
                        tempCell2 = OfficeWordAPIUtil.CreateCell(mitigatedText, HorizontalAlignmentType.Left, false, false, false, cellWidth[2], "", textBox); //explanation
                        // Every listed row is by definition an ePHI cloud service, so the risk
                        // column is always "Yes".
                        temp0 = OfficeWordAPIUtil.CreateCell("Yes", HorizontalAlignmentType.Left, false, false, false, cellWidth[3], "", boolBA); //ePHI cloud service risk
                        string baExistsMark = "No";
                        if (isAppMitigated)
                        {
                            baExistsMark = "Yes";
                        }
                        string textBoxAdded = "No";
                        // Any row with explanation text marks the table as needing the worksheet
                        // footnote that follows it.
                        if (!string.IsNullOrEmpty(mitigatedText))
                        {
                            textBoxAdded = "Yes";
                            BAWorksheetRunNeeded = true;
                        }
                        temp1 = OfficeWordAPIUtil.CreateCell(baExistsMark, HorizontalAlignmentType.Left, false, false, false, cellWidth[4], "", boolEphi);//ba check for mitigated above
                        temp2 = OfficeWordAPIUtil.CreateCell(textBoxAdded, HorizontalAlignmentType.Left, false, false, false, cellWidth[5], "", boolEphi);

                        // Cells are added in header order: service, computer, explanation, ePHI
                        // risk, BA agreement, mitigated.
                        Row rTemp = new Row();
                        rTemp.Add(temp3);
                        rTemp.Add(tempCell);
                        rTemp.Add(tempCell2);
                        rTemp.Add(temp0);
                        rTemp.Add(temp1);
                        if (isModernize == true)
                        {
                            rTemp.Add(temp2);
                        }

                        ReportModernUtil.AddRowToTableReportModernization(exceptions, rTemp, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                    }
                }
                OfficeWordAPIUtil.TableTextSize(exceptions);

                ReportModernUtil.GDPRAddRowToTableNoEntriesReportModernization(exceptions, OfficeWordAPIUtil.DefaultTableFontSize);
                doc.Body.Add(exceptions);
                //end of main table
                bool ccwSidebar = false;
                if (ccwIssue != null)
                {
                    // The footnote needs ePHI worksheet input: a subitem with mitigatesText counts
                    // first, then the issue's blanket text.
                    bool ephiCcw = ccwIssue.Exists(x => x.issueCodeId == "CloudServicesEphi");
                    if (ephiCcw)
                    {
                        HIPAAIssueUtil.HIPAACCW ephiAtRiskCcw = ccwIssue.Find(x => x.issueCodeId == "CloudServicesEphi");
                        ccwSidebar = ephiAtRiskCcw.subItems.Exists(x => x.mitigatesText != null);
                        if (!ccwSidebar)
                        {
                            ccwSidebar = ephiAtRiskCcw.blanketText != null;
                        }
                    }
                }
                // && binds tighter than ||, so the note shows when there is ePHI worksheet input
                // together with a BA issue, or when any row had explanation text.
                if (ccwSidebar && cloudServicesBA == true || BAWorksheetRunNeeded == true)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw", true);
                }
                if (foundMitigated)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S408", "Remote Access Cloud Services are in use and may pose potential ePHI risk.  It is recommended to not use third-party remote access services on systems that could potentially display or access ePHI."), HorizontalAlignmentType.Left, true, false, false, "red", false);
                }
            }
            #endregion
        }

        /// <summary>
        /// Returns the stored mitigated flag for an exact key match, or false when the name is
        /// absent; cpuName does not affect the result.
        /// </summary>
        public static bool IsAppNameMitigatedKeyValuePairBA(string searchAppName, string cpuName, Dictionary<string, bool> cloudServiceAppsBA)
        {
            bool toBA = false;
            
                if (cloudServiceAppsBA.ContainsKey(searchAppName))
                {
                    toBA = cloudServiceAppsBA[searchAppName];
                }
                return toBA;
        }
    }
}
