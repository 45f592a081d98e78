/*
 * Builds a landscape Word document that reports missing Windows patches by domain and by computer,
 * and writes it to a stream or returns its bytes. GenerateAssessmentDocument sets the thread
 * culture and page style, writes the cover, and then calls CalculateDataSet. CalculateDataSet
 * turns database rows into a list of DomainCpus values, each holding counts and prebuilt Word
 * tables for every computer. TableOfContent, Summary and DispalyPatchTable then walk that same
 * list in the same order, so their section numbers and bookmark ids match up. The static
 * _reportStyle is replaced at the start of each run and read later by Summary. The two PatchList
 * overloads read the windowsUpdates table: one queries update history row by row, and the other
 * reads it from a dictionary built beforehand.
 */
using Independentsoft.Office.Word;
using Independentsoft.Office.Word.Tables;
using Independentsoft.Office.Word.Fields;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.SQLite;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Interop;
using System.IO;
using System.Data;
using System.Threading;
using System.Globalization;
using Independentsoft.Office.Word.Styles;
using NetworkAssessment.Reports.NetworkAssessmentReports;
using Independentsoft.Office;
using Independentsoft.Office.Word.Sections;

namespace NetworkAssessment.Reports.NetworkAssessmentReports
{
    /// <summary>
    /// Static helpers only; all state a run needs passes through parameters, except _reportStyle,
    /// which is shared.
    /// </summary>
    public class WindowsPatchReport2
    {
        /// <summary>
        /// Shared by every call. GenerateAssessmentDocument assigns it at the start of each run,
        /// and Summary reads its chart quality and alpha value from it, so it always holds the
        /// style of the most recent run.
        /// </summary>
        public static IReportStyle _reportStyle;
        /// <summary>
        /// Per-computer results filled in by AddDomainToDataSet. Because this is a struct, methods
        /// such as CalculateMSBA work on a copy and return it, and the caller must store the
        /// returned value or the changes are lost.
        /// </summary>
        public struct CpuData
        {
            public string CpuName;
            public string ip;
            /// <summary>
            /// True when any of the five counts is above zero, or when the database holds update
            /// history or installed data for the computer. When false, Summary prints "-" in place
            /// of every count for that computer.
            /// </summary>
            public bool wasScanned;
            /// <summary>
            /// Null when the computer has no patch rows to list; DispalyPatchTable then falls back
            /// to mbsaTable.
            /// </summary>
            public Table patchTable;
            /// <summary>
            /// Missing patches whose category or severity contains "critical", in any letter case.
            /// </summary>
            public int critical;
            public int important;
            /// <summary>
            /// Everything in the computer's patch list that was not counted as critical or
            /// important, including entries that have a history install date.
            /// </summary>
            public int other;
            /// <summary>
            /// Null when the MBSA data gives no rows besides the header.
            /// </summary>
            public Table mbsaTable;
            /// <summary>
            /// Sum of the numbers parsed from MBSA results that say security updates are missing;
            /// servicePacks is summed the same way from the service pack wording.
            /// </summary>
            public int securityUpdates;
            public int servicePacks;
        }
        /// <summary>
        /// Totals and computers for one domain. The list holds one of these for each domain with at
        /// least one Windows computer, plus a final one for computers without a domain.
        /// </summary>
        public struct DomainCpus
        {
            public string domainName;
            /// <summary>
            /// The three domain counts are sums of the matching CpuData fields over cpuList and
            /// feed the bars of the summary chart.
            /// </summary>
            public int domainCritical;
            public int domainImportant;
            public int domainOther;
            /// <summary>
            /// Computers sorted by name; TableOfContent, Summary and DispalyPatchTable all list
            /// them in this order.
            /// </summary>
            public List<CpuData> cpuList;
            public List<CpuData> addCPUList;
            public List<CpuData> removedCPUList;
            public List<CpuData> MSBA;
            /// <summary>
            /// Sum of securityUpdates over cpuList; MSBAServicePacks is built the same way from
            /// servicePacks.
            /// </summary>
            public int MSBASecurityUpdates;
            public int MSBAServicePacks;
        }
        /// <summary>
        /// The protobuf member numbers fix the serialized field layout, so renumbering a field
        /// breaks reading data that was serialized with the old numbers.
        /// </summary>
        [ProtoBuf.ProtoContract]
        public struct PatchStruct//patch list
        {
            /// <summary>
            /// Set only by the dictionary-based PatchList overload; SetComputerPatchesStruct leaves
            /// it empty.
            /// </summary>
            [ProtoBuf.ProtoMember(1)]
            public string computerId;
            [ProtoBuf.ProtoMember(2)]
            public string title;
            /// <summary>
            /// The MSRC severity, overwritten with "Critical" when the categories text contains
            /// "critical".
            /// </summary>
            [ProtoBuf.ProtoMember(3)]
            public string severity;
            /// <summary>
            /// Readable result text mapped from the history resultCode, for example "orcFailed"
            /// becomes "Failed". It stays empty when the computer has no history row.
            /// </summary>
            [ProtoBuf.ProtoMember(4)]
            public string installedResult;
            [ProtoBuf.ProtoMember(5)]
            public string rebootBehavior;
            /// <summary>
            /// Install date taken from update history, not the deployment time. It is empty when
            /// the computer has no matching history row, and the missing-patch filter in
            /// AddDomainToDataSet relies on that.
            /// </summary>
            [ProtoBuf.ProtoMember(6)]
            public string installedDate;
            [ProtoBuf.ProtoMember(7)]
            public string isMandatory;
            /// <summary>
            /// Display text from PublishedDate, such as "5 days ago" or a month name and year;
            /// empty when the date could not be parsed.
            /// </summary>
            [ProtoBuf.ProtoMember(8)]
            public string lastDeploymentChange;
            /// <summary>
            /// The parsed deployment date as a string, passed to the table as a hidden sort key for
            /// the Published column.
            /// </summary>
            [ProtoBuf.ProtoMember(9)]
            public string lastDeploymentChangeDateTimeString;
            /// <summary>
            /// Collapsed to a single label such as "Security Updates" or "Updates" when the raw
            /// list matches one of them.
            /// </summary>
            [ProtoBuf.ProtoMember(10)]
            public string categories;
            [ProtoBuf.ProtoMember(11)]
            public string updateId;
            [ProtoBuf.ProtoMember(12)]
            public string operation;
            /// <summary>
            /// One of "Missing", "Failed", "In Progress" or "Succeeded", worked out from the
            /// history result and operation.
            /// </summary>
            [ProtoBuf.ProtoMember(13)]
            public string status;
        }
        /// <summary>
        /// Percent widths for the seven columns of the table built by CreatePatchTable. They sum to
        /// 100 and need one entry for each header name.
        /// </summary>
        public static int[] patchTablePctWidth = new int[] { 29, 11, 10, 14, 12, 13, 11 };
        private static int[] pctWidth2 = new int[] { 26, 7, 7, 14, 7, 14, 15, 10 };

        /// <summary>
        /// Report type selectors passed in as reportType. They choose the titles, the summary intro
        /// text and the label of the no-domain bucket; any value not listed keeps the network
        /// report titles.
        /// </summary>
        public const int NetworkWindowsPatchReportInt = 0;
        public const int NISTWindowsPatchReportInt = 1;
        public const int CMMCWindowsPatchReportInt = 2;
        public const int HIPAAWindowsPatchReportInt = 3;
        public const int GDPRWindowsPatchReportInt = 4;
        public const int CyberRiskWindowsPatchReportInt = 5;
        public const int UKGDPRWindowsPatchReportInt = 6;

        /// <summary>
        /// Shares the S21 title path only through its own keys, S94 to S97, in the title switch and
        /// the summary intro.
        /// </summary>
        public const int GRCWindowsPatchReportInt = 7;

        /// <summary>
        /// Resource category for every IL8NHelper lookup in this class; each S key is looked up
        /// under it, with the English text as the fallback.
        /// </summary>
        static string category = "WindowsPatch";


        /// <summary>
        /// Renders into a MemoryStream and returns its contents. Because GenerateAssessmentDocument
        /// catches exceptions, the array is empty when a failure happens before the document is
        /// saved.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme, IReportStyle reportStyle, AssessmentData newData, int reportType = NetworkWindowsPatchReportInt)
        {
            MemoryStream outStream = new MemoryStream();

            GenerateAssessmentDocument(theme, reportStyle, outStream, newData, reportType);

            return outStream.ToArray();
        }


        /// <summary>
        /// Steps run in a fixed order: culture, page style, titles, cover, an early exit when there
        /// are no Windows computers, then the data set, table of contents, summary and per-computer
        /// details. Each section after the cover ends with a page break.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle, Stream outStream, AssessmentData newData, int reportType = NetworkWindowsPatchReportInt)
        {
            // Saved so the finally block can restore the caller's culture. Date parsing, number
            // text and name sorting during the run all use the culture set below.
            CultureInfo previousCulture = Thread.CurrentThread.CurrentCulture;

            reportStyle.SetRunDateAd(newData);
            newData.reportStyle.SetRunDateAd(newData);   //asseddata also contains rundates for page footers. (need both set to not run twice for each document)

            _reportStyle = reportStyle;


            try
            {
                
                // An empty culture name falls back to en-US, so the report never runs under
                // whatever culture the calling thread happened to have.
                if (string.IsNullOrEmpty(newData.culture))
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                }
                else
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(newData.culture);
                }

