/*
 * Builds a landscape Word report from collected Azure inventory and writes it to a stream, or
 * returns it as a byte array. GenerateAssessmentDocumentBytes wraps GenerateAssessmentDocument
 * around a MemoryStream. GenerateAssessmentDocument switches the thread culture to the one stored
 * with the data, prepares the page, styles, headers, footers and cover page, then writes eleven
 * headed sections, one table per Azure entity kind. It closes with a plain-text block of row
 * counts read straight from the SQLite tables. The static helpers below add headings with
 * bookmarks, indented, bulleted and coloured paragraphs, and highlighted paragraphs. Per-call
 * state travels in a MicrosoftCloudPracticeReportAVariables object, while a few Run and formatting
 * objects are static and shared by every call.
 */
using System;
using Independentsoft.Office.Word;
using NetworkAssessment.Util;
using System.Drawing;

using Independentsoft.Office;
using Independentsoft.Office.Word.Formatting;
using Independentsoft.Office.Word.Sections;
using Independentsoft.Office.Word.Tables;
using NetworkAssessment.Util.CustomReports;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Globalization;
using NetworkAssessment.IL8N;
using NetworkAssessment.Reports.Util;
using NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util;
using System.IO;
using System.Data;
using NetworkAssessment.Reports.Customization;
using NetworkAssessment.Survey.Model;
using NetworkAssessment.SQLite.Data;
using NetworkAssessment.style;

namespace NetworkAssessment.Reports.MicrosoftCloudAssessmentReports {
    /// <summary>
    /// Holds only static members, so each report is built through the static entry points and needs
    /// no instance. Per-report data goes through the nested variables object rather than through
    /// static fields.
    /// </summary>
    public class MicrosoftCloudPracticeReportA {
        /// <summary>
        /// Serves as the IL8NHelper category for every localized string in this report. It is also
        /// the fallback text for the header and the first heading when key S1 has no translation.
        /// </summary>
        public const string category = "Microsoft Cloud Practice Report A";

        /// <summary>
        /// A single shared instance. RedBoldOn assigns this same object to every run it is given,
        /// so changing its properties would change the colour of all those runs at once.
        /// </summary>
        public static Independentsoft.Office.Word.RunContentColor redRunContentColor = new RunContentColor();
        /// <summary>
        /// Shared single-line underline object. UnderlineOn assigns it to each run it is passed.
        /// </summary>
        public static Independentsoft.Office.Word.Underline singleUnderline = new Underline(UnderlinePattern.Single);

        /// <summary>
        /// Static run holding a period. Being static, the same Run object is shared across every
        /// report generated in the process.
        /// </summary>
        public static Independentsoft.Office.Word.Run periodRun = new Run(".");
        /// <summary>
        /// In the code here this is built exactly like periodRun: a plain "." run with no colour or
        /// bold applied. It only becomes red and bold if something passes it through RedBoldOn.
        /// </summary>
        public static Independentsoft.Office.Word.Run periodRedBoldRun = new Run(".");

        /// <summary>
        /// Carries the state of one report generation, so concurrent or repeated calls do not share
        /// the style or template through static fields.
        /// </summary>
        public class MicrosoftCloudPracticeReportAVariables {
            /// <summary>
            /// Set by GenerateAssessmentDocument to the style the caller passed in. It is a
            /// reference to that same object, so the landscape and padding settings applied through
            /// it stay on the caller's style after the call returns.
            /// </summary>
            public NetworkAssessment.style.IReportStyle _reportStyle;
            /// <summary>
            /// Filled from the optional argument of GenerateAssessmentDocumentBytes and left null
            /// when no template is given.
            /// </summary>
            public CustomReportTemplate customReportTemplate = null;
        }

        /// <summary>
        /// Entry point that returns the finished .docx as bytes. It creates a fresh variables
        /// object holding the optional template, renders into an in-memory stream, and copies that
        /// stream out. GenerateAssessmentDocument catches and logs its own exceptions. So a failed
        /// generation does not throw here; it returns whatever the stream holds, which is empty if
        /// the failure happened before doc.Save.
        /// </summary>
        public static byte[] GenerateAssessmentDocumentBytes(ReportTheme theme,
            IReportStyle reportStyle,
            AzureData azureData, List<NetworkAssessment.Survey.Model.Survey> currentSurveys,
            CustomReportTemplate passedCustomReportTemplate = null) {
            // A new variables object on every call keeps the template and style of one report
            // apart from any other report being generated.
            MicrosoftCloudPracticeReportAVariables microsoftCloudPracticeReportAVariables = new MicrosoftCloudPracticeReportAVariables();
            microsoftCloudPracticeReportAVariables.customReportTemplate = passedCustomReportTemplate;

            // The stream is never rewound or disposed here. ToArray copies the whole buffer
            // regardless of the stream position, so rewinding is not needed to get the bytes.
            MemoryStream outStream = new MemoryStream();
            GenerateAssessmentDocument(theme, reportStyle, outStream, azureData, currentSurveys, microsoftCloudPracticeReportAVariables);
            // ToArray returns a new array, so the caller owns its result independently of the
            // stream.
            return outStream.ToArray();
        }

