/*
 * Builds a NIST CSF risk analysis Word document from current network, security and NIST issue
 * data, and optionally from the matching previous scan, and returns it as bytes. The public entry
 * point clears the previous-scan inputs for the snapshot variant and creates one
 * NISTRiskReportVariables2 state object. It then hands off to the private generator, which gathers
 * issue details per module and writes the cover, table of contents, overview, discovery tasks,
 * risk scores, issue graphs and issue summaries, in that order, into a memory stream. The table of
 * contents step also fills the discovery-task, risk-score and issue lists that the later sections
 * read, so it must run before them.
 */
using System;
using System.Collections.Generic;
using Independentsoft.Office.Word;
using NetworkAssessment.Openvas;
using NetworkAssessment.Openvas.OpenVas7;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Reports.Consolidated.Util;
using NetworkAssessment.Reports.NetworkAssessmentReports.Util;
using NetworkAssessment.Reports.SecurityAssessmentReports.Util;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.NIST.Util;
using NetworkAssessment.style;
using NetworkAssessment.SQLite.Data;
using NetworkDetectiveHelper;
using NetworkAssessment.Util;
using System.Linq;
using Independentsoft.Office.Word.Sections;
using System.IO;
using System.Drawing;
using NetworkAssessment.Survey.Model;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.IL8N;
using ITGlueUtil;

namespace NetworkAssessment.Reports.NIST
{
    /// <summary>
    /// NIST CSF Risk Analysis Report
    /// </summary>
    public class NISTRiskAnalysis2
    {
        public const string NIST_RISK_REPORT_NAME = "NIST Risk Report";  
        /// <summary>
        /// Category key passed to the state object's constructor and to every IL8NHelper._getstring
        /// lookup, so all of this report's localized strings are resolved under one group.
        /// </summary>
        public string category = "NISTRiskReport";


        /// <summary>
        /// One row of the discovery tasks table. Rows sharing a module value are grouped under a
        /// single heading row, and isPassed chooses between a check mark and an X mark.
        /// </summary>
        public struct DiscoveryTasksStruct
        {
            public string module;
            public bool isPassed;
            public string task;
            public string description;
        }

        /// <summary>
        /// Risk score for one module. riskScore holds zero, one or two values, filled by
        /// GetRiskScore from the current issues first and then the previous issues, each only when
        /// that issue list is non-empty.
        /// </summary>
        public struct RiskScoreStruct
        {
            public string module;
            public List<int> riskScore;
        }

        /// <summary>
        /// Issues for one module, keyed by int as returned by IssueUtil.GetIssueList.
        /// ChartQualityIssueSummary turns this dictionary into a bar graph, one chart per module.
        /// </summary>
        public struct IssuesStruct
        {
            public string module;
            public SortedDictionary<int, List<IssueObj>> issues;
        }


        /// <summary>
        /// Generates a document version of the report and returns its bytes.
        /// </summary>
        public byte[] GenerateAssessmentDocumentBytes(
            ReportTheme theme,
            style.IReportStyle reportStyle,
            AssessmentData currentNetworkScanData,
            AssessmentData previousNetworkScanData,
            SecurityAssessment currentSecurityDataSet,
            SecurityAssessment previousSecurityDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet,
            Survey.Model.Survey previousIssueExceptionWorksheet,
            List<WifiScan> currentWiFiScans,
            List<WifiScan> previousWiFiScans,
            OpenVasBuilder currentOpenVasBuilder,
            OpenVasBuilder previousOpenVasBuilder,
            List<OpenVas7Scan> internalScans,
            List<OpenVas7Scan> oldInternalScans,
            List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys,
            NetworkAssessmentModel assessmentData,
            OpenVas7Scan[] scans,
            string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection,
            bool forNISTSnapshotReport = false
        )
        {
            // In the snapshot variant every previous-scan input is cleared, so the report is built
            // from current data alone. The NIST previous-data condition in the generator then
            // fails on the null surveys and OpenVAS builder.
            if (forNISTSnapshotReport)
            {
                previousNetworkScanData = null;
                previousSecurityDataSet = null;
                previousIssueExceptionWorksheet = null;
                previousWiFiScans = null;
                previousOpenVasBuilder = null;
                previousSurveys = null;
            }

            // This single state object is shared by every section method. It carries the report
            // name, the module flags, the issue lists and the per-section collections from one
            // step to the next.
            NISTRiskReportVariables2 nistRiskReportVariables = new NISTRiskReportVariables2(category);

            // This flag later sets hasNISTData to false and makes the risk score, issue graph and
            // issue summary sections skip any "Cyber Liability" module row.
            nistRiskReportVariables.isForSnapshotBrivolorReport = forNISTSnapshotReport;

            if (forNISTSnapshotReport)
            {
                // The rename must happen before generation, because the header/footer and cover
                // steps read reportName when they are built.
                nistRiskReportVariables.reportName = IL8NHelper._getstring(category, "S61", "NIST CSF Risk Analysis Update");
            }

            // The generator saves the finished document into this stream. The bytes are read only
            // after it returns.
            MemoryStream ms = new MemoryStream();

            
            GenerateAssessmentDocument(theme, reportStyle, currentNetworkScanData, previousNetworkScanData, currentSecurityDataSet, previousSecurityDataSet, currentIssueExceptionWorksheet, previousIssueExceptionWorksheet, currentWiFiScans, previousWiFiScans, currentOpenVasBuilder, previousOpenVasBuilder, internalScans, oldInternalScans, currentSurveys, previousSurveys, assessmentData, scans, ms, savedServices, reportParameterCollection, nistRiskReportVariables);
            // ToArray copies the whole stream content whatever its position. If the generator
            // threw before doc.Save, nothing was written and an empty array is returned.
            return ms.ToArray();
        }