                _reportStyle.IsLandscape = true;//needs to be set before _reportStyle.HeaderPadding

                // Padding value applied to the landscape header, which is why IsLandscape is set
                // first.
                _reportStyle.HeaderPadding = 151;

                OfficeWordAPIUtil worddocUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartUtil = new ChartsAndGraphs(theme);



                Independentsoft.Office.Word.WordDocument doc = new WordDocument();

                // Shared margins applied to the section built below, together with the landscape
                // page size that matches IsLandscape above.
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;


				//set up page margins and landscape page setttings
				Section wordSection = new Section();
				wordSection.PageMargins = pageMargins;
				wordSection.PageSize = _reportStyle.GetLandscapePageSize();
				doc.Body.Section = wordSection;
				//end setup of page margins and landscape page settings

				doc.Body.Section = wordSection;

                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();



                // The network report strings are the defaults; the switch overrides them for each
                // other type. HIPAA, GDPR, Cyber Risk and UK GDPR reuse the S21 report name and
                // change only the title page and cover names.
                string reportName = IL8NHelper._getstring(category, "S21", "Windows Patch Assurance Report");
                string titlePageName = IL8NHelper._getstring(category, "S23", "Consolidated Assessment");
                string coverName = IL8NHelper._getstring(category, "S24", "Consolidated Assessment");
                switch (reportType)
                {
                    case NISTWindowsPatchReportInt:
                        reportName = IL8NHelper._getstring(category, "S76", "NIST CSF Windows Patch Assurance Report");
                        titlePageName = IL8NHelper._getstring(category, "S77", "NIST CSF Assessment");
                        coverName = IL8NHelper._getstring(category, "S91", "NIST CSF ASSESSMENT");
                        break;
                    case GRCWindowsPatchReportInt:
                        reportName = IL8NHelper._getstring(category, "S94", "Windows Patch Assurance Report");
                        titlePageName = IL8NHelper._getstring(category, "S95", "Technical Review");
                        coverName = IL8NHelper._getstring(category, "S96", "TECHNICAL REVIEW");
                        break;
                    case CMMCWindowsPatchReportInt:
                        reportName = IL8NHelper._getstring(category, "S79", "CMMC Windows Patch Assurance Report");
                        titlePageName = IL8NHelper._getstring(category, "S80", "CMMC Assessment");
                        coverName = IL8NHelper._getstring(category, "S90", "CMMC ASSESSMENT");
                        break;
                    case HIPAAWindowsPatchReportInt:
                        reportName = IL8NHelper._getstring(category, "S21", "Windows Patch Assurance Report");
                        titlePageName = IL8NHelper._getstring(category, "S83", "HIPAA Assessment");
                        coverName = IL8NHelper._getstring(category, "S89", "HIPAA ASSESSMENT");
                        break;
                    case GDPRWindowsPatchReportInt:
                        reportName = IL8NHelper._getstring(category, "S21", "Windows Patch Assurance Report");
                        titlePageName = IL8NHelper._getstring(category, "S85", "GDPR Assessment");
                        coverName = IL8NHelper._getstring(category, "S88", "GDPR ASSESSMENT");
                        break;
                    case CyberRiskWindowsPatchReportInt:
                        reportName = IL8NHelper._getstring(category, "S21", "Windows Patch Assurance Report");
                        titlePageName = IL8NHelper._getstring(category, "S86", "Cyber Risk Assessment");
                        coverName = IL8NHelper._getstring(category, "S87", "CYBER RISK ASSESSMENT");
                        break;
                    case UKGDPRWindowsPatchReportInt:
                        reportName = IL8NHelper._getstring(category, "S21", "Windows Patch Assurance Report");
                        titlePageName = IL8NHelper._getstring(category, "S92", "UK GDPR Assessment");
                        coverName = IL8NHelper._getstring(category, "S93", "UK GDPR ASSESSMENT");
                        break;
                    default:
                        break;

                }
                // Headers, footers and the cover are built from the names chosen above, so the
                // switch must run first.
                reportStyle.SetHeadersAndFootersReportModernization(doc, reportName, coverName, reportStyle, theme);
                // Title page name first, report name second, assigned before AddCoverTable builds
                // the cover.
                _reportStyle.ReportName = new List<string>() { titlePageName, reportName };
                _reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc); 

                // With zero Windows computers, the document holds only the cover and a notice. It
                // is saved and the method returns, and the finally block still restores the
                // culture.
                if (AddNoWindowsComputerTextAndReturnAdded(ref doc, newData))
                {
                    doc.Save(outStream);

                    return;
                }

                // Built once and used by all three sections. Their numbering and bookmark ids
                // depend on each section walking this list in the same order.
                List<DomainCpus> reportDataSet = CalculateDataSet(newData, reportType);

                // The table of contents is written before the sections it links to; the links
                // resolve through bookmark ids, not page order.
                TableOfContent(reportDataSet, doc, newData, reportType);
                OfficeWordAPIUtil.AddPageBreak(doc);


                Summary(reportDataSet, doc, newData, reportType);
                OfficeWordAPIUtil.AddPageBreak(doc);


                DispalyPatchTable(reportDataSet, doc, newData, reportType);

