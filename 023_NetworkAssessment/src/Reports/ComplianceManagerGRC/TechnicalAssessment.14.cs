/*
 * Builds parts of a Word assessment report: a grouped table of missing macOS patches, and tables
 * of computers for the security-and-backup section. AddSecurityAndBackupSection first collects the
 * ids of computers marked "Verified Inactive" in a survey worksheet. It builds the service
 * detection list on the assessment data, then requests one table for each domain that still has
 * computers after exclusions, plus a final table for computers under domain id -1. The detection
 * list is cleared when the section is done. After each returned table, AddNAInfoString looks for
 * the localized N/A marker and, if found, appends a note explaining it. GetOverallCritical reduces
 * MBSA issue scores to a 0, 1 or 2 severity level.
 */
using Independentsoft.Office;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using MindFusion.Charting.Layers;
using NetworkAssessment.IL8N;
using NetworkAssessment.macos;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.Util.TableBuilders;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.Survey.Util;
using NetworkAssessment.Util;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Utility;
using Utility.Profiling;

namespace NetworkAssessment.Reports.ComplianceManagerGRC
{
    public partial class TechnicalAssessment
    {
        /// <summary>
        /// Each status becomes a group keyed by IP address and computer name, and each of its
        /// missing patches becomes an item row; the empty-group selector yields a null patch, which
        /// is why the column helpers below accept null.
        /// </summary>
        public static void AddMacOsPatchTable(ref WordDocument assessmentDoc, IEnumerable<MacPatchStatus> statuses, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            // Column widths add up to 100 (10 + 15 + 40 + 35). The security-patch rule checks for
            // null because an item row may carry no patch.
            GroupedDataTableBuilder<MacPatchStatus, MacPatch> patchTableBuilder = new GroupedDataTableBuilder<MacPatchStatus, MacPatch>()
                .WithGroupedColumn(10, IL8NHelper._getstring(TechnicalAssessment.category, "S154", "IP Address"), (s, p) => OfficeWordAPIUtil.CreateParagraph(s.FirstIpV4()))
                .WithGroupedColumn(15, IL8NHelper._getstring(TechnicalAssessment.category, "S162", "Computer Name"), (s, p) => OfficeWordAPIUtil.CreateParagraph(s.ComputerName))
                .WithColumn(40, IL8NHelper._getstring(TechnicalAssessment.category, "S613", "Update Name"), (s, p) => GetMacPatchUpdateName(p), HorizontalAlignmentType.Center)
                .WithColumn(35, IL8NHelper._getstring(TechnicalAssessment.category, "S386", "Assessment"), (s, p) => GetMacPatchAssessment(p), HorizontalAlignmentType.Center)
                .WithGroupRowFormattingRule(g => g.Any(), paragraph => OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "red"))
                .WithItemRowFormattingRule((s, patch) => s.MissingPatches.Any(), paragraph => OfficeWordAPIUtil.SetParagraphTextColor(paragraph, "red"))
                .WithItemRowFormattingRule((s, patch) => patch != null && patch.IsSecurityPatch(), OfficeWordAPIUtil.MakeBold)
                .WithData(statuses, s => s.MissingPatches)
                .WithEmptyGroupRow(s => null);
            // Passes the page chunk manager so the table can be split across page chunks rather
            // than added as one block.
            OfficeWordAPIUtil.AddTableChunkable(ref assessmentDoc, patchTableBuilder, pcm);

            Profiler.Trace("End");
        }
        /// <summary>
        /// Each item row stands for a single patch, so the count in the text is always 1. A
        /// security patch gets the critical wording, and a null patch reads as nothing missing.
        /// </summary>
        public static String GetMacPatchAssessment(MacPatch patch)
        {
            if (patch != null)
            {
                return patch.IsSecurityPatch() ? IL8NHelper._getstring(category, "S618", "1 critical update(s) missing") : IL8NHelper._getstring(category, "S619", "1 update(s) missing");
            }

            return IL8NHelper._getstring(category, "S620", "no updates missing");
        }

        public static String GetMacPatchUpdateName(MacPatch patch)
        {
            // A null patch means the status had no missing patches, so a "no updates" label is
            // shown in place of an app name.
            return patch != null ? patch.AppName : IL8NHelper._getstring(category, "S617", "no updates");
        }


