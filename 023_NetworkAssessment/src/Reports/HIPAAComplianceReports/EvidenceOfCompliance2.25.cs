/*
 * Writes the sync-folder part of the HIPAA evidence report into a Word document. It gets the
 * "SyncFolderBA" and "SyncFoldersEphi" entries from the security exception (CCW) list. From the
 * computer identification survey it gets the computers that use sync folders. It then writes
 * either a one-line "none detected" note or a five-column table with one row per computer. Each
 * row is coloured "ccw" when an exception explains the use and "red" when nothing does. Footnote
 * and warning paragraphs follow the table, driven by flags set while the rows are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using Table = Independentsoft.Office.Word.Tables.Table;
using Paragraph = Independentsoft.Office.Word.Paragraph;

namespace NetworkAssessment.Reports.HIPAAComplianceReports
{
    public partial class EvidenceOfCompliance2
    {

        /// <summary>
        /// Appends one numbered heading, a bordered regulation excerpt and the findings to the end
        /// of doc. It has no return value. ccwIssue may be null, in which case no CCW issue counts
        /// as present.
        /// </summary>
        private static void BusinessAssociateContractsForSyncFolders(WordDocument doc, AssessmentData ad, Survey.Model.Survey onsiteSurvey, Survey.Model.Survey computerIdentificationSurvey, List<Util.HIPAAIssueUtil.HIPAACCW> ccwIssue)
        {
            // The subsection number moves from 9.4 to 9.5 when either eFax flag on the class is
            // set. For example, sendeFax true gives the heading "9.5 - Business Associate
            // Agreements…".
            int section = 4;
            if (EvidenceOfCompliance2.sendeFax || EvidenceOfCompliance2.receiveeFax)
            {
                section = 5;
            }
            // The bookmark is added before the heading, so a link to "Business5" lands at the
            // start of this subsection.
            OfficeWordAPIUtil.AddBookmark("Business5", doc);
            OfficeWordAPIUtil.AddParagraphStyle(doc, "9." + section + IL8NHelper._getstring(_category, "S409", " - Business Associate Agreements for Sync folders (DropBox, Box, Google Drive, etc.)"), "Heading 2");
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The citation is bold and the body text is plain, both in one paragraph. The body is
            // joined from three localized pieces so each section reference can be translated as
            // its own string.
            Paragraph cardsegnaligned = new Paragraph();
            Run para1 = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstringSectional(_category, "S410", "§164.308(b)(1): "), true, false, false);
            string para2 = IL8NHelper._getstring(_category, "S411", "Business Associate Agreements and Other Arrangements - Covered entities must enter into a contract or other arrangement with persons that meet the definition of business associate in ");
            string para2Alt = IL8NHelper._getstringSectional(_category, "S4110", "§160.103. The covered entity must obtain satisfactory assurance from the business associate that it will appropriately safeguard the information in accordance with ");
            string para2Alt2 = IL8NHelper._getstringSectional(_category, "S41100", "§164.314(a)(1) standards.");
            string para2All = para2 + para2Alt + para2Alt2;
            Run para3 = OfficeWordAPIUtil.CreateRun(para2All, false, false, false);
            cardsegnaligned.Add(para1);
            cardsegnaligned.Add(para3);
            ReportModernUtil.AddBorderedTextBlockReportModernization(doc, new List<Paragraph>() { cardsegnaligned });
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            bool addtext = false;
            Dictionary<string, string> mitigatesExceptionsText = new Dictionary<string, string>();
            bool shouldAddSyncFoldersRelevantText = false;
            bool shouldAddSyncFolderEphiRelevantText = false;
            Dictionary<string, bool> ccwSyncFolderServices = new Dictionary<string, bool>();

            Run starrun = OfficeWordAPIUtil.CreateRun("* ", false, false, false);
            starrun.VerticalAlignment = VerticalAlignment.Superscript;
            if (ccwIssue != null)
            {
                shouldAddSyncFoldersRelevantText = ccwIssue.Exists(x => x.issueCodeId == "SyncFolderBA");
                shouldAddSyncFolderEphiRelevantText = ccwIssue.Exists(x => x.issueCodeId == "SyncFoldersEphi");
            }

            // Maps each sync-folder service named by a SyncFolderBA sub-item to whether a Business
            // Associate Agreement counts as covered. A resolved issue or a blanket text marks
            // every service true. Otherwise only sub-items that carry their own mitigation text
            // are true. Dictionary.Add throws if two sub-items share the same name.
            if (shouldAddSyncFoldersRelevantText)
            {
                Util.HIPAAIssueUtil.HIPAACCW filterccwIssue = ccwIssue.Find(x => x.issueCodeId == "SyncFolderBA");

                foreach (Util.HIPAAIssueUtil.HIPAAMitigates mitigatesOption in filterccwIssue.subItems)
                {
                    if (filterccwIssue.blanketText != null || filterccwIssue.resolved)
                    {
                        ccwSyncFolderServices.Add(mitigatesOption.subItem, true);
                    }
                    else
                    {
                        ccwSyncFolderServices.Add(mitigatesOption.subItem, (mitigatesOption.mitigatesText != null));
                    }
                }
            }

            bool shouldAddSyncFoldersEphiRelevantText = false;
            Util.HIPAAIssueUtil.HIPAACCW filterccwIssueSyncFolderEphi = new Util.HIPAAIssueUtil.HIPAACCW();
            // The ePHI issue is looked up only when it exists. The table branch below runs only in
            // that case, so the placeholder object created above is replaced before its subItems
            // are read.
            if (shouldAddSyncFolderEphiRelevantText)
            {
                filterccwIssueSyncFolderEphi = ccwIssue.Find(x => x.issueCodeId == "SyncFoldersEphi");
                if (filterccwIssueSyncFolderEphi.resolved || filterccwIssueSyncFolderEphi.blanketText != null)
                    shouldAddSyncFoldersEphiRelevantText = true;
                else
                    shouldAddSyncFoldersEphiRelevantText = filterccwIssueSyncFolderEphi.subItems.Exists(x => x.mitigatesText != null);
            }

            // Maps a computer id to the survey answer for that computer. Only the first answer per
            // id is kept.
            Dictionary<int, string> syncUsers = new Dictionary<int, string>();

            bool useTabular = SurveyHelper.IsSurveyTabular(computerIdentificationSurvey);

            // A tabular survey keeps one row per computer in table-style topics, with the computer
            // id as the row's first tag. Otherwise each "CI_1000" topic carries the id as its
            // first tag and the answer as its selected choice.
            if (useTabular)
            {
                foreach (Survey.Model.Topic t in SurveyHelper.GetTopicsWithStyle(computerIdentificationSurvey, SurveyHelper.TopicStyle.Table))
                {
                    foreach (Survey.Util.RowResponse item in SurveyHelper.GetRowsWithResponse(t, 5))
                    {
                        if (item.Row.Tags.Count < 1) continue;
                        string tag = item.Row.Tags[0].ToString();
                        // A tag that does not parse as an int throws here. The catch swallows the
                        // exception, so that row is skipped without stopping the loop.
                        try
                        {
                            int cid = Convert.ToInt32(tag);
                            if (!syncUsers.ContainsKey(cid))
                            {
                                syncUsers.Add(cid, item.Response);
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
                foreach (Survey.Model.Topic t in SurveyHelper.GetTopicWithId(computerIdentificationSurvey, "CI_1000"))
                {
                    if (t.Tags.Count < 1) continue;
                    string tag = t.Tags[0];
                    try
                    {
                        int cid = Convert.ToInt32(tag);
                        if (!syncUsers.ContainsKey(cid))
                        {
                            syncUsers.Add(cid, t.GetSelectedChoice());
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            bool addccw = false;
            // The table is written only when both the BA issue and the ePHI issue are in the CCW
            // list. If either one is absent, the "none detected" sentence is written instead, even
            // when the survey lists sync users.
            if (!shouldAddSyncFoldersRelevantText || !shouldAddSyncFolderEphiRelevantText)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S412", "No sync folder services were detected in use."));
            }
            else
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S413", "The following sync folder services were detected in use:"));
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                // The header row holds five columns of equal width 20: service, computer,
                // explanation, ePHI risk and BA agreement.
                Table tablecsfs = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                int[] colWidth = { 20, 20, 20, 20, 20 };
                Cell srvc = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S414", "Service"), HorizontalAlignmentType.Left, true, false, false, 20);
                Cell csfscpu = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S415", "Computer"), HorizontalAlignmentType.Left, true, false, false, 20);
                Cell csfsacc = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S416", "Explanation of Use"), HorizontalAlignmentType.Left, true, false, false, 20);
                Cell csfspfsc = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S417", "ePHI Risk"), HorizontalAlignmentType.Left, true, false, false, 20);
                Cell csfsbas = OfficeWordAPIUtil.CreateCell(IL8NHelper._getstring(_category, "S418", "BA Agreement"), HorizontalAlignmentType.Left, true, false, false, 20);
                Row csfsres = new Row();

                csfsres.Add(srvc);
                csfsres.Add(csfscpu);
                csfsres.Add(csfsacc);
                csfsres.Add(csfspfsc);
                csfsres.Add(csfsbas);

                ReportModernUtil.AddHeaderRowToTableReportModernization(tablecsfs, csfsres, 0, OfficeWordAPIUtil.ReportModernizationTableType);
                bool addred = false;

                foreach (KeyValuePair<int, string> suser in syncUsers)
                {
                    int cid = Convert.ToInt32(suser.Key);
                    // A computer that cannot be found leaves cpuName empty. Every string contains
                    // the empty string, so the Find below then matches the first ePHI sub-item.
                    Computer lbc = ad.GetComputerDetails(cid, AssessmentData.ComputerParts.Base);
                    string cpuName = "";

                    if (lbc != null)
                    {
                        cpuName = lbc.Name;
                    }

                    // ePHI sub-items are matched to computers by substring. A sub-item such as
                    // "DropBox PC-7" matches computer "PC-7", and also any computer whose name is
                    // a substring of it, such as "PC-".
                    Util.HIPAAIssueUtil.HIPAAMitigates mt = filterccwIssueSyncFolderEphi.subItems.Find(x => x.subItem.Contains(cpuName));

                    Cell pccwt = new Cell();
                    Cell csfscctCell = new Cell();
                    Cell pccttCell = new Cell();
                    Cell csfsmtCell = new Cell();
                    Cell csfspr_pccpaCell = new Cell();

                    // A row is written only when the matched sub-item carries subItem text.
                    if (mt.subItem != null)
                    {
                        // The first space-separated word of the sub-item is taken as the service
                        // name. In the example above that is "DropBox". This is the key looked up
                        // in the BA map. SingleOrDefault yields a pair with a null key and false
                        // when the service is absent.
                        List<string> elements = mt.subItem.Split(' ').ToList();
                        KeyValuePair<string, bool> pccp = ccwSyncFolderServices.SingleOrDefault(p => p.Key == elements[0]);
                        // A sub-item's own text takes precedence over the issue-wide blanket text.
                        // This value is what fills the "Explanation of Use" column.
                        string mitigationText = mt.mitigatesText != null ? mt.mitigatesText : filterccwIssueSyncFolderEphi.blanketText;
                        if (mt.mitigatesText != null || filterccwIssueSyncFolderEphi.blanketText != null)
                        {
                            // Explained rows are added only when the service is also in the BA
                            // map. An explained sub-item whose service has no SyncFolderBA entry
                            // produces no row at all.
                            if (ccwSyncFolderServices.Keys.Contains(elements[0]))
                            {
                                Paragraph selectedsyncfolderp = new Paragraph();
                                // The trailing asterisk points the reader to the "See Security
                                // Exception Worksheet" footnote. Setting addccw here makes that
                                // footnote appear.
                                Run selectedsyncfolderr = OfficeWordAPIUtil.CreateRun(pccp.Key + " *", true);
                                selectedsyncfolderp.Add(selectedsyncfolderr);
                                OfficeWordAPIUtil.SetParagraphTextColor(selectedsyncfolderp, "ccw");
                                addccw = true;
                                pccwt.Add(selectedsyncfolderp);
                                csfscctCell = OfficeWordAPIUtil.CreateCell(cpuName, HorizontalAlignmentType.Left, false, false, false, 20, "", "ccw");
                                pccttCell = OfficeWordAPIUtil.CreateCell(mitigationText, HorizontalAlignmentType.Left, false, false, false, 20, "", "ccw");
                                csfsmtCell = OfficeWordAPIUtil.CreateCell("Yes", HorizontalAlignmentType.Left, false, false, false, 20, "", "ccw");
                                // The bool prints as "True" or "False", so upper-casing and
                                // comparing to "TRUE" turns the map value into "Yes" or "No".
                                string selectedsyncfolderv = pccp.Value.ToString().ToUpper() == "TRUE" ? "Yes" : "No";

                                csfspr_pccpaCell = OfficeWordAPIUtil.CreateCell(selectedsyncfolderv, HorizontalAlignmentType.Left, false, false, false, 20, "", "ccw");
                                Row pr_pccpaRow = new Row();
                                pr_pccpaRow.Add(pccwt);
                                pr_pccpaRow.Add(csfscctCell);
                                pr_pccpaRow.Add(pccttCell);
                                pr_pccpaRow.Add(csfsmtCell);
                                pr_pccpaRow.Add(csfspr_pccpaCell);
                                ReportModernUtil.AddRowToTableReportModernization(tablecsfs, pr_pccpaRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                                // The colour is applied again over the whole row after it is added
                                // to the table. This covers the first cell, which was built as a
                                // bare paragraph rather than through CreateCell.
                                OfficeWordAPIUtil.ColorRowText(pr_pccpaRow, "ccw");

                            }
                        }
                        else
                        {
                            // This path is reached when neither the sub-item text nor the blanket
                            // text is set, so the explanation cell is empty. ePHI risk is always
                            // shown in red here. The row is added even when the service has no BA
                            // entry, in which case the service cell is empty and the BA column
                            // reads "No".
                            addred = true;
                            pccwt = OfficeWordAPIUtil.CreateCell(pccp.Key, HorizontalAlignmentType.Left, false, false, false, 20);
                            csfscctCell = OfficeWordAPIUtil.CreateCell(cpuName, HorizontalAlignmentType.Left, false, false, false, 20);
                            pccttCell = OfficeWordAPIUtil.CreateCell(mitigationText, HorizontalAlignmentType.Left, false, false, false, 20);
                            csfsmtCell = OfficeWordAPIUtil.CreateCell("Yes", HorizontalAlignmentType.Left, false, false, false, 20, "", "red");
                            string selectedsyncfolderv = pccp.Value.ToString().ToUpper() == "TRUE" ? "Yes" : "No";

                            // The BA cell stays uncoloured when an agreement is recorded and turns
                            // red when it is not.
                            csfspr_pccpaCell = OfficeWordAPIUtil.CreateCell(selectedsyncfolderv, HorizontalAlignmentType.Left, false, false, false, 20, "", (pccp.Value.ToString() == "True" ? "" : "red"));
                            Row pr_pccpaRow = new Row();
                            pr_pccpaRow.Add(pccwt);
                            pr_pccpaRow.Add(csfscctCell);
                            pr_pccpaRow.Add(pccttCell);
                            pr_pccpaRow.Add(csfsmtCell);
                            pr_pccpaRow.Add(csfspr_pccpaCell);
                            ReportModernUtil.AddRowToTableReportModernization(tablecsfs, pr_pccpaRow, 1, OfficeWordAPIUtil.ReportModernizationTableType);
                        }
                    }
                }
                // Text size is set after every row is in place, so it reaches all cells before the
                // table is appended to the body.
                OfficeWordAPIUtil.TableTextSize(tablecsfs);
                doc.Body.Add(tablecsfs);
                // The footnote is written only if at least one asterisked, exception-backed row
                // was added.
                if (addccw)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S363", "* See Security Exception Worksheet"), HorizontalAlignmentType.Left, false, false, false, "ccw", true);
                }

                // The red recommendation appears once if any unexplained row was written, however
                // many such rows there are.
                if (addred)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(_category, "S419", "Cloud-based Sync Folder Services are in use and may pose potential ePHI risk.  It is recommended to not use third-party cloud-based sync folder services on system that have ePHI without a Business Associate Agreement."), HorizontalAlignmentType.Left, true, false, false, "red");
                }
            }
        }
    }
}
