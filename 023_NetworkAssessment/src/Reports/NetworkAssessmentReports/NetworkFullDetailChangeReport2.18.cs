/*
 * Builds two Word tables for the network assessment change report and appends them to the document
 * through the page chunk manager. The domain controller table resolves each controller in the old
 * and new assessment data to a Computer record and runs the differ over both lists. It then lists
 * only the controllers marked Deleted in the old list or Added in the new one, and falls back to a
 * single no-change row when neither occurs. The discovery tasks table lists each discovery task
 * with a colored check mark, plus one extra row when an external vulnerability scan has hosts.
 * Both methods fill a modernized table, size its text, then hand it to
 * AddTableMultiOrSingleCountingColumns for placement.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using NetworkAssessment.Openvas;
using NetworkAssessment.Properties;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Util;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Utility;
using Utility.Profiling;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    public partial class NetworkFullDetailChangeReport2
    {
        #region Helpers

        /// <summary>
        /// Compares the domain controllers of one domain across two assessments; both domain
        /// objects must be non-null because their id is read to fetch each side's controllers.
        /// </summary>
        public static void AddDomainControllersTable(ref WordDocument assessmentDoc, SqlDomain oldDomain, SqlDomain newDomain,
           AssessmentData oldData, AssessmentData newData, PageChunkManager pcm)
        {
            // Start and End traces bracket the whole method for profiling.
            Profiler.Trace("Start");

            var workTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // Widths add up to 100, one per header cell, and every data row reuses the same array
            // so its columns line up with the header.
            int[] widths = { 33, 33, 34 };
            Paragraph[] temp1 = new Paragraph[3];
            temp1[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S58", "Change Status"), HorizontalAlignmentType.Center, true, false, false);
            temp1[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S53", "Domain Controller"), HorizontalAlignmentType.Center, true, false, false);
            temp1[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S132", "Status"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(temp1, widths, "", workTable);

            // Set by any Added or Deleted row; chooses between the data table and the no-change
            // table at the end.
            var diff = false;

            // Each result is keyed by controller name and holds a status per key; the keys are
            // copied into lists so the loops can index them and read the status back by key.
            var oldDcs = oldData.GetDomainControllers(oldDomain.id);
            var newDcs = newData.GetDomainControllers(newDomain.id);

            var oldDcsList = new List<string>(oldDcs.Keys);
            var newDcsList = new List<string>(newDcs.Keys);

            List<Computer> oldDcDetails = new List<Computer>();
            List<Computer> newDcDetails = new List<Computer>();

            // A name that neither lookup resolves is dropped, so that controller never reaches the
            // diff or the table even if it changed.
            for (int i = 0; i < oldDcsList.Count; i++)
            {
                var dcDetail = oldData.GetComputerDetailsByDomainAndDnsName(oldDomain.id, oldDcsList[i]);
                // The dc's are identified by DNS name in the CHM files but in the XML file the devices are identified by their computer <BIOS> name
                // Do a second pass to try by their NetBIOS name, if the DNS name approach failed
                if (dcDetail == null)
                {
                    dcDetail = oldData.GetComputerDetailsByDomainAndNameAndLocalDomain(oldDomain.id, oldDcsList[i]);
                }
                if (dcDetail != null)
                {
                    // The status from the controller map is copied onto the Computer record so it
                    // is still at hand after diffing, where it drives the red "offline" text.
                    dcDetail.Status = oldDcs[oldDcsList[i]];
                    oldDcDetails.Add(dcDetail);
                }
            }

            // Same two-step lookup as above, against the new assessment and newDomain.
            for (int i = 0; i < newDcsList.Count; i++)
            {
                var dcDetail = newData.GetComputerDetailsByDomainAndDnsName(newDomain.id, newDcsList[i]);
                // The dc's are identified by DNS name in the CHM files but in the XML file the devices are identified by their computer <BIOS> name
                // Do a second pass to try by their NetBIOS name, if the DNS name approach failed
                if (dcDetail == null)
                {
                    dcDetail = newData.GetComputerDetailsByDomainAndNameAndLocalDomain(newDomain.id, newDcsList[i]);
                }
                if (dcDetail != null)
                {
                    dcDetail.Status = newDcs[newDcsList[i]];
                    newDcDetails.Add(dcDetail);
                }
            }

            // ApplyDifference takes its arguments as ref object, so the lists are held in object
            // locals; the rows below read DiffStatus from the entries of oldDcDetails and
            // newDcDetails.
            object old = oldDcDetails;
            object _new = newDcDetails;

            NetworkAssessmentDiffer.ApplyDifference(ref old,
                                         ref _new);

            // Deleted entries are taken only from the old list and Added entries only from the new
            // list, so a controller present in both assessments produces no row.
            foreach (var entry in oldDcDetails)
            {
                if (entry != null && entry.DiffStatus == Diffable.DiffStatusOptions.Deleted)
                {
                    Paragraph[] temp = new Paragraph[3];
                    temp[0] = OfficeWordAPIUtil.CreateParagraph(entry.DiffStatus.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                    temp[1] = OfficeWordAPIUtil.CreateParagraph(entry.Name ?? "", HorizontalAlignmentType.Center, false, false, false);
                    Run temp2 = new Run();
                    Paragraph temp3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    // The comparison is exact, so only the string "offline" is shown in red; any
                    // other value, including different casing, keeps the default color.
                    if (entry.Status == "offline")
                    {
                        temp2 = OfficeWordAPIUtil.CreateRunColor(entry.Status ?? "", false, false, false, "red");
                    }
                    else
                        temp2 = OfficeWordAPIUtil.CreateRunColor(entry.Status ?? "", false, false, false, "");

                    temp3.Add(temp2);
                    temp[2] = temp3;
                    ReportModernUtil.CreateRowReportModernization(temp, widths, workTable, "", 1);
                    diff = true;
                }
            }

            // Mirrors the loop above for controllers that appear only in the new assessment.
            foreach (var entry in newDcDetails)
            {
                if (entry != null && entry.DiffStatus == Diffable.DiffStatusOptions.Added)
                {
                    Paragraph[] temp = new Paragraph[3];
                    temp[0] = OfficeWordAPIUtil.CreateParagraph(entry.DiffStatus.ToString() ?? "", HorizontalAlignmentType.Center, false, false, false);
                    temp[1] = OfficeWordAPIUtil.CreateParagraph(entry.Name ?? "", HorizontalAlignmentType.Center, false, false, false);
                    Run temp2 = new Run();
                    Paragraph temp3 = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
                    if (entry.Status == "offline")
                        temp2 = OfficeWordAPIUtil.CreateRunColor(entry.Status ?? "", false, false, false, "red");
                    else
                        temp2 = OfficeWordAPIUtil.CreateRunColor(entry.Status ?? "", false, false, false, "");

                    temp3.Add(temp2);
                    temp[2] = temp3;
                    ReportModernUtil.CreateRowReportModernization(temp, widths, workTable, "", 1);
                    diff = true;
                }
            }

            // With no Added or Deleted entries, a no-change row spanning three columns is added
            // and the header at index 0 is removed, so the table shows just that message.
            if (!diff)
            {
                AddNoChangeRow(workTable, 3);
                OfficeWordAPIUtil.SetRowColor(workTable, 0, "white", "tablecolor");
                workTable.Content.RemoveAt(0); // remove the header row
            }
            else
            {
                // Column 0 holds the change status; shading it on non-header rows sets it apart
                // from the name and status columns.
                OfficeWordAPIUtil.SetColumnColorNonHeaders(workTable, 0, System.Drawing.Color.LightGray);
            }

            OfficeWordAPIUtil.TableTextSize(workTable);
            // All rows, colors and text sizing are applied before the table is passed on for
            // placement.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, workTable);
            Profiler.Trace("End");
        }

        /// <summary>
        /// Lists each discovery task with whether it was found; reportType above zero is passed as
        /// the flag to GetDiscoveryTasks together with the old assessment, and vulnData may be
        /// null.
        /// </summary>
        public static void AddDiscoveryTasksTable(ref WordDocument assessmentDoc, AssessmentData networkAssessment,
            AssessmentData oldAssessment, VulnerabilityScan vulnData, OpenVasBuilder openVasBuilder, int reportType, OpenVasBuilder previousOpenVasBuilder
            , PageChunkManager pcm)
        {
            Profiler.Trace("Start");

            // The bookmark is added before the table so it marks the start of this section.
            OfficeWordAPIUtil.AddBookmark(IL8NHelper._getstring(category, "S31", "Discovery Tasks"), assessmentDoc);

            var workTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            // The narrow first column holds only the check mark, which is why its header cell is
            // left blank.
            int[] widths = { 5, 35, 60 };

            Paragraph[] temp1 = new Paragraph[3];
            temp1[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center, false, false, false);
            temp1[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S133", "Task"), HorizontalAlignmentType.Center, true, false, false);
            temp1[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S134", "Description"), HorizontalAlignmentType.Center, true, false, false);
            ReportModernUtil.CreateHeaderRowReportModernization(temp1, widths, "", workTable);

            var tasks = networkAssessment.GetDiscoveryTasks(reportType > 0, oldAssessment);

            foreach (var task in tasks)
            {
                Row row = new Row();

                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();

                // TrueFalseCheck renders the discovered flag; the cell's color is set after the
                // row is added, green when discovered and red otherwise.
                cell1.Add(OfficeWordAPIUtil.TrueFalseCheck(task.discovered));
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(task.task, HorizontalAlignmentType.Center, false, false, false));
                cell3.Add(OfficeWordAPIUtil.CreateParagraph(task.description, HorizontalAlignmentType.Center, false, false, false));

                row.Add(cell1);
                row.Add(cell2);
                row.Add(cell3);

                ReportModernUtil.AddRowToTableReportModernization(workTable, row, 1);
                if (task.discovered)
                {
                    OfficeWordAPIUtil.SetCellTextColor(cell1, "green");
                }
                else
                {
                    OfficeWordAPIUtil.SetCellTextColor(cell1, "red");
                }
            }

            // If they do VA - it will be here
            if (vulnData != null && vulnData.HostList.Count > 0)
            {
                // This row is added only when vulnData is non-null and has at least one host, and
                // it is always shown as a green, checked entry.
                Row row = new Row();

                Cell cell1 = new Cell();
                Cell cell2 = new Cell();
                Cell cell3 = new Cell();

                cell1.Add(OfficeWordAPIUtil.TrueFalseCheck(true));
                cell2.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "External Security Vulnerabilities"), HorizontalAlignmentType.Center, false, false, false));
                cell3.Add(OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S169", "List of Security Holes and Warnings from External Vulnerability Scan"), HorizontalAlignmentType.Center, false, false, false));

                row.Add(cell1);
                row.Add(cell2);
                row.Add(cell3);

                ReportModernUtil.AddRowToTableReportModernization(workTable, row, 1);
                OfficeWordAPIUtil.SetCellTextColor(cell1, "green");
            }

            // Text sizing runs once, after the last row, so it covers the task rows and the
            // optional scan row alike.
            OfficeWordAPIUtil.TableTextSize(workTable);

            // The finished table is handed to the page chunk manager; unlike the controller table,
            // this one has no no-change case and keeps its header even when no tasks are returned.
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, workTable);
            Profiler.Trace("End");
        }

        #endregion
    }
}