        /// <summary>
        /// Severity comes from a case-insensitive text match on Score. Any "failed" score without
        /// "non-critical" returns 2 at once, a failed non-critical score raises the result to 1,
        /// and null scores are skipped. For example, ["Passed", "Failed (non-critical)"] gives 1;
        /// adding "Failed (critical)" gives 2. An empty list gives 0.
        /// </summary>
        public static int GetOverallCritical(List<MbsaIssue> list)
        {
            var overallCritical = 0;
            foreach (var mbsaresult in list)
            {
                    if (mbsaresult.Score != null)
                    {
                        if (mbsaresult.Score.ToLower().IndexOf("failed") >=0)
                        {
                            if (mbsaresult.Score.ToLower().IndexOf("non-critical") >= 0)
                                overallCritical = 1;
                            else
                                return 2;
                        }
                    }
            }
            return overallCritical;
        }
        public static List<Table> AddSecurityAndBackupSection(ref WordDocument assessmentDoc, AssessmentData data, NetworkAssessment.Survey.Model.Survey inactiveComputerIdentificationWorksheet, bool isHipaa, string[] savedServices, PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            var returnVal = new List<Table>();

            // Holds computer ids to drop from every table in the section. The Contains checks
            // below keep each id in the list once.
            List<int> verifiedInactive = new List<int>();
            if (inactiveComputerIdentificationWorksheet != null)
            {
                // Tabular worksheets keep their answers in rows of table-styled topics; other
                // worksheets use topics with the id ICI_1000.
                bool tabular = SurveyHelper.IsSurveyTabular(inactiveComputerIdentificationWorksheet);
                if (tabular)
                {
                    foreach(var topic in SurveyHelper.GetTopicsWithStyle(inactiveComputerIdentificationWorksheet, SurveyHelper.TopicStyle.Table))
                    {
                        foreach (RowResponse row in SurveyHelper.GetRowsWithResponse(topic, 5))
                        {
                            // Only the exact response "Verified Inactive" counts. The first tag is
                            // expected to hold the computer id; a row whose tag does not convert
                            // to an int is skipped by the empty catch.
                            if (!string.IsNullOrEmpty(row.Response) && row.Response == "Verified Inactive")
                            {
                                if (row.Row.Tags.Count > 0)
                                {
                                    try
                                    {
                                        int computerId = Convert.ToInt32(row.Row.Tags[0]);
                                        if (!verifiedInactive.Contains(computerId))
                                        {
                                            verifiedInactive.Add(computerId);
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
                    foreach (Topic topic in SurveyHelper.GetTopicWithId(inactiveComputerIdentificationWorksheet, "ICI_1000"))
                    {
                        // Same rule as the tabular branch: exact response match, first tag as the
                        // computer id, and conversion failures are ignored.
                        if (!string.IsNullOrEmpty(topic.Response) && topic.Response == "Verified Inactive")
                        {
                            if (topic.Tags.Count > 0)
                            {
                                try {
                                    int computerId = Convert.ToInt32(topic.Tags[0]);
                                    if (!verifiedInactive.Contains(computerId))
                                    {
                                        verifiedInactive.Add(computerId);
                                    }
                                } catch (Exception)
                                {

                                }
                                
                            }
                        }
                    }
                }



            }
            
            // Built before any table is requested and cleared at the end of this method, so the
            // list only lives for this section.
            data.BuildDetectByServiceList(savedServices);

            // Only the first table actually requested gets a break. A domain left with no
            // computers does not use it up.
            var tableBreak = true;

            foreach (SqlDomain domain in data.domains)
            {
                
                SortedDictionary<string, Computer> computers = data.GetSortedComputersDataForDomainWithCache(domain.id);
                // Keys are collected first and removed afterwards, because removing from a
                // SortedDictionary while enumerating it throws InvalidOperationException.
                var removecomputerkey = new List<string>();
                foreach (var key in computers.Keys)
                {
                    var com = computers[key];
                    if (!com.Include(data.runDate))
                    {
                        removecomputerkey.Add(key);
                    }                      
                }
                // A computer can be added twice, once for the run-date check and once for being
                // inactive. Removing a key that is already gone just returns false.
                foreach (var vinactive in verifiedInactive)
                {
                    foreach (var kvp in computers)
                    {
                        if (kvp.Value.Id == vinactive)
                        {
                            removecomputerkey.Add(kvp.Key);
                        }
                    }
                }
                foreach(var removekey in removecomputerkey)
                {
                    computers.Remove(removekey);
                }
                // Domains left empty after exclusions produce no table and no N/A note.
                if (computers.Count > 0)
                {
                    // Passes the inactive id list and the saved services on to the table builder,
                    // and uses the upper-cased domain name as the table label.
                    Table t = AddSecurityAndBackupTable(ref assessmentDoc, data, domain.name.ToUpper(), computers, tableBreak, verifiedInactive, isHipaa, savedServices, pcm);
                    if (t != null)
                    {
                        returnVal.Add(t);
                        AddNAInfoString(ref assessmentDoc, t);
                    }
                    tableBreak = false;
                }
            }
            // Only this pass for computers with domain id -1 is guarded. If it fails, the error is
            // logged and the tables already added are still returned.
            try
            {

                // Applies the same run-date and verified-inactive exclusions as the per-domain
                // loop.
                SortedDictionary<string, Computer> computerdict = data.GetSortedComputersDataForDomainWithCache(-1);
                var removecomputerkey = new List<string>();
                foreach (var key in computerdict.Keys)
                {
                    var com = computerdict[key];
                    if (!com.Include(data.runDate))
                    {
                        removecomputerkey.Add(key);
                    }
                }
                // Add Verified Inactive to the removed Keys
                foreach (var vinactive in verifiedInactive)
                {
                    foreach (var kvp in computerdict)
                    {
                        if (kvp.Value.Id == vinactive)
                        {
                            removecomputerkey.Add(kvp.Key);
                        }
                    }
                }
                foreach (string removekey in removecomputerkey)
                {
                    computerdict.Remove(removekey);
                }
                if (computerdict.Count > 0)
                {
                    // Labelled "No Domain" by default, or "Scanned Endpoints" when no domains were
                    // recorded at all.
                    var domainname = IL8NHelper._getstring(category, "S342", "No Domain");
                    if(data != null)
                    {
                        if(data.DomainsTableIsEmpty())
                        {
                            domainname = IL8NHelper._getstring(category, "S495002", "Scanned Endpoints");
                        }
                    }
                    // tableBreak is still true here only when no domain table was requested above.
                    Table t = AddSecurityAndBackupTable(ref assessmentDoc, data, domainname, computerdict, tableBreak, verifiedInactive, isHipaa, savedServices, pcm);
                    if (t != null)
                    {
                        returnVal.Add(t);
                        AddNAInfoString(ref assessmentDoc, t);
                    }
                }
            }
            catch (Exception ex)
            {
                ReportLogger.Log($"Error adding section: {ex}");
            }

            // Clearing here keeps the detection list from carrying over to later sections that use
            // the same data.
            data.detectByServiceList.Clear();

            Profiler.Trace("End");

            return returnVal;
        }

        /// <summary>
        /// Checks the fourth and seventh cells (indexes 3 and 6) of each row, reading only the
        /// first run of the cell's first paragraph. The cast steps expect a Cell, a Paragraph and a
        /// Run there; any other element type throws InvalidCastException. Rows with too few cells
        /// are skipped for that column.
        /// </summary>
        public static void AddNAInfoString(ref WordDocument doc, Table thetable)
        {
            bool foundna = false;
            var naCategory = NETWORK_FULL_DETAIL_REPORT_CATEGORY_NAME;
            foreach (Row row in thetable.Content)
            {
                if(!foundna)
                {
                    if (row.Content.Count > 3)
                    {
                        Cell cell = (Cell)row.Content[3];
                        Paragraph paragraph = (Paragraph)cell.Content[0];
                        Run thecell = (Run)paragraph.Content[0];
                        foreach (IContentElement elem in thecell.GetContentElements())
                        {
                            var name = elem.GetType().ToString();
                            if (elem is Text)
                            {
                                Text sometext = (Text)elem;
                                string thevalue = sometext.Value;
                                // The marker is looked up under the full-detail report category,
                                // while the note added below uses this class's own category.
                                if (thevalue.Equals(IL8NHelper._getstring(naCategory, "S492", "N/A")))
                                {
                                    foundna = true;
                                    break;
                                }
                            }
                        }
                    }
                }            
                // Once the marker is found, both column checks are skipped, but the loop still
                // walks the remaining rows.
                if(!foundna)
                {
                    if (row.Content.Count > 6)
                    {
                        Cell cell = (Cell)row.Content[6];
                        Paragraph paragraph = (Paragraph)cell.Content[0];
                        Run thecell = (Run)paragraph.Content[0];
                        foreach (IContentElement elem in thecell.GetContentElements())
                        {
                            var name = elem.GetType().ToString();
                            if (elem is Text)
                            {
                                Text sometext = (Text)elem;
                                string thevalue = sometext.Value;
                                if (thevalue.Equals(IL8NHelper._getstring(naCategory, "S492", "N/A")))
                                {
                                    foundna = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            // At most one explanatory note is added per table, right after it, preceded by an
            // empty paragraph.
            if (foundna)
            {
                OfficeWordAPIUtil.AddEmptyParagraph(doc);
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S493", "N/A - No information available."));
            }
        }

    }
}