        /// <summary>
        /// Renders the full report into outStream. The order is: save the current culture, switch
        /// to the data's culture, configure the section and the style, add headers, footers, cover
        /// table and page break, then the H1 heading. After that come the eleven section tables,
        /// then the count summary, then trailing cleanup and Save. Any exception in that sequence
        /// is logged rather than rethrown. The culture is restored after the catch, so it is reset
        /// whether or not generation succeeded. azureData must be non-null, because its culture is
        /// read before any null check.
        /// </summary>
        public static void GenerateAssessmentDocument(ReportTheme theme,
            IReportStyle reportStyle,
            Stream outStream,
            AzureData azureData, List<NetworkAssessment.Survey.Model.Survey> currentSurveys,
            MicrosoftCloudPracticeReportAVariables microsoftCloudPracticeReportAVariables) {

            //----- localization Code for date type
            System.Globalization.CultureInfo oldCulture = Thread.CurrentThread.CurrentCulture;
            // Stored before the try block, so the style is already in the variables object even if
            // the culture switch below throws.
            microsoftCloudPracticeReportAVariables._reportStyle = reportStyle;
            //-------

            try {
                // An empty or null culture string falls back to en-US. Otherwise the stored name
                // is passed to CultureInfo, which throws for a name it does not recognise. That
                // exception lands in the outer catch, so no document is saved. The culture affects
                // how dates and numbers format for the rest of the run, including the count
                // strings produced by ToString in the summary.
                if (String.IsNullOrEmpty(azureData.culture))
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                else
                    Thread.CurrentThread.CurrentCulture = new CultureInfo(azureData.culture);

                // These two settings are written onto the caller's style object, not a copy, and
                // stay set after the report finishes. They are applied before SetHeadersAndFooters
                // and AddCoverTable, so both of those calls run on the landscape configuration.
                microsoftCloudPracticeReportAVariables._reportStyle.IsLandscape = true;
                microsoftCloudPracticeReportAVariables._reportStyle.HeaderPadding = 80;
                OfficeWordAPIUtil _officeWordAPIUtil = new OfficeWordAPIUtil(theme);
                ChartsAndGraphs chartsAndGraph = new ChartsAndGraphs(theme);
                // The single document that every later call appends to. Content is added strictly
                // in the order the calls below are made.
                WordDocument doc = new WordDocument();

               
                // Margins come from a shared static on OfficeWordAPIUtil, so this report uses the
                // same margins as any other report that reads that property.
                PageMargins margin = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.Margins;
                Independentsoft.Office.Word.Sections.Section section = new Independentsoft.Office.Word.Sections.Section();
                section.PageMargins = margin;

             
                // The page size is taken from the style rather than fixed here. That keeps the
                // section size consistent with the IsLandscape flag set just above.
                section.PageSize = microsoftCloudPracticeReportAVariables._reportStyle.GetLandscapePageSize();

                doc.Body.Section = section;
                // The headings added later refer to styles by name ("Heading 1", "Heading 2",
                // "Heading 3"). The style definitions are installed here, before any styled
                // paragraph is added.
                doc.StyleDefinitions = NetworkAssessment.Reports.Util.OfficeWordAPIUtil.CreateStyles();

                //Headers and Footers
                String Header = IL8NHelper._getstring(category, "S1", category);
                // Header and Header_left both look up key S1 with the same default, so they always
                // hold the same text. The footer uses key S2, and Header_center uses key S3, which
                // shares the footer's default text.
                String Footer = IL8NHelper._getstring(category, "S2", "MICROSOFT CLOUD ASSESSMENT");

                // some match matching with other reports
                String Header_left = IL8NHelper._getstring(category, "S1", category);
                // Only used in the ReportName list below. It is not passed to
                // SetHeadersAndFooters.
                String Header_center = IL8NHelper._getstring(category, "S3", "MICROSOFT CLOUD ASSESSMENT");


                // Only Header and Footer go to SetHeadersAndFooters. The report's top-level
                // heading later reuses the same Header text.
                microsoftCloudPracticeReportAVariables._reportStyle.SetHeadersAndFooters(doc, Header, Footer);
                // The list puts the centre text first and the left text second. Anything that
                // reads ReportName by index depends on that order.
                microsoftCloudPracticeReportAVariables._reportStyle.ReportName = new List<String>() { Header_center, Header_left };

                // ReportName and the landscape flags are set before this call, so anything the
                // style reads from them while building the cover sees these values. The page break
                // that follows puts the report body on a fresh page after the cover.
                microsoftCloudPracticeReportAVariables._reportStyle.AddCoverTable(doc);
                NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddPageBreak(doc);

                // ================================= Report start===============================================

                AddH1(doc, Header);

                // These locals are used only by the summary block at the end. message_0 collects
                // its text and overview_data holds its label and count pairs.
                String p, message_0;
                Dictionary<String, String> overview_data;
                string fail_0;

                //Azure Subscription
                bool has_data_0 = true;
                // Every section below follows the same pattern. It prepares a localized
                // not-available text, writes an empty paragraph, a bookmarked heading and another
                // empty paragraph, then defines the columns and fetches the rows. It builds the
                // table with the modern or classic builder and hands table and text to
                // OutputTableOrNotAvailableMessage. Many strings share key S9999, so their
                // displayed text comes from the default argument unless the lookup resolves
                // otherwise.
                string nodata_0 = IL8NHelper._getstring(category, "S9999", "Azure Subscription Data is not available.");
                // The empty paragraphs before and after each heading set the vertical spacing
                // around it. Each heading goes through AddH2, so it gets a bookmark derived from
                // its text.
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure Subscription"));
                AddEmptyPara(doc);
                Table table_AzureSubscription = null;
                table_AzureSubscription = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Each pair is a localized column title and a width weight. The weights here are
                // 16+20+16+16+16+16 = 100, and every table in this report sums to 100 the same
                // way. A column added or removed should keep that total, as the other sections do.
                // The column order must match the order of values in each row returned by the data
                // helper.
                List<KeyValuePair<String, int>> atributes_AzureSubscription = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 16),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Id"), 20),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 16),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Display Name"), 16),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 16),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "State"), 16)
                };

                // Each inner list is one table row, in the column order defined just above. The
                // second argument false is passed only for subscriptions; the other data getters
                // take azureData alone.
                List<List<String>> values_AzureSubscription = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureSubscriptionData(azureData, false);
                
                // A global flag on OfficeWordAPIUtil picks the table builder. Both builders take
                // the same column and row lists, so switching the flag needs no change to the
                // data. The table created a few lines earlier is replaced by whichever builder
                // runs.
                table_AzureSubscription = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                          MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureSubscription, values_AzureSubscription) :
                                          MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureSubscription, values_AzureSubscription);
                
                // Receives both the built table and the section's not-available text. The helper
                // decides what goes into the document, so this section never checks for empty rows
                // itself.
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureSubscription, nodata_0);

                // Azure Resource Group
                bool has_data_1 = true;
                // Resource group section, built the same way as the subscription section. It has
                // seven columns: six weighted 14 and the subscription id weighted 16, for 6×14+16
                // = 100.
                string nodata_1 = IL8NHelper._getstring(category, "S9999", "Azure Resource Group Data is not available.");
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure Resource Group"));
                AddEmptyPara(doc);
                Table table_AzureResourceGroup = null;
                table_AzureResourceGroup = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                List<KeyValuePair<String, int>> atributes_AzureResourceGroup = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 14),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 14),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Id"), 16),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Name"), 14),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Type"), 14),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Location"), 14),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 14)
                };

                // Rows must supply seven values in the column order above, with subscription id in
                // third position.
                List<List<String>> values_AzureResourceGroup = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureResourceGroupData(azureData);
                
                table_AzureResourceGroup = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                           MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureResourceGroup, values_AzureResourceGroup) :
                                           MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureResourceGroup, values_AzureResourceGroup);

                // Like subscriptions and entity relationships, this section with few columns skips
                // the TableHeadersTextSize step that the wider tables use.
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureResourceGroup, nodata_1);

                // Azure Load Balancer
                bool has_data_2 = true;
                string nodata_2 = IL8NHelper._getstring(category, "S9999", "Azure Load Balancer Data is not available.");
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure Load Balancer"));
                AddEmptyPara(doc);
                Table table_AzureLoadBalancer = null;
                table_AzureLoadBalancer = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Fifteen columns. Five are weighted 6 (Id, Name, Type, Location, Unique Key) and
                // ten are weighted 7, giving 30+70 = 100.
                List<KeyValuePair<String, int>> atributes_AzureLoadBalancer = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Name"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Type"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Location"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Public IP Address"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Load Balancing Rule"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Health Probe"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Inbound NAT Rules"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Backend Address Pools"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Display Name"), 7)
                };

                // Each row must carry fifteen values in the column order above, ending with the
                // subscription id and display name.
                List<List<String>> values_AzureLoadBalancer = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureLoadBalancerData(azureData);
                
                table_AzureLoadBalancer = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                          MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureLoadBalancer, values_AzureLoadBalancer) :
                                          MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureLoadBalancer, values_AzureLoadBalancer);
                
                // The wider tables get an explicit header text size between building and output.
                // This one uses 13, while cloud service and role use 14 and database uses 15.
                OfficeWordAPIUtil.TableHeadersTextSize(table_AzureLoadBalancer, 13);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureLoadBalancer, nodata_2);

                //Azure Virtual Machine
                bool has_data_3 = true;
                string nodata_3 = IL8NHelper._getstring(category, "S9999", "Azure Virtual Machine Data is not available.");
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure Virtual Machine"));
                AddEmptyPara(doc);
                Table table_AzureVirtualMachine = null;
                table_AzureVirtualMachine = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // The widest table, at eighteen columns. The weights are
                // 5,6,6,6,7,7,6,5,5,5,5,5,6,5,5,5,5,6, which add to 100, so each column gets only
                // a small share.
                List<KeyValuePair<String, int>> atributes_AzureVirtualMachine = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 5),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Id"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Name"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Display Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Computer Name"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Type"), 5),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Location"), 5),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 5),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Status"), 5),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "OS Type"), 5),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Operating System"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "vCPU"), 5),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "RAM"), 5),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Host Group"), 5),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Host"), 5),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Public IP Address"), 6)
                };

                // Rows supply the eighteen values in the order above, including vCPU, RAM, host
                // group and host.
                List<List<String>> values_AzureVirtualMachine = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureVirtualMachineData(azureData);
                
                table_AzureVirtualMachine = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                            MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureVirtualMachine, values_AzureVirtualMachine) :
                                            MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureVirtualMachine, values_AzureVirtualMachine);
                
                // Header size 13, applied before output, so the smaller header text is already set
                // when the table is written into the document.
                OfficeWordAPIUtil.TableHeadersTextSize(table_AzureVirtualMachine, 13);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureVirtualMachine, nodata_3);

                //Azure SQL Server
                bool has_data_4 = true;
                string nodata_4 = IL8NHelper._getstring(category, "S9999", "Azure SQL Server Data is not available.");
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure SQL Server"));
                AddEmptyPara(doc);
                Table table_AzureSQLServer = null;
                table_AzureSQLServer = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Fourteen columns: Id weighted 6, three columns weighted 8 (subscription display
                // name and the two login columns), and ten weighted 7. That gives 6+24+70 = 100.
                List<KeyValuePair<String, int>> atributes_AzureSQLServer = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Location"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Display Name"), 8),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "State"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Active Directory Admin Login"), 8),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Administrator Login"), 8),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Version"), 7)
                };

                // Rows must follow the column order above, which puts subscription display name
                // before subscription id, unlike most other sections.
                List<List<String>> values_AzureSQLServer = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureSQLServerData(azureData);
                
                table_AzureSQLServer = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                       MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureSQLServer, values_AzureSQLServer) :
                                       MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureSQLServer, values_AzureSQLServer);
                
                // Header text size 13 for this fourteen-column table.
                OfficeWordAPIUtil.TableHeadersTextSize(table_AzureSQLServer, 13);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureSQLServer, nodata_4);

                //Azure Cloud Service
                bool has_data_5 = true;
                string nodata_5 = IL8NHelper._getstring(category, "S9999", "Azure Cloud Service Data is not available.");
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure Cloud Service"));
                AddEmptyPara(doc);
                Table table_AzureCloudService = null;
                table_AzureCloudService = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Fourteen columns: Id weighted 6, provisioning state and both subscription
                // columns weighted 8, and the other ten weighted 7, for 6+24+70 = 100.
                List<KeyValuePair<String, int>> atributes_AzureCloudService = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Location"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Host Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Label"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Provisioning State"), 8),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Status"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Id"), 8),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Display Name"), 8)
                };

                // Rows supply fourteen values in the column order above.
                List<List<String>> values_AzureCloudService = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureCloudServiceData(azureData);
                
                table_AzureCloudService = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                          MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureCloudService, values_AzureCloudService) :
                                          MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureCloudService, values_AzureCloudService);
                
                // This section uses header size 14, even though the equally wide SQL server table
                // uses 13.
                OfficeWordAPIUtil.TableHeadersTextSize(table_AzureCloudService, 14);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureCloudService, nodata_5);

                //Azure App Service
                bool has_data_6 = true;
                string nodata_6 = IL8NHelper._getstring(category, "S9999", "Azure App Service Data is not available.");
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure App Service"));
                AddEmptyPara(doc);
                Table table_AzureAppService = null;
                table_AzureAppService = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Fifteen columns. Five are weighted 6 (Id, Name, Type, Location, Status) and ten
                // are weighted 7, for 30+70 = 100.
                List<KeyValuePair<String, int>> atributes_AzureAppService = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Name"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Type"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Location"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "FTP Host Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "FTP Username"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "FTPS Host Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Host Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Status"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Display Name"), 7)
                };

                // Rows supply fifteen values in the order above, starting with the FTP and
                // host-name columns after Unique Key.
                List<List<String>> values_AzureAppService = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureAppServiceData(azureData);
                
                table_AzureAppService = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                        MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureAppService, values_AzureAppService) :
                                        MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureAppService, values_AzureAppService);
                
                // Header text size 13 for the app service table.
                OfficeWordAPIUtil.TableHeadersTextSize(table_AzureAppService, 13);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureAppService, nodata_6);

                //Azure Entity Relationship
                bool has_data_7 = true;
                string nodata_7 = IL8NHelper._getstring(category, "S9999", "Azure Entity Relationship Data is not available.");
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure Entity Relationship"));
                AddEmptyPara(doc);
                Table table_AzureEntityRelationship = null;
                table_AzureEntityRelationship = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Only five columns, each weighted 20 (5×20 = 100). Each row links an entity to
                // its parent by id and type.
                List<KeyValuePair<String, int>> atributes_AzureEntityRelationship = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 20),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 20),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Parent Id"), 20),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Parent Entity Type"), 20),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 20)
                };

                // Each row carries an entity's id and type, its parent's id and type, and a unique
                // key, in that order.
                List<List<String>> values_AzureEntityRelationship = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureEntityRelationshipData(azureData);
                
                table_AzureEntityRelationship = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                                MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureEntityRelationship, values_AzureEntityRelationship) :
                                                MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureEntityRelationship, values_AzureEntityRelationship);
                
                // With five wide columns this table is output without a header size adjustment.
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureEntityRelationship, nodata_7);

                //Azure Database
                bool has_data_8 = true;
                string nodata_8 = IL8NHelper._getstring(category, "S9999", "Azure Database Data is not available.");
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure Database"));
                AddEmptyPara(doc);
                Table table_AzureDatabase = null;
                table_AzureDatabase = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Fourteen columns: twelve weighted 7 and the two subscription columns weighted 8,
                // for 84+16 = 100.
                List<KeyValuePair<String, int>> atributes_AzureDatabase = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Location"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "SQL Server Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Id"), 8),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Display Name"), 8),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Elastic Pool Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Status"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Restore Point"), 7)
                };

                // Rows supply fourteen values, including the SQL server id, elastic pool name and
                // restore point.
                List<List<String>> values_AzureDatabase = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureDatabaseData(azureData);
                
                table_AzureDatabase = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                      MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureDatabase, values_AzureDatabase) :
                                      MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureDatabase, values_AzureDatabase);
                
                // The largest header size in this report, 15, even though the table has as many
                // columns as others that use 13 or 14.
                OfficeWordAPIUtil.TableHeadersTextSize(table_AzureDatabase, 15);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureDatabase, nodata_8);
                
                //Azure Cloud Service Slot
                bool has_data_9 = true;
                string nodata_9 = IL8NHelper._getstring(category, "S9999", "Azure Cloud Service Slot Data is not available.");
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure Cloud Service Slot"));
                AddEmptyPara(doc);
                Table table_AzureCloudServiceSlot = null;
                table_AzureCloudServiceSlot = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Fifteen columns. Five are weighted 6 (Id, Name, Type, Status, Uri) and ten are
                // weighted 7, for 30+70 = 100.
                List<KeyValuePair<String, int>> atributes_AzureCloudServiceSlot = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Name"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Type"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Location"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Status"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Deployment Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Deployment Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Uri"), 6),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Cloud Service Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Display Name"), 7)
                };

                // Rows supply fifteen values in the order above, including deployment id and name,
                // Uri and the owning cloud service id.
                List<List<String>> values_AzureCloudServiceSlot = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureCloudServiceSlotData(azureData);
                
                table_AzureCloudServiceSlot = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                              MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureCloudServiceSlot, values_AzureCloudServiceSlot) :
                                              MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureCloudServiceSlot, values_AzureCloudServiceSlot);
                
                // Header text size 13 for the slot table.
                OfficeWordAPIUtil.TableHeadersTextSize(table_AzureCloudServiceSlot, 13);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureCloudServiceSlot, nodata_9);

                //Azure Cloud Service Role
                bool has_data_10 = true;
                string nodata_10 = IL8NHelper._getstring(category, "S9999", "Azure Cloud Service Role Data is not available.");
                AddEmptyPara(doc);
                AddH2(doc, IL8NHelper._getstring(category, "S9999", "Azure Cloud Service Role"));
                AddEmptyPara(doc);
                Table table_AzureCloudServiceRole = null;
                table_AzureCloudServiceRole = ReportModernUtil.BasicTableReportModernization(OfficeWordAPIUtil.ReportModernizationTableType);
                // Fourteen columns: twelve weighted 7 and the two subscription columns weighted 8,
                // for 84+16 = 100.
                List<KeyValuePair<String, int>> atributes_AzureCloudServiceRole = new List<KeyValuePair<String, int>> {
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Entity Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Type"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Location"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Unique Key"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Deployment Label"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Public IP Address"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Cloud Service Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Slot Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Id"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Resource Group Name"), 7),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Id"), 8),
                    new KeyValuePair<String, int>(IL8NHelper._getstring(category, "S9999", "Subscription Display Name"), 8)
                };

                // Each row references its cloud service and slot by id, in the column order above.
                List<List<String>> values_AzureCloudServiceRole = NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.Util.MicrosoftAzureReportHelperNA.GetAzureCloudServiceRoleData(azureData);
                
                table_AzureCloudServiceRole = OfficeWordAPIUtil.ReportModernizationEnabled ?
                                              MicrosoftCloudReportHelperNA.GetFastTableReportModernization(atributes_AzureCloudServiceRole, values_AzureCloudServiceRole) :
                                              MicrosoftCloudReportHelperNA.GetFastTable(atributes_AzureCloudServiceRole, values_AzureCloudServiceRole);
                
                // Header size 14 for the role table, the last table before the count summary.
                OfficeWordAPIUtil.TableHeadersTextSize(table_AzureCloudServiceRole, 14);
                MicrosoftCloudReportHelperNA.OutputTableOrNotAvailableMessage(doc, table_AzureCloudServiceRole, nodata_10);


                // Summaries at the end
                //--------------
                p = "";
                // The summary text starts empty. With p also empty, the next two lines leave
                // message_0 holding just one line break before any counts are appended.
                message_0 = "";

               

                message_0 += p;
                // This leading break, together with the break written before each label below,
                // puts two line breaks before the first count line.
                message_0 += Environment.NewLine;

                // A fresh dictionary of label to count text. The eleven labels are distinct
                // literals, so none of the Add calls below can fail on a duplicate key.
                overview_data = new Dictionary<string, string>();

                // Default value for every count. It stays in place whenever a query fails, returns
                // no rows, or yields -1, so one failing table never stops the others from being
                // reported. The labels and this text are literal English, not looked up through
                // IL8NHelper.
                fail_0 = "unable to scan";
                bool success_0 = true;
                // The summary labels are added in alphabetical order, which differs from the order
                // of the report sections above.
                string key_0 = "Azure App Services";
                string val_0 = fail_0;

                // Each count sits in its own try with an empty catch. A missing table or a
                // database error leaves that entry at the fail text, and the report carries on.
                try {
                    // Checked per query, so a null azureData gives "unable to scan" for every
                    // count. The culture line near the top, however, already reads azureData
                    // before this point.
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // The query text is fixed, with no user input, and is run through the
                        // Azure data's own db connection. The results are filled into resultSet by
                        // reference; the returned string is kept only in query_0.
                        String query_0 = azureData.db.GetDataTable("select count(*) from azureAppService", ref resultSet);
                        // count(*) yields a single row, so this loop normally runs once. If it ran
                        // more than once, the last row's value would win.
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            // -1 is treated as "no usable number" from GetIntFromDataRow, so that
                            // case keeps the fail text instead of printing -1. A real count of 0
                            // is shown as "0".
                            if (count != -1) {
                                val_0 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                // Added after the try block, so the entry exists whether the query succeeded or
                // not. Every one of the eleven labels therefore always appears in the summary.
                overview_data.Add(key_0, val_0);
                bool success_1 = true;
                string key_1 = "Azure Cloud Services";
                string val_1 = fail_0;

                try {
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // Same pattern against the cloud service table: "unable to scan" unless a
                        // count other than -1 comes back.
                        String query_1 = azureData.db.GetDataTable("select count(*) from azureCloudService", ref resultSet);
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            if (count != -1) {
                                val_1 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                // Stored under "Azure Cloud Services", regardless of whether the count was read.
                overview_data.Add(key_1, val_1);
                bool success_2 = true;
                string key_2 = "Azure Cloud Service Roles";
                string val_2 = fail_0;

                try {
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // Counts rows in the cloud service role table, with the same fallback
                        // rules.
                        String query_2 = azureData.db.GetDataTable("select count(*) from azureCloudServiceRole", ref resultSet);
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            if (count != -1) {
                                val_2 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                overview_data.Add(key_2, val_2);
                bool success_3 = true;
                string key_3 = "Azure Cloud Service Slots";
                string val_3 = fail_0;

                try {
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // Slot count, which follows roles because of the alphabetical label order.
                        String query_3 = azureData.db.GetDataTable("select count(*) from azureCloudServiceSlot", ref resultSet);
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            if (count != -1) {
                                val_3 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                overview_data.Add(key_3, val_3);
                bool success_4 = true;
                string key_4 = "Azure Databases";
                string val_4 = fail_0;

                try {
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // Database count. Any exception, such as a missing table, is swallowed and
                        // leaves the fail text.
                        String query_4 = azureData.db.GetDataTable("select count(*) from azureDatabase", ref resultSet);
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            if (count != -1) {
                                val_4 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                overview_data.Add(key_4, val_4);
                bool success_5 = true;
                string key_5 = "Azure Entity Relationships";
                string val_5 = fail_0;

                try {
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // Entity relationship count. It is the total number of relationship rows,
                        // not the number of distinct entities.
                        String query_5 = azureData.db.GetDataTable("select count(*) from azureEntityRelationship", ref resultSet);
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            if (count != -1) {
                                val_5 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                overview_data.Add(key_5, val_5);
                bool success_6 = true;
                string key_6 = "Azure Load Balancers";
                string val_6 = fail_0;

                try {
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // Load balancer count, with the same fallback to "unable to scan".
                        String query_6 = azureData.db.GetDataTable("select count(*) from azureLoadBalancer", ref resultSet);
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            if (count != -1) {
                                val_6 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                overview_data.Add(key_6, val_6);
                bool success_7 = true;
                string key_7 = "Azure Resource Groups";
                string val_7 = fail_0;

                try {
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // Resource group count.
                        String query_7 = azureData.db.GetDataTable("select count(*) from azureResourceGroup", ref resultSet);
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            if (count != -1) {
                                val_7 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                overview_data.Add(key_7, val_7);
                bool success_8 = true;
                string key_8 = "Azure SQL Servers";
                string val_8 = fail_0;

                try {
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // SQL server count.
                        String query_8 = azureData.db.GetDataTable("select count(*) from azureSQLServer", ref resultSet);
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            if (count != -1) {
                                val_8 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                overview_data.Add(key_8, val_8);
                bool success_9 = true;
                string key_9 = "Azure Subscriptions";
                string val_9 = fail_0;

                try {
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // Subscription count, near the end only because of the alphabetical label
                        // order.
                        String query_9 = azureData.db.GetDataTable("select count(*) from azureSubscription", ref resultSet);
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            if (count != -1) {
                                val_9 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                overview_data.Add(key_9, val_9);
                bool success_10 = true;
                string key_10 = "Azure Virtual Machines";
                string val_10 = fail_0;
                
                try {
                    if (azureData != null) {
                        DataTable resultSet = new DataTable();
                        // Virtual machine count, the last of the eleven queries.
                        String query_10 = azureData.db.GetDataTable("select count(*) from azureVirtualMachine", ref resultSet);
                        foreach (DataRow entry in resultSet.Rows) {
                            int count = SQLiteDatabase.GetIntFromDataRow(entry, 0);
                            if (count != -1) {
                                val_10 = count.ToString() ?? "";
                            }
                        }
                    }
                } catch (Exception) { }


                // After this add the dictionary holds eleven entries, one per entity kind that has
                // a section above.
                overview_data.Add(key_10, val_10);
                // Each entry becomes a line of the form label, colon, space, value. For example,
                // with 3 app services and an unreadable cloud service table, the text begins with
                // a line break, then another, then "Azure App Services: 3", then a line break,
                // then "Azure Cloud Services: unable to scan".
                foreach (var entry in overview_data) {

                    String overview_label = entry.Key;
                    String overview_value = entry.Value;
                    // Line breaks are written with Environment.NewLine. The paragraph helper below
                    // is called for its newline-preserving form, so each count should end up on
                    // its own line.
                    message_0 += Environment.NewLine + overview_label + ": " + overview_value;


                } //for


                //-----------------

                
                OfficeWordAPIUtil.AddParagraphPreserveNewlines(doc, message_0, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);

                // ================================= Report end ===============================================

                OfficeWordAPIUtil.RemovePageBreaksOrNewlinesAtEndOfDocx(doc);

                // Save runs only after the trailing cleanup, so the saved document reflects that
                // cleanup. Nothing is written to outStream unless every step above completed
                // without throwing.
                doc.Save(outStream);
            } catch (Exception e) {
                // Any failure while building or saving is logged with the full exception text and
                // swallowed. Callers learn of it only through a missing or empty output.
                ReportLogger.Log("Error generating document: " + e);
            }
            //----- want end of report in switch back localization Code for date type
            Thread.CurrentThread.CurrentCulture = oldCulture;




        }


        public static void AddParaBoldItalics(WordDocument doc, String text)
        {
            // Passes true for the first two of AddParagraph's three flags. AddParaBold sets only
            // the first and AddParaItalics only the second, so this combines both.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, true, false);
        }

        /// <summary>
        /// Adds the bookmark before the heading paragraph, so a hyperlink built from the same text
        /// with AddBookmarkHyperlink points at this heading. Uses the "Heading 1" style defined by
        /// CreateStyles.
        /// </summary>
        public static void AddH1(WordDocument doc, String text)
        {
            AddBM(doc, text);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 1");
        }

        /// <summary>
        /// Heading 1 followed by one empty paragraph.
        /// </summary>
        public static void AddH1Return(WordDocument doc, String text)
        {
            AddH1(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Despite its name this heading uses the "Heading 3" style. Like AddH1 it first adds a
        /// bookmark derived from the text, so two headings with equal text pass the same input to
        /// GetBookmarkId.
        /// </summary>
        public static void AddH2(WordDocument doc, String text)
        {
            AddBM(doc, text);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
            
        }
        /// <summary>
        /// Second-level heading followed by one empty paragraph.
        /// </summary>
        public static void AddH2Return(WordDocument doc, String text)
        {
            AddH2(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Builds one paragraph from two runs: the first text in bold, the second immediately after
        /// it in the default formatting, with no separator added. For example, "Status: " and "OK"
        /// render as a bold label followed by plain text.
        /// </summary>
        public static void AddParaBoldNormal(WordDocument doc, String boldtext, String normaltext)
        {
            Independentsoft.Office.Word.Paragraph para = new Paragraph();
            Run first = new Run(boldtext);
            // Only the first run gets Bold. The second run is created fresh and keeps its default
            // formatting.
            first.Bold = ExtendedBoolean.True;
            para.Add(first);
            para.Add(new Run(normaltext));
            doc.Body.Add(para);
        }

        /// <summary>
        /// Same bold-then-normal paragraph, followed by one empty paragraph.
        /// </summary>
        public static void AddParaBoldNormalReturn(WordDocument doc, String boldtext, String normaltext)
        {
            AddParaBoldNormal(doc, boldtext, normaltext);
            AddEmptyPara(doc);
        }


        /// <summary>
        /// Adds a bookmark for the text, then the highlighted paragraph from CreateBorderParagraph,
        /// so the highlighted text can be a link target like a heading.
        /// </summary>
        public static void AddBorderParagraph(WordDocument doc, String text)
        {
            AddBM(doc, text);
            doc.Body.Add(NetworkAssessment.Reports.MicrosoftCloudAssessmentReports.MicrosoftCloudPracticeReportA.CreateBorderParagraph(text));
        }

        /// <summary>
        /// Produces exactly what AddBorderParagraph produces. Neither of them adds a trailing empty
        /// paragraph.
        /// </summary>
        public static void AddBorderParagraphNoReturn(WordDocument doc, String text)
        {
            AddBorderParagraph(doc, text);
        }

        public static void AddPara25(WordDocument doc, String text)
        {
            // Justified plain paragraph with 360 passed as the last argument, the same value
            // AddPara25Bullet sets as its left indentation. At 1440 twips to the inch, 360 is a
            // quarter inch.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false,360);
        }

        /// <summary>
        /// Builds the bullet by hand: a left indentation of 360 twips (0.25 inch), a bullet run
        /// from OfficeWordAPIUtil, and then the text as a separate run. It does not use a Word
        /// numbering list.
        /// </summary>
        public static void AddPara25Bullet(WordDocument doc, String text)
        {
            Independentsoft.Office.Word.Paragraph para = new Paragraph();
            para.Indentation = new Independentsoft.Office.Word.Indentation();
            para.Indentation.Left = 360;
            para.Add(NetworkAssessment.Reports.Util.OfficeWordAPIUtil.GetBulletRun());
            para.Add(new Run(text));
            doc.Body.Add(para);
        }

        /// <summary>
        /// Quarter-inch paragraph followed by one empty paragraph.
        /// </summary>
        public static void AddPara25Return(WordDocument doc, String text)
        {
            AddPara25(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Bulleted item followed by one empty paragraph, so consecutive bullets are separated by
        /// blank lines.
        /// </summary>
        public static void AddPara25BulletReturn(WordDocument doc, String text)
        {
            AddPara25Bullet(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes each string as its own quarter-inch paragraph with a blank paragraph after it. An
        /// empty list adds nothing.
        /// </summary>
        public static void AddPara25s(WordDocument doc, List<String> text)
        {
            foreach (String t in text) {
                AddPara25Return(doc, t);
            }
        }

        /// <summary>
        /// Writes each string as a bullet, each followed by an empty paragraph, in list order.
        /// </summary>
        public static void AddPara25sBullet(WordDocument doc, List<String> text)
        {
            foreach (String t in text) {
                AddPara25BulletReturn(doc, t);
            }
        }

        public static void AddPara50(WordDocument doc, String text)
        {
            // Same as AddPara25 but passes 720 (0.5 inch at 1440 twips per inch).
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, 720);
        }

        /// <summary>
        /// Half-inch paragraph followed by one empty paragraph.
        /// </summary>
        public static void AddPara50Return(WordDocument doc, String text)
        {
            AddPara50(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes each string as a half-inch paragraph followed by a blank one. An empty list adds
        /// nothing.
        /// </summary>
        public static void AddPara50s(WordDocument doc, List<String> text)
        {
            foreach (String t in text) {
                AddPara50Return(doc, t);
            }
        }

        public static void AddPara100(WordDocument doc, String text)
        {
            // Passes 1440, one full inch, the deepest of the three fixed indent levels.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false, 1440);
        }

        /// <summary>
        /// One-inch paragraph followed by one empty paragraph.
        /// </summary>
        public static void AddPara100Return(WordDocument doc, String text)
        {
            AddPara100(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Writes each string as a one-inch paragraph with a blank paragraph after it.
        /// </summary>
        public static void AddPara100s(WordDocument doc, List<String> text)
        {
            foreach (String t in text) {
                AddPara100Return(doc, t);
            }
        }

        public static void AddPara(WordDocument doc, String text)
        {
            // Justified paragraph with all three flags false and no indent argument.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
        }

        /// <summary>
        /// Calls AddParagraph directly instead of going through AddPara, with the same arguments,
        /// then adds one empty paragraph.
        /// </summary>
        public static void AddParaReturn(WordDocument doc, String text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, false);
            AddEmptyPara(doc);
        }

        public static void AddParaItalics(WordDocument doc, String text)
        {
            // Sets only the second of the three flags, the one AddParaBoldItalics combines with
            // the first.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, true, false);
        }

        public static void AddParaRedBold(WordDocument doc, String text)
        {
            // Uses the red variant of the paragraph helper with the first flag set, matching the
            // flag AddParaBold uses.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphRed(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false);
        }

        public static void AddParaBold(WordDocument doc, String text)
        {
            // Sets only the first flag, the one AddParaBoldItalics also sets.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, false);
        }

        public static void AddParaRedBoldUnderline(WordDocument doc, String text)
        {
            // Red variant with the first and third flags set. The third flag is the one
            // AddParaUnderline sets on its own.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphRed(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, true, false, true);
        }

        public static void AddParaUnderline(WordDocument doc, String text)
        {
            // Sets only the third flag.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraph(doc, text, Independentsoft.Office.Word.HorizontalAlignmentType.Justify, false, false, true);
        }

        /// <summary>
        /// Third-flag paragraph followed by one empty paragraph.
        /// </summary>
        public static void AddParaUnderlineReturn(WordDocument doc, String text)
        {
            AddParaUnderline(doc, text);
            AddEmptyPara(doc);
        }

        /// <summary>
        /// Every "Return" helper and every report section uses this to add spacing. Routing them
        /// through one method keeps that spacing identical across them.
        /// </summary>
        public static void AddEmptyPara(WordDocument doc)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddEmptyParagraph(doc);
        }

        /// <summary>
        /// Uses "Heading 3", the same style as AddH2, but adds no bookmark, so hyperlinks cannot
        /// target it.
        /// </summary>
        public static void AddBlueTitle(WordDocument doc, String text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 3");
        }

        /// <summary>
        /// Uses "Heading 2" and, like AddBlueTitle, adds no bookmark.
        /// </summary>
        public static void AddLightBlueTitle(WordDocument doc, String text)
        {
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddParagraphStyle(doc, text, "Heading 2");
        }

        //Utility functions to add red and underline
        public static Independentsoft.Office.Word.Run RedBoldOn(Independentsoft.Office.Word.Run theRun)
        {
            // Changes the run passed in and returns that same object, so calls can be chained.
            // Every run passed here shares one colour instance.
            theRun.Color = MicrosoftCloudPracticeReportA.redRunContentColor;
            theRun.Bold = ExtendedBoolean.True;
            return theRun;
        }
        /// <summary>
        /// Sets the shared single-underline object on the given run and returns that same run.
        /// Other formatting on the run is left as it was.
        /// </summary>
        public static Independentsoft.Office.Word.Run UnderlineOn(Independentsoft.Office.Word.Run theRun)
        {
            theRun.Underline = MicrosoftCloudPracticeReportA.singleUnderline;
            return theRun;
        }

        //Utility function creating a paragraph of highlighted text
        public static Paragraph CreateBorderParagraph(String text)
        {
            // Returns the paragraph without adding it to a document. AddBorderParagraph adds it,
            // and the caller decides where it goes.
            Paragraph para = new Paragraph();
            Run borderRun = new Run(text);
            // The whole text is one bold run. The colour change below applies to the paragraph's
            // runs after this run has been added.
            borderRun.Bold = ExtendedBoolean.True;
            para.Add(borderRun);

            //Set text color
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.ChangeParagraphTextColor(para, new Independentsoft.Office.Word.RunContentColor(OfficeWordAPIUtil.SetColor("")));

            //Set text highlight to light yellow
            Independentsoft.Office.Word.ShadingPattern sp = ShadingPattern.Clear;
            // With a clear pattern the shading shows only its background colour, RGB 255,242,204,
            // behind the paragraph.
            Independentsoft.Office.Word.Shading shading = new Shading(sp);
            shading.BackgroundColor = new Independentsoft.Office.Word.Color(System.Drawing.Color.FromArgb(255, 242, 204));
            para.Shading = shading;

            //Set spacing, before and after border
            para.Spacing = new Independentsoft.Office.Word.Spacing();
            // Spacing uses twentieths of a point, so 20 * 6 = 120 is 6 pt before the paragraph and
            // 20 * 12 = 240 is 12 pt after it.
            para.Spacing.Before = 20 * 6;
            para.Spacing.After = 20 * 12;

            



            return para;
        }


        public static void AddBookmarkHyperlink(WordDocument doc, String nonBMText, String hyperlinkText,int indent)
        {
            // The bookmark id comes from the link text through the same GetBookmarkId call AddBM
            // uses. The link therefore reaches a heading only when hyperlinkText equals that
            // heading's text exactly, localized strings included. nonBMText and indent are passed
            // through to AddHyperlinkToBookmark unchanged.
            String bm_id = SurveyResults.GetBookmarkId(hyperlinkText);
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddHyperlinkToBookmark(bm_id, hyperlinkText, nonBMText, doc, indent);
        }

        public static void AddBM(WordDocument doc, String textToConvertForBMid)
        {
            // Used by AddH1, AddH2 and AddBorderParagraph to place a bookmark just before the
            // paragraph they add. Its id comes from the same GetBookmarkId call that
            // AddBookmarkHyperlink uses.
            NetworkAssessment.Reports.Util.OfficeWordAPIUtil.AddBookmark(SurveyResults.GetBookmarkId(textToConvertForBMid), doc);
        }



    }
}