        /// <summary>
        /// Contains algorithm for building the actual report file. Called by (This.Generate...method).
        /// </summary>
        private void GenerateAssessmentDocument(ReportTheme theme, IReportStyle reportStyle,
            AssessmentData currentNetworkScanData,
            AssessmentData previousNetworkScanData,
            SecurityAssessment currentSecurityDataSet,
            SecurityAssessment previousSecurityDataSet,
            Survey.Model.Survey currentIssueExceptionWorksheet,
            Survey.Model.Survey previousIssueExceptionWorksheet,
            List<WifiScan> currentWiFiScans,
            List<WifiScan> previousWiFiScans,
            OpenVasBuilder currentOpenVasBuilder,
            OpenVasBuilder previousOpenVasBuilder,
            List<OpenVas7Scan> internalScans,
            List<OpenVas7Scan> oldInternalScans,
            List<Survey.Model.Survey> currentSurveys,
            List<Survey.Model.Survey> previousSurveys,
            NetworkAssessmentModel assessmentData,
            OpenVas7Scan[] scans,
            MemoryStream ms,
            string[] savedServices,
            Issue.ReportParameterCollection reportParameterCollection,
            NISTRiskReportVariables2 nistRiskReportVariables
        )
        {
            // The run date is set on both the passed style and the scan data's own style. Only the
            // scan data's style is used for layout from here on, because it is the one stored in
            // the state object below.
            reportStyle.SetRunDateAd(currentNetworkScanData);
            currentNetworkScanData.reportStyle.SetRunDateAd(currentNetworkScanData);

            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            

            WordDocument doc;
            // Every later layout call reads _reportStyle, so the reportStyle parameter affects
            // only the run date set above.
            nistRiskReportVariables._reportStyle = currentNetworkScanData.reportStyle;

            // The whole build sits inside this try. Any exception is logged rather than passed to
            // the caller, who then receives whatever the stream holds.
            try
            {
                // Orientation and header padding are forced to portrait and 80 before the section
                // and headers are created, because both read these style values.
                nistRiskReportVariables._reportStyle.IsLandscape = false;
                nistRiskReportVariables._reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraphs = new ChartsAndGraphs(theme);

                doc = new WordDocument();
                PageMargins pageMargins = OfficeWordAPIUtil.Margins;
                
                // The document uses one section with the shared margins and the style's portrait
                // page size.
                Section section = new Section();
                section.PageMargins = pageMargins;
                section.PageSize = nistRiskReportVariables._reportStyle.GetPortraitPageSize();
                doc.Body.Section = section;

                // Style definitions and the list style are installed before any heading or list is
                // added, since later paragraphs refer to styles such as "Heading 1" by name.
                doc.StyleDefinitions = ReportModernUtil.CreateStylesReportModernization();
                OfficeWordAPIUtil.CreateListStyle(doc);
                
                // Headers and footers take reportName and moduleName from the state object, which
                // is why the snapshot rename is applied earlier.
                nistRiskReportVariables._reportStyle.SetHeadersAndFootersReportModernization(doc, nistRiskReportVariables.reportName, nistRiskReportVariables.moduleName, nistRiskReportVariables._reportStyle, theme);
                // The cover table reads ReportName as two lines: the assessment title first and
                // the report name second.
                nistRiskReportVariables._reportStyle.ReportName = new List<String> { nistRiskReportVariables.reportAssessment, nistRiskReportVariables.reportName };
                nistRiskReportVariables._reportStyle.AddCoverTable(doc);
                OfficeWordAPIUtil.AddPageBreak(doc);

                // These three flags decide which modules appear in every later section, including
                // the numbering of table of contents sub-entries.
                nistRiskReportVariables.hasNetworkData = ConsolidatedUtil.HasCurrentNetworkScanData(currentNetworkScanData);
                nistRiskReportVariables.hasSecurityData = ConsolidatedUtil.HasCurrentSecurityData(currentSecurityDataSet);
                // The NIST module is included only outside the snapshot variant, whatever data is
                // supplied.
                nistRiskReportVariables.hasNISTData = !nistRiskReportVariables.isForSnapshotBrivolorReport;

                if (nistRiskReportVariables.hasNetworkData)
                {
                    // Fills the network counts, OS counts, computer list and disk list on the
                    // state object before the issue details are gathered.
                    this.NetworkDepend(currentNetworkScanData, nistRiskReportVariables);
                    
                    // The previous network details are computed first, because the current call
                    // takes them as an argument. Without previous data that argument stays at
                    // whatever the state object already holds.
                    if (ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData))
                    {
                        nistRiskReportVariables.previousNetworkIssueDetail = NetworkIssueUtil.GetIssueDetails(previousNetworkScanData, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, savedServices, reportParameterCollection, true);
                        // hasPrevious is one flag for all modules. Once any module has previous
                        // data, IssueSum and GetIssueDetailDataSet read the previous lists of
                        // every module.
                        nistRiskReportVariables.hasPrevious = true;
                    }
                    nistRiskReportVariables.currentNetworkIssueDetail = NetworkIssueUtil.GetIssueDetails(currentNetworkScanData, currentWiFiScans, nistRiskReportVariables.previousNetworkIssueDetail, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, savedServices, reportParameterCollection, true);
                }

                if (nistRiskReportVariables.hasSecurityData)
                {
                    // Stores site-category restriction percentages and policy consistency on the
                    // state object.
                    this.SecurityDepend(currentSecurityDataSet, nistRiskReportVariables);

                    if (ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet))
                    {
                        // The previous security details are computed first, for the same reason as
                        // the network branch: the current call at the next step receives them.
                        nistRiskReportVariables.previousSecurityIssueDetail = SecurityIssueUtil.GetIssueDetails(previousSecurityDataSet, reportParameterCollection, previousWiFiScans, null, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, oldInternalScans);
                        nistRiskReportVariables.hasPrevious = true;
                    }
                    nistRiskReportVariables.currentSecurityIssueDetail = SecurityIssueUtil.GetIssueDetails(currentSecurityDataSet, reportParameterCollection, currentWiFiScans, nistRiskReportVariables.previousSecurityIssueDetail, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, internalScans);
                }

                if (nistRiskReportVariables.hasNISTData)
                {
                    // Previous NIST details need all four previous inputs. They are built from the
                    // previous network and security details gathered above, so this block must
                    // follow both module blocks.
                    if(ConsolidatedUtil.HasPreviousNetworkScanData(previousNetworkScanData) && ConsolidatedUtil.HasPreviousSecurityData(previousSecurityDataSet) && previousSurveys != null && previousOpenVasBuilder != null)
                    {
                        nistRiskReportVariables.previousNISTIssueDetail = NistIssueUtil.GetIssueDetails(previousNetworkScanData, previousSecurityDataSet, previousSurveys, previousIssueExceptionWorksheet, previousOpenVasBuilder, nistRiskReportVariables.previousNetworkIssueDetail, nistRiskReportVariables.previousSecurityIssueDetail);
                        nistRiskReportVariables.hasPrevious = true;
                    }

                    // The current NIST details are derived from the current network and security
                    // details and receive the previous NIST details, so they depend on everything
                    // computed above.
                    nistRiskReportVariables.currentNISTIssueDetail = NistIssueUtil.GetIssueDetails(currentNetworkScanData, currentSecurityDataSet, currentSurveys, currentIssueExceptionWorksheet, currentOpenVasBuilder, nistRiskReportVariables.currentNetworkIssueDetail, nistRiskReportVariables.currentSecurityIssueDetail, nistRiskReportVariables.previousNISTIssueDetail);

                }

                // Besides writing the contents entries, this call fills discoveryTask, riskScore
                // and issueDictionary on the state object, which the display methods below
                // iterate.
                this.TableOfContent(doc, currentNetworkScanData, currentSecurityDataSet, currentOpenVasBuilder, currentWiFiScans, nistRiskReportVariables);
                OfficeWordAPIUtil.AddPageBreak(doc);
                this.DisplayOverview(doc, nistRiskReportVariables);
                // The merged issue dictionary across all modules is stored for the overall chart
                // in DisplayIssuesGraph. DisplayIssuesSummary later overwrites this field once per
                // module.
                nistRiskReportVariables.consolidatedIssue = this.IssueSum(nistRiskReportVariables);
                this.DisplayDiscoveryTasks(doc, nistRiskReportVariables);
                this.DisplayRiskScore(doc, nistRiskReportVariables);
                this.DisplayIssuesGraph(doc, nistRiskReportVariables);
                this.DisplayIssuesSummary(doc, nistRiskReportVariables);
                