                // Removes trailing page breaks or empty lines left by the last section before
                // saving.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                doc.Save(outStream);
            }
            catch (Exception e)
            {
                // The exception is written to the console and not rethrown, so the caller sees no
                // error and outStream gets nothing if the failure happened before Save.
                Console.WriteLine(e);
            }
            finally
            {
                // Runs on every exit path, including the early return for reports with no Windows
                // computers.
                Thread.CurrentThread.CurrentCulture = previousCulture;
            }
        }

        /// <summary>
        /// Adds the notice and returns true when data reports zero Windows computers; the caller
        /// then saves and stops. Otherwise it adds nothing and returns false.
        /// </summary>
        public static bool AddNoWindowsComputerTextAndReturnAdded(ref WordDocument doc, AssessmentData data)
        {
            int windowsCount = data.GetWindowsComputersCount();
            if (windowsCount == 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S96000", "No Windows computers scanned to determine patch status."), HorizontalAlignmentType.Left, isBold: false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds one DomainCpus for each entry in data.domains, in that order, then one for
        /// computers with no domain (id -1), named to suit the report type. AddDomainToDataSet
        /// drops any domain without computers, so the list can be shorter than the domain count and
        /// can be empty.
        /// </summary>
        public static List<DomainCpus> CalculateDataSet(AssessmentData data, int reportType)
        {
            //CREATE DATA SET
            List<Msba> msbasFromWinUpdate = data.GetMbsaPatchSummaryFromWindowsUpdates();
            List<DomainCpus> reportDataSet = new List<DomainCpus>();


            // The MBSA summaries built from Windows Update data are computed once above and passed
            // to each domain as the fallback for computers that have no direct MBSA output.
            foreach (SqlDomain sqlDomain in data.domains)
            {
                AddDomainToDataSet(data, reportDataSet, sqlDomain.Name, sqlDomain.id, msbasFromWinUpdate);
            }

            // Added last, so the no-domain bucket comes after all named domains in every section.
            AddDomainToDataSet(data, reportDataSet, GetOtherOrNoDomainName(reportType), -1, msbasFromWinUpdate);

            return reportDataSet;
        }

        /// <summary>
        /// The network report labels the bucket with NetworkLargeFullDetail2's other string; every
        /// other type uses the localized "No Domain". GetDomainColonDomainNameOrOther checks
        /// against the same label.
        /// </summary>
        public static string GetOtherOrNoDomainName(int reportType)
        {

            if (reportType == NetworkWindowsPatchReportInt)
            {
                return NetworkLargeFullDetail2.GetOtherString();
            }
            else
            {
                return IL8NHelper._getstring(category, "S75", "No Domain");
            }
        }

        /// <summary>
        /// Fills one DomainCpus from the computers of domainId and appends it to dataSet only when
        /// there is at least one computer.
        /// </summary>
        private static void AddDomainToDataSet(AssessmentData data, List<DomainCpus> dataSet, string domainName, int domainId, List<Msba> msbasFromWinUpdate)
        {
            DomainCpus domain = new DomainCpus();

            List<CpuData> computerData = new List<CpuData>();

            domain.domainName = domainName;
            domain.domainCritical = 0;
            domain.domainImportant = 0;
            domain.domainOther = 0;
            domain.MSBASecurityUpdates = 0;
            domain.MSBAServicePacks = 0;

            // domainId -1 selects the computers without a domain.
            List<Computer> computers = GetDomainCPU(data, domainId);
            if (computers.Count > 0)
            {
                // Sorted by name using the culture set for this run, so computers appear
                // alphabetically in the contents, the summary and the details.
                computers = SortComputerList(computers);
                foreach (Computer computer in computers)
                {
                    CpuData cpu = new CpuData();

                    cpu.CpuName = computer.Name;

                    string ip = data.GetV4IpFromComputer(computer.Name);
                    cpu.ip = ip;

                    // The list leaves out "<was checked>" marker rows and updates whose history
                    // result is Succeeded.
                    List<PatchStruct> patches = PatchList(data, computer.Id.ToString());
                    // A patch counts as missing when there is no history install date for this
                    // computer.
                    List<PatchStruct> missingPatches = patches.Where(x => x.installedDate == "").ToList();
                    cpu.critical = SumOfCritical(missingPatches);
                    cpu.important = SumOfImportant(missingPatches);
                    // Example: 10 patches in the list, 4 missing critical and 2 missing important,
                    // gives other = 10 - (4 + 2) = 4. Entries that have a history install date
                    // fall into other whatever their severity.
                    cpu.other = patches.Count - (cpu.critical + cpu.important);
                    // Null when there is nothing to list, which DispalyPatchTable checks.
                    cpu.patchTable = CreatePatchTable(patches);

                    Msba mbsa = GetMbsa(computer, data, msbasFromWinUpdate);
                    // CpuData is a struct, so the returned copy replaces cpu; it carries the MBSA
                    // table and counts.
                    cpu = CalculateMSBA(mbsa, cpu);

                    // Domain totals are summed after CalculateMSBA, so the MSBA counts are
                    // included.
                    domain.domainCritical += cpu.critical;
                    domain.domainImportant += cpu.important;
                    domain.domainOther += cpu.other;
                    domain.MSBASecurityUpdates += cpu.securityUpdates;
                    domain.MSBAServicePacks += cpu.servicePacks;

                    // Worked out after every count is known. A computer with all counts at zero
                    // but with update history or installed data still shows zeros instead of "-".
                    cpu.wasScanned = (cpu.critical > 0 || cpu.important > 0 || cpu.other > 0 || cpu.securityUpdates > 0 || cpu.servicePacks > 0 || data.ComputerHasWindowsUpdatesHistoryOrInstalledData(computer.Id));

                    computerData.Add(cpu);
                }

            }

            domain.cpuList = computerData;
            // Domains with no computers are left out, so no empty domain section or contents entry
            // comes from this method.
            if (computerData.Any())
                dataSet.Add(domain);
        }

        /// <summary>
        /// Looks up MBSA output by the computer's IPv4 address first. When that is null or has no
        /// Ip, it takes the first summary built from Windows Update data with a matching computer
        /// id, and otherwise a new empty Msba, so the result is never null.
        /// </summary>
        public static Msba GetMbsa(Computer computer, AssessmentData data, List<Msba> msbasCalculatedFromWindowsUpdate)
        {

            string ipv4 = data.GetV4IpFromComputer(computer.Name);
            Msba mbsa = data.GetMbsaUpdatesOutput(ipv4);
            if (mbsa == null || String.IsNullOrEmpty(mbsa.Ip))
            {
                mbsa = msbasCalculatedFromWindowsUpdate.Where(m =>
                    m.ComputerId == computer.Id.ToString()).FirstOrDefault() ?? new global::NetworkAssessment.Msba();
            }

            return mbsa;
        }


        /// <summary>
        /// Returns a copy of computerData with mbsaTable, securityUpdates and servicePacks filled
        /// in from mbsa.
        /// </summary>
        public static CpuData CalculateMSBA(Msba mbsa, CpuData computerData)
        {
            // Takes the first branch when mbsa is null, when IssueList is empty, or when it holds
            // exactly one issue named "Security Updates". Those cases give no table and zero
            // counts. Because of short-circuiting, ElementAt(0) is read only when Count is 1.
            if (!( !( mbsa == null) && (mbsa.IssueList.Count != 1 || 
                                        mbsa.IssueList.ElementAt(0).Issue != "Security Updates") ) || 
                mbsa.IssueList.Count == 0)
            {
                computerData.mbsaTable = null;
                computerData.securityUpdates = 0;
                computerData.servicePacks = 0;
            }
            else
            {
                int securityUpdates = 0;
                int servicePacks = 0;
                Table mbsaTable = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Four widths summing to 100, one for each header below.
                int[] pctWidth = new int[] { 20, 30, 30, 20 };

                //Add the header row
                string[] headerNames = new string[] { IL8NHelper._getstring(category, "S46", "Issue"),
                    IL8NHelper._getstring(category, "S55", "Security Updates"),
                    IL8NHelper._getstring(category, "S56", "Service Packs or Update Rollups") ,
                    IL8NHelper._getstring(category, "S48", "Score")
                };
                Paragraph[] paragraphs = new Paragraph[]
                {
                    OfficeWordAPIUtil.CreateParagraph(headerNames[0], HorizontalAlignmentType.Left, isBold:true),
                    OfficeWordAPIUtil.CreateParagraph(headerNames[1], HorizontalAlignmentType.Left, isBold:true),
                    OfficeWordAPIUtil.CreateParagraph(headerNames[2], HorizontalAlignmentType.Left, isBold:true),
                    OfficeWordAPIUtil.CreateParagraph(headerNames[3], HorizontalAlignmentType.Left, isBold:true),
                };

                // The header row is created against mbsaTable, which gives Content its first entry
                // before any data row.
                Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(paragraphs, pctWidth, "center", mbsaTable, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
                foreach (MbsaIssue mbsaIssue in mbsa.IssueList)
                {
                    // Issues scored "Passed" produce no row and add nothing to the counts.
                    if (mbsaIssue.Score == "Passed")
                    {
                        continue;
                    }
                    Paragraph resultParagraph = new Paragraph();//missing results column
                    Run run1 = new Run();
                    Paragraph resultParagraph2 = new Paragraph();//missing results column 2
                    Run run2 = new Run();
                    // Result is split on periods, and results[1] is read below, so every
                    // non-passed Result needs at least one period. Example: "5 security updates
                    // are missing. 2 service packs or update rollups are missing." gives
                    // results[0] "5 security updates are missing" and results[1] " 2 service packs
                    // or update rollups are missing".
                    List<string> results = mbsaIssue.Result.Split('.').ToList();
                    if (results[0].Contains("security updates are missing") || results[0].Contains("security update is missing"))
                    {
                        // Takes the first run of digits: "5" in the example, so securityUpdates
                        // grows by 5. When there is no digit, val is empty and nothing is added,
                        // but the sentence is still shown in red.
                        string val = Regex.Match(results[0], @"\d+").Value;
                        run1 = OfficeWordAPIUtil.CreateRunColor(results[0] + ".", true, false, false, "red");
                        if (val != "")
                            securityUpdates += Int32.Parse(val);
                    }
                    
                    // In the example, results[1] yields "2", which is added to servicePacks; the
                    // sentence is shown bold in black.
                    if (results[1].Contains("service packs or update rollups are missing"))
                    {
                        string val = Regex.Match(results[1], @"\d+").Value;
                        run2 = OfficeWordAPIUtil.CreateRunColor(results[1] + ".", true, false, false, "black");
                        if (val != "")
                            servicePacks += Int32.Parse(val);
                        ;
                    }
                    // run1 and run2 stay as empty runs when their text does not match, which
                    // leaves that cell blank.
                    resultParagraph.Add(run1);
                    resultParagraph2.Add(run2);
                    Row dataRow = new Row();
                    // The row is added to mbsaTable by the helper, which receives the table as an
                    // argument.
                    dataRow = ReportModernUtil.CreateRowReportModernization(new Paragraph[]{
                        OfficeWordAPIUtil.CreateParagraph(mbsaIssue.Issue, HorizontalAlignmentType.Left),
                        resultParagraph,
                        resultParagraph2,
                        OfficeWordAPIUtil.CreateParagraph(mbsaIssue.Score, HorizontalAlignmentType.Left)
                    }, pctWidth, mbsaTable, "", 1);
                    // Copied on every pass, so after the loop the fields hold the totals over all
                    // non-passed issues. If every issue passed, they keep the values computerData
                    // came in with.
                    computerData.securityUpdates = securityUpdates;
                    computerData.servicePacks = servicePacks;
                }
                // A table holding only its header counts as no MBSA data, and DispalyPatchTable
                // then falls back to the no-missing-patches message.
                if (mbsaTable.Content.Count == 1)
                    mbsaTable = null;

                computerData.mbsaTable = mbsaTable;
            }

            return computerData;
        }

        /// <summary>
        /// Writes the contents: entry 1 is Summary, with a 1.n sub-entry per domain; entries 2, 3
        /// and so on are the domain sections, with n.m sub-entries per computer. The bookmark ids
        /// built here ("summary" plus domain, "domain" plus domain, domain plus computer name, each
        /// through SurveyResults.GetBookmarkId) must match those that Summary and DispalyPatchTable
        /// add.
        /// </summary>
        public static void TableOfContent(List<DomainCpus> reportDataSet, WordDocument doc, AssessmentData newData, int reportType)
        {
            // The modernized layout groups each parent entry with its children in one helper call;
            // the other layout writes one hyperlink line per entry.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                int summaryNumber = 1;
                int subMenuNum = 1;

                OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                List<KeyValuePair<string, string>> tableOfContentsHyperlinksAndText = new List<KeyValuePair<string, string>>();



                //add hyper links for domains
                foreach (DomainCpus reportDomain in reportDataSet)
                {
                    // Workgroup names get the "Workgroup: " prefix; other names go through
                    // GetDomainColonDomainNameOrOther, which may add "Domain: ".
                    if (!newData.IsThisStringAWorkGroup(reportDomain.domainName))
                    {
                        tableOfContentsHyperlinksAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId("summary" + reportDomain.domainName), summaryNumber.ToString() + "." + subMenuNum.ToString() + " " + GetDomainColonDomainNameOrOther(reportDomain.domainName, reportType)));
                    }
                    else
                    {
                        tableOfContentsHyperlinksAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId("summary" + reportDomain.domainName), summaryNumber.ToString() + "." + subMenuNum.ToString() + " " + IL8NHelper._getstring(category, "S58", "Workgroup: ") + reportDomain.domainName));
                    }
                    subMenuNum++;
                }

                // The domain entries collected above are handed over together with the Summary
                // heading in a single call.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("summary", IL8NHelper._getstring(category, "S27", "Summary "), summaryNumber, doc, tableOfContentsHyperlinksAndText);

                subMenuNum = 1;

                // The first domain section becomes number 2, matching the count that
                // DispalyPatchTable starts from.
                summaryNumber++;
                //add hyper links for computers
                foreach (DomainCpus reportDomain in reportDataSet)
                {
                    // One list is reused for every domain and cleared first, so each call receives
                    // only that domain's computers.
                    tableOfContentsHyperlinksAndText.Clear();
                    if (reportDomain.cpuList.Count > 0)
                    {
                        foreach (CpuData computer in reportDomain.cpuList)
                        {
                            // Computer entries are numbered n.1, n.2 and so on in cpuList order,
                            // matching the headings in DispalyPatchTable.
                            tableOfContentsHyperlinksAndText.Add(new KeyValuePair<string, string>(SurveyResults.GetBookmarkId(reportDomain.domainName + computer.CpuName), summaryNumber.ToString() + "." + subMenuNum.ToString() + " " + computer.CpuName));
                            subMenuNum++;
                        }
                    }

                    if (!newData.IsThisStringAWorkGroup(reportDomain.domainName))
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId("domain" + reportDomain.domainName), GetDomainColonDomainNameOrOther(reportDomain.domainName, reportType), summaryNumber, doc, tableOfContentsHyperlinksAndText);
                    }
                    else
                    {
                        ReportModernUtil.AddHyperlinkToBookmarkReportModernization(SurveyResults.GetBookmarkId("domain" + reportDomain.domainName), IL8NHelper._getstring(category, "S58", "Workgroup: ") + reportDomain.domainName, summaryNumber, doc, tableOfContentsHyperlinksAndText);
                    }
                    // Sub-entry numbering restarts at 1 for the next domain.
                    subMenuNum = 1;
                    summaryNumber++;
                }

            }
            else
            {
                TableOfContentNonModernized(reportDataSet, doc, newData, reportType);
            }

        }

        /// <summary>
        /// Same numbering and bookmark ids as the modernized path, but every entry is its own
        /// hyperlink line with an "n - " or "n.m - " prefix, and sub-entries get level 1.
        /// </summary>
        public static void TableOfContentNonModernized(List<DomainCpus> reportDataSet, WordDocument doc, AssessmentData newData, int reportType)
        {
            int summaryNumber = 1;
            int subMenuNum = 1;

            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Here the Summary line is written before its domain lines, not passed along with
            // them.
            OfficeWordAPIUtil.AddHyperlinkToBookmark("summary", IL8NHelper._getstring(category, "S27", "Summary "), summaryNumber.ToString() + " - ", doc);

            //add hyper links for domains
            foreach (DomainCpus reportDomain in reportDataSet)
            {
                if (!newData.IsThisStringAWorkGroup(reportDomain.domainName))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("summary" + reportDomain.domainName), GetDomainColonDomainNameOrOther(reportDomain.domainName, reportType), summaryNumber.ToString() + "." + subMenuNum.ToString() + " - ", doc, 1);
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("summary" + reportDomain.domainName), IL8NHelper._getstring(category, "S58", "Workgroup: ") + reportDomain.domainName, summaryNumber.ToString() + "." + subMenuNum.ToString() + " - ", doc, 1);
                }
                subMenuNum++;
            }

            subMenuNum = 1;

            summaryNumber++;
            //add hyper links for computers
            foreach (DomainCpus reportDomain in reportDataSet)
            {
                if (!newData.IsThisStringAWorkGroup(reportDomain.domainName))
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("domain" + reportDomain.domainName), GetDomainColonDomainNameOrOther(reportDomain.domainName, reportType), summaryNumber.ToString() + " - ", doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId("domain" + reportDomain.domainName), IL8NHelper._getstring(category, "S58", "Workgroup: ") + reportDomain.domainName, summaryNumber.ToString() + " - ", doc);
                }

                // The computer lines follow their domain's line directly.
                if (reportDomain.cpuList.Count > 0)
                {
                    foreach (CpuData computer in reportDomain.cpuList)
                    {
                        OfficeWordAPIUtil.AddHyperlinkToBookmark(SurveyResults.GetBookmarkId(reportDomain.domainName + computer.CpuName), computer.CpuName, summaryNumber.ToString() + "." + subMenuNum.ToString() + " - ", doc, 1);
                        subMenuNum++;
                    }
                }

                subMenuNum = 1;
                summaryNumber++;
            }
        }

        /// <summary>
        /// Writes section 1: a heading with the "summary" bookmark, an intro paragraph for some
        /// report types, then for each domain a numbered heading, a five-bar chart and a table with
        /// one row per computer.
        /// </summary>
        public static void Summary(List<DomainCpus> reportDataSet, WordDocument doc, AssessmentData newData, int reportType)
        {

            OfficeWordAPIUtil.AddParagraphStyle(doc, "1 - " + IL8NHelper._getstring(category, "S27", "Summary"), "Heading 1");
            OfficeWordAPIUtil.AddBookmark("summary", doc);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);


            // Only the network, NIST, GRC and CMMC reports get an intro paragraph; HIPAA, GDPR,
            // Cyber Risk and UK GDPR go straight to the domain headings.
            if (reportType == NetworkWindowsPatchReportInt)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S53", "The Windows Patch Assurance Report helps verify the effectiveness of the client's patch management program."
                    + " The report uses scan data to detail which patches are missing on the network. The Summary section provides a high-level overview of missing security updates and service packs across the entire network (\"-\" means that we were unable to determine patch status)."
                    + " After the Summary, you can find more detailed missing patch information for each individual workstation. Use this information to apply critical patches to reduce the overall security risk to the network."),
                    HorizontalAlignmentType.Left, false);
            }
            else if (reportType == NISTWindowsPatchReportInt)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S78", "The NIST Windows Patch Assurance Report helps verify the effectiveness of the client's patch management program. The report uses scan data to detail which patches are missing on the network. The Summary section provides a high-level overview of missing security updates and service packs across the entire network (\"-\" means that we were unable to determine patch status). After the Summary, you can find more detailed missing patch information for each individual workstation. Use this information to apply critical patches to reduce the overall security risk to the network."),
                    HorizontalAlignmentType.Left, false);
            }
            else if (reportType == GRCWindowsPatchReportInt)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S97", "The Windows Patch Assurance Report helps verify the effectiveness of the client's patch management program. The report uses scan data to detail which patches are missing on the network. The Summary section provides a high-level overview of missing security updates and service packs across the entire network (\"-\" means that we were unable to determine patch status). After the Summary, you can find more detailed missing patch information for each individual workstation. Use this information to apply critical patches to reduce the overall security risk to the network."),
                    HorizontalAlignmentType.Left, false);
            }
            else if (reportType == CMMCWindowsPatchReportInt)
            {
                OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S81", "The CMMC Windows Patch Assurance Report helps verify the effectiveness of the client's patch management program. The report uses scan data to detail which patches are missing on the network. The Summary section provides a high-level overview of missing security updates and service packs across the entire network (\"-\" means that we were unable to determine patch status). After the Summary, you can find more detailed missing patch information for each individual workstation. Use this information to apply critical patches to reduce the overall security risk to the network."),
                    HorizontalAlignmentType.Left, false);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            int count = 1;
            foreach (DomainCpus reportDomain in reportDataSet)
            {
                // A page break goes before every domain except the first.
                if (count > 1)
                {
                    OfficeWordAPIUtil.AddPageBreak(doc);
                }
                if (!newData.IsThisStringAWorkGroup(reportDomain.domainName))
                {
                    // The "1.n" numbering follows the same list order as the contents sub-entries.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "1." + count.ToString() + " - " + GetDomainColonDomainNameOrOther(reportDomain.domainName, reportType), "Heading 2");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "1." + count.ToString() + " - " + IL8NHelper._getstring(category, "S58", "Workgroup: ") + reportDomain.domainName, "Heading 2");
                }
                // Target of the domain's Summary sub-entry in the contents.
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("summary" + reportDomain.domainName), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                count++;
                int barWidth = 170;
                string xAxis = IL8NHelper._getstring(category, "S28", "# Computers");

                // Five bars built from the domain totals. Keys are localized labels, and
                // Dictionary.Add throws if two labels translate to the same text.
                Dictionary<string, int> dict = new Dictionary<string, int>();
                dict.Add(IL8NHelper._getstring(category, "S29", "Missing Critical Patches"), reportDomain.domainCritical);
                dict.Add(IL8NHelper._getstring(category, "S30", "Missing Important Patches"), reportDomain.domainImportant);
                dict.Add(IL8NHelper._getstring(category, "S31", "Missing Other Patches"), reportDomain.domainOther);
                dict.Add(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), reportDomain.MSBASecurityUpdates);
                dict.Add(IL8NHelper._getstring(category, "S52", "Missing Service Packs"), reportDomain.MSBAServicePacks);

                ExtraChartSettingsReportModernization extraChartSettings = new ExtraChartSettingsReportModernization(true, true, true, -1);

                // Chart quality picks the helper. Legacy embeds the bitmap at its own size;
                // Standard2D and Transparent3D use the larger chart scaled to 750 by 200 and
                // differ only in the boolean flag. Any other quality adds no chart. Each bitmap is
                // disposed once its paragraph is built.
                if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
                {
                    Bitmap chart = ChartsAndGraphs.BarChartNoSort(dict, "", xAxis, barWidth, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImage(chart, HorizontalAlignmentType.Center));
                    chart.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
                {
                    Bitmap chart = ChartsAndGraphs.BarChartBiggerNoSort(dict, "", xAxis, barWidth, false,new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 750, 200, HorizontalAlignmentType.Center));
                    chart.Dispose();
                }
                else if (_reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
                {
                    Bitmap chart = ChartsAndGraphs.BarChartBiggerNoSort(dict, "", xAxis, barWidth, true, new ChartSettings(_reportStyle.GetAlphaValue()), extraChartSettings);
                    doc.Body.Add(ChartsAndGraphs.GetParagraphFromImageScale(chart, 750, 200, HorizontalAlignmentType.Center));
                    chart.Dispose();
                }
                // A domain with exactly 35 computers gets one empty paragraph here, and any other
                // count gets two.
                if (reportDomain.cpuList.Count == 35)
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc);
                }
                else
                {
                    OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                }

                if (reportDomain.cpuList.Count > 0)
                {

                    Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);


                    // Seven widths summing to 100, one for each header below.
                    int[] pctWidth2Test = new int[] { 15, 15, 14, 14, 14, 14, 14 };
                    Paragraph[] paragraphs = new Paragraph[]
                    {
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S32", "Computer"), HorizontalAlignmentType.Left, isBold:true),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S33", "IP Address"), HorizontalAlignmentType.Left, isBold:true),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S34", "Missing Critical"), HorizontalAlignmentType.Center, isBold:true),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S35", "Missing Important"), HorizontalAlignmentType.Center, isBold:true),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S36", "Missing Other"), HorizontalAlignmentType.Center, isBold:true),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S51", "Missing Security Updates"), HorizontalAlignmentType.Center, isBold:true),
                        OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S52", "Missing Service Packs"), HorizontalAlignmentType.Center, isBold:true),
                    };

                    Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(paragraphs, pctWidth2Test, "center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);

                    foreach (CpuData currentcomputer in reportDomain.cpuList)
                    {
                        Row dataRow = new Row();
                        // These flags turn on bold and color: red for critical and security
                        // updates, black for important and service packs. The IP cell also turns
                        // red when critical patches are missing.
                        bool criticalp = false;
                        if (currentcomputer.critical > 0)
                            criticalp = true;
                        bool importantp = false;
                        if (currentcomputer.important > 0)
                            importantp = true;
                        bool securityupdatesp = false;
                        if (currentcomputer.securityUpdates > 0)
                            securityupdatesp = true;
                        bool servicepacksp = false;
                        if (currentcomputer.servicePacks > 0)
                            servicepacksp = true;

                        // The computer name links to the bookmark that DispalyPatchTable adds for
                        // the same domain and computer. Counts show "-" when wasScanned is false.
                        dataRow = ReportModernUtil.CreateRowReportModernization(new Paragraph[]{
                            OfficeWordAPIUtil.GetHyperlinkToBookmarkParagraph(SurveyResults.GetBookmarkId(reportDomain.domainName + currentcomputer.CpuName),
                                                            currentcomputer.CpuName, "", doc, category),
                            OfficeWordAPIUtil.CreateParagraph(currentcomputer.ip, HorizontalAlignmentType.Left, criticalp, false, false, criticalp ? "red" : ""),


                            OfficeWordAPIUtil.CreateParagraph((currentcomputer.wasScanned ? currentcomputer.critical.ToString() : "-"), HorizontalAlignmentType.Center, criticalp,false,false, criticalp ? "red" : ""),
                            OfficeWordAPIUtil.CreateParagraph((currentcomputer.wasScanned ? currentcomputer.important.ToString() : "-"), HorizontalAlignmentType.Center, importantp, false, false, importantp ? "black" : ""),
                            OfficeWordAPIUtil.CreateParagraph((currentcomputer.wasScanned ? currentcomputer.other.ToString() : "-"), HorizontalAlignmentType.Center),
                            OfficeWordAPIUtil.CreateParagraph((currentcomputer.wasScanned ? currentcomputer.securityUpdates.ToString() : "-"), HorizontalAlignmentType.Center, securityupdatesp, false, false, securityupdatesp ? "red" : ""),
                            OfficeWordAPIUtil.CreateParagraph((currentcomputer.wasScanned ? currentcomputer.servicePacks.ToString() : "-"), HorizontalAlignmentType.Center, servicepacksp, false, false, servicepacksp ? "black" : ""),

                        }, pctWidth2Test, table, "", 1);
                    }

                    // The table gets the same font size that DispalyPatchTable uses for the detail
                    // tables.
                    OfficeWordAPIUtil.SetTableFontSize(table, 18);
                    doc.Body.Add(table);
                }
            }
        }

        /// <summary>
        /// Writes sections 2 onward: one per domain, with a heading and bookmark for each computer,
        /// then its summary line and a single table, or a message when there is nothing to show.
        /// </summary>
        public static void DispalyPatchTable(List<DomainCpus> reportDataSet, WordDocument doc, AssessmentData newData, int reportType)
        {
            // counter counts the domains written, so a page break follows every domain except the
            // last.
            int counter = 0;
            int count = 2;
            foreach (DomainCpus reportDomain in reportDataSet)
            {
                if (!newData.IsThisStringAWorkGroup(reportDomain.domainName))
                {
                    // The heading number comes from count, which starts at 2 to match the contents
                    // entries.
                    OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + GetDomainColonDomainNameOrOther(reportDomain.domainName, reportType), "Heading 1");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + " - " + IL8NHelper._getstring(category, "S58", "Workgroup: ") + reportDomain.domainName, "Heading 1");
                }
                // Target of the domain's contents entry.
                OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId("domain" + reportDomain.domainName), doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                if (reportDomain.cpuList.Count > 0)
                {
                    int computercount = 1;
                    foreach (CpuData currentcomputer in reportDomain.cpuList)
                    {
                        // Heading n.m and bookmark for the computer. The contents and the summary
                        // table both link to this id.
                        OfficeWordAPIUtil.AddParagraphStyle(doc, count.ToString() + "." + computercount.ToString() + " - " + currentcomputer.CpuName, "Heading 2");
                        OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(reportDomain.domainName + currentcomputer.CpuName), doc);
                        computercount++;
                        // The modernized layout adds an extra empty line before the IP address.
                        if (OfficeWordAPIUtil.ReportModernizationEnabled)
                        {
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        }
                        OfficeWordAPIUtil.AddParagraph(doc, currentcomputer.ip, HorizontalAlignmentType.Left, isBold: false);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                        Paragraph resultParagraph = new Paragraph();
                        Paragraph resultParagraph2 = new Paragraph();
                        Table patchResultTable = new Table();
                        // With neither table there is nothing to list: the message is written and
                        // the loop moves on to the next computer.
                        if (currentcomputer.patchTable == null && currentcomputer.mbsaTable == null)
                        {
                            resultParagraph = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S20", "No missing patches detected."), HorizontalAlignmentType.Left, false, true, false);
                            doc.Body.Add(resultParagraph);
                            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

                            continue;
                        }
                        // The patch table wins over the MBSA table. The MBSA table is shown only
                        // when there is no patch table, so each computer shows at most one table.
                        if (currentcomputer.patchTable != null)
                        {
                            resultParagraph2 = SummaryParagraph(currentcomputer);
                            patchResultTable = currentcomputer.patchTable;
                        }
                        else if (currentcomputer.mbsaTable != null)
                        {
                            resultParagraph2 = SummaryParagraphMsba(currentcomputer);
                            patchResultTable = currentcomputer.mbsaTable;
                        }

                        // The same font size as the summary table, set just before the table is
                        // added.
                        OfficeWordAPIUtil.SetTableFontSize(patchResultTable, 18);
                        doc.Body.Add(resultParagraph2);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
                        doc.Body.Add(patchResultTable);
                        OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
                    }
                }
                else
                    OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S44", "Nothing detected."), HorizontalAlignmentType.Left, false, true, false);
                counter++;
                // With 3 domains, counter reaches 1 and 2 while it is below the count and a break
                // is added; after the third there is none.
                if (reportDataSet.Count > counter)
                    OfficeWordAPIUtil.AddPageBreak(doc);

                count++;
            }
        }
        /// <summary>
        /// A null id makes PatchList read the rows of every computer and look up history by each
        /// row's own computerId.
        /// </summary>
        public static List<PatchStruct> PatchListForAllComputers(AssessmentData data, Dictionary<string, Dictionary<string, WindowsUpdateHistory>> windowsUpdateHistory)
        {
            return PatchList(data,null, windowsUpdateHistory);
        }

        /// <summary>
        /// Reads one computer's update rows ordered by title and joins each with its history row
        /// for this computer. It translates status codes to readable text and leaves out "&lt;was
        /// checked&gt;" marker rows and updates whose result is Succeeded. It runs one history
        /// query for each update row.
        /// </summary>
        public static List<PatchStruct> PatchList(AssessmentData data, string id)
        {
            List<PatchStruct> tableRows = new List<PatchStruct>();

            long computerIdNumber;
            // TryParse leaves 0 when id is not numeric, so the query then matches computerId 0.
            // Only the parsed number enters the SQL text.
            long.TryParse(id, out computerIdNumber);
            string prep = "select * from windowsUpdates where computerId = " + computerIdNumber.ToString() + " order by title";
            DataTable table = new DataTable();
            string error = data.db.GetDataTable(prep, ref table);

            foreach (DataRow row in table.Rows)
            {
                string severity = SQLiteDatabase.GetStringFromDataRow(row, "msrcSeverity");
                string isMandatory = SQLiteDatabase.GetStringFromDataRow(row, "isMandatory");
                string categories = SQLiteDatabase.GetStringFromDataRow(row, "categories");
                string title = SQLiteDatabase.GetStringFromDataRow(row, "title");
                string installedDate = SQLiteDatabase.GetStringFromDataRow(row, "lastDeploymentChangeTime");
                string updateId = SQLiteDatabase.GetStringFromDataRow(row, "updateId");
                string rebootBehavior = SQLiteDatabase.GetStringFromDataRow(row, "rebootBehavior");

                string operation = "";
                string installedResult = "";
                string installedDateHistory = "";
                // Doubling single quotes keeps updateId inside the SQL string literal. History for
                // all computers is fetched and then filtered by id below.
                prep = "select computerId, operation, resultCode, installDate from windowsUpdatesHistory where updateId= '" + (updateId ?? "").Replace("'", "''") + "'";
                DataTable table2 = new DataTable();
                data.db.GetDataTable(prep, ref table2);
                if (table2.Rows.Count > 0)
                {
                    foreach (DataRow row2 in table2.Rows)
                    {
                        string computerId2 = SQLiteDatabase.GetStringFromDataRow(row2, "computerId");
                        // Compared as text against id. When several history rows match, the last
                        // one read wins.
                        if (computerId2 == id)
                        {
                            operation = SQLiteDatabase.GetStringFromDataRow(row2, "operation");
                            installedResult = SQLiteDatabase.GetStringFromDataRow(row2, "resultCode");
                            installedDateHistory = SQLiteDatabase.GetStringFromDataRow(row2, "installDate");
                        }
                    }
                }

                // Marker rows are skipped only after the history lookup has already run.
                if (title == "<was checked>")
                {
                    continue;
                }

                // The code translations below are exact string matches; any value not listed stays
                // as stored.
                if (operation == "uoInstallation")
                {
                    operation = "Installation";
                }
                else if (operation == "uoUninstallation")
                {
                    operation = "Uninstallation";
                }
                if (installedResult == "orcInProgress")
                {
                    installedResult = "In Progress";
                }
                else if (installedResult == "orcNotStarted")
                {
                    installedResult = "Not Started";
                }
                else if (installedResult == "orcSucceeded")
                {
                    installedResult = "Succeeded";
                }
                else if (installedResult == "orcSucceededWithErrors")
                {
                    installedResult = "Succeeded With Errors";
                }
                else if (installedResult == "orcFailed")
                {
                    installedResult = "Failed";
                }
                else if (installedResult == "orcAborted")
                {
                    installedResult = "Aborted";
                }
                if (rebootBehavior == "irbCanRequestReboot")
                {
                    rebootBehavior = "Can Request Reboot";
                }
                else if (rebootBehavior == "irbNeverReboots")
                {
                    rebootBehavior = "Never Reboots";
                }
                else if (rebootBehavior == "irbAlwaysRequiresReboot  ")
                {
                    rebootBehavior = "Always Requires Reboot";
                }
                // A category containing "critical", in any case, forces severity to "Critical",
                // which SumOfCritical, the severity sort and the row coloring all check.
                if (categories.ToLower().Contains("critical"))
                {
                    severity = "Critical";
                }
                // Defaults to "Missing"; only a failed, in-progress, or successful installation
                // result changes it.
                string status = "Missing";
                if (installedResult == "Failed")
                    status = "Failed";
                else if (installedResult == "In Progress")
                    status = "In Progress";
                else if (operation == "Installation" && installedResult == "Succeeded")
                    status = "Succeeded";

                // Order matters: a list containing "Security Updates" also contains "Updates", so
                // it is tested first. Example: "Security Updates, Windows Server" becomes
                // "Security Updates". A list matching none of the four stays unchanged.
                if (categories.Contains("Security Updates"))
                    categories = "Security Updates";
                else if (categories.Contains("Feature Packs"))
                    categories = "Feature Packs";
                else if (categories.Contains("Updates"))
                    categories = "Updates";
                else if (categories.Contains("Update Rollups"))
                    categories = "Update Rollups";


                DateTime obtainedDateTime = new DateTime();
                // Turns the deployment time into display text and hands back the parsed date for
                // the sort key.
                string installedDateFormated = PublishedDate(installedDate, data, id, ref obtainedDateTime);

                // Successful installs are dropped here, after the other values are computed.
                if (installedResult == "Succeeded")
                    continue;

                 // The array is positional and must follow SetComputerPatchesStruct: index 4 is
                 // the history install date, 6 the display text and 11 the parsed date string.
                 PatchStruct info = SetComputerPatchesStruct(new string[] { title, severity, installedResult, rebootBehavior, installedDateHistory, isMandatory, installedDateFormated, categories, updateId, operation, status, obtainedDateTime.ToString() });

                tableRows.Add(info);
            }

            return tableRows;
        }

        /// <summary>
        /// Same filtering and translation as the other overload, but history comes from
        /// windowsUpdateHistory, keyed first by updateId and then by computer id. Each result also
        /// carries the row's computerId, which lets one call cover every computer.
        /// </summary>
        public static List<PatchStruct> PatchList(AssessmentData data, string id, Dictionary<string, Dictionary<string, WindowsUpdateHistory>> windowsUpdateHistory)
        {
            List<PatchStruct> tableRows = new List<PatchStruct>();

            string prep;

            // With an id, only the parsed number enters the query, and a non-numeric id becomes 0;
            // a null id reads all rows.
            if (id != null)
            {
                long computerIdNumber;
                long.TryParse(id, out computerIdNumber);
                prep = "select * from windowsUpdates where computerId = " + computerIdNumber.ToString() + " order by title";
            }
            else
            {
                prep = "select * from windowsUpdates order by title";
            }

            DataTable table = new DataTable();
            string error = data.db.GetDataTable(prep, ref table);

            foreach (DataRow row in table.Rows)
            {
                string computerId = SQLiteDatabase.GetStringFromDataRow(row, "computerId");
                string severity = SQLiteDatabase.GetStringFromDataRow(row, "msrcSeverity");
                string isMandatory = SQLiteDatabase.GetStringFromDataRow(row, "isMandatory");
                string categories = SQLiteDatabase.GetStringFromDataRow(row, "categories");
                string title = SQLiteDatabase.GetStringFromDataRow(row, "title");
                string installedDate = SQLiteDatabase.GetStringFromDataRow(row, "lastDeploymentChangeTime");
                string updateId = SQLiteDatabase.GetStringFromDataRow(row, "updateId");
                string rebootBehavior = SQLiteDatabase.GetStringFromDataRow(row, "rebootBehavior");

                string operation = "";
                string installedResult = "";
                string installedDateHistory = "";

                // The given id takes precedence; for the all-computers call, each row's own
                // computerId is used.
                string historyComputerId = id ?? computerId ?? "";
                // Both dictionary levels are checked before indexing, so a missing update or
                // computer leaves the three history values empty.
                if (windowsUpdateHistory.ContainsKey(updateId) && windowsUpdateHistory[updateId].ContainsKey(historyComputerId))
                {
                    WindowsUpdateHistory wUHist = windowsUpdateHistory[updateId][historyComputerId];

                    operation = wUHist.Op;
                    installedResult = wUHist.InstaledResult; 
                    installedDateHistory = wUHist.InstallDate;
                }

                if (title == "<was checked>")
                {
                    continue;
                }

                if (operation == "uoInstallation")
                {
                    operation = "Installation";
                }
                else if (operation == "uoUninstallation")
                {
                    operation = "Uninstallation";
                }
                if (installedResult == "orcInProgress")
                {
                    installedResult = "In Progress";
                }
                else if (installedResult == "orcNotStarted")
                {
                    installedResult = "Not Started";
                }
                else if (installedResult == "orcSucceeded")
                {
                    installedResult = "Succeeded";
                }
                else if (installedResult == "orcSucceededWithErrors")
                {
                    installedResult = "Succeeded With Errors";
                }
                else if (installedResult == "orcFailed")
                {
                    installedResult = "Failed";
                }
                else if (installedResult == "orcAborted")
                {
                    installedResult = "Aborted";
                }
                if (rebootBehavior == "irbCanRequestReboot")
                {
                    rebootBehavior = "Can Request Reboot";
                }
                else if (rebootBehavior == "irbNeverReboots")
                {
                    rebootBehavior = "Never Reboots";
                }
                else if (rebootBehavior == "irbAlwaysRequiresReboot  ")
                {
                    rebootBehavior = "Always Requires Reboot";
                }
                if (categories.ToLower().Contains("critical"))
                {
                    severity = "Critical";
                }
                string status = "Missing";
                if (installedResult == "Failed")
                    status = "Failed";
                else if (installedResult == "In Progress")
                    status = "In Progress";
                else if (operation == "Installation" && installedResult == "Succeeded")
                    status = "Succeeded";

                if (categories.Contains("Security Updates"))
                    categories = "Security Updates";
                else if (categories.Contains("Feature Packs"))
                    categories = "Feature Packs";
                else if (categories.Contains("Updates"))
                    categories = "Updates";
                else if (categories.Contains("Update Rollups"))
                    categories = "Update Rollups";


                DateTime obtainedDateTime = new DateTime();
                // id may be null here, in which case the culture lookup inside PublishedDate
                // receives null.
                string installedDateFormated = PublishedDate(installedDate, data, id, ref obtainedDateTime);

                if (installedResult == "Succeeded")
                    continue;

                PatchStruct info = SetComputerPatchesStruct(new string[] { title, severity, installedResult, rebootBehavior, installedDateHistory, isMandatory, installedDateFormated, categories, updateId, operation, status, obtainedDateTime.ToString() });
                // Set afterward because SetComputerPatchesStruct does not fill computerId.
                info.computerId = computerId;

                tableRows.Add(info);
            }

            return tableRows;
        }


        /// <summary>
        /// Builds "Missing N critical patches, N important patches, N other". Example: critical 3,
        /// important 0, other 2 gives "Missing 3 critical patches, 0 important patches, 2 other",
        /// with the 3 part in bold red.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph SummaryParagraph(CpuData computer)//summary of critical and important patches for topic / subtopic
        {
            Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S26", "Missing "));
            Run run2 = OfficeWordAPIUtil.CreateRunColor(computer.critical.ToString() + IL8NHelper._getstring(category, "S2", " critical patches"));
            if(computer.critical > 0)
            {
                run2 = OfficeWordAPIUtil.CreateRunColor(computer.critical.ToString() + IL8NHelper._getstring(category, "S2", " critical patches"), true, false, false, "red");
            }
            // The important part turns bold black only when the count is above zero.
            int value = computer.important;//number of important patches
            Run run3 = OfficeWordAPIUtil.CreateRunColor(computer.important.ToString() + IL8NHelper._getstring(category, "S3", " important patches"));
            if (computer.important > 0)
            {
                run3 = OfficeWordAPIUtil.CreateRunColor(computer.important.ToString() + IL8NHelper._getstring(category, "S3", " important patches"), true, false, false, "black");
            }
            int value2 = computer.other;
            Run run4 = OfficeWordAPIUtil.CreateRunColor(value2.ToString() + IL8NHelper._getstring(category, "S25", " other"));
            // The same separator run is added twice to the paragraph.
            Run run5 = OfficeWordAPIUtil.CreateRun(", ");
            Independentsoft.Office.Word.Paragraph par = new Independentsoft.Office.Word.Paragraph();

            par.Add(run1);
            par.Add(run2);
            par.Add(run5);
            par.Add(run3);
            par.Add(run5);
            par.Add(run4);

            return par;


        }
        /// <summary>
        /// Builds "Missing", then the security update count, a comma and the service pack count.
        /// The security part is bold red and the service pack part bold black when their counts are
        /// above zero.
        /// </summary>
        public static Independentsoft.Office.Word.Paragraph SummaryParagraphMsba(CpuData computer)//summary of objectives of mbsa
        {
            Run run1 = OfficeWordAPIUtil.CreateRunColor(IL8NHelper._getstring(category, "S26", "Missing "));
            Run run2 = OfficeWordAPIUtil.CreateRunColor(computer.securityUpdates.ToString() + IL8NHelper._getstring(category, "S49", " security updates are missing"));
            if (computer.securityUpdates > 0)
            {
                run2 = OfficeWordAPIUtil.CreateRunColor(computer.securityUpdates.ToString() + IL8NHelper._getstring(category, "S49", " security updates are missing"), true, false, false, "red");
            }
            Run run3 = OfficeWordAPIUtil.CreateRunColor(computer.servicePacks.ToString() + IL8NHelper._getstring(category, "S50", " service packs or update rollups are missing"));
            if (computer.servicePacks > 0)
            {
                run3 = OfficeWordAPIUtil.CreateRunColor(computer.servicePacks.ToString() + IL8NHelper._getstring(category, "S50", " service packs or update rollups are missing"), true, false, false, "black");
            }
            Run run4 = OfficeWordAPIUtil.CreateRun(", ");
            Independentsoft.Office.Word.Paragraph par = new Independentsoft.Office.Word.Paragraph();

            par.Add(run1);
            par.Add(run2);
            par.Add(run4);
            par.Add(run3);

            return par;
        }

        //setting up tables as an array for easy iteration / printing
        public static Independentsoft.Office.Word.Tables.Table CreatePatchTable(List<PatchStruct> patches)
        {
            // Builds the patch table with a header row, adds the listed patches sorted by
            // severity, and returns null when no data row was added.
            Table table = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            string[] headerNames = new string[] {
                IL8NHelper._getstring(category, "S4", "Name"),
                IL8NHelper._getstring(category, "S10", "Severity"),
                IL8NHelper._getstring(category, "S17", "Status"),
                IL8NHelper._getstring(category, "S11", "Reboot Behavior"),
                IL8NHelper._getstring(category, "S8", "Mandatory"),
                IL8NHelper._getstring(category, "S57", "Category"),
                IL8NHelper._getstring(category, "S9", "Published")
            };
            Paragraph[] paragraphs = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(headerNames[0],HorizontalAlignmentType.Left, isBold:true),
                OfficeWordAPIUtil.CreateParagraph(headerNames[1],HorizontalAlignmentType.Center, isBold:true),
                OfficeWordAPIUtil.CreateParagraph(headerNames[2],HorizontalAlignmentType.Left, isBold:true),
                OfficeWordAPIUtil.CreateParagraph(headerNames[3],HorizontalAlignmentType.Left, isBold:true),
                OfficeWordAPIUtil.CreateParagraph(headerNames[4],HorizontalAlignmentType.Left, isBold:true),
                OfficeWordAPIUtil.CreateParagraph(headerNames[5],HorizontalAlignmentType.Left, isBold:true),
                OfficeWordAPIUtil.CreateParagraph(headerNames[6],HorizontalAlignmentType.Left, isBold:true),
            };

            Row headerRow = ReportModernUtil.CreateHeaderRowReportModernization(paragraphs, patchTablePctWidth, "center", table, true, false, OfficeWordAPIUtil.ReportModernizationTableType);
            // Severity rank order. A value not in the list gets IndexOf -1 and sorts before
            // "Critical". OrderBy is stable, so patches of the same rank keep the title order from
            // the query. Example: "Low", "Critical", "Unrated" sorts to "Unrated", "Critical",
            // "Low".
            List<string> status = new List<string>
            {
                "Critical",
                "Important",
                "Moderate",
                "Low",
                ""
            };
            var patchesSorted = patches.OrderBy(patch => status.IndexOf(patch.severity));

            //sorted by severity
            foreach (var patch in patchesSorted)
            {
                // A row is added when there is no history install date, or when the history result
                // is anything other than "Succeeded".
                if (String.IsNullOrWhiteSpace(patch.installedDate))
                {
                    AddRowToTable(patch, table);
                }
                else if (patch.installedResult != "Succeeded")
                {
                    AddRowToTable(patch, table);
                }
            }

            // No patches, or a table holding only its header, returns null, which the callers read
            // as nothing to show.
            if (patches.Count == 0 || table.Content.Count == 1)
                return null;


            table = OfficeWordAPIUtil.TableTextSize(table);

            return table;
        }

        /// <summary>
        /// Adds one row with the seven columns in header order. Severity is bold, red when the
        /// category or severity mentions critical and black when severity mentions important; red
        /// wins when both apply.
        /// </summary>
        public static Row AddRowToTable(PatchStruct contents, Independentsoft.Office.Word.Tables.Table table)
        {
            string color = "";
            if (contents.categories.ToLower().Contains("critical") || contents.severity.ToLower().Contains("critical"))
                color = "red";
            else if (contents.severity.ToLower().Contains("important"))
                color = "black";
            Paragraph[] paragraphs = new Paragraph[]
            {
                OfficeWordAPIUtil.CreateParagraph(contents.title,HorizontalAlignmentType.Left),
                OfficeWordAPIUtil.CreateParagraph(contents.severity,HorizontalAlignmentType.Center, true, false, false, color),
                OfficeWordAPIUtil.CreateParagraph(contents.status,HorizontalAlignmentType.Left),
                OfficeWordAPIUtil.CreateParagraph(contents.rebootBehavior,HorizontalAlignmentType.Left),
                OfficeWordAPIUtil.CreateParagraph(contents.isMandatory,HorizontalAlignmentType.Left),
                OfficeWordAPIUtil.CreateParagraph(contents.categories,HorizontalAlignmentType.Left),
                OfficeWordAPIUtil.CreateParagraph(contents.lastDeploymentChange,HorizontalAlignmentType.Left)

            };

            // One cell per paragraph, in the same order as headerNames in CreatePatchTable.
            Row dataRow = new Row(paragraphs.Select(p => { var cell = new Cell(); cell.Add(p); return cell; }).ToArray());
            string dateTimeTableSortStyle = contents.lastDeploymentChangeDateTimeString;//dateTimeTableSortStyle is important for the sorting bit. Invisible to the user, but needs to be consistant.
            ReportModernUtil.AddRowToTableReportModernization(table, dataRow, 1, OfficeWordAPIUtil.ReportModernizationTableType, -1, -1, false, -1, dateTimeTableSortStyle);
            return dataRow;

        }


        /// <summary>
        /// Counts patches whose categories or severity contains "critical", in any case, and whose
        /// installedDate is empty. The empty-date check repeats the caller's filter, so an
        /// unfiltered list gives the same result.
        /// </summary>
        public static int SumOfCritical(List<PatchStruct> patches)
        {
            int count = 0;
            foreach (var patch in patches)
            {
                if ((patch.categories.ToLower().Contains("critical") || patch.severity.ToLower().Contains("critical")) && patch.installedDate == "")
                    count++;
            }
            return count;
        }

        /// <summary>
        /// Checks severity only. For lists from PatchList, a category containing "critical" has
        /// already set severity to "Critical", so such a patch is counted as critical and never
        /// also as important.
        /// </summary>
        public static int SumOfImportant(List<PatchStruct> patches)
        {
            int count = 0;
            foreach (var patch in patches)
            {
                if (patch.severity.ToLower().Contains("important") && patch.installedDate == "")
                    count++;
            }
            return count;
        }
        /// <summary>
        /// Keeps the text before the first space, dropping any clock time. It tries the computer's
        /// own culture first, then fixed invariant formats in order, then Convert.ToDateTime with
        /// the current culture. If all of these fail, it returns an empty string and sets
        /// obtainedDateTime to the default DateTime.
        /// </summary>
        public static string PublishedDate(string lastDeploymentChange, AssessmentData data, string computerId, ref DateTime obtainedDateTime)
        {
            List<string> dateNoClock = lastDeploymentChange.Split(' ').ToList();
            string test1 = dateNoClock.ElementAt(0);

            DateTime test;
            DateTime now = DateTime.Now;
            bool removeThis = false;
            // The culture name stored for this computer decides the first and most lenient parse.
            string cultureNameGivenByComputerId = data.GetCdfCultureForComputerId(computerId);
            if (DateTime.TryParse(test1, new System.Globalization.CultureInfo(cultureNameGivenByComputerId), System.Globalization.DateTimeStyles.NoCurrentDateDefault, out test))
            {
            }
            else if (DateTime.TryParseExact(test1.Trim(), "dd-MMM-yyyy", CultureInfo.InvariantCulture,
                   DateTimeStyles.None, out test))
            {
            }
            else if (DateTime.TryParseExact(test1.Trim(), "dd/MM/yyyy", CultureInfo.InvariantCulture,
               DateTimeStyles.None, out test))
            {
            }
            else if (DateTime.TryParseExact(test1.Trim(), "yyyy/MM/dd", CultureInfo.InvariantCulture,
                   DateTimeStyles.None, out test))
            {

            }
            else if (DateTime.TryParseExact(test1.Trim(), "MM/dd/yyyy", CultureInfo.InvariantCulture,
                   DateTimeStyles.None, out test))
            {

            }
            else if (DateTime.TryParseExact(test1.Trim(), "M/dd/yyyy", CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out test))
            {

            }
            else if (DateTime.TryParseExact(test1.Trim(), "dd/M/yyyy", CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out test))
            {

            }
            else if (DateTime.TryParseExact(test1.Trim(), "d/M/yyyy", CultureInfo.InvariantCulture,
                    DateTimeStyles.None, out test))
            {

            }
            else
            {
                try
                {
                    // An empty string or unparsable text makes this throw, which marks the date as
                    // unusable instead of failing the report.
                    test = Convert.ToDateTime(test1.Trim());
                }
                catch (Exception)
                {
                    removeThis = true;
                }
            }

            string days = "";
            if (!removeThis)
            {
                // The difference is truncated toward zero when cast, so 2.9 days counts as 2.
                double totalDays = (now - test).TotalDays;
                int numDays = (int)totalDays;
                // Singular only for exactly 1: 0 gives "0 days ago", 1 gives "1 day ago", 12 gives
                // "12 days ago".
                bool plural = (numDays > 1 || numDays == 0);

                // Up to 31 days is shown as relative text; older dates show the full month name
                // and year, for example a date 45 days back.
                if (numDays <= 31) days = numDays.ToString() + (plural ? IL8NHelper._getstring(category, "S18", " days ago") : IL8NHelper._getstring(category, "S19", " day ago"));
                else
                {
                    // The "yyy" pattern prints at least three digits of the year, so four-digit
                    // years print in full.
                    days = test.ToString("MMMM") + " " + test.ToString("yyy");
                }

                // Handed back so AddRowToTable can use the parsed date as its hidden sort key.
                obtainedDateTime = test;
            }
            else
            {
                days = "";
                obtainedDateTime = new DateTime();
            }

            return days;
        }

        /// <summary>
        /// Loads base details for each Windows computer with asset details in domainID (-1 for no
        /// domain) and keeps only those with a non-empty name. The order follows the dictionary,
        /// and SortComputerList sorts it afterward.
        /// </summary>
        public static List<Computer> GetDomainCPU(AssessmentData data, int domainID)
        {
            Dictionary<string, int> ComputerIDs = data.GetWindowsComputersWithAssetDetailData(domainID);
            List<Computer> CPUList = new List<Computer>();
            foreach (string k in ComputerIDs.Keys)
            {
                int cur = ComputerIDs[k];
                Computer comp = data.GetComputerDetails(cur, AssessmentData.ComputerParts.Base);

                if (String.IsNullOrEmpty(comp.Name))
                    continue;

                CPUList.Add(comp);
            }
            return CPUList;
        }
        /// <summary>
        /// Returns a new list sorted by Name with the current culture comparer; the caller's list
        /// object is not reordered.
        /// </summary>
        public static List<Computer> SortComputerList(List<Computer> unsortList)
        {
            unsortList = unsortList.OrderBy(x => x.Name).ToList();
            return unsortList;
        }

        /// <summary>
        /// Maps a positional array onto the struct. Index 4 goes to installedDate, 6 to
        /// lastDeploymentChange and 11 to the sort string, so callers must build the array in
        /// exactly this order.
        /// </summary>
        public static PatchStruct SetComputerPatchesStruct(string[] contents)
        {
            PatchStruct newStruct = new PatchStruct();

            newStruct.title = contents[0];
            newStruct.severity = contents[1];
            newStruct.installedResult = contents[2];
            newStruct.rebootBehavior = contents[3];
            newStruct.installedDate = contents[4];
            newStruct.isMandatory = contents[5];
            newStruct.lastDeploymentChange = contents[6];
            newStruct.categories = contents[7];
            newStruct.updateId = contents[8];
            newStruct.operation = contents[9];
            newStruct.status = contents[10];
            newStruct.lastDeploymentChangeDateTimeString = contents[11];

            return newStruct;
        }

        /// <summary>
        /// For the network report, the other bucket is shown as its plain label. Every other name,
        /// and every name in other report types, gets the "Domain: " prefix: "CORP" gives "Domain:
        /// CORP", and the no-domain bucket of a NIST report gives "Domain: No Domain".
        /// </summary>
        public static string GetDomainColonDomainNameOrOther(string domainName, int reportType)
        {
            if (reportType == NetworkWindowsPatchReportInt && domainName.Equals(NetworkLargeFullDetail2.GetOtherString()))
            {
                return domainName;
            }
            else
            {
                return IL8NHelper._getstring(category, "S13", "Domain: ") + domainName;
            }
        }
    }
}
