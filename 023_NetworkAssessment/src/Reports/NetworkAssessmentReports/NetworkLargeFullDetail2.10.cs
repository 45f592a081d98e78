/*
 * Builds several sections of a Word full-detail network report from assessment data: an OS install
 * aging table, a DNS A-record table, and per-domain tables of MS SQL, web and Exchange servers.
 * Table builders create a modern-styled table, add a localized header row, fill rows from
 * AssessmentData or from direct queries on the computers table, and hand the finished table to
 * AddTableMultiOrSingleCountingColumns with the shared PageChunkManager. When data.onlySummary is
 * set, ComplianceHelper.GetMaxRows caps the rows, and a closing paragraph states how many more the
 * full report holds. Section methods walk domains in sorted key order and emit the no-domain group
 * last. They pass a firstTable flag so that only later tables get a spacing paragraph, and they
 * print a single "none discovered" paragraph when no table was written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Util;
using Utility;
using NetworkAssessment.style;
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Utility.Profiling;
using System.Data;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.IL8N;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Generate a Full Detail Report
    /// </summary>
    public partial class NetworkLargeFullDetail2
    {
        /// <summary>
        /// Aging table document only
        /// </summary>
        public static void AddAgingTable(ref WordDocument assessmentDoc, AssessmentData data, Dictionary<string, int> computers, DateTime runDate, string osType, bool isHipaa, IReportStyle reportStyle, PageChunkManager pcm)
        {
            Table table;
            // The table is built before any data is checked. If no computer yields a usable
            // install age, the method returns early and this table is never added to the document.
            table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // option column
            int[] optionCell = new int[] { 25, 30, 30, 15 };

            // header row
            Paragraph[] paraHeader = new Paragraph[4];
            // Each header label is looked up by report section and key, with the English text
            // passed alongside. The Age column is right-aligned to match the numeric cells written
            // later.
            paraHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S146", "Computer"), HorizontalAlignmentType.Left, true, false, false);
            paraHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S165", "Operating System"), HorizontalAlignmentType.Left, true, false, false);
            paraHeader[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S168", "OS Install Date"), HorizontalAlignmentType.Left, true, false, false);
            paraHeader[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S169", "Age (months)"), HorizontalAlignmentType.Right, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(paraHeader, optionCell, "", table);

            // These ages feed the standard deviation used for the coloring thresholds. They must
            // all be collected before any row is written.
            List<double> ages = new List<double>();

            double totalMonths = 0;
            double totalNumComputers = 0;

            // This is the first of two passes over the same computers. It only gathers statistics,
            // so every computer is queried twice: once here for its age and once below for
            // display.
            foreach (KeyValuePair<string, int> entry in computers)
            {
                DataTable dt = new DataTable();
                // Only the dictionary value, a computer id, is used; the key is ignored in both
                // passes.
                data.db.GetDataTable("select name, installDate, os, osVersionFromRegistry, caption from computers where id = " + entry.Value, ref dt);

                // A computer id with no matching row is skipped here and again in the second pass.
                if (dt.Rows.Count < 1)
                {
                    continue;
                }

                DataRow dr = dt.Rows[0];

                string installDate = SQLiteDatabase.GetStringFromDataRow(dr, 1);

                int installAgeInMonths = AssessmentData.GetOsInstallAgeInMonths(installDate, runDate);

                // A negative age is treated as having no usable install date. It is excluded from
                // both the average and the deviation.
                if (installAgeInMonths < 0)
                {
                    continue;
                }

                ages.Add(Convert.ToDouble(installAgeInMonths));
                totalMonths += installAgeInMonths;
                totalNumComputers++;
            }

            // If no computer had a usable date, the result is a message such as "No <osType> with
            // OS Install Date information were found." with no table.
            if (totalNumComputers < 1)
            {
                // show no data
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S103", "No") + " " + osType + " " + IL8NHelper._getstring("Full Detail Report", "S149", "with OS Install Date information were found."), HorizontalAlignmentType.Left, false, true, false);
                return;
            }

            // The two thresholds are the mean plus one and the mean plus two standard deviations.
            // For example, with an average of 20 months and a deviation of 8, std1 is 28 and std2
            // is 36. A 30-month computer is then shown in red, and a 40-month one in red with the
            // flag set.
            double std = ages.StandardDeviation();
            double average = totalMonths / totalNumComputers;
            double std1 = average + std;
            double std2 = average + (std * 2);

            foreach (KeyValuePair<string, int> entry in computers)
            {
                DataTable dt = new DataTable();
                // Selecting every column lets the optional osReleaseId and displayVersion columns
                // be read below when the table has them.
                data.db.GetDataTable("select * from computers where id = " + entry.Value, ref dt);

                if (dt.Rows.Count < 1)
                {
                    continue;
                }

                DataRow dr = dt.Rows[0];

                // row has cell props
                Row tempRow = new Row();

                //row has column cell for asset name
                Cell assetNameCell = new Cell();
                Cell osCell = new Cell();
                Cell DateCell = new Cell();
                Cell osAgeCell = new Cell();


                tempRow.Add(assetNameCell);
                tempRow.Add(osCell);
                tempRow.Add(DateCell);
                tempRow.Add(osAgeCell);

                // The row is attached to the table before its cells are filled. The cells are
                // populated in place further down.
                ReportModernUtil.AddRowToTableReportModernization(table, tempRow, 1);

                // columns
                string name = SQLiteDatabase.GetStringFromDataRow(dr, "name");
                string installDate = SQLiteDatabase.GetStringFromDataRow(dr, "installDate");
                string os = SQLiteDatabase.GetStringFromDataRow(dr, "os");
                string osVersion = SQLiteDatabase.GetStringFromDataRow(dr, "osVersionFromRegistry");
                string caption = SQLiteDatabase.GetStringFromDataRow(dr, "caption");
                string releaseId = "";
                // Reading a column the DataTable does not contain throws. The empty catch then
                // leaves releaseId as an empty string, and displayVersion below works the same
                // way.
                try
                {
                    releaseId = SQLiteDatabase.GetStringFromDataRow(dr, "osReleaseId");
                }
                catch (Exception)
                {
                }
                string displayVersion = "";
                try
                {
                    displayVersion = SQLiteDatabase.GetStringFromDataRow(dr, "displayVersion");
                }
                catch (Exception)
                {
                }

                // The displayed OS text is chosen from the raw OS, the registry version, the
                // caption, the release id and the display version together.
                string computerOS = AssessmentData.GetBestComputerOs(os, osVersion, caption, releaseId, displayVersion);

                int ageMonths = AssessmentData.GetOsInstallAgeInMonths(installDate, runDate);

                // Only -1 is skipped here, whereas the first pass excludes every negative value.
                if (ageMonths == -1)
                {
                    continue;
                }

                // An empty result from the conversion keeps the raw installDate string for
                // display.
                string originalInstallDate = AssessmentData.ConvertInstallDate(installDate);

                if (originalInstallDate != "") installDate = originalInstallDate;

                // color
                string color = "tabletext";
                bool underline = false;
                // The checks run in ascending order, so exceeding std2 overrides the std1 result
                // and also sets the flag. HIPAA reports always use plain table text with no
                // highlighting.
                if (!isHipaa)
                {
                    if (ageMonths > std1)
                    {
                        color = "red";
                        underline = false;
                    }

                    if (ageMonths > std2)
                    {
                        color = "red";
                        underline = true;
                    }
                }
                else
                {
                    color = "tabletext";
                    underline = false;
                }

                assetNameCell.Add(OfficeWordAPIUtil.CreateParagraph(name, HorizontalAlignmentType.Left, underline, false, false, color));
                osCell.Add(OfficeWordAPIUtil.CreateParagraph(computerOS, HorizontalAlignmentType.Left, underline, false, false, color));
                // The install date is formatted through the report style, which also converts it
                // to the report's time zone.
                DateCell.Add(OfficeWordAPIUtil.CreateParagraph(reportStyle.GetDateFormattedWithTimeAndConvertTimeZone(installDate), HorizontalAlignmentType.Left, underline, false, false, color));
                osAgeCell.Add(OfficeWordAPIUtil.CreateParagraph(ageMonths.ToString(), HorizontalAlignmentType.Right, underline, false, false, color));
            }

            // Text sizing is applied to the whole table before it is placed through the page chunk
            // manager.
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);
        }


        /// <summary>
        /// Lists the A records of one domain as IP and hostname rows sorted by IP. In non-HIPAA
        /// reports, IPs shared by more than one record are highlighted.
        /// </summary>
        public static void AddDnsTable(ref WordDocument assessmentDoc, AssessmentData data, SqlDomain domain, bool isHipaa, PageChunkManager pcm, string sectionText)
        {
            List<DnsRecord> aRecords = data.GetDnsARecordsForDomain(domain.id);
            // A domain with no A records gets a single message and no table.
            if (aRecords.Count < 1)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S101", "No DNS records were discovered."), HorizontalAlignmentType.Left, false, true, false);
                return;
            }

            // HIPAA reports use a fixed English introduction. Other reports print the caller's
            // section text with its line breaks kept.
            if (isHipaa)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, "This section contains a listing of all IP addresses and hostnames from DNS.", HorizontalAlignmentType.Left);
            }
            else
            {
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(assessmentDoc, sectionText, HorizontalAlignmentType.Left);
            }

            // sort dns object
            DnsRecordComparerByIp dnsComparer = new DnsRecordComparerByIp();
            // Sorting by IP places equal IPs next to each other. The duplicate check below only
            // compares each record with its immediate neighbours, so it relies on this order.
            aRecords.Sort(dnsComparer);

            // add some white space
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            //Table
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // option column
            int[] optionCell = new int[] { 22, 78 };

            // header row
            Paragraph[] paraHeader = new Paragraph[2];
            paraHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"), HorizontalAlignmentType.Left, true, false, false);
            paraHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S197", "Hostname"), HorizontalAlignmentType.Left, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(paraHeader, optionCell, "", table);

            // In summary mode this limits how many records become rows. Otherwise every record is
            // written.
            int numRows = ComplianceHelper.GetMaxRows(data.onlySummary, aRecords.Count);
            if (!isHipaa)
            {
                string lastIp = "";
                // A record is red when its IP equals the previous or the next record's IP. For IPs
                // A, B, B, C, the second and third rows are red. Because nextIp reads the list
                // rather than the shown rows, the last shown row can be red because of a duplicate
                // beyond the summary limit.
                for (int i = 0; i < numRows; i++)
                {
                    // find duplicate IPs for red
                    DnsRecord record = aRecords[i];
                    string nextIp = "";
                    try
                    {
                        // At the final record, i + 1 is past the end of the list. The indexer
                        // throws, and the catch leaves nextIp empty, so no match is made.
                        nextIp = aRecords[i + 1].Ip;
                    }
                    catch
                    {
                    }

                    // row has cell props
                    Row tempRow = new Row();

                    //row has column cells for ip and hostname
                    Cell counter = new Cell();
                    Cell ownerCell = new Cell();

                    tempRow.Add(counter);
                    tempRow.Add(ownerCell);

                    ReportModernUtil.AddRowToTableReportModernization(table, tempRow, 1);

                    // check
                    if (record.Ip == lastIp || record.Ip == nextIp)
                    {

                        // Red
                        counter.Add(OfficeWordAPIUtil.CreateParagraph(record.Ip, HorizontalAlignmentType.Left, false, false, false, "red"));
                        ownerCell.Add(OfficeWordAPIUtil.CreateParagraph(record.Hostname, HorizontalAlignmentType.Left, false, false, false, "red"));
                    }
                    else
                    {
                        counter.Add(OfficeWordAPIUtil.CreateParagraph(record.Ip, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                        ownerCell.Add(OfficeWordAPIUtil.CreateParagraph(record.Hostname, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    }

                    // last ip
                    lastIp = record.Ip;
                }
            }
            else
            {
                // The HIPAA branch writes the same two columns with no duplicate highlighting.
                for (int i = 0; i < numRows; i++)
                {
                    DnsRecord record = aRecords[i];

                    // row has cell props
                    Row tempRow = new Row();

                    //row has column cells for ip and hostname
                    Cell counter = new Cell();
                    Cell ownerCell = new Cell();

                    tempRow.Add(counter);
                    tempRow.Add(ownerCell);

                    ReportModernUtil.AddRowToTableReportModernization(table, tempRow, 1);

                    counter.Add(OfficeWordAPIUtil.CreateParagraph(record.Ip, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                    ownerCell.Add(OfficeWordAPIUtil.CreateParagraph(record.Hostname, HorizontalAlignmentType.Left, false, false, false, "tabletext"));
                }
            }
            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            if (data.onlySummary)
            {
                // This is the number of records left out by the summary cap. For example, 40
                // records with 25 shown gives 15. The HasS suffix follows the label.
                int numRecordsRemaining = aRecords.Count - numRows;

                OfficeWordAPIUtil.AddParagraph(assessmentDoc, numRecordsRemaining.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S198", "additional DNS Record") + ComplianceHelper.HasS(numRecordsRemaining, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
            }

            // The profiler trace is reached only when a table was written, because the empty case
            // returns earlier.
            Profiler.Trace("End");
        }

        public static void AddSqlServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // Domains come back sorted by key. The "No Domain" group is skipped inside the loop
            // and written after it, so it always follows the named domains.
            SortedDictionary<string, List<SqlServer>> sqlServers = data.GetSqlServers();
            bool firstTable = true;

            foreach (KeyValuePair<string, List<SqlServer>> domain in sqlServers)
            {
                string domainName = domain.Key;
                if (domainName == "No Domain")
                {
                    continue;
                }
                List<SqlServer> servers = domain.Value;
                if (servers.Count > 0)
                {
                    // Named domain headings are upper-cased, and a domain with an empty list
                    // produces no table.
                    AddSqlServersTable(ref assessmentDoc, data, domainName.ToUpper(), servers, firstTable, pcm);
                    firstTable = false;
                }
            }

            // The no-domain group's heading comes from GetOtherOrNoDomainString, depending on the
            // rename setting. Unlike named domains, it is written even if its list is empty.
            if (sqlServers.ContainsKey("No Domain"))
            {
                AddSqlServersTable(ref assessmentDoc, data, GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), sqlServers["No Domain"], firstTable, pcm);
                firstTable = false;
            }

            // firstTable is still true only when no table at all was written.
            if (firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S343", "No MS SQL servers were discovered."), HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                Profiler.Trace("End");
            }
        }

        public static void AddSqlServersTable(ref WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlServer> servers, bool firstTable, PageChunkManager pcm)
        {
            // Every table after the first is preceded by an empty paragraph, which separates
            // consecutive domain tables.
            if (!firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Left, false, true, false);
            }

            // The domain name is written as a Heading 3 above its table.
            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            //Table
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // option column
            int[] optionCell = new int[] { 20, 20, 20, 20, 20 };

            // header row
            Paragraph[] paraHeader = new Paragraph[5];
            paraHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S344", "MS SQL Server Name"), HorizontalAlignmentType.Left, true, false, false);
            paraHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S345", "Instance"), HorizontalAlignmentType.Left, true, false, false);
            paraHeader[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S346", "Version"), HorizontalAlignmentType.Right, true, false, false);
            paraHeader[3] = OfficeWordAPIUtil.CreateParagraph("# " + IL8NHelper._getstring("Full Detail Report", "S347", "of Databases"), HorizontalAlignmentType.Right, true, false, false);
            paraHeader[4] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S348", "Active SQL Agent Jobs?"), HorizontalAlignmentType.Right, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(paraHeader, optionCell, "", table);

            int numRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);
            // counter is 1-based, so the loop stops after exactly numRows servers.
            int counter = 1;
            for (int j = 0; j < servers.Count; j++)
            {
                SqlServer server = servers[j];

                if (counter > numRows)
                {
                    break;
                }

                string svr = server.Server;
                string instance = server.Instance;
                string version = server.Version;
                string dbcount = server.DatabaseCount;
                string jobcount = server.EnabledJobsCount;

                // Default the dbcount
                dbcount = AssessmentData.DefaultStringIfBlank(dbcount, IL8NHelper._getstring("Full Detail Report", "S201", "<unknown>"));
                jobcount = AssessmentData.DefaultStringIfBlank(jobcount, IL8NHelper._getstring("Full Detail Report", "S201", "<unknown>"));

                Paragraph[] para = new Paragraph[5];
                para[0] = OfficeWordAPIUtil.CreateParagraph(svr, HorizontalAlignmentType.Left, false, false, false);
                para[1] = OfficeWordAPIUtil.CreateParagraph(instance, HorizontalAlignmentType.Left, false, false, false);
                para[2] = OfficeWordAPIUtil.CreateParagraph(version, HorizontalAlignmentType.Right, false, false, false);
                para[3] = OfficeWordAPIUtil.CreateParagraph(dbcount, HorizontalAlignmentType.Right, false, false, false);
                para[4] = OfficeWordAPIUtil.CreateParagraph(jobcount, HorizontalAlignmentType.Right, false, false, false);

                // row has cell props
                ReportModernUtil.CreateRowReportModernization(para, optionCell, table, "", 1);

                counter++;
            }

            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            if (data.onlySummary)
            {
                // This is the number of servers hidden by the summary cap in this domain's table.
                int numRemaining = servers.Count - numRows;

                OfficeWordAPIUtil.AddParagraph(assessmentDoc, numRemaining.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S202", "additional Sql Server") + ComplianceHelper.HasS(numRemaining, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
            }
        }

        public static void AddWebServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            // Grouping mirrors the SQL section: sorted domain keys, with "No Domain" handled after
            // the loop.
            SortedDictionary<string, List<SqlWebServer>> allWebServers = data.GetWebServers(true);

            bool firstTable = true;

            foreach (KeyValuePair<string, List<SqlWebServer>> domain in allWebServers)
            {
                string domainName = domain.Key;
                if (domainName == "No Domain")
                {
                    continue;
                }
                List<SqlWebServer> servers = domain.Value;
                if (servers.Count > 0)
                {
                    AddWebServersTable(ref assessmentDoc, data, domainName.ToUpper(), servers, firstTable, pcm);
                    firstTable = false;
                }
            }

            if (allWebServers.ContainsKey("No Domain"))
            {
                // The no-domain group is written whenever its key exists, regardless of list size,
                // with a heading chosen by the rename setting.
                AddWebServersTable(ref assessmentDoc, data, GetOtherOrNoDomainString(GetRenameNoDomainToOther(networkLargeFullDetail2Variables)), allWebServers["No Domain"], firstTable, pcm);
                firstTable = false;
            }

            if (firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S350", "No Web Servers were discovered."), HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                Profiler.Trace("End");
            }
        }



        public static void AddWebServersTable(ref WordDocument assessmentDoc, AssessmentData data, string domainName, List<SqlWebServer> servers, bool firstTable, PageChunkManager pcm)
        {
            // A spacer paragraph goes only between tables, never before the first one.
            if (!firstTable) OfficeWordAPIUtil.AddParagraph(assessmentDoc, "", HorizontalAlignmentType.Left, false, true, false);

            OfficeWordAPIUtil.AddParagraphStyle(assessmentDoc, domainName, "Heading 3");
            OfficeWordAPIUtil.AddEmptyParagraph(assessmentDoc);

            // Table
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);

            // option column
            int[] optionCell = new int[] { 14, 25, 25, 36 };

            // header row
            Paragraph[] paraHeader = new Paragraph[4];
            paraHeader[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S154", "IP Address"), HorizontalAlignmentType.Left, true, false, false);
            paraHeader[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S208", "Web Server Name"), HorizontalAlignmentType.Left, true, false, false);
            paraHeader[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S184", "Listening Port(s)"), HorizontalAlignmentType.Left, true, false, false);
            paraHeader[3] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring("Full Detail Report", "S247", "Server Type"), HorizontalAlignmentType.Right, true, false, false);

            ReportModernUtil.CreateHeaderRowReportModernization(paraHeader, optionCell, "", table);

            // The row cap is computed from the full list before sorting, and sorting does not
            // change the count.
            int numRows = ComplianceHelper.GetMaxRows(data.onlySummary, servers.Count);

            // sort data
            SqlWebServerComparerByIp dnsComparer = new SqlWebServerComparerByIp();
            // This sorts the caller's list in place, so the summary shows the first servers in IP
            // comparer order.
            servers.Sort(dnsComparer);

            int counter = 1;
            for (int j = 0; j < servers.Count; j++)
            {
                SqlWebServer server = servers[j];

                if (counter > numRows)
                {
                    break;
                }

                // truncate hostname
                string hostname = Utility.GetComputerShortName(server.hostname).ToUpper();

                Paragraph[] para = new Paragraph[4];
                para[0] = OfficeWordAPIUtil.CreateParagraph(server.ip, HorizontalAlignmentType.Left, false, false, false);
                para[1] = OfficeWordAPIUtil.CreateParagraph(hostname, HorizontalAlignmentType.Left, false, false, false);
                para[2] = OfficeWordAPIUtil.CreateParagraph(server.portStr, HorizontalAlignmentType.Left, false, false, false);
                para[3] = OfficeWordAPIUtil.CreateParagraph(server.serverType, HorizontalAlignmentType.Right, false, false, false);

                // row has cell props
                ReportModernUtil.CreateRowReportModernization(para, optionCell, table, "", 1);

                // The loop ends once numRows rows have been written.
                counter++;
            }

            OfficeWordAPIUtil.TableTextSize(table);
            OfficeWordAPIUtil.AddTableMultiOrSingleCountingColumns(ref assessmentDoc, pcm, table);

            if (data.onlySummary)
            {
                // This is the number of web servers omitted from this table by the summary cap.
                int numRemaining = servers.Count - numRows;

                OfficeWordAPIUtil.AddParagraph(assessmentDoc, numRemaining.ToString() + " " + IL8NHelper._getstring("Full Detail Report", "S251", "additional Web Server") + ComplianceHelper.HasS(numRemaining, Survey.Model.Survey.InFormModule.NA) + " " + IL8NHelper._getstring("Full Detail Report", "S157", "with Full Report."), HorizontalAlignmentType.Left, false, true, false);
            }
        }

        public static void AddExchangeServersSection(ref WordDocument assessmentDoc, AssessmentData data, PageChunkManager pcm, NetworkLargeFullDetail2.NetworkLargeFullDetail2Variables networkLargeFullDetail2Variables)
        {
            bool renameNoDomainToOther = GetRenameNoDomainToOther(networkLargeFullDetail2Variables);
            // The rename flag is passed to the data layer, so the ungrouped servers appear under
            // either "Other" or "No Domain". The matching key is checked below.
            SortedDictionary<string, List<ExchangeServer>> exchangeServers = data.GetRealExchangeServers(renameNoDomainToOther);

            bool firstTable = true;

            foreach (KeyValuePair<string, List<ExchangeServer>> domain in exchangeServers)
            {
                string domainName = domain.Key;
                // Both the "Other" and the "No Domain" keys are skipped here, so whichever one is
                // present is written last.
                if (AssessmentData.IsOtherOrNoDomainKey(domainName))
                {
                    continue;
                }
                List<ExchangeServer> servers = domain.Value;
                if (servers.Count > 0)
                {
                    AddExchangeServersTable(ref assessmentDoc, data, domainName.ToUpper(), servers, firstTable, pcm);
                    firstTable = false;
                }
            }

            // Only the key that matches the rename setting is looked up. The heading text is
            // chosen from the same flag.
            if (renameNoDomainToOther)
            {
                if (exchangeServers.ContainsKey("Other"))
                {
                    AddExchangeServersTable(
                        ref assessmentDoc, data, 
                        GetOtherOrNoDomainString(renameNoDomainToOther), exchangeServers["Other"], firstTable, pcm);
                    firstTable = false;
                }
            }
            else
            {
                if (exchangeServers.ContainsKey("No Domain"))
                {
                    AddExchangeServersTable(ref assessmentDoc, data, GetOtherOrNoDomainString(renameNoDomainToOther), exchangeServers["No Domain"], firstTable, pcm);
                    firstTable = false;
                }
            }

            // When no Exchange table was written, a single message replaces the section.
            if (firstTable)
            {
                OfficeWordAPIUtil.AddParagraph(assessmentDoc, IL8NHelper._getstring("Full Detail Report", "S349", "No Exchange Servers were discovered."), HorizontalAlignmentType.Left, false, true, false);
            }
            else
            {
                Profiler.Trace("End");
            }
        }
    }
}