                // Trailing page breaks or empty lines left by the last section are removed before
                // saving, so the document does not end on a blank page.
                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                doc.Save(ms);
            }
            catch (Exception e)
            {
                // The exception is only logged. The method returns normally and the stream keeps
                // whatever was written, usually nothing because saving is the last step.
                ReportLogger.Log("Error generating document: " + e);
            }

        }


        /// <summary>
        /// Constructs a table at the beginning of the report that gives hyperlinks to anchor points of the document.
        /// </summary>
        private void TableOfContent(WordDocument doc, AssessmentData networkData, SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            
            // index numbers the top-level entries, and subIndex numbers the sub-entries inside the
            // current entry, restarting at 1 for each group. For example, with network and NIST
            // data but no security data the entries are 1 Overview, 2 Discovery Tasks, 3 Risk
            // Score with 3.1 Network Risk Score and 3.2 NIST CSF Risk Score, 4 Issue Graph and 5
            // Issue Summary.
            int index = 1;
            int subIndex = 1;
            
            OfficeWordAPIUtil.AddParagraphStyle(doc, IL8NHelper._getstring(category, "S12", "Table of Contents"), "Heading 1");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

            // Both branches gather the same data and produce the same numbering. The modern branch
            // passes each group's sub-entries as a list to one call, while the other branch writes
            // each sub-entry as its own hyperlink with a " - " number prefix.
            if (OfficeWordAPIUtil.ReportModernizationEnabled)
            {
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("Overview", nistRiskReportVariables.t22, index++, doc);

                // Get data for next index sections.
                nistRiskReportVariables.discoveryTask = new List<DiscoveryTasksStruct>();
                // The lists are recreated on each call and filled in the fixed order Network,
                // Security, NIST. That order sets the order of rows and charts in every later
                // section.
                nistRiskReportVariables.riskScore = new List<RiskScoreStruct>();
                nistRiskReportVariables.issueDictionary = new List<IssuesStruct>();

                if (nistRiskReportVariables.hasNetworkData)
                {
                    nistRiskReportVariables.discoveryTask.AddRange(this.DiscoveryTasksNetwork(networkData));

                    // GetRiskScore and GetIssuesStruct return nothing; each one appends one entry
                    // for the module to the state object's lists.
                    GetRiskScore("Network", nistRiskReportVariables.currentNetworkIssueDetail, nistRiskReportVariables.previousNetworkIssueDetail, nistRiskReportVariables);
                    GetIssuesStruct("Network", nistRiskReportVariables.currentNetworkIssueDetail, nistRiskReportVariables.previousNetworkIssueDetail, nistRiskReportVariables);
                }

                if (nistRiskReportVariables.hasSecurityData)
                {
                    // The security discovery tasks are a fixed set of eight entries, whatever the
                    // data. Only their pass marks depend on the inputs.
                    nistRiskReportVariables.discoveryTask.AddRange(this.DiscoveryTasksSecurity(securityData, openVasBuilder, wifiScans, nistRiskReportVariables));

                    GetRiskScore("Security", nistRiskReportVariables.currentSecurityIssueDetail, nistRiskReportVariables.previousSecurityIssueDetail, nistRiskReportVariables);
                    GetIssuesStruct("Security", nistRiskReportVariables.currentSecurityIssueDetail, nistRiskReportVariables.previousSecurityIssueDetail, nistRiskReportVariables);
                }

                if (nistRiskReportVariables.hasNISTData)
                {
                    GetRiskScore("NIST", nistRiskReportVariables.currentNISTIssueDetail, nistRiskReportVariables.previousNISTIssueDetail, nistRiskReportVariables);
                    GetIssuesStruct("NIST", nistRiskReportVariables.currentNISTIssueDetail, nistRiskReportVariables.previousNISTIssueDetail, nistRiskReportVariables);
                }



                // Discovery Tasks has no sub-entries, so it is linked with the plain overload.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("DiscoveryTasks", nistRiskReportVariables.t23, index++, doc);

                // Each key is a bookmark name and must equal the name the display methods
                // bookmark. For example "NetworkRiskScore" is built in DisplayRiskScore as the
                // module "Network" plus "RiskScore".
                var indexDictionary = new List<System.Collections.Generic.KeyValuePair<string, string>>();

                if (nistRiskReportVariables.hasNetworkData)
                {
                    // The label is built with the current values. With network data alone, index
                    // is 3 here and the entry reads "3.1 Network Risk Score".
                    indexDictionary.Add(new KeyValuePair<string, string>("NetworkRiskScore", index + "." + subIndex + " " + IL8NHelper._getstring(category, "S13", "Network Risk Score")));
                    subIndex++;
                }

                if (nistRiskReportVariables.hasSecurityData)
                {
                    indexDictionary.Add(new KeyValuePair<string, string>("SecurityRiskScore", index + "." + subIndex + " " + IL8NHelper._getstring(category, "S14", "Security Risk Score")));
                    subIndex++;
                }
                
                if (nistRiskReportVariables.hasNISTData)
                {
                    indexDictionary.Add(new KeyValuePair<string, string>("NISTRiskScore", index + "." + subIndex + " " + IL8NHelper._getstring(category, "S15", "NIST CSF Risk Score")));
                    subIndex++;
                }

                // index++ uses the group's number for this link and then advances it, so the
                // sub-entries built above carry the same top-level number.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("RiskScore", nistRiskReportVariables.t21, index++, doc, indexDictionary);
                // subIndex is reset so the next group's sub-entries start again at .1.
                subIndex = 1;


                // A fresh list is used for each group, so issue graph sub-entries do not carry
                // over the risk score entries.
                indexDictionary = new List<System.Collections.Generic.KeyValuePair<string, string>>();

                if (nistRiskReportVariables.hasNetworkData)
                {
                    indexDictionary.Add(new KeyValuePair<string, string>("NetworkIssueGraph", index + "." + subIndex + " " + IL8NHelper._getstring(category, "S16", "Network Issue Graph")));
                    subIndex++;
                }

                if (nistRiskReportVariables.hasSecurityData)
                {
                    indexDictionary.Add(new KeyValuePair<string, string>("SecurityIssueGraph", index + "." + subIndex + " " + IL8NHelper._getstring(category, "S17", "Security Issue Graph")));
                    subIndex++;
                }

                if (nistRiskReportVariables.hasNISTData)
                {
                    indexDictionary.Add(new KeyValuePair<string, string>("NISTIssueGraph", index + "." + subIndex + " " + IL8NHelper._getstring(category, "S18", "NIST CSF Issue Graph")));
                    subIndex++;
                }

                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueGraph", nistRiskReportVariables.t30, index++, doc, indexDictionary);
                subIndex = 1;


                indexDictionary = new List<System.Collections.Generic.KeyValuePair<string, string>>();

                if (nistRiskReportVariables.hasNetworkData)
                {
                    indexDictionary.Add(new KeyValuePair<string, string>("NetworkIssueSummary", index + "." + subIndex + " " + IL8NHelper._getstring(category, "S19", "Network")));
                    subIndex++;
                }

                if (nistRiskReportVariables.hasSecurityData)
                {
                    indexDictionary.Add(new KeyValuePair<string, string>("SecurityIssueSummary", index + "." + subIndex + " " + IL8NHelper._getstring(category, "S20", "Security")));
                    subIndex++;
                }

                if (nistRiskReportVariables.hasNISTData)
                {
                    indexDictionary.Add(new KeyValuePair<string, string>("NISTIssueSummary", index + "." + subIndex + " " + IL8NHelper._getstring(category, "S21", "NIST CSF")));
                    subIndex++;
                }

                // This is the last group, so index is 5 here whatever module flags are set. Only
                // the sub-entries vary.
                ReportModernUtil.AddHyperlinkToBookmarkReportModernization("IssueSummary", nistRiskReportVariables.t39, index++, doc, indexDictionary);
                subIndex = 1;
            }
            else
            {
                // In this branch index is advanced by a separate statement after each top-level
                // link instead of a post-increment in the call.
                OfficeWordAPIUtil.AddHyperlinkToBookmark("Overview", nistRiskReportVariables.t22, index.ToString() + " - ", doc);
                index++;

                // Get data for next index sections.
                nistRiskReportVariables.discoveryTask = new List<DiscoveryTasksStruct>();
                nistRiskReportVariables.riskScore = new List<RiskScoreStruct>();
                nistRiskReportVariables.issueDictionary = new List<IssuesStruct>();
                
                if (nistRiskReportVariables.hasNetworkData)
                {
                    nistRiskReportVariables.discoveryTask.AddRange(this.DiscoveryTasksNetwork(networkData));
                
                    GetRiskScore("Network", nistRiskReportVariables.currentNetworkIssueDetail, nistRiskReportVariables.previousNetworkIssueDetail, nistRiskReportVariables);
                    GetIssuesStruct("Network", nistRiskReportVariables.currentNetworkIssueDetail, nistRiskReportVariables.previousNetworkIssueDetail, nistRiskReportVariables);
                }

                if (nistRiskReportVariables.hasSecurityData)
                {
                    nistRiskReportVariables.discoveryTask.AddRange(this.DiscoveryTasksSecurity(securityData, openVasBuilder, wifiScans, nistRiskReportVariables));
                
                    GetRiskScore("Security", nistRiskReportVariables.currentSecurityIssueDetail, nistRiskReportVariables.previousSecurityIssueDetail, nistRiskReportVariables);
                    GetIssuesStruct("Security", nistRiskReportVariables.currentSecurityIssueDetail, nistRiskReportVariables.previousSecurityIssueDetail, nistRiskReportVariables);
                }

                if (nistRiskReportVariables.hasNISTData)
                {
                    GetRiskScore("NIST", nistRiskReportVariables.currentNISTIssueDetail, nistRiskReportVariables.previousNISTIssueDetail, nistRiskReportVariables);
                    GetIssuesStruct("NIST", nistRiskReportVariables.currentNISTIssueDetail, nistRiskReportVariables.previousNISTIssueDetail, nistRiskReportVariables);
                }



                OfficeWordAPIUtil.AddHyperlinkToBookmark("DiscoveryTasks", nistRiskReportVariables.t23, index.ToString() + " - ", doc);
                index++;
                
                OfficeWordAPIUtil.AddHyperlinkToBookmark("RiskScore", nistRiskReportVariables.t21, index.ToString() + " - ", doc);

                if (nistRiskReportVariables.hasNetworkData)
                {
                    // Sub-entries pass an extra argument of 1, which top-level entries leave out,
                    // and use an "index.subIndex - " prefix such as "3.1 - ".
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkRiskScore", IL8NHelper._getstring(category, "S13", "Network Risk Score"), index.ToString() + "." + subIndex.ToString() + " - ", doc, 1);
                    subIndex++;
                }

                if (nistRiskReportVariables.hasSecurityData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityRiskScore", IL8NHelper._getstring(category, "S14", "Security Risk Score"), index.ToString() + "." + subIndex.ToString() + " - ", doc, 1);
                    subIndex++;
                }
                
                if (nistRiskReportVariables.hasNISTData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NISTRiskScore", IL8NHelper._getstring(category, "S15", "NIST CSF Risk Score"), index.ToString() + "." + subIndex.ToString() + " - ", doc, 1);
                    subIndex++;
                }
                subIndex = 1;


                // Here index is advanced before the group heading. The Risk Score group left index
                // unchanged after its link, so Issue Graph gets the next number.
                index++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueGraph", nistRiskReportVariables.t30, index.ToString() + " - ", doc);

                if (nistRiskReportVariables.hasNetworkData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkIssueGraph", IL8NHelper._getstring(category, "S16", "Network Issue Graph"), index.ToString() + "." + subIndex.ToString() + " - ", doc, 1);
                    subIndex++;
                }

                if (nistRiskReportVariables.hasSecurityData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityIssueGraph", IL8NHelper._getstring(category, "S17", "Security Issue Graph"), index.ToString() + "." + subIndex.ToString() + " - ", doc, 1);
                    subIndex++;
                }

                if (nistRiskReportVariables.hasNISTData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NISTIssueGraph", IL8NHelper._getstring(category, "S18", "NIST CSF Issue Graph"), index.ToString() + "." + subIndex.ToString() + " - ", doc, 1);
                    subIndex++;
                }
                subIndex = 1;


                // The Issue Summary number is assigned the same way as Issue Graph, by advancing
                // index before the link.
                index++;
                OfficeWordAPIUtil.AddHyperlinkToBookmark("IssueSummary", nistRiskReportVariables.t39, index.ToString() + " - ", doc);

                if (nistRiskReportVariables.hasNetworkData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NetworkIssueSummary", IL8NHelper._getstring(category, "S19", "Network"), index.ToString() + "." + subIndex.ToString() + " - ", doc, 1);
                    subIndex++;
                }

                if (nistRiskReportVariables.hasSecurityData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("SecurityIssueSummary", IL8NHelper._getstring(category, "S20", "Security"), index.ToString() + "." + subIndex.ToString() + " - ", doc, 1);
                    subIndex++;
                }

                if (nistRiskReportVariables.hasNISTData)
                {
                    OfficeWordAPIUtil.AddHyperlinkToBookmark("NISTIssueSummary", IL8NHelper._getstring(category, "S21", "NIST CSF"), index.ToString() + "." + subIndex.ToString() + " - ", doc, 1);
                    subIndex++;
                }
                subIndex = 1;
                index++;
            }
        }

        /// <summary>
        /// Creates an Overview section which gives a general of idea of what the rest of the report is about.
        /// </summary>
        private void DisplayOverview(WordDocument doc, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            // The heading comes before the "Overview" bookmark, which is the target of the first
            // contents link.
            OfficeWordAPIUtil.AddParagraphStyle(doc, nistRiskReportVariables.t22, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("Overview", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            // The two introductory texts come from the state object, which prepares them for this
            // report's category.
            OfficeWordAPIUtil.AddParagraph(doc, nistRiskReportVariables.t5);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, nistRiskReportVariables.t6);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S22", "At the end of the report, you can find a summary of the assets discovered on the network, in addition to other useful information organized by assessment type."));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S23", "Risk analysis and risk management are not one-time activities. Risk analysis and risk management are dynamic processes that must be periodically reviewed and updated in response to changes in the environment. The risk analysis will identify new risks or update existing risk levels resulting from environmental or operational changes. The output of the updated risk analysis will be an input to the risk management process to reduce newly identified or updated risk levels to reasonable and appropriate levels."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Creates a table section on the document that lists all the discovery tasks done to generate the report.
        /// </summary>
        private void DisplayDiscoveryTasks(WordDocument doc, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            // lastDescription holds the module of the previous row, so a module heading row is
            // written only when the module changes. Because tasks are appended grouped by module,
            // each module gets one heading. For example, network tasks followed by eight security
            // tasks produce a "Network" row, the network rows, then one "Security" row and eight
            // rows.
            string lastDescription = "";
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, nistRiskReportVariables.t23, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("DiscoveryTasks", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S24", "The following discovery tasks were performed."));
            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // Column widths are percentages: mark, task name, description, adding up to 100.
            int[] columnWidthPercentDiscoveryTasks = {5, 35, 60};
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] headerParagraphArrayDiscoveryTasks = new Paragraph[3];

            headerParagraphArrayDiscoveryTasks[0] = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Left, true);
            headerParagraphArrayDiscoveryTasks[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S25", "Task"), HorizontalAlignmentType.Left, true);
            headerParagraphArrayDiscoveryTasks[2] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S26", "Description"), HorizontalAlignmentType.Left, true);
            ReportModernUtil.CreateHeaderRowReportModernization(headerParagraphArrayDiscoveryTasks, columnWidthPercentDiscoveryTasks, "", t);

            Paragraph[] paragraphArray = new Paragraph[3];
            foreach (DiscoveryTasksStruct item in nistRiskReportVariables.discoveryTask)
            {
                Cell newCell = new Cell();
                Cell newCell2 = new Cell();
                Cell newCell3 = new Cell();

                // The first row of a new module is preceded by a heading row holding only the
                // module name. Its cell spans all three columns.
                if (item.module != lastDescription)
                {
                    newCell.Add(OfficeWordAPIUtil.CreateParagraph(item.module, HorizontalAlignmentType.Left, true));
                    newCell.GridSpan = 3;
                    Row catRow = new Row();
                    catRow.Add(newCell);
                    ReportModernUtil.AddRowToTableReportModernization(t, catRow, 0);


                    // Fresh cells are created after the heading row is added, so the task row
                    // below does not reuse the cell that now belongs to the heading row.
                    newCell = new Cell();
                    newCell2 = new Cell();
                    newCell3 = new Cell();
                }

                lastDescription = item.module;                

                // A passed task shows a check mark in the first column and any other task shows an
                // X mark.
                if (item.isPassed)
                    newCell.Add(OfficeWordAPIUtil.Check_Mark());
                else
                    newCell.Add(OfficeWordAPIUtil.X_Mark());

                newCell2.Add(OfficeWordAPIUtil.CreateParagraph(item.task, HorizontalAlignmentType.Left, false));
                newCell3.Add(OfficeWordAPIUtil.CreateParagraph(item.description, HorizontalAlignmentType.Left, false));

                Row newRow = new Row();
                newRow.Add(newCell);
                newRow.Add(newCell2);
                newRow.Add(newCell3);
                ReportModernUtil.AddRowToTableReportModernization(t, newRow);
                // The mark font size is applied to the whole table after each added row, so marks
                // in every row end up at size 28.
                OfficeWordAPIUtil.Change_CheckMark_XMark_FontSize(t, 28);
            }

            // The table is added once all rows are in place. With no discovery tasks it holds only
            // the header row.
            doc.Body.Add(t);
        }
        
        /// <summary>
        /// Creates a collection of horizontal progress bars that represent the "risk score" for each scan.
        /// </summary>
        private void DisplayRiskScore(WordDocument doc, NISTRiskReportVariables2 nistRiskReportVariables)
        {
 
            // The transparency flag for the per-module meter images comes from the Risk_Meter
            // setting. The same setting is also passed to the overall meter below.
            bool chartTransparency = OfficeWordAPIUtil.Risk_Meter;

            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, nistRiskReportVariables.t21, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("RiskScore", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            OfficeWordAPIUtil.AddParagraph(doc, IL8NHelper._getstring(category, "S27", "The Risk Score is a value from 0 to 100, where 100 represents significant risk and potential issues. The score is risk associated with the highest risk issue."));

            OfficeWordAPIUtil.AddEmptyParagraph(doc);

            // The overall meter shows the highest current score across modules and, when
            // hasPrevious is set, the highest previous score. MaxRiskScore may set hasPrevious
            // itself.
            var riskScore = MaxRiskScore(nistRiskReportVariables.riskScore, nistRiskReportVariables);
            RiskMeterUtil.AddRiskMeterImageDrawingObjectToDoc(doc, riskScore, OfficeWordAPIUtil.Risk_Meter, OfficeWordAPIUtil.Risk_Meter2020);

            OfficeWordAPIUtil.AddParagraph(doc, "");

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // Column widths are percentages: module name and risk meter image.
            int[] columnWidthPercentDiscoveryRiskScore = { 15, 85 };
            Table t = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
            Paragraph[] headerParagraphArray = new Paragraph[2];
            headerParagraphArray[0] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S28", "Issue Type"), HorizontalAlignmentType.Left, true);
            headerParagraphArray[1] = OfficeWordAPIUtil.CreateParagraph(IL8NHelper._getstring(category, "S29", "Risk Score"), HorizontalAlignmentType.Left, true);
            ReportModernUtil.CreateHeaderRowReportModernization(headerParagraphArray, columnWidthPercentDiscoveryRiskScore, "", t);

            Paragraph[] paragraphArray = new Paragraph[2];
            foreach (RiskScoreStruct item in nistRiskReportVariables.riskScore)
            {
                // In the snapshot variant a module named "Cyber Liability" is skipped. Spaces are
                // removed before the comparison, so the same name matches as in the bookmark built
                // below.
                if (nistRiskReportVariables.isForSnapshotBrivolorReport && (item.module.Replace(" ","") + "RiskScore").Equals("CyberLiabilityRiskScore"))
                {
                    continue;
                }

                Cell newCell = new Cell();
                Cell newCell2 = new Cell();


                Paragraph p = new Paragraph();

                if (OfficeWordAPIUtil.ReportModernizationEnabled)
                {
                    // The meter image is drawn from the module's zero to two scores.
                    Bitmap riskMeterImage = RiskMeterUtil.GetRiskMeterImage(item.riskScore, chartTransparency, OfficeWordAPIUtil.Risk_Meter2020);
                    // The scale factor maps the image to 500 pixels wide while keeping its aspect
                    // ratio. For example, a 1000 by 388 image gives a factor of 0.5 and is
                    // embedded at 500 by 194.
                    decimal scaleFactor = (decimal)500 / (decimal)riskMeterImage.Width;
                    decimal newWidth = scaleFactor * riskMeterImage.Width;
                    decimal newHeight = scaleFactor * riskMeterImage.Height;
                    p = ChartsAndGraphs.GetParagraphFromImageScale(riskMeterImage, (int)newWidth, (int)newHeight, HorizontalAlignmentType.Center);
                    // The bitmap is disposed once it has been turned into a paragraph, so no image
                    // handle stays open across loop iterations.
                    riskMeterImage.Dispose();
                }
                else
                {
                    Bitmap riskMeterImage2 = RiskMeterUtil.GetRiskMeterImage(item.riskScore, chartTransparency, OfficeWordAPIUtil.Risk_Meter2020);
                    // This branch always embeds the meter at a fixed 500 by 194, whatever size the
                    // image has.
                    p = ChartsAndGraphs.GetParagraphFromImageScale(riskMeterImage2, 500, 194, HorizontalAlignmentType.Center);
                    riskMeterImage2.Dispose();
                }



                // Any module whose name contains "NIST" is labelled "NIST CSF" in the table. Other
                // modules show their name as stored.
                if (item.module.Contains("NIST"))
                    newCell.Add(OfficeWordAPIUtil.CreateParagraph("NIST CSF", HorizontalAlignmentType.Left, true));
                else
                    newCell.Add(OfficeWordAPIUtil.CreateParagraph(item.module, HorizontalAlignmentType.Left, true));
                               
                newCell2.Add(p);


                Row newRow = new Row();
                newRow.Add(newCell);
                newRow.Add(newCell2);
                // The bookmark name is the module name without spaces plus "RiskScore", which
                // matches the contents keys such as "SecurityRiskScore". It is added to the
                // document body, while the row goes into the table that is added at the end.
                OfficeWordAPIUtil.AddBookmark(item.module.Replace(" ", "") + "RiskScore", doc);
                ReportModernUtil.AddRowToTableReportModernization(t, newRow);
                // Row colours are applied after the row is added to the table.
                OfficeWordAPIUtil.SetRowColor(newRow, "white", "tabletext");
                
            }

            // The explanatory text appears only when at least one module has a risk score entry,
            // and it comes before the table in the document.
            if (nistRiskReportVariables.riskScore.Count > 0)
            {
                OfficeWordAPIUtil.AddParagraph(doc, nistRiskReportVariables.t29);
            }

            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The table is added after the explanatory paragraph and an empty line, so the text
            // sits above the table.
            doc.Body.Add(t);
        }

        /// <summary>
        /// Creates a series of stacked bar graphs that represent a count of the number of times each issue has appeared.
        /// </summary>
        private void DisplayIssuesGraph(WordDocument doc, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, nistRiskReportVariables.t30, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueGraph", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            OfficeWordAPIUtil.AddParagraph(doc, nistRiskReportVariables.t31);
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc);
            // The first chart shows the issues of all modules merged by IssueSum. Its title is the
            // section title from the state object.
            OfficeWordAPIUtil.AddParagraph(14, doc, nistRiskReportVariables.t30, HorizontalAlignmentType.Center, true);
            
            doc.Body.Add(this.ChartQualityIssueSummary(nistRiskReportVariables.consolidatedIssue, "", nistRiskReportVariables));
                        
            // The weighted score line is one centered paragraph made of a bold label run followed
            // by the formula text run.
            Run runTotalScore = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S30", "Weighted Score: "), true);
            Run runWeightedScore = OfficeWordAPIUtil.CreateRun(IL8NHelper._getstring(category, "S31", "Risk Score x Number of Incidents = Total points: Total percent (%)"));
            
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            Paragraph paragraphAnalysis = OfficeWordAPIUtil.CreateParagraph("", HorizontalAlignmentType.Center);
            paragraphAnalysis.Add(runTotalScore);
            paragraphAnalysis.Add(runWeightedScore);
            doc.Body.Add(paragraphAnalysis);
            OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);

            // After the overall chart, one chart is drawn per module in issueDictionary order,
            // skipping "Cyber Liability" in the snapshot variant.
            foreach (IssuesStruct item in nistRiskReportVariables.issueDictionary)
            {
                if (nistRiskReportVariables.isForSnapshotBrivolorReport && (item.module.Replace(" ", "") + "IssueGraph").Equals("CyberLiabilityIssueGraph"))
                {
                    continue;
                }

                // The bookmark name is the module name without spaces plus "IssueGraph", the
                // target of the matching contents sub-entry.
                OfficeWordAPIUtil.AddBookmark(item.module.Replace(" ", "") + "IssueGraph", doc);
                // Modules whose name contains "NIST" are titled "NIST CSF" followed by the
                // localized "Issue Graph". Other modules use their own name in front of it.
                if (item.module.Contains("NIST"))
                {
                    string text2 = "NIST CSF " + IL8NHelper._getstring(category, "S32", "Issue Graph");
                    OfficeWordAPIUtil.AddParagraph(14, doc, text2, HorizontalAlignmentType.Center, true);
                }
                else
                {
                    string text3 = item.module + " " + IL8NHelper._getstring(category, "S32", "Issue Graph");
                    OfficeWordAPIUtil.AddParagraph(14, doc, text3, HorizontalAlignmentType.Center, true);
                }

                // The empty graph text is passed through to the chart builder for every module
                // chart, as it is for the overall chart.
                doc.Body.Add(this.ChartQualityIssueSummary(item.issues, "", nistRiskReportVariables));
            }
        }

        /// <summary>
        /// Creates a list of legends for the bar graphs to represent what each bar within represents.
        /// </summary>
        private void DisplayIssuesSummary(WordDocument doc, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            OfficeWordAPIUtil.AddPageBreakParagraphStyle(doc, nistRiskReportVariables.t39, "Heading 1");
            OfficeWordAPIUtil.AddBookmark("IssueSummary", doc);

            OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);
            
            // One legend block per module, in issueDictionary order, with the same "Cyber
            // Liability" skip in the snapshot variant.
            foreach (var item in nistRiskReportVariables.issueDictionary)
            {
                if (nistRiskReportVariables.isForSnapshotBrivolorReport && (item.module.Replace(" ", "") + "IssueSummary").Equals("CyberLiabilityIssueSummary"))
                {
                    continue;
                }

                if (item.module.Contains("NIST"))
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, "NIST CSF Issue Summary", "Heading 2");
                }
                else
                {
                    OfficeWordAPIUtil.AddParagraphStyle(doc, item.module + " Issue Summary", "Heading 2");
                }

                // The bookmark name is the module name without spaces plus "IssueSummary". It is
                // placed after the heading and matches the contents sub-entry.
                OfficeWordAPIUtil.AddBookmark(item.module.Replace(" ", "") + "IssueSummary", doc);
                OfficeWordAPIUtil.AddEmptyParagraph(doc, 1);

                // The module's issue list is rebuilt from the state object instead of reusing
                // issueDictionary, and it overwrites consolidatedIssue. After this loop the field
                // holds the last module's issues.
                nistRiskReportVariables.consolidatedIssue = GetIssueDetailDataSet(item.module, nistRiskReportVariables);

                // Legend swatches are drawn in 3D style only when the chart quality is
                // Transparent3D, using the style's alpha value, so they match the bars drawn in
                // DisplayIssuesGraph.
                ReportModernUtil.IssueGraphLegendTableReportModernization(nistRiskReportVariables.consolidatedIssue, doc, nistRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D, new ChartSettings(nistRiskReportVariables._reportStyle.GetAlphaValue()));

                OfficeWordAPIUtil.AddEmptyParagraph(doc, 2);
            }
        }

        /// <summary>
        /// Returns a collection of record that represent tasks used during the discovery of network properties within the network.
        /// </summary>
        private List<DiscoveryTasksStruct> DiscoveryTasksNetwork(AssessmentData data)
        {
            // Each discovery task reported by the scan data becomes one "Network" row. isPassed
            // takes the task's discovered flag, and the task name and description are copied as
            // they are.
            var discoveryTasks = data.GetDiscoveryTasks();
            List<DiscoveryTasksStruct> list = new List<DiscoveryTasksStruct>();

            foreach (DiscoveryTask item in discoveryTasks)
            {
                DiscoveryTasksStruct newItem;
                newItem = new DiscoveryTasksStruct();
                newItem.module = "Network";
                newItem.isPassed = item.discovered;
                newItem.task = item.task;
                newItem.description = item.description;
                list.Add(newItem);
            }

            return list;
        }

        /// <summary>
        /// Returns a collection of record that represent tasks used during the discovery of security properties within the network. 
        /// </summary>
        private List<DiscoveryTasksStruct> DiscoveryTasksSecurity(SecurityAssessment securityData, OpenVasBuilder openVasBuilder, List<WifiScan> wifiScans, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            // Builds a fixed list of eight "Security" tasks. securityData, openVasBuilder,
            // wifiScans and securityData.ComputerList are all dereferenced, so each must be
            // non-null.
            List<DiscoveryTasksStruct> list = new List<DiscoveryTasksStruct>();

            DiscoveryTasksStruct item;
            item = new DiscoveryTasksStruct();
            item.module = "Security";
            // Both protocol tasks take their pass mark from the same testports flag.
            item.isPassed = securityData.testports;
            item.task = IL8NHelper._getstring(category, "S45", "Detect System Protocol Leakage");
            item.description = IL8NHelper._getstring(category, "S46", "Detects outbound protocols that should not be allowed.");

            DiscoveryTasksStruct item2;
            item2 = new DiscoveryTasksStruct();
            item2.module = "Security";
            item2.isPassed = securityData.testports;
            item2.task = IL8NHelper._getstring(category, "S47", "Detect Unrestricted Protocols");
            item2.description = IL8NHelper._getstring(category, "S48", "Detects system controls for protocols that should be allowed but restricted.");

            DiscoveryTasksStruct item3;
            item3 = new DiscoveryTasksStruct();
            item3.module = "Security";
            // The user controls task passes when URL testing was performed, according to testurls.
            item3.isPassed = securityData.testurls;
            item3.task = IL8NHelper._getstring(category, "S49", "Detect User Controls");
            item3.description = IL8NHelper._getstring(category, "S50", "Determines if controls are in place for user web browsing.");

            DiscoveryTasksStruct item4;
            item4 = new DiscoveryTasksStruct();
            item4.module = "Security";
            // The wireless task passes when at least one WiFi scan was supplied, whatever the
            // scans found.
            item4.isPassed = wifiScans.Count > 0;
            item4.task = IL8NHelper._getstring(category, "S51", "Detect Wireless Access");
            item4.description = IL8NHelper._getstring(category, "S52", "Detects and determines if wireless networks are available and secured.");

            DiscoveryTasksStruct item5;
            item5 = new DiscoveryTasksStruct();
            item5.module = "Security";
            // The external vulnerability task passes when the OpenVAS builder reports any scans.
            item5.isPassed = openVasBuilder.HasScans();
            item5.task = IL8NHelper._getstring(category, "S53", "External Security Vulnerabilities");
            item5.description = IL8NHelper._getstring(category, "S54", "Performs a detailed External Vulnerability Scan. Lists and categorizes external security threats.");

            DiscoveryTasksStruct item6;
            item6 = new DiscoveryTasksStruct();
            item6.module = "Security";
            // The share permission, domain policy and local policy tasks all pass together when
            // the security data lists at least one computer.
            item6.isPassed = securityData.ComputerList.Count > 0;
            item6.task = IL8NHelper._getstring(category, "S55", "Network Share Permissions");
            item6.description = IL8NHelper._getstring(category, "S56", "Documents access to file system shares.");

            DiscoveryTasksStruct item7;
            item7 = new DiscoveryTasksStruct();
            item7.module = "Security";
            item7.isPassed = securityData.ComputerList.Count > 0;
            item7.task = IL8NHelper._getstring(category, "S57", "Domain Security Policy");
            item7.description = IL8NHelper._getstring(category, "S58", "Documents domain computer and domain controller security policies.");

            DiscoveryTasksStruct item8;
            item8 = new DiscoveryTasksStruct();
            item8.module = "Security";
            item8.isPassed = securityData.ComputerList.Count > 0;
            item8.task = IL8NHelper._getstring(category, "S59", "Local Security Policy");
            item8.description = IL8NHelper._getstring(category, "S60", "Documents and assesses consistency of local security policies.");

            // The order of the adds sets the row order in the discovery tasks table.
            list.Add(item);
            list.Add(item2);
            list.Add(item3);
            list.Add(item4);
            list.Add(item5);
            list.Add(item6);
            list.Add(item7);
            list.Add(item8);
            return list;
        }

        /// <summary>
        /// Calculate the risk score analysis for the module.
        /// </summary>
        private static void GetRiskScore(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            // Builds a list of up to two scores: the current issues' score first, then the
            // previous issues' score. Both lists must be non-null because Count is read on each.
            List<int> list = new List<int>();

            // An empty current list adds no score. If the previous list is non-empty, its score
            // then sits at index 0, which MaxRiskScore and the meter read as the first value.
            if (currentIssues.Count > 0)
                list.Add(Issue.CalculateRiskScore(currentIssues));

            if (previousIssues.Count > 0)
                list.Add(Issue.CalculateRiskScore(previousIssues));

            RiskScoreStruct newItem;

            newItem = new RiskScoreStruct();
            newItem.module = moduleString;
            newItem.riskScore = list;
            // The entry is appended even when both lists are empty, so every included module gets
            // a table row, drawn from an empty score list.
            nistRiskReportVariables.riskScore.Add(newItem);
        }

        /// <summary>
        /// Returns a collection of record that represent the values used within bar graphs based on the type of issue.
        /// </summary>
        private static void GetIssuesStruct(string moduleString, List<IssueDetail> currentIssues, List<IssueDetail> previousIssues, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            // An empty previous list is turned into null so IssueUtil.GetIssueList receives the
            // same no-previous value that GetIssueDetailDataSet passes when hasPrevious is false.
            if (previousIssues.Count == 0)
            {
                previousIssues = null;
            }

            IssuesStruct newItem;
            newItem = new IssuesStruct();
            newItem.module = moduleString;
            // The resulting dictionary feeds one module chart in DisplayIssuesGraph. The summary
            // section rebuilds its own copy.
            newItem.issues = IssueUtil.GetIssueList(currentIssues, previousIssues);
            nistRiskReportVariables.issueDictionary.Add(newItem);
        }

        /// <summary>
        /// Determines the testing quality of the system and breaks the issues down into categories for use by graph.
        /// </summary>
        private Paragraph ChartQualityIssueSummary(SortedDictionary<int, List<IssueObj>> issueDictionary, string graphText, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            // If the style's chart quality matches none of the three cases below, this empty
            // paragraph is returned and no chart appears.
            Paragraph paragraph = new Paragraph();
            // The same extra chart settings are used for every chart quality.
            ExtraChartSettingsReportModernization extraChartSettingsReportModernization = new ExtraChartSettingsReportModernization(true, false, false, -1);

            if (nistRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Legacy)
            {
                // The legacy bar graph is embedded 640 wide at the bitmap's full height.
                Bitmap bitmap = ChartsAndGraphs.IssueBarGraph(issueDictionary, graphText, extraChartSettingsReportModernization);
                paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap, 640, bitmap.Height);
                bitmap.Dispose();
            }
            else if (nistRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Standard2D)
            {
                Bitmap bitmap2 = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, false, new ChartSettings(nistRiskReportVariables._reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                // The larger graph is embedded 640 wide at a third of its height. For example, a
                // 1920 by 900 bitmap is placed at 640 by 300, which keeps its aspect ratio only
                // when the width is three times 640.
                paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap2, 640, bitmap2.Height / 3);
                bitmap2.Dispose();
            }
            else if (nistRiskReportVariables._reportStyle.GetChartQuality() == IReportStyle.ChartQuality.Transparent3D)
            {
                // The same as Standard2D except for the 3D flag, which is true here.
                Bitmap bitmap3 = ChartsAndGraphs.IssueBarGraphBigger(issueDictionary, graphText, true, new ChartSettings(nistRiskReportVariables._reportStyle.GetAlphaValue()), extraChartSettingsReportModernization);
                paragraph = ChartsAndGraphs.GetParagraphFromImageScale(bitmap3, 640, bitmap3.Height / 3);
                bitmap3.Dispose();
            }

            return paragraph;
        }

        /// <summary>
        /// Retrieves information about discovered properties within the network.
        /// </summary>
        private void NetworkDepend(AssessmentData data, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            
            // Copies counts and lists from the network scan data onto the state object, for web
            // ports, printers, SQL servers, MX records, operating systems, base computer details
            // and disks.
            SummaryInformation summaryInformation = data.GetSummaryInformation();
            nistRiskReportVariables._webServerCount = data.GetWebPortsCount();
            nistRiskReportVariables._printerCount = data.GetPrinterCount();
            nistRiskReportVariables._sqlServerCount = data.GetSqlServersCount();
            nistRiskReportVariables._mxRecordCount = data.GetMxRecordsCount();
            // "Unidentified OS" is passed as the argument to the operating system count lookup.
            nistRiskReportVariables._osCounts = data.GetOperatingSystemCounts("Unidentified OS");
            nistRiskReportVariables._allComputers = data.GetAllComputerDetails(AssessmentData.ComputerParts.Base);
            nistRiskReportVariables._diskList = DiskUtil.GetDiskList(data);
        }

        /// <summary>
        /// Retrieves records from the security assessment data.
        /// </summary>
        private void SecurityDepend(SecurityAssessment securityData, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            // Only the site-category restriction percentages and the policy consistency are taken
            // from the security data.
            nistRiskReportVariables._restrictionPcts = securityData.GetSiteCategoryRestrictionPcts();
            nistRiskReportVariables._policyConsistency = securityData.GetPolicyConsistency();
        }

        /// <summary>
        /// Returns large risk score based on current and most recent scans.
        /// </summary>
        private List<int> MaxRiskScore(List<RiskScoreStruct> riskScore, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            // Collects each module's first score into currentScan and its second score, if any,
            // into priorScan, then returns the highest of each. For example, Network [70, 55],
            // Security [40] and NIST [] give currentScan {70, 40} and priorScan {55}, and the
            // method returns [70, 55].
            List<int> currentScan = new List<int>();
            List<int> priorScan = new List<int>();

            foreach (RiskScoreStruct item in riskScore)
            {
                // Modules with no scores add nothing to either list.
                if (item.riskScore.Count < 1)
                    continue;

                currentScan.Add(item.riskScore.ElementAt(0));
                if (item.riskScore.Count < 2)
                    continue;

                priorScan.Add(item.riskScore.ElementAt(1));
                // Finding a second score sets the shared hasPrevious flag as a side effect. This
                // can also change what IssueSum and GetIssueDetailDataSet include if they run
                // afterwards.
                nistRiskReportVariables.hasPrevious = true;
            }

            // Each list gets a 0 when it is empty, so Max never runs on an empty sequence. With no
            // scores at all the result is [0], or [0, 0] when hasPrevious was already set.
            if (currentScan.Count == 0)
                currentScan.Add(0);
            if (priorScan.Count == 0)
                priorScan.Add(0);
            
            List<int> list = new List<int>();
            list.Add(currentScan.Max());
            // The second value is added only when hasPrevious is true, so the meter shows a prior
            // reading only when some previous data exists.
            if (nistRiskReportVariables.hasPrevious)
                list.Add(priorScan.Max());
            return list;
        }

        /// <summary>
        /// Retrieves the issue detail information for each section of the report.
        /// </summary>
        private SortedDictionary<int, List<IssueObj>> GetIssueDetailDataSet(string module, NISTRiskReportVariables2 nistRiskReportVariables)
        {
            // Module names other than "Network", "Security" and "NIST" fall through to the default
            // case and return this empty dictionary.
            SortedDictionary<int, List<IssueObj>> issues = new SortedDictionary<int, List<IssueObj>>();

            switch (module)
            {
                case "Network":
                    // Previous details are passed only when the shared hasPrevious flag is set.
                    // This means a module without its own previous data can still receive its
                    // previous list when another module set the flag.
                    issues = IssueUtil.GetIssueList(nistRiskReportVariables.currentNetworkIssueDetail, nistRiskReportVariables.hasPrevious ? nistRiskReportVariables.previousNetworkIssueDetail : null);
                    break;
                case "Security":
                    issues = IssueUtil.GetIssueList(nistRiskReportVariables.currentSecurityIssueDetail, nistRiskReportVariables.hasPrevious ? nistRiskReportVariables.previousSecurityIssueDetail : null);
                    break;
                case "NIST":
                    issues = IssueUtil.GetIssueList(nistRiskReportVariables.currentNISTIssueDetail, nistRiskReportVariables.hasPrevious ? nistRiskReportVariables.previousNISTIssueDetail : null);
                    break;
                default:
                    break;
            }

            return issues;
        }

        /// <summary>
        /// Returns a dictionary of issues based on the risk score. These issues are later converted into stacked bar graphs and are used to generate the issue summary legend.
        /// </summary>
        private SortedDictionary<int, List<IssueObj>> IssueSum(NISTRiskReportVariables2 nistRiskReportVariables)
        {
            // The current details of all three modules are concatenated in Network, Security, NIST
            // order. AddRange requires each list to be non-null, so the state object must provide
            // empty lists for modules that were skipped.
            List<IssueDetail> currentIssueDetailArray = new List<IssueDetail>();
            currentIssueDetailArray.AddRange(nistRiskReportVariables.currentNetworkIssueDetail);
            currentIssueDetailArray.AddRange(nistRiskReportVariables.currentSecurityIssueDetail);
            currentIssueDetailArray.AddRange(nistRiskReportVariables.currentNISTIssueDetail);

            List<IssueDetail> previousIssueDetailArray = new List<IssueDetail>();
            // When hasPrevious is set, all three previous lists are concatenated too, even if only
            // one module had previous data. Each of them must therefore be non-null.
            if (nistRiskReportVariables.hasPrevious)
            {
                previousIssueDetailArray.AddRange(nistRiskReportVariables.previousNetworkIssueDetail);
                previousIssueDetailArray.AddRange(nistRiskReportVariables.previousSecurityIssueDetail);
                previousIssueDetailArray.AddRange(nistRiskReportVariables.previousNISTIssueDetail);
                return IssueUtil.GetIssueList(currentIssueDetailArray, previousIssueDetailArray);
            }
            else
                return IssueUtil.GetIssueList(currentIssueDetailArray, null);

        }
    }
}
